/*
 * Holds the active language and a key-to-text table loaded from CSV files in Resources, named
 * "Csv/" plus the lowercased language name, e.g. "Csv/english". Initialize runs once: it reads the
 * config, picks a language from the saved preference, the system language or the config default,
 * and loads that file. Change loads another language's file, and each successful load saves the
 * language to PlayerPrefs and raises OnInitialized. Translate looks keys up in the table and fills
 * placeholders in order.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using MelvoVel.Foundation;

namespace MelvoVel.Foundation
{
	public static class LocaleManager 
	{
		public static event Action OnInitialized = () => {};
		public static event Action<Language> OnChange = a => {};

		public static UnityEngine.Object csvFile;

		private const string RESOURCES_DIRECTORY = "Csv/";
		private static Language _currentLocale;	

		public static Language currentLocale 
	    {
			get {
				return _currentLocale;
			}
		}

		/// <summary>
		/// Replaced whenever a file is loaded; holds only the current language's texts.
		/// </summary>
		static Dictionary<string, string> words = new Dictionary<string, string>();

		static readonly string LOCALE_KEY = "locale_string";
		private static bool _isInit = false;
		private static LocaleConfig config;

		/// <summary>
		/// Determines whether this instance is initialized.
		/// </summary>
		/// <returns><c>true</c> if this instance is initialized; otherwise, <c>false</c>.</returns>
		public static bool IsInitialized ()
		{
			return _isInit;
		}

		/// <summary>
		/// Initialize.
		/// </summary>
		public static void Initialize ()
		{
			if (!_isInit)
			{
				_isInit = true;
				
				config = AppConfig.GetLocaleConfig();
	            ReadAsset(LoadAsset());
			}
		}

		/// <summary>
		/// Give the locale version.
		/// </summary>
		public static string GetVersion ()
		{
			return "0.0.1";
		}

		/// <summary>
		/// Reads the asset.
		/// </summary>
		/// <param name="textAsset">Text asset.</param>
		private static void ReadAsset (TextAsset textAsset, Action callback = null)
		{
			if (textAsset)
			{
				words.Clear();
				// Blank lines, including the empty ones that come from "\r\n" endings, are
				// dropped.
				var lines = textAsset.text.Split (new string[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries);

				for (int i = 0; i < lines.Length; i++)
				{
					// Splitting at the first comma only lets values contain commas; lines without
					// a comma are skipped, and a repeated key keeps its last value.
					var split = lines[i].Split (new char[] { ',' }, 2);

					if (split.Length == 2)
					{
						words[split[0]] = split[1];
					}
				}

				PlayerPrefs.SetInt (LOCALE_KEY, (int)_currentLocale);
				
				if(config.debug) Debug.Log ("LOCALE SAYS : LOCALE FOUND. CURRENT LOCALE : " + _currentLocale.ToString ().ToUpper ());

				// Fires on every successful load, including those done through Change, not just
				// the first.
				OnInitialized ();

			} else
			{
				if(config.debug) Debug.LogWarning ("LOCALE SAYS : LOCALE NOT FOUND");
			}
		}

		/// <summary>
		/// Loads the asset.
		/// </summary>
		private static TextAsset LoadAsset ()
		{
			TextAsset asset = null;
			
			if (PlayerPrefs.HasKey (LOCALE_KEY))
			{
				// The saved preference wins over the system language; if its file is missing, the
				// default locale is used.
				_currentLocale = (Language)(PlayerPrefs.GetInt (LOCALE_KEY));
				asset = (TextAsset)Resources.Load (RESOURCES_DIRECTORY + _currentLocale.ToString ().ToLower ());
				
			} else if (config.detectSystemLocale)
	        {
				_currentLocale = Application.systemLanguage;
	            asset = (TextAsset)Resources.Load(RESOURCES_DIRECTORY + _currentLocale.ToString().ToLower());
			}

			// A missing file for the saved or system language falls back to config.defaultLocale,
			// which may itself be missing, giving null.
			if (asset == null)
			{
				_currentLocale = config.defaultLocale;			
				asset = (TextAsset)Resources.Load (RESOURCES_DIRECTORY + _currentLocale.ToString().ToLower());
			}

			return asset;
		}

		/// <summary>
		/// Change the specified locale.
		/// </summary>
		/// <param name="locale">Locale.</param>
		public static void Change (Language locale)
		{
			// The current locale is set before loading, so it changes even when no file is found,
			// while the table and OnChange stay untouched.
			_currentLocale = locale;

			var textAsset = (TextAsset)Resources.Load (RESOURCES_DIRECTORY + _currentLocale.ToString().ToLower());

			if (textAsset != null)
			{
				ReadAsset (textAsset);
				OnChange (_currentLocale);
			}
	    }

		public static void Translate (this Text text, string localeStringKey)
		{
			text.text = Translate (localeStringKey);
		}

		/// <summary>
		/// Translate the specified localeStringKey.
		/// </summary>
		/// <param name="localeStringKey">Locale string key.</param>
	    public static string Translate (string localeStringKey, params string[] placeholderReplacedString)
	    {
	        // An unknown key is returned unchanged, so missing texts show their key.
	        if (words.ContainsKey(localeStringKey) && placeholderReplacedString.Length <= 0)
	        {
	            return words[localeStringKey];

	        } else if (words.ContainsKey(localeStringKey) && placeholderReplacedString.Length > 0)
	        {
	            var str = words[localeStringKey];

	            for (int i = 0; i < placeholderReplacedString.Length; i++)
				{
					// Each argument replaces the first remaining placeholder; e.g. with
					// placeholder P, "Score P of P" and arguments "3","5" gives "Score 3 of 5".
					// Surplus arguments are ignored, and an argument that contains the placeholder
					// is itself replaced by the next argument.
					var index = str.IndexOf(config.placeholder);

	                if (index != -1)
	                {
	                    str = str.Remove(index, config.placeholder.Length).Insert(index, placeholderReplacedString[i]);
	                }
	            }

	            return str;

	        } else
	        {
				return localeStringKey;
			}
		}

		/// <summary>
		/// To the lower case.
		/// </summary>
		/// <returns>The lower case.</returns>
		/// <param name="c">C.</param>
		private static char ToLowerCase (char c)
		{
			if ('A' <= c && 'Z' >= c)
			{
				c = (char)(c | 32);
			}
			return c;
		}
	}
}
