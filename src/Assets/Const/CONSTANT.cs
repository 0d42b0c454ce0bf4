/*
 * Holds one public string constant, giftID, readable without an instance.
 */
using UnityEngine;

public class CONSTANT : MonoBehaviour
{
	public const string giftID = "YOUR_GIFT_ID";
}
