/*
 * Keeps one persistent app object across scenes, destroying later copies. On the surviving copy,
 * Start initializes the managers in a fixed order and then the UI. Store initialization leads to a
 * delayed ad setup. Update forwards the back key and clicks to UiManager, and the methods in the
 * plugin region relay platform messages to Helper's events.
 */
using UnityEngine;
using UnityEngine.UI;
using MelvoVel.Ads;
using MelvoVel.Foundation;
using MelvoVel.HouseAd;
using MelvoVel.Store;

public class AppController : MonoBehaviour {

	public SimpleTimer gameTimer;
	public Image fadeOverlay;

	public AudioSource audioSource;
	public AudioSource bgSound;

	public bool clearCache;
	public int targetFrameRate;
	public UiView[] preloadedViews;

	private static AppController self;
	private bool init;

	public static event System.Action OnInitialized = delegate{ };

	public GameObject GetGameObject() {
		return gameObject;
	}

	void Awake() {

		Application.targetFrameRate = targetFrameRate;

		// This runs in Awake, before InitializedApp, so managers such as GameManager read the
		// cleared preferences.
		if(clearCache) {
			PlayerPrefs.DeleteAll();
		}

		gameObject.name = "app";
		// The static self keeps the first instance; a copy from a reloaded scene is destroyed.
		if(self == null) {
			self = this;
			DontDestroyOnLoad(self);
		} else 
		if(self != this) {
			Destroy(gameObject);
		}
	}

	void Start() {
		// Stops a copy that is being destroyed from initializing the managers a second time.
		if(self != this) {
			return;
		}

		InitializedApp();

		UiConfig uiConfig = AppConfig.GetUiConfig();
		// The overlay is written into the shared AppConfig UiConfig before UiManager.Initialize
		// receives it.
		uiConfig.fadeOverlay = fadeOverlay;
		UiManager.Initialize(this, uiConfig, preloadedViews);
	}

	public void InitializedApp() {

		// The method is public, so this flag keeps repeated calls from initializing the managers
		// twice.
		if(init == false) {
			init = true;

			RegisterEvents();
			LocaleManager.Initialize();
			int lastSelectedLevelIndex = LevelManager.GetLastSelectedLevelIndex(); 
			// The stored index is cast to LevelKey, and the key returned for that level selects
			// the stat data.
			string levelKey = LevelManager.SelectLevel((LevelKey) lastSelectedLevelIndex);
			StatManager.SetKey(levelKey, true);

			SoundConfig soundConfig = AppConfig.GetSoundConfig();
			// The recycle source is set on the same config object before SoundManager.Initialize
			// reads it.
			soundConfig.sourceToRecycle = audioSource;
			SoundManager.Initialize(this, AppConfig.GetSoundConfig());
			GameCenterManager.Initialize(AppConfig.GetGameCenterConfig());
			// This supplies the timer that GameManager.Play and End use.
			GameManager.Initialize(gameTimer);
			ModalManager.Initialize(this);

			bool hasPermission = Helper.HasPermission(AndroidPermission.WRITE_EXTERNAL_STORAGE); 
			// If permission is missing now, OnAndroidPermissionGrantedCallback later initializes
			// HouseAd again with true.
			MelvoVel.HouseAd.HouseAd.Initialize(gameObject, hasPermission);
			SchemeManager.Initialize();
			MelvoVel.Store.StoreManager.Initialize(StoreInitCallback);


			SoundManager.Play(bgSound);
		}
	}

	void StoreInitCallback() {
		// if there is no default selected character
		if(!MelvoVel.Store.StoreManager.HasBought("char0")) {
			MelvoVel.Store.StoreManager.SetItemAsDefault(StoreName.Character, "char0");
		}
		// Ad setup waits one second after the store reports ready, so the purchase check below
		// sees the store's state.
		Invoke("InitAdManager", 1f);
	}

	void InitAdManager() {
		AdSettings.GetInstance();
		// Owning this item shows the restore modal and is passed to AdManager.
		bool hasRemoveAdItem = MelvoVel.Store.StoreManager.HasBought("com.thecyravan.boowee.removead");
		if(hasRemoveAdItem) {
			ModalManager.DisplayRestorePurchaseModal(true);
		}
		AdManager.Initialize(gameObject, hasRemoveAdItem, null);	
	}

	void Update () {

		// NOTES:
		// Android Back Button triggers Keycode.Escape
		// iOS doesn't have a back button
		if(Input.GetKeyUp(KeyCode.Escape)) {
			UiManager.OnBackButtonPressed();
		}

		// notes:
		// this makes sure that we cant click the board
		// when an animation exists and if we have an action
		// that is tied to the click event
		if(Input.GetMouseButtonDown(0)) {
			UiManager.OnClicked();
		}
	}

	void RegisterEvents() {
		Helper.OnAndroidPermissionGrantedCallback += OnAndroidPermissionGrantedCallback;
	}

	void OnAndroidPermissionGrantedCallback(string permissionString) {
		// ask for update if any
		MelvoVel.HouseAd.HouseAd.Initialize(gameObject, true);
	}

	void OnApplicationPause(bool paused) {
		if(paused) {
			StatManager.SaveStatData();
		}
	}

	void OnLevelWasLoaded() {
		UiManager.OnLevelWasLoaded();
	}

	void OnApplicationQuit() {
		Application.CancelQuit();
		StatManager.SaveStatData();
		Application.Quit();
	}

	/// <summary>
	/// Uses the surviving instance to run the coroutine, so self must already be set by Awake.
	/// </summary>
	public static void WaitAction(System.Action action, float delay) {
		self.StartCoroutine(_WaitAction(action, delay));
	}

	static System.Collections.IEnumerator _WaitAction(System.Action action, float delay) {
		yield return new WaitForSeconds(delay);
		if(action != null) {
			action();
		}
	}

	#region Plugins Callback

	void OnAndroidPermissionGranted(string permission) {
		Helper.RaiseOnAndroidPermissionGrantedCallback(permission);
	}

	void OnAndroidPermissionDeniedOnce(string permission) {
		Helper.RaiseOnAndroidPermissionDeniedOnceCallback(permission);
	}

	void OnAndroidPermissionDeniedForever(string permission) {
		Helper.RaiseOnAndroidPermissionDeniedForeverCallback(permission);
	}

	void OnClickedAndroidAlertDialogPositiveButton() {
		Helper.RaiseOnAndroidAlertDialogPositiveCallback();
	}

	void OnClickedAndroidAlertDialogNegativeButton() {
		Helper.RaiseOnAndroidAlertDialogNegativeCallback();
	}
	
	void OnAndroidNetworkStateChangeCallback(string isConnectedToInternet) {
		// Only the exact, case-sensitive string "true" counts as connected.
		bool isConnected = isConnectedToInternet.Equals("true") ? true : false;
		Helper.RaiseOnAndroidNetworkStateChangeCallback(isConnected);
	}
	#endregion
}
