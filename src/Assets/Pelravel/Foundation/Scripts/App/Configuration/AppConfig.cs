using System.IO;
using System.Collections.Generic;
using UnityEngine;
#if UNITY_EDITOR
using UnityEditor;
#endif

namespace MelvoVel.Foundation {
	public class AppConfig : ScriptableObject {

		private const string ASSET_NAME 		= "AppConfig";
		private const string ASSET_PATH 		= "Pelravel/Foundation/AppConfig/Resources";
		private const string ASSET_EXTENSION 	= ".asset";

		[SerializeField] private UiConfig uiConfig = new UiConfig();

		[SerializeField] List<Level> levels = new List<Level>();

		[SerializeField] List<GameCenterInfo> gameCenterInfos = new List<GameCenterInfo>();
		[SerializeField] GameCenterConfig gameCenterConfig = new GameCenterConfig();

		[SerializeField] LocaleConfig localeConfig = new LocaleConfig();

		[SerializeField] SoundConfig sound = new SoundConfig();

		[SerializeField] List<Links> links = new List<Links>();

		#region Editor Only
		public bool isUiViewExpanded;
		public bool isLevelExpanded;
		public bool isGameCenterExpanded;
		public bool isLanguageExpanded;
		public bool isSoundExpanded;
		public bool isLinkExpanded;
		public bool isInventoryExpanded;
		#endregion

		private static AppConfig self;

		public static AppConfig GetInstance() {

			if(self == null) {
				self = Resources.Load(ASSET_NAME) as AppConfig;
				if(self == null) {
					self = CreateInstance<AppConfig>();
				}
			}
			return self;
		}

		public static List<Level> GetLevels() {
			return GetInstance().levels;
		}

		public static List<GameCenterInfo> GetGameCenterInfo() {
			return GetInstance().gameCenterInfos;
		}

		public static GameCenterConfig GetGameCenterConfig() {
			return GetInstance().gameCenterConfig;
		}

		public static LocaleConfig GetLocaleConfig() {
			return GetInstance().localeConfig;			
		}

		public static UiConfig GetUiConfig() {
			return GetInstance().uiConfig;			
		}

		public static SoundConfig GetSoundConfig() {
			return GetInstance().sound;
		}

		public static List<Links> GetLinks() {
			return GetInstance().links;
		}

		private static void DirtyEditor() {
			#if UNITY_EDITOR
			EditorUtility.SetDirty(GetInstance());
			#endif
		}

		public static void SettingsChanged() {
			DirtyEditor();
		}

		public static void WriteFile(string directory, string filename, string contents) {

			string directoryPath = Path.Combine(Application.dataPath, directory);
			if(!Directory.Exists(directoryPath)) {
				Directory.CreateDirectory(directoryPath);
			}
			string path = directoryPath + filename;
			File.WriteAllText(path, contents);

			#if UNITY_EDITOR
			AssetDatabase.ImportAsset("Assets/"+directory+filename);
			#endif
		}
	}
}
