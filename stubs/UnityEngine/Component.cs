// Stand-in for UnityEngine's Component, Behaviour and MonoBehaviour (Unity 3.x semantics): messages, coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {

	public class Component : Object {
		[NonSerialized] internal GameObject gameObjectField;

		public GameObject gameObject { get { return gameObjectField; } }
		public Transform transform { get { return gameObjectField.transform; } }
		public override string name { get { return gameObjectField.name; } set { gameObjectField.name = value; } }
		public string tag { get { return gameObjectField.tag; } set { gameObjectField.tag = value; } }
		public bool active { get { return gameObjectField.active; } set { gameObjectField.active = value; } }

		public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
		public Component GetComponent(string type) { return gameObject.GetComponent(type); }
		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
		public T GetComponentInChildren<T>() where T : Component { return gameObject.GetComponentInChildren<T>(); }
		public Component[] GetComponentsInChildren(Type type) { return gameObject.GetComponentsInChildren(type); }
		public T[] GetComponentsInChildren<T>() where T : Component { return gameObject.GetComponentsInChildren<T>(); }

		public void SendMessage(string methodName) { gameObject.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { gameObject.SendMessage(methodName, value); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { gameObject.SendMessage(methodName, value, options); }
		public void SendMessageUpwards(string methodName) { gameObject.SendMessageUpwards(methodName); }
		public void SendMessageUpwards(string methodName, object value) { gameObject.SendMessageUpwards(methodName, value); }
		public void SendMessageUpwards(string methodName, object value, SendMessageOptions options) { gameObject.SendMessageUpwards(methodName, value, options); }
		public void BroadcastMessage(string methodName, object value) { gameObject.BroadcastMessage(methodName, value); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { gameObject.BroadcastMessage(methodName, options); }
		public void BroadcastMessage(string methodName, object value, SendMessageOptions options) { gameObject.BroadcastMessage(methodName, value, options); }

		public Renderer renderer { get { return gameObject.renderer; } }
		public Collider collider { get { return gameObject.collider; } }
		public Camera camera { get { return gameObject.camera; } }
		public AudioSource audio { get { return gameObject.audio; } }
		public Animation animation { get { return gameObject.animation; } }
		public ParticleEmitter particleEmitter { get { return gameObject.particleEmitter; } }
		public GUIText guiText { get { return gameObject.guiText; } }
	}

	public class Behaviour : Component {
		[NonSerialized] internal bool enabledField = true;

		public bool enabled {
			get { return enabledField; }
			set {
				if (enabledField == value) return;
				enabledField = value;
				MonoBehaviour b = this as MonoBehaviour;
				if (b != null && b.awoken && gameObject.activeSelf) b.Call(value ? "OnEnable" : "OnDisable");
			}
		}
	}

	public class MonoBehaviour : Behaviour {
		[NonSerialized] internal bool awoken, started;

		static readonly Dictionary<string, MethodInfo[]> methods = new Dictionary<string, MethodInfo[]>();

		// The message methods of that name, public or private, declared on the most derived type that has one.
		internal static MethodInfo[] Methods(Type type, string name) {
			string key = type.FullName + ":" + name;
			MethodInfo[] found;
			if (methods.TryGetValue(key, out found)) return found;
			found = new MethodInfo[0];
			for (Type t = type; found.Length == 0 && t != typeof(MonoBehaviour); t = t.BaseType)
				found = Array.FindAll(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly),
					mi => mi.Name == name && mi.GetParameters().Length <= 1);
			return methods[key] = found;
		}

		// The overload that takes the argument, as SendMessage picks it.
		internal static MethodInfo Method(Type type, string name, object arg = null) {
			MethodInfo[] found = Methods(type, name);
			MethodInfo m = Array.Find(found, mi => mi.GetParameters().Length == 1 && arg != null && mi.GetParameters()[0].ParameterType.IsInstanceOfType(arg));
			return m ?? Array.Find(found, mi => mi.GetParameters().Length == (arg == null ? 0 : 1)) ?? (found.Length > 0 ? found[0] : null);
		}

		// Calls a message method by name; IEnumerator results run as coroutines. True when the method exists.
		internal bool Call(string name, object arg = null) {
			MethodInfo m = Method(GetType(), name, arg);
			if (m == null) return false;
			ParameterInfo[] ps = m.GetParameters();
			object result;
			try {
				result = m.Invoke(this, ps.Length == 0 ? null : new object[] { arg ?? (ps[0].HasDefaultValue ? ps[0].DefaultValue : null) });
			} catch (TargetInvocationException e) {
				Debug.LogError(e.InnerException.ToString());
				return true;
			} catch (ArgumentException) {
				Debug.LogError("Failed to call function " + name + " of class " + GetType().Name + ": wrong argument " + arg);
				return true;
			}
			if (result is IEnumerator) StartCoroutine((IEnumerator)result);
			return true;
		}

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine, null); }
		public Coroutine StartCoroutine_Auto(IEnumerator routine) { return StartCoroutine(routine); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value) {
			MethodInfo m = Method(GetType(), methodName, value);
			// A name with no such method leaves m null and throws here, where Unity logs that the
			// coroutine could not be started.
			object routine = m.Invoke(this, m.GetParameters().Length == 0 ? null : new object[] { value });
			return Engine.StartCoroutine(this, (IEnumerator)routine, methodName);
		}
		public void StopCoroutine(string methodName) { Engine.StopCoroutines(this, methodName); }
		public void StopAllCoroutines() { Engine.StopCoroutines(this, null); }

		public static void print(object message) { Debug.Log(message); }
	}

	public sealed class WaitForSeconds {
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class Coroutine {
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string methodName;
		internal object waiting;
		internal float resumeAt;
		internal int frame;
		internal bool done;
	}
}
