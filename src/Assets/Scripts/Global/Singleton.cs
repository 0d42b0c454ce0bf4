/*
 * Keeps the first awakened instance in self. An override of Awake must call base for this to
 * happen.
 */
using UnityEngine;

public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	protected static T self;

	protected virtual void Awake()
	{
		if (self == null)
		{
			self = this as T;
		}
	}
}
