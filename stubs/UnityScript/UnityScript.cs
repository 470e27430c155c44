// Stand-in for the UnityScript and Boo runtime libraries (UnityScript.Lang, Boo.Lang): the helpers decompiled UnityScript code calls.
using System;
using System.Collections;

namespace UnityScript.Lang
{
	public static class UnityRuntimeServices
	{
		public static readonly IEnumerator EmptyEnumerator = new object[0].GetEnumerator();

		public static Type GetTypeOf(object o) { return o == null ? null : o.GetType(); }
	}

	public static class UnityBuiltins
	{
		public static int parseInt(string s) { return int.Parse(s); }

		public static int parseInt(float f) { return (int)f; }
	}

	public class Array : ArrayList
	{
		public Array(params object[] items) : base(items) {}

		public int length { get { return Count; } }

		public void Push(object o) { Add(o); }

		public void push(object o) { Add(o); }

		public System.Array ToBuiltin(Type t) { return ToArray(t); }

		public static implicit operator Array(System.Array a) { var r = new Array(); r.AddRange(a); return r; }
	}
}

namespace Boo.Lang
{
	public class Hash : Hashtable {}
}

namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		/// <summary>
		/// Boxed numbers of different types, such as an int 1 and a double 1.0, compare unequal
		/// here, unlike Boo, which compares their numeric values.
		/// </summary>
		public static bool EqualityOperator(object a, object b) { return a == b || (a != null ? a.Equals(b) : b.Equals(a)); }
	}
}
