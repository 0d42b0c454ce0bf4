using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Marks the platform numbers that follow a platform with a spring or a wing.
/// </summary>
[Serializable]
public class StepTrackList
{
	[SerializeField]
	private int steps;
	private List<int> marked = new List<int>();

	public StepTrackList(int steps)
	{
		this.steps = steps;
	}

	/// <summary>
	/// Marks the next steps platform numbers after the given one.
	/// </summary>
	public void Add(int platformNo)
	{
		for (int i = 1; i <= steps; i++)
		{
			marked.Add(platformNo + i);
		}
	}

	public bool Contains(int platformNo)
	{
		return marked.Contains(platformNo);
	}

	public void Reset()
	{
		marked.Clear();
	}
}
