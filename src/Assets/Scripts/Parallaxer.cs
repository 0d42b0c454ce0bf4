/*
 * Runs a set of Parallax layers in LateUpdate, but only while the SmoothFollow reports that it is
 * following. ResetTarget resets each layer, points it at the new target and takes the SmoothFollow
 * from that target.
 */
using UnityEngine;

public class Parallaxer : MonoBehaviour
{
		[SerializeField]
		private SmoothFollow smoothFollow;
		[SerializeField]
		private Parallax[] parallaxObjects;
		private int total;

		private void Awake ()
		{
				// The count is cached once, so later changes to the array size are not picked up.
				total = parallaxObjects.Length;
		}

		public void ResetTarget (Transform target)
		{
				for (int i = 0; i < total; i++) {
						if (parallaxObjects [i] != null) {
								parallaxObjects [i].ResetTargetPos ();
								parallaxObjects [i].SetTarget (target);
						}
				}

				// The SmoothFollow is replaced by the target's own component, and LateUpdate then
				// depends on it being present.
				smoothFollow = target.GetComponent<SmoothFollow> ();
		}

		private void LateUpdate ()
		{
				if (smoothFollow.IsFollow ()) {
						for (int i = 0; i < total; i++) {
								parallaxObjects [i].Run ();
						}
				}
		}
}
