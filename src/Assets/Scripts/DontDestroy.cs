/*
 * Keeps the first instance alive across scene loads and destroys later duplicate GameObjects.
 */
using UnityEngine;

public class DontDestroy : MonoBehaviour
{

	private static DontDestroy self;
	

	void Awake()
	{
		if (self == null)
		{
			self = this;
			DontDestroyOnLoad (this);
		}
		else if (self != this)
		{
			Destroy (gameObject);
		}
	}

}
