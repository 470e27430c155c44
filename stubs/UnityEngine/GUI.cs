// Stand-in for UnityEngine's GUI, GUILayout and Gizmos (Unity 3.x semantics): nothing is drawn; controls answer what the host fed.
using System.Collections.Generic;

namespace UnityEngine {

	public static class GUI {
		public static bool enabled = true;
		public static Color color = Color.white;
		internal static Dictionary<string, object> fed = new Dictionary<string, object>();

		// Stand-in only: the host feeds a control's answer for the next frame under its label (true for a button, a bool for a
		// toggle, a string under "TextField", an int under "SelectionGrid" or true under one of its labels);
		// the Engine calls EndFrame after each frame.
		public static void Feed(string label, object value) { fed[label] = value; }
		internal static void EndFrame() { fed.Clear(); enabled = true; color = Color.white; }
		// Disabled controls answer nothing, as in Unity.
		internal static T Fed<T>(string label, T value) { object v; return enabled && fed.TryGetValue(label, out v) && v is T ? (T)v : value; }

		public static bool Button(Rect position, string text) { return Fed(text, false); }
		public static bool Toggle(Rect position, bool value, string text) { return Fed(text, value); }
		public static string TextField(Rect position, string text) { return Fed("TextField", text); }
	}

	public static class GUILayout {
		public static void BeginHorizontal() { }
		public static void EndHorizontal() { }
		public static void BeginVertical() { }
		public static void EndVertical() { }
		public static void Label(string text) { }
		public static void Space(float pixels) { }
		public static bool Button(string text) { return GUI.Fed(text, false); }
		public static bool Toggle(bool value, string text) { return GUI.Fed(text, value); }
		public static string TextField(string text) { return GUI.Fed("TextField", text); }
		public static int SelectionGrid(int selected, string[] texts, int xCount) {
			for (int i = 0; i < texts.Length; i++) if (GUI.enabled && GUI.fed.ContainsKey(texts[i])) return i;
			return GUI.Fed("SelectionGrid", selected);
		}
	}

	public static class Gizmos {
		public static Color color;
		public static Matrix4x4 matrix;
		public static void DrawCube(Vector3 center, Vector3 size) { }
		public static void DrawWireCube(Vector3 center, Vector3 size) { }
		public static void DrawWireSphere(Vector3 center, float radius) { }
		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawRay(Vector3 from, Vector3 direction) { }
	}
}
