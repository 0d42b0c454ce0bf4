/*
 * Serializable locale settings: fixed asset paths built from one base directory, plus a
 * placeholder text, a debug switch, the fallback language and whether to follow the system
 * language.
 */
using System;
using UnityEngine;

namespace MelvoVel.Foundation
{
  [Serializable]
  public class LocaleConfig
  {
    public const string LOCALE_DIRECTORY = "Pelravel/Foundation/Locale/";
    public const string EXPORT_PACKAGE_NAME = "Locale";
    /// <summary>
    /// These constants are joined at compile time, so changing the base directory moves every path
    /// built from it.
    /// </summary>
    public const string CSV_FOLDER_PATH = LOCALE_DIRECTORY + "Resources/Csv";
    public const string LOCALE_STRING_FILE_DIRECTORY = LOCALE_DIRECTORY + "Scripts/";
    public const string LOCALE_STRING_FILE_NAME = "LocaleString";
    public const string LOCALE_STRING_FILE_EXTENSION = ".cs";

    public string placeholder;
    public bool debug;

    public Language defaultLocale = Language.English;
    public bool detectSystemLocale = true;
  }
}
