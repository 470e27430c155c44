/*
 * Keeps a local set of unlocked achievement ids in step with Game Center. Initialize starts
 * sign-in, a successful sign-in loads each completed achievement into the set, and each new unlock
 * is added to the set and reported at full progress. Reads answer from the set alone, so until the
 * load finishes every achievement reads as locked.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using System.Collections.Generic;

// Achievements through Game Center (Unity's Social API). Game Center can't take an achievement back:
// clearing and resetting forget it here only, until the next start reloads it.
[System.Serializable]
public class GameCenterStats : MonoBehaviour, IPlatformStats {
	private HashSet<string> _unlocked = new HashSet<string>();

	public virtual bool Initialize() {
		Social.localUser.Authenticate(OnAuthenticated);
		return true;
	}

	private void OnAuthenticated(bool success) {
		if (success)
			Social.LoadAchievements(OnAchievementsLoaded);
		else
			Debug.LogWarning("Game Center sign-in failed.");
	}

	private void OnAchievementsLoaded(IAchievement[] achievements) {
		foreach (IAchievement achievement in achievements)
			if (achievement.completed) _unlocked.Add(achievement.id);
	}

	private void OnReported(bool success) {
		if (!success) Debug.LogWarning("Game Center did not take the achievement.");
	}

	public virtual bool GetAchievement(string achvmnt) {
		return _unlocked.Contains(achvmnt);
	}

	public virtual void UnlockAchievement(string achvmnt) {
		// Add returns false for an id already held, so a repeated unlock reports nothing to Game
		// Center.
		if (_unlocked.Add(achvmnt))
			Social.ReportProgress(achvmnt, 100.0, OnReported);
	}

	public virtual void ClearAchievement(string achvmnt) {
		_unlocked.Remove(achvmnt);
		Debug.LogWarning("Game Center can't clear achievement " + achvmnt + ".");
	}

	public virtual void ResetAllStats() {
		_unlocked.Clear();
		Debug.LogWarning("Game Center can't reset achievements.");
	}
}
