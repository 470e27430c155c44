/// <summary>
/// Distribution targets; STEAM is an alias with SteamDesktop's value.
/// </summary>
[System.Serializable]
public enum Distribution {
	SteamDesktop,
	MobileAppStore,
	OSX,
	STEAM = SteamDesktop
}
