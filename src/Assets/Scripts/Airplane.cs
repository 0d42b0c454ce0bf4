/*
 * Moves a sprite airplane sideways across the view and flips its direction on each reset. OnEnable
 * records the starting local position. ResetPosition picks the next direction, puts the plane at
 * the matching side of that start, and turns it back on. Update then moves it along x only while
 * it is less than 10 units above the camera, and turns the component off once it passes x = 7 or x
 * = -7. The smoke particle offset and rotation are set to match the direction chosen.
 */
using System;
using UnityEngine;

public class Airplane : MonoBehaviour
{
		[Serializable]
		public struct AirplaneParticleData
		{
				public Vector3 position;
				public Vector3 rotation;
		}

		public Transform cam;
		public SpriteRenderer spriteRenderer;
		public float speed;
		public ParticleSystem smokeParticle;
		public AirplaneParticleData leftDirData;
		public AirplaneParticleData rightDirData;
		private Vector3 initPos;
		private Vector3 tempPos;
		private int variation;
		private int direction;
		private Transform t;

		private void OnEnable ()
		{
				t = transform;
				initPos = t.localPosition;
		}

		public void ResetPosition ()
		{
				ChangeDirectrion (variation);
				t.localPosition = tempPos;
				enabled = true;
				gameObject.SetActive (true);
		}

		private void Update ()
		{
				// Movement waits until the plane's y is below the camera's y plus 10, so a plane
				// high above the view stays parked.
				if (t.position.y < cam.position.y + 10f) {
						tempPos.x = t.position.x + (Time.deltaTime * speed * direction);
						tempPos.y = t.position.y;
						tempPos.z = t.position.z;
						t.position = tempPos;
				}

				if (direction == 1) {
						if (t.position.x > 7f) {
								enabled = false;
						}
				}

				if (direction == -1) {
						if (t.position.x < -7f) {
								enabled = false;
						}
				}
		}

		/// <summary>
		/// The direction alternates. Variation 0 sends the plane left to right and stores 1, and 1
		/// sends it right to left and stores 0. Variation starts at 0, so the first reset goes left
		/// to right.
		/// </summary>
		private void ChangeDirectrion (int oldVariation)
		{
				if (oldVariation == 0) {
						LeftToRight ();
						variation = 1;
						smokeParticle.transform.localPosition = leftDirData.position;
						smokeParticle.transform.localRotation = Quaternion.Euler (leftDirData.rotation);
				} else if (oldVariation == 1) {
						RightToLeft ();
						variation = 0;
						smokeParticle.transform.localPosition = rightDirData.position;
						smokeParticle.transform.localRotation = Quaternion.Euler (rightDirData.rotation);
				}
		}

		private void LeftToRight ()
		{
				// The start x is the negative magnitude of the recorded x. For example, initPos.x
				// of 5 or -5 both give -5, so the plane always starts on the left in this case.
				tempPos = new Vector3 (Mathf.Abs (initPos.x) * -1, initPos.y, initPos.z);
				spriteRenderer.flipX = false;
				direction = 1;
		}

		private void RightToLeft ()
		{
				tempPos = new Vector3 (Mathf.Abs (initPos.x), initPos.y, initPos.z);
				spriteRenderer.flipX = true;
				direction = -1;
		}
}
