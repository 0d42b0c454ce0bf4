/*
 * Recycles a fixed pool of background tiles that are stacked upward. Reset hides every tile, puts
 * the base tile back where it was in Awake, and stacks the next two tiles above it. The static
 * Refresh hides each active tile whose renderer top has dropped below the camera bottom and places
 * another tile on top of the current highest one, which is held in relative. Static calls go
 * through the self instance, and vehicles are restarted via GenerateVehicle.
 */
using System.Collections.Generic;
using UnityEngine;

public class BackgroundManager : MonoBehaviour
{
		private static BackgroundManager self;
		public int initialBackground = 3;
		public GameObject parent;
		public Background @base;
		public Background relative;
		public Background[] backgrounds;
		private bool init;
		private Vector3 baseInitPos;
		private int total;
		private Background tempB;

		private void Awake ()
		{
				// Only the first instance becomes self and records the base start position that
				// Reset returns to.
				if (self == null) {
						self = this;
						baseInitPos = @base.transform.position;
				}
		}

		public void Reset ()
		{
				if (!init) {
						init = true;
				}

				total = backgrounds.Length;

				Camera cam = Camera.main;

				Loop (backgrounds, delegate (Background background) {
						background.SetActive (false);
						background.mainCam = cam;
				});

				@base.transform.position = baseInitPos;

				relative = @base;
				@base.mainCam = cam;
				@base.SetActive (true);

				// Tiles are taken in index order after relative. Unlike Create, this loop does not
				// wrap, so the array must reach the base index plus two.
				for (int i = 0; i < 2; i++) {
						int index = self.relative.index + 1;
						Background tempBack = backgrounds [index];
						tempBack.SetActive (true);
						tempBack.SetPositionToTop (relative, 0, 0);
						relative = tempBack;

						GenerateVehicle (tempBack);
				}
		}

		public static void Refresh ()
		{
				for (int i = 0; i < self.total; i++) {
						self.tempB = self.backgrounds [i];
						if (self.tempB.active && self.tempB.IsRendererTopLessThanCameraBottom ()) {
								self.tempB.SetActive (false);

								Create (self.tempB);
								self.GenerateVehicle (self.tempB);
						}
				}
		}

		private void GenerateVehicle (Background b)
		{
				if (b.HasAirplane ()) {
						b.airplane.cam = b.mainCam.transform;
						b.airplane.ResetPosition ();
				}

				if (b.HasCar ()) {
						b.car.cam = b.mainCam.transform;
						b.car.ResetPosition ();
				}
		}

		public static void Destroy (Background b)
		{
				Create (b);
		}

		private static void Create (Background destroyedBg)
		{
				int index = self.relative.index + 1;
				// The wrap goes to index 1, not 0. With 5 tiles, for example, the tile after index
				// 4 is index 1.
				if (index >= self.backgrounds.Length) {
						index = 1;
				}

				Background bg = self.backgrounds [index];
				bg.SetActive (true);
				bg.SetPositionToTop (self.relative, 0, 0);
				self.relative = bg;
		}

		/// <summary>
		/// Both overloads call run on each element in order.
		/// </summary>
		public void Loop<T> (List<T> list, System.Action<T> run)
		{
				int n = list.Count;
				for (int i = 0; i < n; i++) {
						run (list [i]);
				}
		}

		public void Loop<T> (T[] list, System.Action<T> run)
		{
				int n = list.Length;
				for (int i = 0; i < n; i++) {
						run (list [i]);
				}
		}
}
