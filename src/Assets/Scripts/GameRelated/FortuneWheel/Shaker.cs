/*
 * Shakes a UI panel sideways for a set time, then puts it back where it started. Only one shake
 * runs at a time, through a shared instance.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class Shaker : MonoBehaviour {
	public static Shaker instance; // Singleton
	public GameObject objectToShake; // The Panel
	public float speed, amount, time; // Things that makes an effect
	bool isRunnning = false;
	void Awake(){
		// The first component to wake keeps the static slot, and later ones leave it as it is.
		instance = instance == null ? this : instance;
	}
		

	public void Shake () {
		// Calls made while a shake is running are ignored.
		if(!isRunnning)
			StartCoroutine(Shaking());
		}


	IEnumerator Shaking (){
		isRunnning = true;
		RectTransform rect = this.objectToShake.GetComponent<RectTransform>();
		Vector3 initPos = rect.anchoredPosition;
		for(float t = 0; t <= this.time; t += Time.deltaTime){
			Vector3 nextPos = rect.anchoredPosition;
			// Each frame adds at most 2 units to x. Both speed and amount scale how fast the sine
			// swings.
			nextPos.x += Mathf.Sin (Time.time * this.speed * this.amount) * 2;
			rect.anchoredPosition = nextPos;
			yield return null;
		}
		// Restoring the saved position removes whatever offset built up over the frames.
		rect.anchoredPosition = initPos;
		isRunnning = false;
	}
}
