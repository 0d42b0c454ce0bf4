/*
 * Drives a car along a Bezier curve once it is within 8 units above the camera, and turns it to
 * face along the curve. Start records the position and disables the component. ResetPosition
 * rewinds the curve time to 0, moves the car back to that position and enables it.
 */
using UnityEngine;

public class Car : MonoBehaviour
{
		public float speed = 0.1f;
		public BezierCurve bezierCurve;
		public Transform cam;
		private float time;
		public Vector3 initPos;
		private Vector3 tempAngle;
		private Transform t;

		private void Start ()
		{
				t = transform;
				initPos = t.position;
				enabled = false;
		}

		private void Update ()
		{
				if (t.position.y < cam.position.y + 8f) {
						// The component turns itself off once the local x passes 7.5. That frame's
						// step still runs.
						if (t.localPosition.x > 7.5f) {
								enabled = false;
						}

						time += Time.deltaTime * speed;
						t.position = bezierCurve.GetPointAt (time);
						// The heading is the angle to the point one step further along the curve,
						// converted from radians to degrees for the z rotation.
						tempAngle.z = AngleInRad (t.position, bezierCurve.GetPointAt (time + (Time.deltaTime * speed))) * Mathf.Rad2Deg;
						t.eulerAngles = tempAngle;
				}
		}

		public void ResetPosition ()
		{
				time = 0;
				enabled = true;
				t.position = initPos;
				gameObject.SetActive (true);
		}

		public static float AngleInRad (Vector3 v1, Vector3 v2)
		{
				return Mathf.Atan2 (v2.y - v1.y, v2.x - v1.x);
		}
}
