// Stand-in for UnityEngine's Camera and Screen (Unity 3.x semantics): a pinhole camera over a fixed 1280x720 screen.
namespace UnityEngine
{
	public enum CameraClearFlags { Skybox = 1, Depth = 3 }

	public enum ScreenOrientation { LandscapeRight = 4 }

	public static class Screen
	{
		public static int width => 1280;
		public static int height => 720;
		public static bool showCursor = true, fullScreen = true, autorotateToPortrait, autorotateToPortraitUpsideDown, autorotateToLandscapeLeft, autorotateToLandscapeRight;
		public static ScreenOrientation orientation;
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60, orthographicSize = 5, nearClipPlane = 0.3f, farClipPlane = 1000, depth;
		public int cullingMask = -1;
		public bool orthographic;
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
		public RenderTexture targetTexture;
		/// <summary>
		/// Always the screen's ratio, 1280/720 here; Unity's aspect can also be set, which this
		/// stub does not allow.
		/// </summary>
		public float aspect => (float)Screen.width / Screen.height;

		public static Camera main
		{
			get
			{
				foreach (Camera c in FindObjectsOfType(typeof(Camera)))
					if (c.enabled && c.gameObject.active && c.gameObject.tag == "MainCamera") return c;
				return null;
			}
		}

		// Half the view's height at distance z in front of the camera.
		float HalfHeight(float z) => orthographic ? orthographicSize : System.MathF.Tan(fieldOfView * Mathf.Deg2Rad / 2) * z;

		public Vector3 ViewportToWorldPoint(Vector3 p)
		{
			float h = HalfHeight(p.z);
			return transform.position + transform.rotation * new Vector3((p.x * 2 - 1) * h * aspect, (p.y * 2 - 1) * h, p.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 p) => ViewportToWorldPoint(new Vector3(p.x / Screen.width, p.y / Screen.height, p.z));

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 c = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			float h = HalfHeight(c.z);
			return new Vector3((c.x / (h * aspect) + 1) / 2 * Screen.width, (c.y / h + 1) / 2 * Screen.height, c.z);
		}

		public Ray ScreenPointToRay(Vector3 p)
		{
			Vector3 o = ScreenToWorldPoint(new Vector3(p.x, p.y, nearClipPlane));
			return new Ray(o, orthographic ? transform.forward : o - transform.position);
		}
	}
}
