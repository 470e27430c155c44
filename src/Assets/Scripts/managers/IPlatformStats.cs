// A platform's achievements.
public interface IPlatformStats {
	/// <summary>
	/// True when the platform answered; a failed sign-in can come later.
	/// </summary>
	bool Initialize();
	/// <summary>
	/// Unknown ids read false.
	/// </summary>
	bool GetAchievement(string achvmnt);
	void UnlockAchievement(string achvmnt);
	void ClearAchievement(string achvmnt);
	void ResetAllStats();
}
