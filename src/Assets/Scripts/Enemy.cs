/*
 * Drives an enemy placed at one side of a platform. SetActive positions it, randomizes its
 * animation and idle sway, and starts idle running; Move switches it to walking at a constant
 * speed along x; Fall hands it to 2D physics and throws it off. Update does the per-frame motion
 * and relies on t and childT, which are only cached in SetActive, so SetActive with a side must
 * run before the component updates.
 */
using System;
using UnityEngine;

public class Enemy : MonoBehaviour
{
		[SerializeField] private bool move, idleRun;
		public float speed;
		[SerializeField] private float idleRunSpeed = 4f;
		[SerializeField] private float idleRunDistance = 0.02f;
		public Collider2D collider2d;
		public Rigidbody2D rb;
		public SpriteRenderer spriteRenderer;
		public Animator animator;
		private float sinValue;
		private float idleRunTime;
		private float sign;
		private Transform t;
		private Transform childT;
		private Vector3 scale;
		private static Vector3 leftPos = new Vector3 (-0.95f, 0.4f, 0), rightPos = new Vector3 (0.95f, 0.4f, 0);
		private static Vector3 leftScale = new Vector3 (-0.17f, 0.17f, 0), rightScale = new Vector3 (0.17f, 0.17f, 0);
		private Direction platformSide;
		private Vector3 temp;
		private Direction side;
		private static Vector2 leftForce = new Vector2 (-3f, 3f), rightForce = new Vector2 (3f, 3f);
		private static float leftTorque = 10f, rightTorque = -10f;
		private static int[] stateNameHashes = { Animator.StringToHash ("enemy_1"), Animator.StringToHash ("enemy_2"), Animator.StringToHash ("enemy_3"), Animator.StringToHash ("enemy_4") };

		private void Update ()
		{
				if (move) {
						temp.x = t.position.x + Time.deltaTime * speed;
				temp.y = t.position.y;
				temp.z = 0f;
				t.position = temp;
		}

				if (idleRun) {
						idleRunTime += Time.deltaTime;
				// During the sway, the sign of the sine picks which way the sprite faces. The
				// position shifts by up to idleRunDistance each frame, mirrored by sign for the
				// right side.
				sinValue = Mathf.Sin (idleRunTime * idleRunSpeed);
				scale = sinValue < 0f ? rightScale : leftScale;
				temp.x = scale.x * sign;
				temp.y = scale.y;
				temp.z = scale.z;
				childT.localScale = temp;

				temp.x = t.position.x + sinValue * idleRunDistance * sign;
				temp.y = t.position.y;
				temp.z = 0f;
				t.position = temp;
		}
}

public void Move (bool value)
{
		idleRun = false;
		// Passing false disables the component, so Update stops entirely.
		enabled = value;
		move = value;
		if (value) {
				childT.localScale = platformSide == Direction.Left ? leftScale : rightScale;
		}
}

public void Fall ()
{
		move = false;
		idleRun = false;
		collider2d.enabled = false;
		// Turning off kinematic lets gravity and the impulses act, and the collider is off so the
		// enemy no longer hits anything.
		rb.isKinematic = false;
		animator.enabled = false;
		if (side == Direction.Left) {
				rb.AddForce (leftForce, ForceMode2D.Impulse);
				rb.AddTorque (leftTorque, ForceMode2D.Impulse);
		} else {
				rb.AddForce (rightForce, ForceMode2D.Impulse);
				rb.AddTorque (rightTorque, ForceMode2D.Impulse);
		}
}

public void SetActive (bool value, float speed = 0f, Direction platformSide = Direction.None)
{
		// side is stored even when deactivating, and Fall reads it to choose the push direction.
		side = platformSide;
		enabled = value;
		gameObject.SetActive (value);
		move = false;
		if (value && platformSide != Direction.None) {
				t = transform;

				childT = spriteRenderer.transform;
				childT.localPosition = VECTOR.V2_0;
				childT.localRotation = Quaternion.identity;

				idleRunSpeed = UnityEngine.Random.Range (2.5f, 4f);
				idleRunDistance = UnityEngine.Random.Range (0.01f, 0.02f);

				int randomIndex = UnityEngine.Random.Range (0, stateNameHashes.Length);

				animator.enabled = true;
				animator.Play (stateNameHashes [randomIndex]);

				sign = platformSide == Direction.Left ? 1f : -1f;
				if (platformSide == Direction.Left) {
						this.speed = speed;
						t.localPosition = leftPos;
						childT.localScale = leftScale;
				} else if (platformSide == Direction.Right) {
						// Right-side enemies start at x 0.95 and get a negated speed, so enemies
						// on both sides move toward x 0.
						this.speed = speed * -1f;
						t.localPosition = rightPos;
						childT.localScale = rightScale;
				}
				idleRunTime = 0f;
				idleRun = true;
				this.platformSide = platformSide;
				collider2d.enabled = true;
				rb.isKinematic = true;
		}
}

public bool IsActive ()
{
		return gameObject.activeSelf;
}

public static bool IsAvailable (Vector3 platformSize, int probability)
{
		// Only full-width platforms qualify; for example, probability 25 succeeds when the roll is
		// 0 to 24.
		if (platformSize.x == 1f && UnityEngine.Random.Range (0, 100) < probability) {
				return true;
		}
		return false;
}
}
