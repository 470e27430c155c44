// Stand-in for the Unity player loop and Time (Unity 3.x semantics). Engine itself is stand-in only: the host and tests
// reset the world, load a scene built in code, and step frames with a fixed deltaTime.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

	public static class Time {
		public static float time, deltaTime, timeScale = 1, realtimeSinceStartup;
		public static int frameCount;
	}

	public static class Engine {
		public const float deltaTime = 1f / 30;
		public static bool quit;
		static bool loading;
		static List<GameObject> objects = new List<GameObject>();
		static List<Coroutine> coroutines = new List<Coroutine>();
		static List<KeyValuePair<Object, float>> doomed = new List<KeyValuePair<Object, float>>();
		static GameObject hovered, pressed;

		public static void Reset() {
			foreach (GameObject go in objects) { go.destroyed = true; foreach (Component c in go.components) c.destroyed = true; }
			objects.Clear();
			coroutines.Clear();
			doomed.Clear();
			hovered = pressed = null;
			quit = false;
			Time.time = Time.deltaTime = Time.realtimeSinceStartup = 0;
			Time.timeScale = 1;
			Time.frameCount = 0;
			Input.Reset();
			PlayerPrefs.Reset();
			AudioListener.Reset();
			Social.Reset();
			global::Steamworks.SteamInterface = null;
			GUI.EndFrame();
			Random.Reseed();
		}

		// Objects made between BeginLoad and EndLoad wake together at EndLoad, as a loaded scene does.
		public static void BeginLoad() { loading = true; }
		public static void EndLoad() {
			loading = false;
			foreach (GameObject go in SceneObjects().ToArray()) if (go.transform.parent == null) Wake(go);
		}

		public static void Quit() { quit = true; }

		internal static void Register(GameObject go) { objects.Add(go); }
		internal static IEnumerable<GameObject> SceneObjects() { return objects.Where(go => !go.destroyed && !go.isAsset); }
		internal static bool Live(GameObject go) { return !loading && !go.destroyed && !go.isAsset; }

		internal static Type FindType(string name) {
			foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
				foreach (Type t in SafeTypes(assembly))
					if (t.Name == name && typeof(Component).IsAssignableFrom(t)) return t;
			return null;
		}
		static Type[] SafeTypes(System.Reflection.Assembly a) {
			try { return a.GetTypes(); } catch (System.Reflection.ReflectionTypeLoadException e) { return e.Types.Where(t => t != null).ToArray(); }
		}
		internal static bool IsNamed(Type type, string name) {
			for (Type t = type; t != null; t = t.BaseType) if (t.Name == name) return true;
			return false;
		}

		// Awake then OnEnable on the active objects of a hierarchy (children of inactive objects too, as Unity 3.x).
		internal static void Wake(GameObject go, bool recurse = true) {
			if (!Live(go)) return;
			if (go.activeSelf)
				foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToArray()) Awaken(b);
			if (recurse) foreach (Transform child in go.transform.children.ToArray()) Wake(child.gameObject);
		}
		internal static void WakeComponent(Component c) {
			MonoBehaviour b = c as MonoBehaviour;
			if (b != null && Live(c.gameObject) && c.gameObject.activeSelf) Awaken(b);
		}
		static void Awaken(MonoBehaviour b) {
			if (!b.awoken) { b.awoken = true; b.Call("Awake"); }
			if (b.enabledField && b.gameObject.activeSelf && !b.destroyed) b.Call("OnEnable");
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName) {
			Coroutine co = new Coroutine { owner = owner, routine = routine, methodName = methodName };
			coroutines.Add(co);
			Advance(co);
			return co;
		}
		internal static void StopCoroutines(GameObject go) {
			foreach (Coroutine co in coroutines) if (co.owner.gameObject == go) co.done = true;
		}
		internal static void StopCoroutines(MonoBehaviour owner, string methodName) {
			foreach (Coroutine co in coroutines) if (co.owner == owner && (methodName == null || co.methodName == methodName)) co.done = true;
		}
		// Runs a coroutine to its next yield; one waiting on another goes on as soon as that one ends, in the same frame.
		static void Advance(Coroutine co) {
			co.frame = Time.frameCount;
			bool more;
			try { more = co.routine.MoveNext(); }
			catch (Exception e) { Debug.LogError(e.ToString()); more = false; }
			if (!more) {
				co.done = true;
				foreach (Coroutine waiting in coroutines.ToArray())
					if (waiting.waiting == co && !waiting.done && !waiting.owner.destroyed) Advance(waiting);
				return;
			}
			co.waiting = co.routine.Current;
			if (co.waiting is WaitForSeconds) co.resumeAt = Time.time + ((WaitForSeconds)co.waiting).seconds;
			else if (co.waiting is Coroutine && ((Coroutine)co.waiting).done) Advance(co);
		}
		static bool Ready(Coroutine co) {
			if (co.waiting is WaitForSeconds) return Time.time >= co.resumeAt;
			if (co.waiting is Coroutine) return ((Coroutine)co.waiting).done;
			return true;
		}

		// Start runs before a behaviour's first Update, FixedUpdate, LateUpdate or OnGUI.
		static void Each(string message) {
			foreach (GameObject go in SceneObjects().ToArray()) {
				if (!go.activeSelf) continue;
				foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToArray()) {
					if (!b.awoken || !b.enabledField || b.destroyed || !go.activeSelf) continue;
					if (!b.started) { b.started = true; b.Call("Start"); }
					if (message != null) b.Call(message);
				}
			}
		}

		public static void Frames(int n) { for (int i = 0; i < n && !quit; i++) Step(); }

		public static void Step() {
			Time.frameCount++;
			// deltaTime is always 1/30 times timeScale, whatever time really passes; Unity
			// measures it from real frame time.
			Time.deltaTime = deltaTime * Time.timeScale;
			Time.time += Time.deltaTime;
			// realtimeSinceStartup also moves by 1/30 per Step and ignores timeScale, instead of
			// following the wall clock as in Unity.
			Time.realtimeSinceStartup += deltaTime;
			Each(null);
			// Mouse events are sent before FixedUpdate here; Unity sends them after the physics
			// step and before Update.
			MouseEvents();
			// FixedUpdate runs exactly once per Step; Unity calls it on its own fixed timestep,
			// zero or more times a frame.
			Each("FixedUpdate");
			Each("Update");
			foreach (Coroutine co in coroutines.ToArray()) {
				if (co.done || co.owner.destroyed || !co.owner.gameObject.activeSelf) { co.done = true; continue; }
				if (co.frame != Time.frameCount && Ready(co)) Advance(co);
			}
			coroutines.RemoveAll(co => co.done);
			Each("LateUpdate");
			Each("OnGUI");
			Input.EndFrame();
			GUI.EndFrame();
			DestroyDoomed();
		}

		// OnMouseEnter/Over/Exit/Down/Drag/Up as Unity sends them, from the cameras' rays at the mouse position.
		static void MouseEvents() {
			GameObject hit = null;
			foreach (Camera cam in Object.FindObjectsOfType(typeof(Camera)).Cast<Camera>().Where(c => c.enabled).OrderByDescending(c => c.depth)) {
				RaycastHit info;
				if (Physics.Raycast(cam.ScreenPointToRay(Input.mousePosition), out info, cam.farClipPlane, cam.cullingMask & ~4)) { hit = info.collider.gameObject; break; }
			}
			if (hovered != hit) {
				if (hovered) hovered.Receive("OnMouseExit", null);
				hovered = hit;
				if (hit) hit.Receive("OnMouseEnter", null);
			} else if (hit) hit.Receive("OnMouseOver", null);
			if (Input.GetMouseButtonDown(0) && hit) { pressed = hit; hit.Receive("OnMouseDown", null); }
			if (pressed && Input.GetMouseButton(0)) pressed.Receive("OnMouseDrag", null);
			if (pressed && Input.GetMouseButtonUp(0)) {
				pressed.Receive("OnMouseUp", null);
				if (pressed == hit) pressed.Receive("OnMouseUpAsButton", null);
				pressed = null;
			}
		}

		internal static void ScheduleDestroy(Object obj, float delay) { doomed.Add(new KeyValuePair<Object, float>(obj, Time.time + delay)); }

		static void DestroyDoomed() {
			var due = doomed.Where(d => d.Value <= Time.time).ToArray();
			doomed.RemoveAll(d => d.Value <= Time.time);
			foreach (var d in due) DestroyNow(d.Key);
		}

		static void DestroyNow(Object obj) {
			if (!obj) return;
			GameObject go = obj as GameObject;
			if (go == null) {
				Component c = (Component)obj;
				if (c is MonoBehaviour) Dispose((MonoBehaviour)c);
				c.destroyed = true;
				c.gameObject.components.Remove(c);
				return;
			}
			foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
			foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToArray()) Dispose(b);
			if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
			go.destroyed = true;
			foreach (Component c in go.components) c.destroyed = true;
			objects.Remove(go);
		}
		static void Dispose(MonoBehaviour b) {
			if (!b.awoken || !Live(b.gameObject)) return;
			if (b.enabledField && b.gameObject.activeSelf) b.Call("OnDisable");
			b.Call("OnDestroy");
		}
	}
}
