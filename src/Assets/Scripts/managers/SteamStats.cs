/*
 * Passes achievement calls through to Steam user stats. Initialize also requests the current
 * stats, and each unlock or clear is stored at once with StoreStats.
 */
using UnityEngine;

// Achievements through Steam user stats.
[System.Serializable]
public class SteamStats : MonoBehaviour, IPlatformStats {

	private ManagedSteam.Stats Stats {
		get { return Steamworks.SteamInterface.Stats; }
	}

	public virtual bool Initialize() {
		return Steamworks.SteamInterface != null && Stats.RequestCurrentStats();
	}

	public virtual bool GetAchievement(string achvmnt) {
		bool achieved;
		// An achievement Steam can't report reads as not unlocked.
		return Stats.GetAchievement(achvmnt, out achieved) && achieved;
	}

	public virtual void UnlockAchievement(string achvmnt) {
		Stats.SetAchievement(achvmnt);
		Stats.StoreStats();
	}

	public virtual void ClearAchievement(string achvmnt) {
		Stats.ClearAchievement(achvmnt);
		Stats.StoreStats();
	}

	public virtual void ResetAllStats() {
		Stats.ResetAllStats(true);
	}
}
