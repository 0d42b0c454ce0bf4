/*
 * Serializable level whose only data is a private string key with a getter and a setter.
 */
using System;
using UnityEngine;

[Serializable]
public class Level 
{
	[SerializeField]
	private string key;
	
	public bool expanded;

	public string GetKey()
    {
        return key;
    }
	
	public void SetKey(string key)
	{
		this.key = key;
	}
}
