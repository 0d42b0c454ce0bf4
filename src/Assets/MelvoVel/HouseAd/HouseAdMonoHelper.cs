/*
 * Schedules one delayed callback through Unity's Invoke and ignores new requests while one is
 * still pending.
 */
using System;
using UnityEngine;

namespace MelvoVel.HouseAd
{
	public class HouseAdMonoHelper : MonoBehaviour
	{
		private Action action;
		private bool invoking = false;


		public void HouseAdInitInvoke(Action action, float delay)
		{
			if (!invoking)
			{
				invoking = true;
				this.action = action;
				Invoke("InvokeMethod", delay);
			}
		}

		public void InvokeMethod()
		{
			if (action != null)
			{
				action();
			}
			// Cleared after the callback has run so that the next request is accepted.
			invoking = false;
		}
	}
}
