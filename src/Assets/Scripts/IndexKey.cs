/*
 * Serializable pair of an index and a string key.
 */
using System;
using UnityEngine;

[Serializable]
public class IndexKey
{
	[SerializeField]
	private int index;
	[SerializeField]
	private string key;

	public void SetIndex(int index)
	{
		this.index = index;
	}

	public int GetIndex()
	{
		return index;
	}

	public void SetKey(string key)
	{
		this.key = key;
	}

	/// <summary>
	/// Joins the prefix and key with an underscore, so "lvl" and "3" give "lvl_3".
	/// </summary>
	public void SetKey(string prefix, string key)
	{
		this.key = prefix + "_" + key;	
	}

	public string GetKey()
	{
		return key;
	}
}
