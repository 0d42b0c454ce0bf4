/*
 * Animates a pair of wings and toggles them with their collider.
 */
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
	Vector3 temp;

	/// <summary>
	/// The left and right wings use equal but opposite angles, so they flap as mirror images,
	/// between -distance and +distance degrees.
	/// </summary>
	void Update ()
	{	if (rotate) {
						phase += Time.deltaTime * frequency;
						temp.z = Mathf.Sin (phase) * distance;
						leftT.localRotation = Quaternion.Euler (temp);
						temp.z = Mathf.Sin (phase) * distance * -1;
						rightT.localRotation = Quaternion.Euler (temp);
				}
	}

	public bool IsActive()
	{
		return gameObject.activeSelf;
	}

	/// <summary>
	/// Range(0, 100) below 30 gives a 30% chance.
	/// </summary>
	public static bool IsAvailable()
	{
		return Random.Range (0, 100) < 30 ? true : false;
	}

	/// <summary>
	/// Showing the wing also enables its collider and starts the flapping; hiding it turns off all
	/// three.
	/// </summary>
	public void SetActive(bool value)
	{
		gameObject.SetActive (value);
		collider2D.enabled = value;
		rotate = value;
	}
}
