// Stand-in for UnityEngine.GameObject (Unity 3.x semantics): own active flag, components, messages by reflection, Find.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public sealed class GameObject : Object {
		[NonSerialized] internal List<Component> components = new List<Component>();
		[NonSerialized] internal bool activeSelf = true;
		// Stand-in only: marks the root of a prefab asset, built in code where Unity would load it.
		// Prefabs get no Awake/Start/Update/messages and are invisible to Find; Instantiate makes live copies.
		[NonSerialized] public bool isPrefab;
		/// <summary>
		/// Any int is stored here, while Unity only accepts layers 0 to 31.
		/// </summary>
		public int layer;
		/// <summary>
		/// Any string is accepted here, while Unity rejects a tag that is not defined in its tag
		/// manager.
		/// </summary>
		public string tag = "Untagged";

		public GameObject() : this("New Game Object") { }
		public GameObject(string name, params Type[] components) {
			this.name = name;
			Attach(new Transform());
			Engine.Register(this);
			foreach (Type t in components) AddComponent(t);
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public GameObject gameObject { get { return this; } }
		internal bool isAsset { get { return transform.root.gameObject.isPrefab; } }

		public bool active {
			get { return activeSelf; }
			set {
				if (activeSelf == value) return;
				activeSelf = value;
				if (!Engine.Live(this)) return;
				if (value) Engine.Wake(this, false);
				else {
					Engine.StopCoroutines(this);
					foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToArray()) if (b.enabledField) b.Call("OnDisable");
				}
			}
		}

		public void SetActiveRecursively(bool state) {
			foreach (Transform child in transform.children.ToArray()) child.gameObject.SetActiveRecursively(state);
			active = state;
		}

		internal void Attach(Component c) { c.gameObjectField = this; components.Add(c); }

		public Component AddComponent(string className) {
			Type type = Engine.FindType(className);
			if (type == null) { Debug.LogWarning("Can't add component '" + className + "': no such script"); return null; }
			return AddComponent(type);
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type) {
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(r.type) == null) AddComponent(r.type);
			Component c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			Engine.WakeComponent(c);
			return c;
		}

		public Component GetComponent(Type type) { return components.FirstOrDefault(c => type.IsInstanceOfType(c) && c); }
		public Component GetComponent(string type) { return components.FirstOrDefault(c => Engine.IsNamed(c.GetType(), type) && c); }
		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
		public Component GetComponentInChildren(Type type) { return GetComponentsInChildren(type).FirstOrDefault(); }
		public T GetComponentInChildren<T>() where T : Component { return (T)GetComponentInChildren(typeof(T)); }
		public Component[] GetComponentsInChildren(Type type) { return GetComponentsInChildren(type, false); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive) {
			var found = new List<Component>();
			Collect(type, includeInactive, found);
			return found.ToArray();
		}
		public T[] GetComponentsInChildren<T>() where T : Component { return GetComponentsInChildren(typeof(T)).Cast<T>().ToArray(); }
		void Collect(Type type, bool includeInactive, List<Component> found) {
			if (!includeInactive && !activeSelf) return;
			found.AddRange(components.Where(c => type.IsInstanceOfType(c) && c));
			foreach (Transform child in transform.children) child.gameObject.Collect(type, includeInactive, found);
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) {
			if (!Receive(methodName, value) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
		public void SendMessageUpwards(string methodName) { SendMessageUpwards(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessageUpwards(string methodName, object value) { SendMessageUpwards(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessageUpwards(string methodName, object value, SendMessageOptions options) {
			bool received = false;
			for (Transform t = transform; t != null; t = t.parent) received |= t.gameObject.Receive(methodName, value);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
		public void BroadcastMessage(string methodName, object value) { BroadcastMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }
		public void BroadcastMessage(string methodName, object value, SendMessageOptions options) {
			if (!Broadcast(methodName, value) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
		}
		bool Broadcast(string methodName, object value) {
			bool received = Receive(methodName, value);
			foreach (Transform child in transform.children.ToArray()) received |= child.gameObject.Broadcast(methodName, value);
			return received;
		}
		internal bool Receive(string methodName, object value) {
			if (!activeSelf || isAsset || destroyed) return false;
			bool received = false;
			foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToArray()) received |= b.Call(methodName, value);
			return received;
		}

		public static GameObject Find(string name) {
			string[] path = name.Trim('/').Split('/');
			foreach (GameObject go in Engine.SceneObjects()) {
				if (!go.activeSelf || go.name != path[path.Length - 1]) continue;
				Transform t = go.transform.parent;
				int i = path.Length - 2;
				for (; i >= 0 && t != null && t.name == path[i]; i--) t = t.parent;
				if (i < 0 && (!name.StartsWith("/") || t == null)) return go;
			}
			return null;
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }
		public GUIText guiText { get { return GetComponent<GUIText>(); } }
	}
}
