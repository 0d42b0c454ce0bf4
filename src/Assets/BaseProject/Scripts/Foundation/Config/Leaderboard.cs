/*
 * Serializable leaderboard entry wrapping an Id, returned either raw or through its
 * GetPlatformBasedId result.
 */
using System;
using UnityEngine;

[Serializable]
public class Leaderboard
{
	[SerializeField]
	private Id id = new Id ();

	public bool expanded;

	public string GetId ()
	{
		return id.GetPlatformBasedId ();
	}

	public Id GetID ()
	{
		return id;
	}
}
