/*
 * Plays one background track at a time. It crossfades between tracks, ducks the music briefly, and
 * plays the current track's level-complete fanfare. A single _isCrossfadeAvailable flag lets only
 * one crossfade run at a time. While a crossfade runs, the volume setter does not touch the
 * source, so that it does not fight the fade. SelectTrack must run before currentTrack or
 * PlayLevelComplete are used, because the id starts at -1.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class MusicManager : Manager
{
    public List<BgmInfo> tracks = new List<BgmInfo>();
    public string trackLocation;
    public float fadeTime;
    private bool _isCrossfadeAvailable = true;
    private Bgm bgm;
    private int _currentTrackId = -1;
    [UnityEngine.SerializeField]
    private float _volume = 1f;
    private float _duckTime;
    private float _duckVolume;

    public virtual void Start()
    {
    }

    public virtual void SelectTrack(int track)
    {
        _currentTrackId = Mathf.Clamp(track, 0, (tracks.Count - 1));
        // Skips the request when the chosen track is already playing and no crossfade is running.
        // CrossfadeTo repeats the check after waiting for any running crossfade.
        if (_isCrossfadeAvailable && (bgm != null) && (bgm.source.clip.name == currentTrack.track)) return;
        StartCoroutine( CrossfadeTo(currentTrack));
    }

    public virtual IEnumerator CrossfadeTo(BgmInfo nextBgmInfo)
    {
        while (!_isCrossfadeAvailable) yield return null;
        if ((bgm != null) && (bgm.source.clip.name == nextBgmInfo.track)) yield break;
        
        _isCrossfadeAvailable = false;
        if (bgm != null)
        {
            StartCoroutine(FadeBgm(bgm, _volume, 0f, fadeTime)); 
            // The new track starts at 80% of the old fade, so the fades overlap. With fadeTime 1,
            // the new track starts at 0.8s and reaches full volume at 1.8s.
            yield return new WaitForSeconds(0.8f * fadeTime);
        }

        Bgm newBgm = new Bgm(trackLocation + nextBgmInfo.track);
        newBgm.source.volume = 0f;
        newBgm.source.Play();
        newBgm.source.transform.parent = transform;
        yield return StartCoroutine(FadeBgm(newBgm, 0f, _volume, fadeTime));
        if (bgm != null)
        {
            bgm.Unload();
            UnityEngine.Object.Destroy(bgm.source.gameObject);
            // Waiting one frame lets the destroyed source go before unused assets are freed.
            yield return null;
            Resources.UnloadUnusedAssets();
        }
        bgm = newBgm;
        _isCrossfadeAvailable = true;
    }

    public virtual void DuckBgm(float time, float volume)
    {
        _duckTime = time;
        _duckVolume = volume;
        // Restarting by name cancels an earlier duck and begins a new one with the latest values.
        StopCoroutine("DuckBgmCoroutine");
        StartCoroutine("DuckBgmCoroutine");
    }

    public virtual IEnumerator DuckBgmCoroutine()
    {
        // The duck level is relative to the current volume. A time of 2.5 and an amount of 0.65 at
        // volume 1 fade down to 0.65 over 0.625s, hold for 1.25s, and fade back over 0.625s.
        float volume = (_duckVolume * this._volume);
        yield return StartCoroutine(FadeBgm(bgm, bgm.source.volume, volume, _duckTime / 4));
        yield return new WaitForSeconds(_duckTime / 2);
        yield return StartCoroutine(FadeBgm(bgm, volume, _volume, _duckTime / 4));
    }

    public virtual IEnumerator FadeBgm(Bgm bgm, float from, float to, float time)
    {
        float t = 0f;
        // When time is zero or less, the loop is skipped and the target volume is set at once.
        while (t < time)
        {
            bgm.source.volume = Mathf.Lerp(from, to, t / time);
            t += Time.deltaTime;
            yield return null;
        }
        bgm.source.volume = to;
    }

    public virtual void PlayLevelComplete(LevelCompleteSoundType type)
    {
        AudioClip clip = null;
        switch (type)
        {
            case LevelCompleteSoundType.SUCCESS: clip = currentTrack.success; break;
            case LevelCompleteSoundType.ANGELIC: clip = currentTrack.angelic; break;
            case LevelCompleteSoundType.SEQUENCE: clip = currentTrack.sequence; break;
        }
        // A track with no fanfare for this outcome plays nothing, and the sound that is made
        // destroys itself when it finishes.
        if (clip)
        {
            Sfx sound = Splice.Sfx.CreateSound(clip);
            sound.autoDestroy = true;
            sound.StartCoroutine(sound.PlaySound());
        }
    }

    public virtual bool isCrossfadeAvailable
    {
        get
        {
            // Always reports false outside play mode.
            return Application.isPlaying ? _isCrossfadeAvailable : false;
        }
    }

    public virtual BgmInfo currentTrack
    {
        get
        {
            return tracks[_currentTrackId];
        }
    }

    public virtual float volume
    {
        get
        {
            return _volume;
        }
        set
        {
            _volume = value;
            // The new level is stored either way, and later fades use it.
            if (_isCrossfadeAvailable && bgm != null && bgm.source != null) bgm.source.volume = value;
        }
    }

    public virtual Bgm GetBgm()
    {
        return bgm;
    }
}
