/*
 * Tracks the selected level as a static index into AppConfig's level list. SelectLevel stores the
 * index, sets an in-memory flag and saves the index to PlayerPrefs. The getters log an error and
 * return a default until the flag is set, which happens again after every restart, while
 * GetLastSelectedLevelIndex still reads the saved value.
 */
using System.Collections.Generic;
using UnityEngine;

public sealed class LevelManager
{
	private const string SELECTED_LEVEL_KEY = "current_level";

	private static int currentLevelIndex = 0;
	
	private static bool levelWasSelected = false;
	
	private LevelManager () {}

	public static bool IsLevelWasSelected ()
	{
		return levelWasSelected;
	}

	public static string SelectLevel (LevelKey key)
	{
		if (MelvoVel.Foundation.AppConfig.GetLevels().Count > 0)
		{
			// The enum value is used directly as a list position, so LevelKey members must follow
			// the order of the configured levels.
			currentLevelIndex = (int)key;
			
			if(!levelWasSelected)
				levelWasSelected = true;
			
			PlayerPrefs.SetInt(SELECTED_LEVEL_KEY , (int)key);
			
			return MelvoVel.Foundation.AppConfig.GetLevels () [currentLevelIndex].GetKey();
		}
		Debug.LogError ("LevelManager : Level not found!");
		return null;
	}

	public static int GetSelectedLevelIndex ()
	{
		if (IsLevelWasSelected ())
		return currentLevelIndex;
		Debug.LogError ("LevelManager : Level not selected!");
		return 0;
	}
	
	public static int GetLastSelectedLevelIndex()
	{
		// PlayerPrefs.GetInt returns 0 when nothing was saved, the same value as the first level.
		return PlayerPrefs.GetInt(SELECTED_LEVEL_KEY);
	}

	public static Level GetSelectedLevel ()
    {
        if (IsLevelWasSelected())
        {
            return MelvoVel.Foundation.AppConfig.GetLevels()[currentLevelIndex];
        }
        Debug.LogError ("LevelManager : Level not selected!");
        return null;
    }

	public static string GetSelectedLevelKey ()
    {
        if (IsLevelWasSelected())
        {
            return MelvoVel.Foundation.AppConfig.GetLevels()[currentLevelIndex].GetKey();
        }
        Debug.LogError ("LevelManager : Level not selected!");
        return null;
    }

    public static List<Level> GetLevels ()
    {
        return MelvoVel.Foundation.AppConfig.GetLevels();
    }
}
