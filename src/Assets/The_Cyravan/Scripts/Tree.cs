/*
 * Swings a tree back and forth about z, between -distance and +distance degrees.
 */
using UnityEngine;

public class Tree : MonoBehaviour
{
	public float frequency;
	public float distance;
	float phase;
	Vector3 temp;
	Transform t;

	void Start()
	{
		t = transform;
	}

	public void Run()
	{
		// The phase grows by frequency per second, so frequency is in radians per second.
		phase += Time.deltaTime * frequency;
		temp.z = Mathf.Sin (phase) * distance;
		t.localRotation = Quaternion.Euler (temp);
	}
}
