/*
 * A frame-driven stopwatch: Update adds Time.deltaTime to elapsedTime while running. Pause does
 * the same as Stop, and Resume the same as StartTimer. Only Reset zeroes the time.
 */
using UnityEngine;

namespace MelvoVel.Foundation {

	public class SimpleTimer : MonoBehaviour {

		public float elapsedTime;

		private bool running;

		public void Reset() {
			elapsedTime = 0f;
		}

		public void StartTimer() {
			running = true;
		}

		public void Pause() {
			running = false;
		}

		public void Resume() {
			running = true;
		}

		public void Stop() {
			running = false;
		}

		void Update() {
			if(running) {
				elapsedTime += Time.deltaTime;
			}
		}
	}
}
