using UnityEngine;

// Holds the managers that sit on its GameObject or its children and hands them to Splice's static fields.
[System.Serializable]
public class Managers : MonoBehaviour {

	private static Managers _instance;

	public static Managers GetInstance() {
		return _instance;
	}

	public virtual void Awake() {
		_instance = this;
		Splice.Sfx = GetManager<SfxManager>();
		Splice.Colors = GetManager<ColorManager>();
		Splice.Levels = GetManager<LevelManager>();
		Splice.Slides = GetManager<SlideManager>();
		Splice.Display = GetManager<DisplayManager>();
		Splice.Mode = GetManager<ModeManager>();
		Splice.Tracking = GetManager<TrackingManager>();
		Splice.Textures = GetManager<TextureManager>();
		Splice.Platform = GetManager<PlatformManager>();
		Splice.Music = GetManager<MusicManager>();
	}

	private T GetManager<T>() where T : Manager {
		return GetComponentInChildren<T>();
	}
}
