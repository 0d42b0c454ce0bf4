/*
 * Holds the Game Center setup for one level: a leaderboard and an ordered list of achievements,
 * each with a milestone score. Achievement completion is stored in PlayerPrefs under the
 * achievement's platform id, and GetAchievementId walks the list to pick the first achievement
 * still open for a score.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Achievement {
	[SerializeField] int milestone;
	[SerializeField] Id id;

	public bool expanded;

	public string GetId() {
		return id.GetPlatformBasedId();
	}

	public Id GetID() {
		return id;
	}

	public int GetMilestone() {
		return milestone;
	}

	public void SetMilestone(int milestone) {
		this.milestone = milestone;
	}

	/// <summary>
	/// Because &amp;&amp; binds before ?:, this returns false only when the milestone equals the
	/// argument and the stored value is 0, which PlayerPrefs returns for a missing key; e.g.
	/// milestone 10, score 10, nothing stored gives false, while score 5 gives true.
	/// </summary>
	public bool IsCompleted(int milestone) {
		return this.milestone == milestone && PlayerPrefs.GetInt(GetId()) == 0 ? false : true;
	}

	public void Complete() {
		PlayerPrefs.SetInt(GetId(), 1);
	}
}

[System.Serializable]
public class GameCenterInfo {
	[SerializeField] LevelKey levelKey;
    public bool expanded;
    public bool isLeaderboardExpanded;
    public bool isAchievementExpanded;

	[SerializeField] Leaderboard leaderboard = new Leaderboard();

	[SerializeField] List<Achievement> achievements = new List<Achievement>();

	public LevelKey GetLevelKey() {
		return levelKey;
	}

	public void SetLevelKey(LevelKey levelKey) {
		this.levelKey = levelKey;
	}

	public Leaderboard GetLeaderboard() {
		return leaderboard;
	}
	
	public void SetLeaderboard(Leaderboard leaderboard) {
		this.leaderboard = leaderboard;
	}

	public List<Achievement> GetAchievements() {
		return achievements;
	}
	
	public void SetAchievement(Achievement achievement) {
		achievements.Add(achievement);
	}

	/// <summary>
	/// Returns the id of the first achievement whose milestone equals score and is not yet
	/// completed, or null; it never calls Complete, so the same id keeps coming back until Complete
	/// runs.
	/// </summary>
	public string GetAchievementId(int score) {
		for(int i = 0, length = achievements.Count; i < length; i++) {
			if(!achievements[i].IsCompleted(score)) {
				return achievements[i].GetId();
			}
		}
		return null;
	}
	
	public string GetLeaderboardId() {
		return leaderboard.GetId();
	}
}
