using UnityEngine;

public class Tree : MonoBehaviour
{
	public float frequency;
	public float distance;
	float z;
	Vector3 temp;
	Transform t;

	void Start()
	{
		t = transform;
	}

	public void Run()
	{
		z += Time.deltaTime * frequency;
		temp.z = Mathf.Sin (z) * distance;
		t.localRotation = Quaternion.Euler (temp);
	}
}
