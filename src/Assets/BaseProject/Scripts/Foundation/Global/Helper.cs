/*
 * Static Unity utilities, most of which call static methods on Java classes whose names share one
 * package prefix. Screen sharing captures a region at end of frame in a coroutine, encodes it as
 * PNG then base64, and passes it to a Java share call, while a static flag drops new captures
 * until the current one finishes. Permission and alert-dialog requests store the caller's
 * callbacks in static events, and the public Raise methods fire whatever the latest request
 * stored. The animation helpers are coroutines driven by a progress value that frame time moves
 * from 0 to 1.
 */
using System;
using System.Security.Cryptography;
using System.Collections;
using System.Runtime.InteropServices;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

namespace MelvoVel.Foundation
{
	public static class Helper
	{
		/// <summary>
		/// Joined with a short class name to form each Java class name below, such as the prefix
		/// plus "Permission".
		/// </summary>
		private const string unityPackage = "com.lanlara.melvovelfoundation.";

		/// <summary>
		/// Destroyed right after ShareImage returns, so it holds valid pixels only inside the
		/// capture callback.
		/// </summary>
		private static Texture2D screenShot;
		/// <summary>
		/// Set from the capture coroutine's first step until its end; ShareScreen calls in that
		/// window are dropped along with their callbacks.
		/// </summary>
		private static bool hasImageShareProcessPending = false;

		public static event Action<string> OnAndroidPermissionGrantedCallback;
		public static event Action<string> OnAndroidPermissionDeniedOnceCallback;
		public static event Action<string> OnAndroidPermissionDeniedForeverCallback;

		public static event Action<bool> OnAndroidNetworkStateChangeCallback;

		public static event Action OnAndroidAlertDialogPositiveCallback;
		public static event Action OnAndroidAlertDialogNegativeCallback;

		#region Image Share

		public static void ShareScreen (MonoBehaviour mono, string title, string text, Action callback = null)
		{
			if (!hasImageShareProcessPending) {
				InternalShareScreen (mono, new Rect (0, 0, Screen.width, Screen.height), title, text, callback);
			}
		}


		public static void ShareScreen (MonoBehaviour mono, Rect rect, string title, string text, Action callback = null)
		{
			if (!hasImageShareProcessPending) {
				InternalShareScreen (mono, rect, title, text, callback);
			}
		}

		private static void InternalShareScreen (MonoBehaviour mono, Rect rect, string title, string text, Action callback = null)
		{
			// StartCoroutine runs ITakeScreenShot up to its first yield at once, so the pending
			// flag is already set when this method returns.
			mono.StartCoroutine (ITakeScreenShot (rect, delegate {
				ShareImage (title, text, screenShot, callback);

				// ShareImage has already turned the pixels into a string, so the texture isn't
				// needed once it returns.
				UnityEngine.Object.Destroy (screenShot);
			}));
		}

		/// <summary>
		/// A null image sends an empty string instead of base64 PNG data. The callback runs as soon
		/// as the Java call returns.
		/// </summary>
		public static void ShareImage (string title, string text, Texture2D image, Action callback = null)
		{
			string base64;
			if (image != null) {
				var fileData = image.EncodeToPNG ();

				base64 = System.Convert.ToBase64String (fileData);
			} else {
				base64 = string.Empty;
			}
			var imgShare = new AndroidJavaClass (unityPackage + "ImageShare");
			// Disposing releases the Java class reference right after the call.
			using (imgShare) {
				imgShare.CallStatic ("shareImage", title, text, base64);
			}

			if (callback != null) {
				callback ();
			}
		}

		private static IEnumerator ITakeScreenShot (Rect rect, Action endAction = null)
		{
			hasImageShareProcessPending = true;
			// Waiting for end of frame lets rendering finish, so ReadPixels reads the finished
			// frame.
			yield return new WaitForEndOfFrame ();

			// The rect's floats are truncated, so a 1920.7-wide rect gives a 1920-pixel texture.
			// RGB24 drops alpha.
			screenShot = new Texture2D ((int)rect.width, (int)rect.height, TextureFormat.RGB24, false);
			screenShot.ReadPixels (rect, 0, 0);
			screenShot.wrapMode = TextureWrapMode.Clamp;
			screenShot.Apply ();

			if (endAction != null) {
				endAction ();
			}

			// Cleared only after endAction returns, so a ShareScreen call made inside the callback
			// is ignored.
			hasImageShareProcessPending = false;
		}

		#endregion

		public static void ClearConsole ()
		{
			// Type.GetType returns null when the type can't be found, so this works only where
			// UnityEditor.dll is loaded, that is, in the editor.
			System.Type logEntries = System.Type.GetType ("UnityEditorInternal.LogEntries,UnityEditor.dll");
			MethodInfo clearConsoleMethod = logEntries.GetMethod ("Clear", BindingFlags.Static | BindingFlags.Public);
			
			clearConsoleMethod.Invoke (null, null);
		}

		#region Android Permission

		public static bool HasPermission (AndroidPermission permission)
		{
			var permissionModule = new AndroidJavaClass (unityPackage + "Permission");
			return permissionModule.CallStatic<bool> ("hasPermission", GetPermissionString (permission));
		}

		/// <summary>
		/// Each call replaces the stored callbacks, so only the latest request's handlers fire, and
		/// a null argument clears its slot.
		/// </summary>
		public static void RequestPremission (AndroidPermission permission, Action<string> grantedCallback = null, Action<string> deniedOnceCallback = null, Action<string> deniedForeverCallback = null)
		{
			SetPermissionCallback (grantedCallback, deniedOnceCallback, deniedForeverCallback);

			var permissionModule = new AndroidJavaClass (unityPackage + "Permission");
			permissionModule.CallStatic ("requestPermission",
									 GetPermissionString (permission),
									  "app",
									  "OnAndroidPermissionGranted",
									  "OnAndroidPermissionDeniedOnce",
									  "OnAndroidPermissionDeniedForever");
		}

		public static bool HasPermissionDeniedForever (AndroidPermission permission)
		{
			var permissionModule = new AndroidJavaClass (unityPackage + "Permission");
			return permissionModule.CallStatic<bool> ("hasPermissionDeniedForever", GetPermissionString (permission));
		}

		/// <summary>
		/// Assigning an event inside its own class sets the backing delegate, so this also drops
		/// handlers added elsewhere with +=.
		/// </summary>
		private static void SetPermissionCallback (Action<string> grantedCallback = null, Action<string> deniedOnceCallback = null, Action<string> deniedForeverCallback = null)
		{
			OnAndroidPermissionGrantedCallback = grantedCallback;
			OnAndroidPermissionDeniedOnceCallback = deniedOnceCallback;
			OnAndroidPermissionDeniedForeverCallback = deniedForeverCallback;
		}

		/// <summary>
		/// This class never calls the Raise methods itself. Each one fires the handler stored by
		/// the latest request and does nothing if that handler is null.
		/// </summary>
		public static void RaiseOnAndroidPermissionGrantedCallback (string permission)
		{
			if (OnAndroidPermissionGrantedCallback != null)
			{
				OnAndroidPermissionGrantedCallback (permission);
			}
		}

		public static void RaiseOnAndroidPermissionDeniedOnceCallback (string permission)
		{
			if (OnAndroidPermissionDeniedOnceCallback != null)
			{
				OnAndroidPermissionDeniedOnceCallback (permission);
			}
		}

		public static void RaiseOnAndroidPermissionDeniedForeverCallback (string permission)
		{
			if (OnAndroidPermissionDeniedForeverCallback != null)
			{
				OnAndroidPermissionDeniedForeverCallback (permission);
			}
		}

		#endregion

		#region Alert dialog

		/// <summary>
		/// Each call overwrites both button callbacks. The Java call receives "app", the title, the
		/// message, and each button label followed by a method name for that button.
		/// </summary>
		public static void ShowAndroidAlertDialog (string title, string message, string positiveButtonString, string negativeButtonString, Action positiveCallback = null, Action negativeCallback = null)
		{
			OnAndroidAlertDialogPositiveCallback = positiveCallback;
			OnAndroidAlertDialogNegativeCallback = negativeCallback;

			var alertBox = new AndroidJavaClass (unityPackage + "AlertBox");
			alertBox.CallStatic ("showAlertDialog",
								"app",
								title,
								message,
								positiveButtonString,
								"OnClickedAndroidAlertDialogPositiveButton",
								negativeButtonString,
								"OnClickedAndroidAlertDialogNegativeButton");
		}

		/// <summary>
		/// Fires the negative-button callback stored by the latest ShowAndroidAlertDialog; if none
		/// is stored, nothing happens.
		/// </summary>
		public static void RaiseOnAndroidAlertDialogNegativeCallback ()
		{
			if (OnAndroidAlertDialogNegativeCallback != null)
			{
				OnAndroidAlertDialogNegativeCallback ();
			}
		}

		public static void RaiseOnAndroidAlertDialogPositiveCallback ()
		{
			if (OnAndroidAlertDialogPositiveCallback != null)
			{
				OnAndroidAlertDialogPositiveCallback ();
			}
		}

		#endregion

		#region App Install Check

		public static bool IsAndroidAppInstalled (string packageName)
		{
			var appInstall = new AndroidJavaClass (unityPackage + "AppInstall");
			var isInstalled = appInstall.CallStatic<bool> ("isAppInstalled", packageName);

			return isInstalled;
		}

		#endregion

		#region Network change listener

		public static void SetAndroidNetworkStateChangeCallback (Action<bool> isConnectedToInternet = null)
		{
		}

		/// <summary>
		/// Reads the current activity from UnityPlayer's static currentActivity field and lets the
		/// Java connectivity check decide the result.
		/// </summary>
		public static bool IsConnectedToInternet ()
		{
			var networkChange = new AndroidJavaClass (unityPackage + "NetworkChangeReceiver");
			var activity = new AndroidJavaClass ("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject> ("currentActivity");

			var isConnected = networkChange.CallStatic<bool> ("getConnectivityStatus", activity);
			return isConnected;
		}

		/// <summary>
		/// Listeners subscribe from outside with +=; this class never assigns the event.
		/// </summary>
		public static void RaiseOnAndroidNetworkStateChangeCallback (bool isConnectedToInternet)
		{
			if (OnAndroidNetworkStateChangeCallback != null)
			{
				OnAndroidNetworkStateChangeCallback (isConnectedToInternet);
			}
		}

		#endregion

		#region Current Activity

		public static string GetAndroidCurrentActivityClassName ()
		{
			var util = new AndroidJavaClass (unityPackage + "Util");
			var className = util.CallStatic<string> ("getCurrentActivityClassName");

			return className;
		}

		#endregion

		#region Native Methods

		[DllImport ("__Internal", EntryPoint = "_Share")]
		static extern void _Share (string text, string image);

		/// <summary>
		/// "__Internal" resolves the symbol inside the app binary itself, as in iOS builds.
		/// </summary>
		[DllImport ("__Internal")]
		public static extern void iOSReportAchievement (string achievementId, float progress, bool showsCompletionBanner);

		#endregion

		#region Global extension functions

		/// <summary>
		/// int.TryParse with default styles accepts surrounding whitespace and a leading sign. It
		/// rejects decimals, values outside the int range and null, so " -42" gives true while
		/// "4.2" and "3000000000" give false.
		/// </summary>
		public static bool IsNumeric (this string value)
		{
			int num = 0;
			return int.TryParse (value, out num);
		}

		public static bool IsNumeric (this char value)
		{
			int num = 0;
			// A single character parses only as one digit: '7' gives true, and '-' or '+' alone
			// gives false.
			return int.TryParse (value.ToString (), out num);
		}

		#endregion

		#region Private methods

		static string GetPermissionString (AndroidPermission permittion)
		{
			// Enum.ToString gives the member name, so members must be spelled exactly like the
			// Android permission constant; a member X becomes "android.permission.X".
			return "android.permission." + permittion.ToString ();
		}

		#endregion

		#region Animation

		/// <summary>
		/// Moves start to middle over time seconds, then middle to end over another time seconds,
		/// so the whole motion takes about twice time.
		/// </summary>
		public static void Animate (MonoBehaviour mono, Vector2 start, Vector2 middle, Vector2 end, float time, Action<Vector2, float> runAction, Action endCallback = null)
		{
			mono.StartCoroutine (Animator (start, middle, end, time, runAction, endCallback));
		}

		public static void Animate (MonoBehaviour mono, float time, Action<float> start, Action<float> end, Action callback = null)
		{
			mono.StartCoroutine (Animator (time, start, end, callback));
		}

		public static void Animate (MonoBehaviour mono, float time, Action<float> run, Action callback = null)
		{
			mono.StartCoroutine (Animator (time, run, callback));
		}

		/// <summary>
		/// The cast truncates, so going from 0 to 100 at progress 0.555 shows 55, and the final
		/// call at progress 1 shows exactly to.
		/// </summary>
		public static void Animate (this Text text, MonoBehaviour mono, float duration, int from, int to)
		{
			mono.StartCoroutine (
				Animator (duration, value =>
			{
				text.text = ((int)Mathf.Lerp (from, to, value)).ToString ();
			})
			);

		}

		/// <summary>
		/// ShakeRect takes shakeAmount before duration, which is why the order swaps here. Total
		/// time is (2 + 2 × shakeAmount) × duration, so the defaults give 8 legs, about 0.64 s.
		/// </summary>
		public static void Shake (this RectTransform rect, MonoBehaviour mono, Vector2 initPos, Vector2 startPos, Vector2 endPos, float duration = 0.08f, int shakeAmount = 3, Action callback = null)
		{
			mono.StartCoroutine (ShakeRect (rect, initPos, startPos, endPos, shakeAmount, duration, callback));
		}

		/// <summary>
		/// Progress starts at 0 and grows by deltaTime/time each frame; time 0.5 at 60 fps adds
		/// about 0.033 per frame, giving roughly 30 calls. A time of 0 makes the first increment
		/// infinite, so the run is run(0) and then run(1).
		/// </summary>
		private static IEnumerator Animator (float time, Action<float> run, Action callback = null)
		{
			var i = 0f;

			while (i <= 1)
			{
				run (i);
				yield return null;
				i += Time.deltaTime / time;
			}
			
			// Progress usually overshoots 1 and leaves the loop, so this call makes sure the exact
			// end value is applied.
			run (1);

			if (callback != null) 
			{
				callback ();
			}
		}

		private static IEnumerator Animator (float time, Action<float> start, Action<float> end, Action callback = null)
		{
			var i = 0f;

			while (i <= 1)
			{
				start (i);
				yield return null;
				i += Time.deltaTime / time;
			}
			
			start (1);
			
			// Reset so the second phase starts again from 0.
			i = 0f;
			
			while (i <= 1)
			{
				end (i);
				yield return null;
				i += Time.deltaTime / time;
			}
			
			end (1);

			if (callback != null) 
			{
				callback ();
			}
		}

		private static IEnumerator Animator (Vector2 start, Vector2 middle, Vector2 end, float time, Action<Vector2, float> runAction, Action endCallback = null)
		{
			var i = 0f;
			
			while (i <= 1)
			{
				// The float passed with the position is the current phase's progress, which
				// restarts at 0 for the middle-to-end half.
				runAction (Vector2.Lerp (start, middle, i), i);
				yield return null;
				i += Time.deltaTime / time;
			}
			
			runAction (middle, 1f);
			
			i = 0f;
			
			while (i <= 1)
			{
				runAction (Vector2.Lerp (middle, end, i), i);
				yield return null;
				i += Time.deltaTime / time;
			}
			
			runAction (end, 1f);

			if (endCallback != null) 
			{
				endCallback ();
			}
		}

		private static IEnumerator ShakeRect (RectTransform rect, Vector2 initPos, Vector2 startPos, Vector2 endPos, int shakeAmount, float duration, Action callback)
		{
			var i = 0f;
			
			while (i <= 1)
			{
				rect.anchoredPosition = Vector2.Lerp (initPos, startPos, i);
				
				yield return null;
				
				i += Time.deltaTime / duration;
			}
		
			for (var j = 0; j < shakeAmount; j++)
			{
				i = 0f;
				
				while (i <= 1)
				{
					rect.anchoredPosition = Vector2.Lerp (startPos, endPos, i);
					
					yield return null;
					
					i += Time.deltaTime / duration;
				}

				i = 0f;
				
				while (i <= 1)
				{
					rect.anchoredPosition = Vector2.Lerp (endPos, startPos, i);
					
					yield return null;
					
					i += Time.deltaTime / duration;
				}
			}

			i = 0f;
			
			while (i <= 1)
			{
				rect.anchoredPosition = Vector2.Lerp (startPos, initPos, i);
				
				yield return null;
				
				i += Time.deltaTime / duration;
			}
			
			// A leg can stop just short of its target. This assignment makes the rect finish
			// exactly at initPos.
			rect.anchoredPosition = initPos;

			if (callback != null) 
			{
				callback ();
			}
		}

		#endregion
	}
}
