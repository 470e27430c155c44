/*
 * Plays and creates named sounds from the sounds list, reads the volume and mute buttons, and can
 * suppress playback. Each sound gets its own GameObject that survives scene loads and is parented
 * under this manager. PlaySound starts playback and leaves the Sfx to destroy itself when its clip
 * ends. CreateSound only builds the Sfx, and the caller must start and remove it.
 */
using System.Collections.Generic;
using UnityEngine;

public class SfxManager : Manager
{
	public List<SfxData> sounds;
	private AudioListener listener;

	private bool ignoreSounds;

	public SfxManager()
	{
		sounds = new List<SfxData>();
	}

	public virtual void Start()
	{
		// Start caches the AudioListener on the main camera.
		listener = (AudioListener)Camera.main.GetComponent(typeof(AudioListener));
	}

	public virtual void Update()
	{
		// Each press moves the global volume by 0.1, but only while it is still below 1 (for up)
		// or above 0 (for down).
		if (Input.GetButtonDown("VolumeUp"))
			if (AudioListener.volume < 1.0f)
			{
				AudioListener.volume += 0.1f;
				print("up");
			}
		if (Input.GetButtonDown("VolumeDown"))
			if (AudioListener.volume > 0.0f)
			{
				AudioListener.volume -= 0.1f;
				print("down");
			}

		// Mute pauses or resumes all audio through the listener's pause flag rather than changing
		// the volume.
		if (Input.GetButtonDown("Mute"))
			AudioListener.pause = !AudioListener.pause;
	}

	/// <summary>
	/// Searches by name in list order, so the first entry wins when names repeat; an unknown name
	/// gives null.
	/// </summary>
	public virtual SfxData GetSoundData(string name)
	{
		foreach (SfxData data in sounds)
			if (data.name == name)
				return data;

		return null;
	}

	public virtual Sfx CreateSound(string name)
	{
		return CreateSound(GetSoundData(name));
	}

	public virtual Sfx CreateSound(AudioClip clip)
	{
		if (clip == null)
			return null;

		SfxData data = new SfxData();
		data.audio = clip;
		data.name = clip.name;

		return CreateSound(data);
	}

	public virtual Sfx CreateSound(SfxData data)
	{
		if (data == null)
			return null;

		GameObject sfxObject = new GameObject("SFX " + data.name);
		DontDestroyOnLoad(sfxObject);

		Sfx sfx = sfxObject.AddComponent(typeof(Sfx)) as Sfx;
		sfx.sound = data.audio;
		// Sounds built here keep their GameObject after the clip ends, so the caller decides when
		// to play and when to destroy them.
		sfx.autoDestroy = false;
		sfx.volume = data.volume;
		sfx.audio.minDistance = data.falloff;
		sfx.transform.parent = transform;

		return sfx;
	}

	public virtual Sfx PlaySound(string name)
	{
		return PlaySound(name, Vector3.zero); //play at origin if no position is given
	}

	public virtual Sfx PlaySound(string name, Vector3 position)
	{
		// While IgnoreSounds is in effect every request returns null, so callers must check the
		// result before using it.
		if (ignoreSounds)
			return null;

		SfxData sound = GetSoundData(name);

		if (sound != null)
		{
			GameObject sfxObject = new GameObject("SFX " + name);
			sfxObject.transform.position = position;
			DontDestroyOnLoad(sfxObject);

			Sfx sfx = sfxObject.AddComponent(typeof(Sfx)) as Sfx;
			sfx.sound = sound.audio;
			sfx.volume = sound.volume;
			sfx.audio.minDistance = sound.falloff;
			// autoDestroy keeps its default of true here, so the object removes itself after the
			// clip's length.
			sfx.StartCoroutine(sfx.PlaySound());
			sfx.transform.parent = transform;

			return sfx;
		}
		else
			return null;
	}

	public virtual void IgnoreSounds()
	{
		ignoreSounds = true;
	}

	public virtual void AcceptSounds()
	{
		ignoreSounds = false;
	}
}
