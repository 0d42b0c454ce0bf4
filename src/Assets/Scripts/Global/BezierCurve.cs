using UnityEngine;

/// <summary>
/// A Bezier curve through its control points' world positions.
/// </summary>
public class BezierCurve : MonoBehaviour
{
	public Transform[] points;

	public Vector3 GetPointAt(float t)
	{
		t = Mathf.Clamp01(t);
		Vector3[] p = new Vector3[points.Length];

		for (int i = 0; i < p.Length; i++)
		{
			p[i] = points[i].position;
		}

		for (int n = p.Length - 1; n > 0; n--)
		{
			for (int i = 0; i < n; i++)
			{
				p[i] = Vector3.Lerp(p[i], p[i + 1], t);
			}
		}

		return p[0];
	}
}
