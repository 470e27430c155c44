// Stand-in for UnityEngine's renderers, materials, textures, TextMesh, GUIText, Animation and particles (Unity 3.x semantics):
// they hold their state and draw nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine {

	public class Renderer : Component {
		public bool enabled = true;
		public Material sharedMaterial;
		[NonSerialized] Material instance;

		// The first read makes this renderer's own copy of the shared material, as Unity does.
		public Material material {
			get { if (instance == null || instance != sharedMaterial) instance = sharedMaterial = new Material(sharedMaterial); return instance; }
			set { instance = sharedMaterial = value; }
		}
	}

	public class MeshRenderer : Renderer { }

	public class Material : Object {
		public Texture mainTexture;
		public Vector2 mainTextureOffset;
		public int renderQueue;
		Dictionary<string, Color> colors = new Dictionary<string, Color>();

		// A copy of source; a blank material when source is null (stand-in only).
		public Material(Material source) {
			if (source == null) return;
			name = source.name;
			mainTexture = source.mainTexture;
			mainTextureOffset = source.mainTextureOffset;
			renderQueue = source.renderQueue;
			colors = new Dictionary<string, Color>(source.colors);
		}

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Color GetColor(string propertyName) { Color c; return colors.TryGetValue(propertyName, out c) ? c : Color.white; }
		public void SetColor(string propertyName, Color color) { colors[propertyName] = color; }
		/// <summary>
		/// The value is dropped in this stub, while a Unity material keeps it under the property
		/// name.
		/// </summary>
		public void SetFloat(string propertyName, float value) { }
	}

	public class Texture : Object {
		public int width, height;
	}

	public class Texture2D : Texture {
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		/// <summary>
		/// No pixel is stored here, while Unity keeps it for later reads of the texture.
		/// </summary>
		public void SetPixel(int x, int y, Color color) { }
		public void Apply() { }
	}

	public class RenderTexture : Texture {
		public int depth;
		public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; this.depth = depth; }
		public static RenderTexture GetTemporary(int width, int height, int depthBuffer) { return new RenderTexture(width, height, depthBuffer); }
		public static void ReleaseTemporary(RenderTexture temp) { }
	}

	public static class Graphics {
		public static void Blit(Texture source, RenderTexture dest, Material mat) { }
	}

	public class TextMesh : Component {
		public string text = "";
	}

	public class GUIText : Behaviour {
		public string text = "";
	}

	public class AnimationClip : Object {
		public float length;
	}

	public class Animation : Behaviour {
		public AnimationClip clip;
		/// <summary>
		/// Nothing is played here, while Unity plays the named clip.
		/// </summary>
		public void Play(string animation) { }
		public void PlayQueued(string animation) { }
		public void Stop() { }
		public void Rewind() { }
	}

	public class ParticleSystem : Component { }

	public class ParticleEmitter : Component {
		public bool emit = true;
	}
}
