// Stand-in for the iTween animation library (the tweens the game starts): moves each value to its end state over its time, linearly.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	string kind;
	Hashtable args;
	float time, delay, elapsed;
	bool started, done;
	bool local;
	Vector3[] points;
	object from, to;
	Renderer[] renderers;
	GeometricPrimitive[] primitives;
	float[] alphas;

	/// <summary>
	/// An odd-length argument list silently drops its last key here, unlike iTween, which logs an
	/// error and returns null.
	/// </summary>
	public static Hashtable Hash(params object[] a)
	{
		var h = new Hashtable();
		for (int i = 0; i + 1 < a.Length; i += 2) h[a[i]] = a[i + 1];
		return h;
	}

	public static int Count() { return FindObjectsOfType(typeof(iTween)).Length; }

	public static void Stop(GameObject go)
	{
		foreach (iTween t in go.GetComponentsInChildren<iTween>())
			if (t.gameObject == go) t.End();
	}

	/// <summary>
	/// Draws nothing, unlike iTween, which draws the path with gizmo lines.
	/// </summary>
	public static void DrawPath(Vector3[] path) {}

	public static void MoveTo(GameObject go, Hashtable a) { Launch(go, "move", a); }

	public static void ValueTo(GameObject go, Hashtable a) { Launch(go, "value", a); }

	public static void ScaleTo(GameObject go, Vector3 scale, float time) { Launch(go, "scale", Hash("scale", scale, "time", time)); }

	public static void FadeTo(GameObject go, float alpha, float time) { Launch(go, "fade", Hash("alpha", alpha, "time", time)); }

	public static void ShakePosition(GameObject go, Vector3 amount, float time) { Launch(go, "shake", Hash("amount", amount, "time", time)); }

	static void Launch(GameObject go, string kind, Hashtable a)
	{
		if (kind != "value")
			foreach (iTween o in go.GetComponentsInChildren<iTween>())
				if (o.gameObject == go && o.kind == kind) o.End();
		var t = go.AddComponent<iTween>();
		t.kind = kind;
		t.args = a;
		t.time = a.Contains("time") ? Convert.ToSingle(a["time"]) : 1;
		t.delay = a.Contains("delay") ? Convert.ToSingle(a["delay"]) : 0;
		t.local = a.Contains("islocal") && (bool)a["islocal"];
	}

	void End() { done = true; Destroy(this); }

	Vector3 pos
	{
		get { return local ? transform.localPosition : transform.position; }
		set { if (local) transform.localPosition = value; else transform.position = value; }
	}

	void Begin()
	{
		started = true;
		switch (kind)
		{
			case "move":
				var path = args["path"] as Vector3[];
				if (path == null) points = new[] { pos, (Vector3)args["position"] };
				else if (!args.Contains("movetopath") || (bool)args["movetopath"]) { points = new Vector3[path.Length + 1]; points[0] = pos; path.CopyTo(points, 1); }
				else points = path;
				if (args.Contains("speed"))
				{
					float length = 0;
					for (int i = 1; i < points.Length; i++) length += Vector3.Distance(points[i - 1], points[i]);
					time = length / Convert.ToSingle(args["speed"]);
				}
				break;
			case "scale": from = transform.localScale; to = args["scale"]; break;
			case "shake": from = pos; break;
			case "value": from = args["from"]; to = args["to"]; break;
			case "fade":
				to = Convert.ToSingle(args.Contains("alpha") ? args["alpha"] : args["amount"]);
				renderers = GetComponentsInChildren<Renderer>();
				primitives = GetComponentsInChildren<GeometricPrimitive>();
				alphas = new float[renderers.Length + primitives.Length];
				for (int i = 0; i < renderers.Length; i++) alphas[i] = renderers[i].material.color.a;
				for (int i = 0; i < primitives.Length; i++) alphas[renderers.Length + i] = primitives[i].color.a;
				break;
		}
	}

	static object Lerp(object a, object b, float p)
	{
		if (p >= 1) return b;
		if (a is Color) return Color.Lerp((Color)a, (Color)b, p);
		if (a is Vector3) return Vector3.Lerp((Vector3)a, (Vector3)b, p);
		return Mathf.Lerp(Convert.ToSingle(a), Convert.ToSingle(b), p);
	}

	/// <summary>
	/// Moves along straight segments between the points, unlike iTween, which follows a curved
	/// spline through them.
	/// </summary>
	Vector3 Along(float p)
	{
		float d = 0;
		for (int i = 1; i < points.Length; i++) d += Vector3.Distance(points[i - 1], points[i]);
		d *= p;
		for (int i = 1; i < points.Length && p < 1; i++)
		{
			float s = Vector3.Distance(points[i - 1], points[i]);
			if (d < s) return Vector3.Lerp(points[i - 1], points[i], d / s);
			d -= s;
		}
		return points[points.Length - 1];
	}

	void Update()
	{
		if (done) return;
		if (delay > 0) { delay -= Time.deltaTime; return; }
		if (!started) Begin();
		elapsed += Time.deltaTime;
		float p = time > 0 ? Mathf.Clamp01(elapsed / time) : 1;
		object value = null;
		switch (kind)
		{
			case "move": pos = Along(p); break;
			case "scale": transform.localScale = (Vector3)Lerp(from, to, p); break;
			case "value": value = Lerp(from, to, p); break;
			case "shake":
				Vector3 a = (Vector3)args["amount"] * (1 - p);
				pos = p < 1 ? (Vector3)from + new Vector3(UnityEngine.Random.Range(-a.x, a.x), UnityEngine.Random.Range(-a.y, a.y), UnityEngine.Random.Range(-a.z, a.z)) : (Vector3)from;
				break;
			case "fade":
				for (int i = 0; i < renderers.Length; i++)
				{
					Color c = renderers[i].material.color;
					c.a = (float)Lerp(alphas[i], to, p);
					renderers[i].material.color = c;
				}
				for (int i = 0; i < primitives.Length; i++)
				{
					Color c = primitives[i].color;
					c.a = (float)Lerp(alphas[renderers.Length + i], to, p);
					primitives[i].color = c;
				}
				break;
		}
		Send("onupdate", value ?? args["onupdateparams"]);
		// Each tween runs once and then ends, and any looptype argument is ignored, unlike iTween,
		// which can loop or ping-pong.
		if (p < 1) return;
		End();
		Send("oncomplete", args["oncompleteparams"]);
	}

	void Send(string key, object arg)
	{
		if (!args.Contains(key)) return;
		var target = args.Contains(key + "target") ? (GameObject)args[key + "target"] : gameObject;
		if (arg == null) target.SendMessage((string)args[key], SendMessageOptions.DontRequireReceiver);
		else target.SendMessage((string)args[key], arg, SendMessageOptions.DontRequireReceiver);
	}
}
