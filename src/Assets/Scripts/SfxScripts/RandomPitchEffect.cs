/*
 * Sets a sound's pitch to a random value in a fixed range and returns the same sound.
 */
using UnityEngine;

public class RandomPitchEffect : ISfxEffect
{
	private float min;
	private float max;

	public RandomPitchEffect(float min, float max)
	{
		this.min = min;
		this.max = max;
	}

	public virtual Sfx ApplyEffect(Sfx sfx)
	{
		sfx.audio.pitch = Random.Range(min, max);
		return sfx;
	}
}
