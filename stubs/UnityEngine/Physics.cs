// Stand-in for UnityEngine's colliders and ray casts (Unity 3.x semantics): rays against box colliders in their own rotation and sphere colliders.
namespace UnityEngine
{
	public struct RaycastHit
	{
		public Collider collider;
		public float distance;
		public Transform transform => collider == null ? null : collider.transform;
	}

	public abstract class Collider : Component
	{
		public bool enabled = true;
		public abstract Bounds bounds { get; }
		public bool Raycast(Ray ray, out RaycastHit hitInfo, float distance) => Cast(ray, 0, out hitInfo, distance);
		internal bool Cast(Ray ray, float radius, out RaycastHit hit, float distance)
		{
			hit = new RaycastHit();
			float t;
			if (!enabled || !gameObject.active || !Hit(ray, radius, out t) || t > distance) return false;
			hit.collider = this;
			hit.distance = t;
			return true;
		}
		// Distance along the ray at which a sphere of the radius first touches the collider; rays starting inside miss, as Unity.
		internal abstract bool Hit(Ray ray, float radius, out float t);
	}

	public class BoxCollider : Collider
	{
		public Vector3 center, size = Vector3.one;
		public override Bounds bounds
		{
			get
			{
				Matrix4x4 m = transform.localToWorldMatrix;
				Bounds b = new Bounds(m.MultiplyPoint3x4(center), Vector3.zero);
				for (int i = 0; i < 8; i++)
					b.Encapsulate(m.MultiplyPoint3x4(center + Vector3.Scale(size * 0.5f, new Vector3((i & 1) * 2 - 1, (i >> 1 & 1) * 2 - 1, (i >> 2 & 1) * 2 - 1))));
				return b;
			}
		}
		// Tested in the box's own rotation and scale, as Unity does: the ray taken into local space keeps its distances.
		internal override bool Hit(Ray ray, float radius, out float t)
		{
			Matrix4x4 toLocal = transform.worldToLocalMatrix;
			Vector3 o = toLocal.MultiplyPoint3x4(ray.origin), d = toLocal.MultiplyPoint3x4(ray.origin + ray.direction) - o, s = transform.lossyScale;
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			t = 0;
			for (int i = 0; i < 3; i++)
			{
				// Widening each axis by the cast radius turns the box into a bigger box with
				// square edges and corners. A sphere cast near an edge or corner can therefore hit
				// sooner than in Unity, where the swept sphere rounds them off.
				float r = size[i] * 0.5f + radius / Mathf.Abs(s[i]), a = center[i] - r, b = center[i] + r, t1 = (a - o[i]) / d[i], t2 = (b - o[i]) / d[i];
				if (d[i] == 0) { if (o[i] < a || o[i] > b) return false; continue; }
				near = Mathf.Max(near, Mathf.Min(t1, t2));
				far = Mathf.Min(far, Mathf.Max(t1, t2));
			}
			t = near;
			return near <= far && near >= 0;
		}
	}

	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		float worldRadius { get { Vector3 s = transform.lossyScale; return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z))); } }
		public override Bounds bounds => new Bounds(transform.TransformPoint(center), Vector3.one * (2 * worldRadius));
		internal override bool Hit(Ray ray, float radius, out float t)
		{
			float r = worldRadius + radius;
			Vector3 oc = ray.origin - transform.TransformPoint(center);
			float b = Vector3.Dot(oc, ray.direction), d = b * b - Vector3.Dot(oc, oc) + r * r;
			t = -b - System.MathF.Sqrt(Mathf.Max(d, 0));
			return d >= 0 && t >= 0;
		}
	}

	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask) => Cast(ray, 0, out hitInfo, distance, layerMask);
		public static bool SphereCast(Ray ray, float radius, out RaycastHit hitInfo, float distance, int layerMask) => Cast(ray, radius, out hitInfo, distance, layerMask);
		static bool Cast(Ray ray, float radius, out RaycastHit hit, float distance, int layerMask)
		{
			hit = new RaycastHit();
			foreach (Collider c in Object.FindObjectsOfType(typeof(Collider)))
			{
				RaycastHit h;
				if ((layerMask >> c.gameObject.layer & 1) != 0 && c.Cast(ray, radius, out h, hit.collider == null ? distance : hit.distance)) hit = h;
			}
			return hit.collider != null;
		}
	}
}
