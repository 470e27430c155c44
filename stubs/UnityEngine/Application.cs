// Stand-in for UnityEngine's Application, RuntimePlatform and Debug (Unity 3.x semantics), for running the game outside Unity.
using System;
using System.IO;

namespace UnityEngine {

	public enum RuntimePlatform { OSXPlayer = 1, WindowsPlayer = 2 }

	public static class Application {
		// dataPath (the folder holding Resources), persistentDataPath (where PlayerPrefs live), isEditor and platform
		// are set by the host and tests (stand-in only).
		public static string dataPath = Path.Combine(AppContext.BaseDirectory, "Assets");
		public static string persistentDataPath = Path.Combine(Path.GetTempPath(), "Splice");
		public static bool isEditor;
		public static RuntimePlatform platform = RuntimePlatform.WindowsPlayer;
		public static int targetFrameRate = -1;
		public static bool isPlaying { get { return true; } }

		public static void Quit() { Engine.Quit(); }
		public static void OpenURL(string url) { Console.WriteLine("OpenURL: " + url); }
	}

	public static class Debug {
		public static void Log(object message) { Console.WriteLine("[Log] " + message); }
		public static void LogWarning(object message) { Console.WriteLine("[Warning] " + message); }
		public static void LogError(object message) { Console.WriteLine("[Error] " + message); }
	}
}
