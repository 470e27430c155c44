/*
 * Holds the clip, lookup name, volume and falloff distance for one named sound.
 */
using UnityEngine;

public class SfxData
{
	public AudioClip audio = null;
	public string name = string.Empty;
	public float volume = 1;
	public float falloff = 1;
}
