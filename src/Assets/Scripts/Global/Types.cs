/*
 * Shared game types: level keys, a rotation direction whose values are -1 and 1, an int min and
 * max pair editable in the inspector, and cached common vectors.
 */
using System;
using UnityEngine;

public enum LevelKey
{
	Level1
}

public enum RotationDirection
{
	Left = -1,
	Right = 1
}

[Serializable]
public class Range
{
	public int min;
	public int max;
}

public static class VECTOR
{
	public static readonly Vector2 V2_0 = new Vector2(0f, 0f);
	public static readonly Vector2 V2_1 = new Vector2(1f, 1f);
	public static readonly Vector2 V2_DOWN = new Vector2(0f, -1f);
	public static readonly Vector3 V3_0 = new Vector3(0f, 0f, 0f);
	public static readonly Vector3 V3_1 = new Vector3(1f, 1f, 1f);

	public static Vector2 NewVector(float x, float y)
	{
		return new Vector2(x, y);
	}
}
