/*
 * Serializable tuning values for gift amounts and gift and random-character thresholds, editable
 * in the Unity inspector.
 */
using System;
using UnityEngine;

[Serializable]
public class GiftConfig
{
	public int oneTimeFreeGiftAmount = 80;
	public int videoGiftAmount = 25;
	public int periodicFreeGiftAmount = 25;

	public int oneTimeFreeGiftThreshold = 3;
	public int periodicFreeGiftThreshold = 6;

	public int randomCharacterPurchaseThreshold = 25;
}
