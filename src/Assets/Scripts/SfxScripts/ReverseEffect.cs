/*
 * Reverses a sound by negating its pitch, so it plays backward from the clip's end.
 */
using UnityEngine;

public class ReverseEffect : ISfxEffect
{
	public ReverseEffect()
	{
	}

	public virtual Sfx ApplyEffect(Sfx sfx)
	{
		sfx.audio.pitch = -sfx.audio.pitch;

		// A pitch of 1 becomes -1, so playback has to start at the clip's end to have anything to
		// play backward.
		if (sfx.audio.pitch < 0)
			sfx.audio.time = sfx.audio.clip.length;

		return sfx;
	}
}
