// Stand-in for UnityEngine.Object (Unity 3.x semantics): names, null-on-destroy, Instantiate with reference remapping, Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public class Object {
		[NonSerialized] internal bool destroyed;
		[NonSerialized] string _name = "";

		public virtual string name { get { return _name; } set { _name = value; } }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public static bool operator ==(Object a, Object b) {
			bool an = IsNull(a), bn = IsNull(b);
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return ReferenceEquals(this, o) || o == null && IsNull(this); }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			Object clone = Instantiate(original);
			Transform t = clone is GameObject ? ((GameObject)clone).transform : ((Component)clone).transform;
			t.position = position;
			t.rotation = rotation;
			return clone;
		}

		public static Object Instantiate(Object original) {
			GameObject root = original is GameObject ? (GameObject)original : ((Component)original).gameObject;
			var map = new Dictionary<Object, Object>();
			GameObject rootClone = CloneHierarchy(root, null, map);
			foreach (var pair in map)
				if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map);
			rootClone.name = root.name + "(Clone)";
			rootClone.isPrefab = false;
			Engine.Wake(rootClone);
			return map[original];
		}

		static GameObject CloneHierarchy(GameObject go, Transform parent, Dictionary<Object, Object> map) {
			GameObject clone = new GameObject(go.name);
			clone.activeSelf = go.activeSelf;
			clone.layer = go.layer;
			clone.tag = go.tag;
			map[go] = clone;
			map[go.transform] = clone.transform;
			clone.transform.SetLocal(parent, go.transform.localPosition, go.transform.localRotation, go.transform.localScale);
			foreach (Component c in go.components) {
				if (c is Transform) continue;
				Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
				clone.Attach(cc);
				if (c is Behaviour) ((Behaviour)cc).enabledField = ((Behaviour)c).enabledField;
				map[c] = cc;
			}
			foreach (Transform child in go.transform.children.ToArray()) CloneHierarchy(child.gameObject, clone.transform, map);
			return clone;
		}

		static readonly Assembly stubs = typeof(Object).Assembly;

		static void CopyFields(object from, object to, Dictionary<Object, Object> map) {
			for (Type t = from.GetType(); t != null && t != typeof(Object) && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType) {
				bool builtin = t.Assembly == stubs;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (f.IsNotSerialized || f.IsInitOnly) continue;
					if (!builtin && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
					object v = CopyValue(f.GetValue(from), map, builtin);
					if (v != Skip) f.SetValue(to, v);
				}
			}
		}

		static readonly object Skip = new object();

		static object CopyValue(object v, Dictionary<Object, Object> map, bool byReference) {
			if (v == null || v is string || v.GetType().IsValueType) return v;
			if (v is Object) { Object o; return map.TryGetValue((Object)v, out o) ? o : v; }
			Type t = v.GetType();
			if (t.IsArray) {
				Array a = (Array)v, b = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) { object e = CopyValue(a.GetValue(i), map, byReference); if (e != Skip) b.SetValue(e, i); }
				return b;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) {
				IList a = (IList)v, b = (IList)Activator.CreateInstance(t);
				foreach (object e in a) { object c = CopyValue(e, map, byReference); b.Add(c == Skip ? null : c); }
				return b;
			}
			if (t.IsSerializable && t.Assembly != typeof(object).Assembly) {
				object copy = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
					? Activator.CreateInstance(t, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
				CopyFields(v, copy, map);
				return copy;
			}
			return byReference ? v : Skip;
		}

		public static void Destroy(Object obj) { Destroy(obj, 0); }
		public static void Destroy(Object obj, float t) { if (obj) Engine.ScheduleDestroy(obj, t); }
		/// <summary>
		/// This does nothing in this stub, while Unity keeps the target alive when a new scene
		/// loads.
		/// </summary>
		public static void DontDestroyOnLoad(Object target) { }

		public static Object FindObjectOfType(Type type) { return FindObjectsOfType(type).FirstOrDefault(); }
		public static Object[] FindObjectsOfType(Type type) {
			var found = new List<Object>();
			foreach (GameObject go in Engine.SceneObjects()) {
				if (!go.active) continue;
				if (type.IsAssignableFrom(typeof(GameObject))) found.Add(go);
				foreach (Component c in go.components) if (type.IsInstanceOfType(c)) found.Add(c);
			}
			return found.ToArray();
		}
	}

	[AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)] public class RequireComponent : Attribute {
		public Type type;
		public RequireComponent(Type type) { this.type = type; }
	}
	[AttributeUsage(AttributeTargets.Class)] public class ExecuteInEditMode : Attribute { }
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
}
