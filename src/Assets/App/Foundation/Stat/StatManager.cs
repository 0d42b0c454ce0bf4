/*
 * Tracks a running score for the current round and saved statistics for each key: best, last and
 * total score, games played and time spent. These statistics are stored as JSON in PlayerPrefs.
 * Callers pick a key with SetKey, which loads that key's data once, and until then the getters and
 * adders log and return 0. AddScore updates the round score, then the best score, then the
 * percentage progress toward the best score. Along the way it notifies the optional IStatEvents
 * listener and any popup conditions that match. Flush ends a round, and SaveStatData writes the
 * changes back.
 */
using System;
using System.Text;
using UnityEngine;

namespace MelvoVel.Foundation
{
  public sealed class StatManager
  {
    const string STAT_DATA_KEY_POSTFIX = "_stat_data";
    static StatData _statData;

    static bool statDataWasLoaded = false;
    /// <summary>
    /// Each load sets this to false, so SaveStatData writes only after an adder has changed the
    /// data.
    /// </summary>
    static bool statDataWasModified = true;
    static bool scoreDataKeyWasSelected = false;
    static string selectedKey;
    static StringBuilder formattedString = new StringBuilder();

    static int currentScore;
    static int _bestScoreProgress;

    /// <summary>
    /// Stays set for the whole round, so OnBestScoreExceed fires once per round. Flush clears it.
    /// </summary>
    static bool isBestScoreWasExceeded;
    static bool isTimeForBestScoreCelebration = false;

    static float bestScoreProgressPopupStartXPosition;
    static float bestScoreProgressPopupEndXPosition;
    static float bestScoreCompletionPopupCurrentPosition;
    static BestScoreProgressPopupCondition[] bestScoreProgressPopupCondition;

    static IStatEvents statDataEvent;

    static bool debug = false;

    private StatManager()
    {

    }

    public static int GetBestScoreProgress()
    {
      return _bestScoreProgress;
    }

    public static void SetEventListener(MonoBehaviour listener)
    {
      // A listener that does not implement IStatEvents becomes null, which turns off all event
      // calls.
      statDataEvent = listener as IStatEvents;
    }

    public static void SetKey(string key, bool loadStatData = true)
    {
      // Changing to a different key makes the next LoadStatData read from PlayerPrefs again.
      // Setting the same key keeps the data already loaded.
      if (key != selectedKey)
        statDataWasLoaded = false;

      selectedKey = key;

      if (loadStatData)
        LoadStatData();
    }

    public static string GetKey()
    {
      return selectedKey;
    }
    
    static string GetKeyWithPostfix(string key)
    {
        return key + STAT_DATA_KEY_POSTFIX;
    }

    public static bool KeyWasSelected()
    {
      if (selectedKey == null)
      {
        Print("Key not found.");
        return false;
      }

      return true;
    }

    public static void LoadStatData()
    {
      if (!KeyWasSelected())
        return;

      // Loads at most once for each selected key. Later calls only log a message.
      if (statDataWasLoaded == false)
      {
        statDataWasLoaded = true;
        statDataWasModified = false;
        _statData = LoadStatData(selectedKey);

        if (statDataEvent != null)
          statDataEvent.OnScoreWasLoaded();

        Print("Stat data was loaded successfully!");
      }
      else
        Print("Stat data was already loaded.");
    }

    public static StatData LoadStatData(string key)
    {
      // Data for key "level1" is stored under "level1_stat_data". If that entry is missing, a new
      // StatData is returned.
      string prefsKey = GetKeyWithPostfix(key);
      if (PlayerPrefs.HasKey(prefsKey))
      {
        return JsonUtility.FromJson<StatData>(PlayerPrefs.GetString(prefsKey));
      }
      else
      {
        return new StatData();
      }
    }

    public static string GetSelectedKey()
    {
      return selectedKey;
    }

    public static void SetBestScoreProgressPopupCondition(BestScoreProgressPopupCondition[] _popupCondition)
    {
      bestScoreProgressPopupCondition = _popupCondition;
    }

    public static void SetBestScoreProgressPopupXPosition(float startXPos, float endXPos)
    {
      bestScoreProgressPopupStartXPosition = startXPos;
      bestScoreProgressPopupEndXPosition = endXPos;
    }

    public static float GetBestScoreProgressPopupXPosition()
    {
      // Maps the progress percentage onto the popup's x range. For example, start 0, end 200 and
      // progress 75 give 0 + 2 * 75 = 150.
      float totalDistance = bestScoreProgressPopupEndXPosition - bestScoreProgressPopupStartXPosition;
      float distancePerPercent = totalDistance / 100;

      return bestScoreProgressPopupStartXPosition + (distancePerPercent * _bestScoreProgress);
    }

    public static bool IsTimeForBestScoreCelebration()
    {
      return isTimeForBestScoreCelebration;
    }

    public static void ClearBestScoreCelebration()
    {
      isTimeForBestScoreCelebration = false;
    }

    static bool IsScoreDataWasLoaded()
    {
      if (statDataWasLoaded == false)
      {
        Print("Score was not loaded.");
      }

      return statDataWasLoaded;
    }

    public static int AddScore(int score)
    {
      if (!IsScoreDataWasLoaded())
      {
        return 0;
      }

      statDataWasModified = true;

      // add score or deduct score
      currentScore += score;

      // The best score is updated before progress, so once the round beats it, progress becomes
      // 100. For example, best 200 and current 250 set best to 250 and progress to 100.
      CalculateBestScore();
      CalculateBestScoreProgress();

      _statData.totalScore += score;

      if (statDataEvent != null)
        statDataEvent.OnScoreUpdate(currentScore);

      return currentScore;
    }

    public static int AddTotalPlayed(int value)
    {
      if (IsScoreDataWasLoaded())
      {
        statDataWasModified = true;
        _statData.totalPlayed += value;
        return _statData.totalPlayed;
      }
      return 0;
    }

    public static int GetTotalPlayed()
    {
      if (IsScoreDataWasLoaded())
      {
        return _statData.totalPlayed;
      }
      return 0;
    }

    public static long GetTotalTimeSpent()
    {
      if (IsScoreDataWasLoaded())
      {
        return _statData.totalTimespent;
      }
      return 0;
    }

    public static long AddTotalTimeSpent(float elapsedSeconds)
    {
      if (IsScoreDataWasLoaded())
      {
        statDataWasModified = true;
        // The cast drops the fraction on each call, so 2.9 s adds 2.
        _statData.totalTimespent += (long)elapsedSeconds;
        return _statData.totalTimespent;
      }
      return 0;
    }

    public static string GetFormattedTotalTimeSpent()
    {
      return IsScoreDataWasLoaded()
        ? FormatSeconds(_statData.totalTimespent) :
        FormatSeconds(0);
    }

    public static int GetAverage()
    {
      if (IsScoreDataWasLoaded())
      {
        return _statData.average;
      }

      return 0;
    }

    public static int GetCurrentScore()
    {
      return currentScore;
    }

    public static int GetLastScore()
    {
      if (IsScoreDataWasLoaded())
      {
        return _statData.lastScore;
      }

      return 0;
    }

    public static long GetTotalScore()
    {
      if (IsScoreDataWasLoaded())
      {
        return _statData.totalScore;
      }

      return 0;
    }

    public static int GetBestScore()
    {
      if (IsScoreDataWasLoaded())
      {
        return _statData.bestScore;
      }

      return 0;
    }

    public static void SaveStatData()
    {
      // Writes only when data is loaded and has changed since the last load or save.
      if (statDataWasLoaded && statDataWasModified)
      {
        statDataWasModified = false;
        PlayerPrefs.SetString(GetKeyWithPostfix(GetKey()), JsonUtility.ToJson(_statData));

        Print("Score was saved!");
      }
    }

    public static void Flush()
    {
      // Keeps the finished round as lastScore, then resets the round state and the popup flags. It
      // does not write to PlayerPrefs.
      _statData.lastScore = currentScore;
      currentScore = 0;
      _bestScoreProgress = 0;
      isBestScoreWasExceeded = false;
      ClearProgressCompletionPopup();
      Print("Score was flushed");
    }

    static void CalculateBestScore()
    {
      if (IsScoreDataWasLoaded() && currentScore > _statData.bestScore)
      {
        // OnBestScoreExceed and the celebration flag fire the first time the best score is passed
        // in a round. OnBestScoreUpdate fires on every later increase.
        if (!isBestScoreWasExceeded)
        {
          isBestScoreWasExceeded = true;
          isTimeForBestScoreCelebration = true;
          if (statDataEvent != null) statDataEvent.OnBestScoreExceed(currentScore);
        }
        _statData.bestScore = currentScore;

        if (statDataEvent != null) statDataEvent.OnBestScoreUpdate(currentScore);
      }
    }

    static void CalculateBestScoreProgress()
    {
      // Stops recomputing once progress reaches 100, so lower scores later in the same round do
      // not reduce it until Flush.
      if (_bestScoreProgress < 100 && IsScoreDataWasLoaded())
      {
        // The result is truncated to an int. For example, current 150 with best 200 gives 75, and
        // a best of 0 gives 0.
        int _newProgress = _statData.bestScore == 0 ? 0 : (int)((float)currentScore / _statData.bestScore * 100);

        if (_newProgress != _bestScoreProgress)
        {
          _bestScoreProgress = _newProgress;

          if (statDataEvent != null)
            statDataEvent.OnBestScoreProgressValueChange(_bestScoreProgress);
        }

        CalculateProgressCompletionPopup();
      }
    }

    public static int GetBestScoreProgress(int _currentScore, int _bestScore)
    {
      return _bestScore == 0 ? 0 : (int)((float)_currentScore / _bestScore * 100);
    }

    static void CalculateProgressCompletionPopup()
    {
      if (bestScoreProgressPopupCondition != null)
      {
        for (int i = 0; i < bestScoreProgressPopupCondition.Length; i++)
        {
          // Each condition fires its popup event at most once per round.
          // ClearProgressCompletionPopup resets them during Flush.
          if (bestScoreProgressPopupCondition[i].IsConditionMeetWithValue(_bestScoreProgress) && bestScoreProgressPopupCondition[i].WasPoppedUp() == false)
          {
            bestScoreProgressPopupCondition[i].SetPoppedUp(true);

            if (statDataEvent != null)
            {
              statDataEvent.OnShowBestScoreProgressCompletionPopup(_bestScoreProgress);
            }
          }
        }
      }
    }

    static void ClearProgressCompletionPopup()
    {
      if (bestScoreProgressPopupCondition != null)
      {
        for (int i = 0; i < bestScoreProgressPopupCondition.Length; i++)
        {
          bestScoreProgressPopupCondition[i].SetPoppedUp(false);
        }
      }
    }

    static string FormatSeconds(double seconds)
    {
      // Zero or negative time is shown as "-".
      if (seconds <= 0)
        return "-";

      TimeSpan t = TimeSpan.FromSeconds(seconds);

      // Reuses one shared builder and skips units that are zero. For example, 3725 s gives "1h 2m
      // 5s " with a trailing space.
      formattedString.Length = 0;

      if (t.Days > 0)
        formattedString.Append(t.Days.ToString()).Append("d ");
      if (t.Hours > 0)
        formattedString.Append(t.Hours.ToString()).Append("h ");
      if (t.Minutes > 0)
        formattedString.Append(t.Minutes.ToString()).Append("m ");
      if (t.Seconds > 0)
        formattedString.Append(t.Seconds.ToString()).Append("s ");

      return formattedString.ToString();
    }

    public static void Print(string message)
    {
      // Logs only when the static debug flag is set.
      if (debug)
        Debug.Log("ScoreManager : " + message);
    }
  }
}
