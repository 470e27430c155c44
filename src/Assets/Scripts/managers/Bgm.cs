/*
 * Wraps one looping background track: the constructor makes its own GameObject with an AudioSource
 * that does not play on awake and loads the clip from Resources. The caller starts playback and
 * destroys that GameObject.
 */
using System;
using UnityEngine;

[System.Serializable]
public class Bgm
{
    private AudioSource _source;
    private AudioClip _track;
    private float _pitch;

    public Bgm(string trackLocation)
    {
        GameObject go = new GameObject();
        _source = go.AddComponent<AudioSource>();
        _source.loop = true;
        _source.playOnAwake = false;
        // The clip must be loaded before the next line, which names the GameObject after the clip.
        this.Load(trackLocation);
        go.name = ("Bgm" + _track.name);
        SetPitch(1f);
    }
    
    public virtual void SetPitch(float pitch)
    {
        if (_source == null) return ;
        _source.pitch = pitch;
        _pitch = pitch;
    }

    public virtual void Load(string url)
    {
        _track = (AudioClip) Resources.Load(url, typeof(AudioClip));
        _source.clip = _track;
    }

    public virtual void Unload()
    {
        // Releases only the clip asset, and the AudioSource's GameObject remains.
        Resources.UnloadAsset(_track);
    }

    public virtual AudioSource source
    {
        get
        {
            return _source;
        }
    }

    public virtual float pitch
    {
        get
        {
            return _pitch;
        }
    }
}
