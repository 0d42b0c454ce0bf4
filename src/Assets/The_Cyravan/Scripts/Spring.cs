/*
 * Toggleable spring object and static random rolls that decide whether a spring appears.
 */
using UnityEngine;

public class Spring : MonoBehaviour
{
	public Collider2D collider2d;

	public void SetActive(bool value)
	{
		// The collider is turned on whether the spring is being shown or hidden.
		collider2d.enabled = true;
		gameObject.SetActive(value);
	}

	public bool IsActive()
	{
		return gameObject.activeSelf;
	}

	/// <summary>
	/// Range(0, 100) yields 0 to 99; 20 of those values are multiples of 5, so this is a 20%
	/// chance.
	/// </summary>
	public static bool IsSpringTime()
	{
		return Random.Range (0, 100) % 5 == 0 ? true : false;
	}

	/// <summary>
	/// Returns true with a chance of probability percent, e.g. 30 gives 30%.
	/// </summary>
	public static bool IsAvailable(int probability)
	{
		return Random.Range (0, 100) < probability ? true : false;
	}
}
