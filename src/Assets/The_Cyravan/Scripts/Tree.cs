using UnityEngine;

public class Tree : MonoBehaviour
{
	public float frequency;
	public float distance;
	float phase;
	Vector3 angles;
	Transform cachedTransform;

	void Start()
	{
		cachedTransform = transform;
	}

	public void Run()
	{
		phase += Time.deltaTime * frequency;
		angles.z = Mathf.Sin (phase) * distance;
		cachedTransform.localRotation = Quaternion.Euler (angles);
	}
}
