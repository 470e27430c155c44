using System.Collections;
using UnityEngine;

//We require the sound to be played this way because we
//need to set the sound volume before we start playback.
//Playing the sound in a coroutine delays it long enough
//for that to happen
[RequireComponent(typeof(AudioSource))]
public class Sfx : MonoBehaviour
{
	public bool loop;
	public AudioClip sound;
	public bool autoDestroy;
	public float volume;

	/// <summary>
	/// Defaults are one playback and then destroy, at full volume. Inspector values replace these.
	/// </summary>
	public Sfx()
	{
		autoDestroy = true;
		volume = 1.0f;
	}

	public virtual IEnumerator PlaySound(int delay)
	{
		if (!sound)
			yield break;

		audio.clip = sound;
		audio.loop = loop;
		audio.volume = volume;
		// AudioSource.Play(ulong) takes its delay in samples, not seconds.
		audio.Play((ulong)delay);

		float length = sound.length;
		// Waits only the clip length, so a looping sound is still destroyed then if autoDestroy is
		// set.
		yield return new WaitForSeconds(length);

		if (autoDestroy)
			Destroy(gameObject);
	}

	/// <summary>
	/// Returns an empty enumerator, so yielding on this ends at once instead of waiting for the
	/// sound.
	/// </summary>
	public virtual IEnumerator PlaySound()
	{
		StartCoroutine(PlaySound(0));
		return new object[0].GetEnumerator();
	}

	public virtual Sfx ApplyEffect(ISfxEffect effect)
	{
		return effect.ApplyEffect(this);
	}
}
