using UnityEngine;

public class Wing : MonoBehaviour 
{
	public Collider2D collider2D;

	public float frequency;
	public float distance;
	public Transform leftT;
	public Transform rightT;
	public SpriteRenderer leftSprite;
	public SpriteRenderer rightSprite;

	float phase;
	public bool rotate;
	Vector3 angles;

	void Update ()
	{	if (rotate) {
						phase += Time.deltaTime * frequency;
						angles.z = Mathf.Sin (phase) * distance;
						leftT.localRotation = Quaternion.Euler (angles);
						angles.z = Mathf.Sin (phase) * distance * -1;
						rightT.localRotation = Quaternion.Euler (angles);
				}
	}

	public bool IsActive()
	{
		return gameObject.activeSelf;
	}

	public static bool IsAvailable()
	{
		return Random.Range (0, 100) < 30 ? true : false;
	}

	public void SetActive(bool value)
	{
		gameObject.SetActive (value);
		collider2D.enabled = value;
		rotate = value;
	}
}
