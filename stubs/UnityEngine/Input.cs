// Stand-in for UnityEngine's Input, KeyCode and Touch (Unity 3.x semantics), for running the game outside Unity.
using System.Collections.Generic;

namespace UnityEngine {

	public enum KeyCode { Backspace, Alpha1, Alpha2, Alpha3, Alpha4, L, F1, LeftShift, LeftControl }
	public enum TouchPhase { Began, Ended }
	public struct Touch { public Vector2 position; public TouchPhase phase; }

	public static class Input {
		// Held buttons ("Quit", ...), keys (KeyCode names) and mouse buttons ("mouse 0"), now and in the previous frame.
		static HashSet<string> held = new HashSet<string>(), prev = new HashSet<string>();
		static Dictionary<string, float> axes = new Dictionary<string, float>();

		public static Vector3 mousePosition;
		public static Vector3 acceleration { get { return Vector3.zero; } }
		public static int touchCount { get { return 0; } }
		public static Touch[] touches { get { return new Touch[0]; } }

		// Stand-in only: the host sets the state of the next frame; the Engine calls EndFrame after each frame.
		public static void Hold(string nameOrKey) { held.Add(Key(nameOrKey)); }
		public static void Release(string nameOrKey) { held.Remove(Key(nameOrKey)); }
		public static void SetMouseButton(int button, bool down) { if (down) Hold("mouse " + button); else Release("mouse " + button); }
		internal static void EndFrame() { prev = new HashSet<string>(held); }
		internal static void Reset() { held.Clear(); prev.Clear(); axes.Clear(); mousePosition = Vector3.zero; }

		// Unity's key names for letters ("n") are the KeyCode names in lower case.
		static string Key(string name) { return name.Length == 1 ? name.ToUpperInvariant() : name; }
		static bool Down(string name) { return held.Contains(name) && !prev.Contains(name); }

		public static bool GetKey(KeyCode key) { return held.Contains(key.ToString()); }
		public static bool GetKeyDown(KeyCode key) { return Down(key.ToString()); }
		public static bool GetKeyDown(string name) { return Down(Key(name)); }
		public static bool GetButtonDown(string name) { return Down(name); }
		public static bool GetMouseButton(int button) { return held.Contains("mouse " + button); }
		public static bool GetMouseButtonDown(int button) { return Down("mouse " + button); }
		public static bool GetMouseButtonUp(int button) { return prev.Contains("mouse " + button) && !held.Contains("mouse " + button); }
		public static float GetAxis(string name) { float v; axes.TryGetValue(name, out v); return v; }
		public static bool anyKeyDown { get { foreach (string n in held) if (!prev.Contains(n)) return true; return false; } }
	}
}
