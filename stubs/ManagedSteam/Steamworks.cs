// Stand-in for the ManagedSteam Steamworks wrapper: overlay prints the URL, remote storage is a local folder, stats and achievements are kept in a file.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class Steamworks : MonoBehaviour
{
	public static ManagedSteam.Steam SteamInterface;

	void Awake() { SteamInterface = new ManagedSteam.Steam(); }

	void OnDestroy() { SteamInterface = null; }
}

namespace ManagedSteam
{
	public class Steam
	{
		public readonly Friends Friends = new Friends();
		public readonly RemoteStorage RemoteStorage = new RemoteStorage();
		public readonly Stats Stats = new Stats();
	}

	public class Friends
	{
		public void ActivateGameOverlayToWebPage(string url) { Console.WriteLine("Steam overlay: " + url); }
	}

	public class RemoteStorage
	{
		static string Dir { get { var d = Path.Combine(Application.persistentDataPath, "steam-remote"); Directory.CreateDirectory(d); return d; } }

		// Remote file names may hold folders ("published/name"), kept as folders here.
		static string[] Files() { var f = Directory.GetFiles(Dir, "*", SearchOption.AllDirectories); System.Array.Sort(f, StringComparer.Ordinal); return f; }

		// False where it cannot write, as Steam answers (a name that is a folder, say).
		public bool FileWrite(string name, byte[] data)
		{
			string p = Path.Combine(Dir, name);
			try { Directory.CreateDirectory(Path.GetDirectoryName(p)); File.WriteAllBytes(p, data); return true; }
			catch (Exception e) when (e is IOException || e is UnauthorizedAccessException) { return false; }
		}


		public byte[] FileRead(string name) { return FileExists(name) ? File.ReadAllBytes(Path.Combine(Dir, name)) : null; }

		public bool FileExists(string name) { return File.Exists(Path.Combine(Dir, name)); }

		public bool FileDelete(string name) { if (!FileExists(name)) return false; File.Delete(Path.Combine(Dir, name)); return true; }

		public int GetFileCount() { return Files().Length; }

		public string GetFileNameAndSize(int i, out int size) { var f = Files()[i]; size = (int)new FileInfo(f).Length; return Path.GetRelativePath(Dir, f).Replace(Path.DirectorySeparatorChar, '/'); }

		public long GetFileTimestamp(string name) { return FileExists(name) ? new DateTimeOffset(File.GetLastWriteTimeUtc(Path.Combine(Dir, name))).ToUnixTimeSeconds() : 0; }

		public bool FileShare(string name) { Console.WriteLine("Steam share: " + name); return FileExists(name); }
	}

	public class Stats
	{
		readonly HashSet<string> achieved = new HashSet<string>();

		public Stats() { RequestCurrentStats(); }

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "steam-stats.txt"); } }

		/// <summary>
		/// Loads the achievements from the file at once and returns true; Steam answers this
		/// request later through a callback.
		/// </summary>
		public bool RequestCurrentStats() { achieved.Clear(); if (File.Exists(FilePath)) achieved.UnionWith(File.ReadAllLines(FilePath)); return true; }

		/// <summary>
		/// Returns true for any name, including unknown ones, where Steam returns false for a name
		/// it does not define.
		/// </summary>
		public bool GetAchievement(string name, out bool done) { done = achieved.Contains(name); return true; }

		public bool SetAchievement(string name) { achieved.Add(name); return true; }

		public bool ClearAchievement(string name) { achieved.Remove(name); return true; }

		public bool StoreStats() { Directory.CreateDirectory(Application.persistentDataPath); File.WriteAllLines(FilePath, achieved); return true; }

		public bool ResetAllStats(bool achievementsToo) { if (achievementsToo) { achieved.Clear(); StoreStats(); } return true; }
	}
}
