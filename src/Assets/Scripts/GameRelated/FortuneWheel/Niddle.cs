/*
 * Moves the wheel's needle and reports which slice it is on through static fields shared with the
 * wheel classes. Trigger callbacks record the parent of each touched collider as winGameObject and
 * play a tick on exit. While niddleResponsive is true, entering a slice also starts a short
 * wobble. TakeNeedleForward tilts the needle at spin start, and BringNeedleBack undoes it and then
 * sets the needle responsive.
 */
using System.Collections;
using MelvoVel.Foundation;
using UnityEngine;

public class Niddle : MonoBehaviour
{
    public static Niddle instance;
    public AudioSource spinTick;
    private bool alreadyRotating;
    private float time = 0.1f;
    public static GameObject winGameObject;
    public static bool niddleResponsive;

	void Awake()
	{
		// Keeps the first Niddle that wakes as the shared instance.
		instance = instance == null ? this : instance;
	}

    void OnTriggerEnter2D(Collider2D coll) {
        winGameObject = coll.gameObject.transform.parent.gameObject; // Just for security concern, assignment working while Needle is at CircSlice, CircSlice & the Tip are child to the spinning wheel
        // alreadyRotating stops overlapping triggers from stacking wobbles.
        if (!alreadyRotating && niddleResponsive) {
            alreadyRotating = true;
            StartCoroutine(Rotating());
        } 
    }

    void OnTriggerExit2D(Collider2D coll) {
        winGameObject = coll.gameObject.transform.parent.gameObject; // Just for security concern, assignment working while Needle is at CircSlice, CircSlice & the Tip are child to the spinning wheel
        if (SoundManager.soundMode == SoundMode.SoundAndMusic) {
            spinTick.Play();
        }
    }

    IEnumerator Rotating() {
        // Tilts 2 degrees per frame for about 0.1 s, back the same way, then snaps to the rest
        // rotation.
        for (float t = 0f; t <= time; t += Time.deltaTime) {
            transform.Rotate(new Vector3(0f, 0f, 1f) * 2f);
            yield return null;
        }
        for (float t = 0f; t <= time; t += Time.deltaTime) {
            transform.Rotate(new Vector3(0f, 0f, -1f) * 2f);
            yield return null;
        }
        transform.localRotation = Quaternion.identity;
        alreadyRotating = false;
    }

    public void TakeNeedleForward() {
        StartCoroutine(InitialRotationing());
    }

    IEnumerator InitialRotationing() {
        for (float t = 0f; t <= time; t += Time.deltaTime) {
            transform.Rotate(new Vector3(0f, 0f, 1f) * 2f);
            yield return null;
        }
    }
    public void BringNeedleBack() {
        StartCoroutine(InitialRotationBacking());
    } 

    IEnumerator InitialRotationBacking() {
        for (float t = 0f; t <= time; t += Time.deltaTime) {
            transform.Rotate(new Vector3(0f, 0f, -1f) * 2f);
            yield return null;
        }
        transform.localRotation = Quaternion.identity;
        niddleResponsive = true;
    }
}
