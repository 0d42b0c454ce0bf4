/*
 * A platform that slides sideways and carries optional items and hazards. Move derives the sign of
 * the speed from side, and Update adds speed times deltaTime to x while moving. ResetPlatform
 * hides the platform and its items for reuse. A trigger on layer 11 ends the game with the destroy
 * particle if the player stands on it. After the first tap, that same trigger also stops the
 * platform and hands it to PlatformFactory.DestroyPlatform.
 */
using UnityEngine;

public class Platform : RendererObject
{
		public float speed = 1f;
		public bool used = true;
		public Transform platform;
		public Platform nextPlatform;
		public Platform previousPlatform;
		public int platformNo;
		public Ruby ruby;
		public Spring spring;
		public Enemy enemy;
		public Wing wing;
		public Shield shield;
		public Spike spike;
		public Rigidbody2D rb;
		public GameObject pointSensor;
		[SerializeField] private bool move;
		public Direction side;
		public bool hasPlayerStand = false;
		public int boundaryHitCount = 0;
		public int boundaryHitThreshold = 0;
		public bool hasBestScoreStand = false;
		private Vector3 temp;
		private Transform t;

		public bool isMove {
				get {
						return move;
				}
		}

		public override void Awake ()
		{
				base.Awake ();

				move = false;
				t = transform;
		}

		public float GetSpeed ()
		{
				return speed;
		}

		public void Move (bool move, float speed = 0f)
		{
				this.move = move;
				// A speed of 0 keeps the magnitude of the current speed. Example: a current speed
				// of 2 with side Left (-1) gives -1 * -1 * 2 = 2, so the platform moves right.
				// Side None gives a speed of 0.
				this.speed = speed != 0f ? Mathf.Abs (speed) : Mathf.Abs (this.speed);
				this.speed = -1 * (int)side * this.speed;
		}

		public void SetScale (Vector3 scale)
		{
				platform.localScale = scale;
		}

		public void ResetPlatform ()
		{
				SetActive (false);
				Move (false);
				boundaryHitCount = 0;
				ruby.SetActive (false);
				spring.SetActive (false);
				used = false;
				hasPlayerStand = false;
				spike.SetActive (false);
				wing.SetActive (false);
				shield.SetActive (false);
		}

		private void Update ()
		{
				if (move) {
						temp.x = t.position.x + Time.deltaTime * speed;
						temp.y = t.position.y;
						temp.z = t.position.z;
						t.position = temp;
				}
		}

		private void OnTriggerEnter2D (Collider2D other)
		{
				int layer = other.gameObject.layer;
				if (layer == 11 && hasPlayerStand) {
						// The player is found as a child because the first tap parents it to the
						// platform.
						Player player = t.GetComponentInChildren<Player> ();
						if (player != null) {
								player.GameEndWithDestroyParticle ();
						}
				}
				// Before the first tap, layer 11 contacts leave the platform moving and in place.
				if (layer == 11 && GameplayPanel.clickToStart) {
						move = false;
						PlatformFactory.DestroyPlatform (this);
				}
		}
}
