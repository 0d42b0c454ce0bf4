/*
 * Serializable settings for one layer that moves vertically against its target's motion. Each Run
 * takes the target's y change since the last call, multiplies it by -parallaxFactor and a
 * 60-frames-per-second factor, and adds the result to the layer's y. It then eases the layer
 * toward that point with a Lerp weighted by Time.deltaTime times dumpFactor, leaving x and z as
 * they are.
 */
using UnityEngine;

[System.Serializable]
public class Parallax
{
		[SerializeField]
		private Transform objectToParallax;
		[SerializeField]
		private Transform target;
		[SerializeField]
		private float parallaxFactor = 25f;
		[SerializeField]
		private float dumpFactor;

		private Vector3 previousTargetPos;
		private Vector3 targetPos;
		private float deltaY;
		private float targetPosY;

		public void ResetTargetPos ()
		{
				// The layer and the previous target position get the same VECTOR.V3_0 value, so
				// the first Run measures the target's y relative to it.
				objectToParallax.position = VECTOR.V3_0;
				previousTargetPos = VECTOR.V3_0;
		}

		public void SetTarget (Transform t)
		{
				target = t;
		}

		public void Run ()
		{
				// Example: the target rose 0.1 units with factor 25 at a deltaTime of 1/60, so
				// deltaY = 0.1 * -25 * (1/60) * 60 = -2.5.
				deltaY = (target.position.y - previousTargetPos.y) * -parallaxFactor * Time.deltaTime * 60f;
				targetPosY = objectToParallax.position.y + deltaY;
				targetPos.x = objectToParallax.position.x;
				targetPos.y = targetPosY;
				targetPos.z = objectToParallax.position.z;
				previousTargetPos = target.position;
				objectToParallax.position = Vector3.Lerp (objectToParallax.position, targetPos, Time.deltaTime * dumpFactor);
		}
}
