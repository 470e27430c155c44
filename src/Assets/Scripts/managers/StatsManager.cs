/*
 * Wraps a platform stats backend that is added by script name to the GameObject named
 * "PlatformManager". Initialize must run first, and it succeeds only if the backend's own
 * Initialize returns true. Until then, every achievement and reset call logs a warning and does
 * nothing, and AchievementUnlocked returns false. A successful start also puts a StatHooks
 * component on the same object and stores it in the static Hook.
 */
using UnityEngine;

public class StatsManager : MonoBehaviour
{
	private IPlatformStats _stats;
	private bool _isInitialized;
	public bool resetStats;

	/// <summary>
	/// Static and shared by all instances, and stays null until an Initialize call succeeds.
	/// </summary>
	public static StatHooks Hook;

	public StatsManager()
	{
		resetStats = true;
	}

	public virtual void Initialize(string scriptName)
	{
		Debug.Log("Attempting to initialize support for Stats");
		// The backend type is picked at run time from scriptName, so the same manager can drive
		// different platforms.
		_stats = (IPlatformStats)GameObject.Find("PlatformManager").AddComponent(scriptName);

		if (_stats != null)
		{
			_isInitialized = _stats.Initialize();

			if (_isInitialized)
			{
				Debug.Log(scriptName + " is initialized and ready for use.");

				//We also need to hook in our event listners
				Hook = (StatHooks)GameObject.Find("PlatformManager").AddComponent("StatHooks");
			}
			else
				Debug.LogWarning("Failed to initialize " + scriptName + ". Stats will remain disabled.");
		}
		else
			Debug.LogWarning("Failed to add componenet " + scriptName + ". Stats will remain disabled.");
	}

	public virtual bool AchievementUnlocked(string achvmnt)
	{
		if (_isInitialized)
			return _stats.GetAchievement(achvmnt);
		else
		{
			Debug.LogWarning("Stats are not initialized. Unable to determine if achievement is unlocked.");
			return false;
		}
	}

	public virtual void UnlockAchievement(string achvmnt)
	{
		if (_isInitialized)
			_stats.UnlockAchievement(achvmnt);
		else
			Debug.LogWarning("Stats are not initialized. Unable to unlock achievement.");
	}

	public virtual void ClearAchievement(string achvmnt)
	{
		if (_isInitialized)
			_stats.ClearAchievement(achvmnt);
		else
			Debug.LogWarning("Stats are not initialized. Unable to clear achievement.");
	}

	public virtual void ResetAllStats()
	{
		if (_isInitialized)
			_stats.ResetAllStats();
		else
			Debug.LogWarning("Stats are not initialized. Unable to reset stats.");
	}

	public virtual bool isInitialized
	{
		get { return _isInitialized; }
	}
}
