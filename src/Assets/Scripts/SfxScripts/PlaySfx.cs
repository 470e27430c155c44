/*
 * Plays the sound named by sfx_name at this object's position when it starts, with a random pitch
 * between minPitch and maxPitch.
 */
using UnityEngine;

public class PlaySfx : MonoBehaviour
{
	public string sfx_name;
	public float minPitch;
	public float maxPitch;

	public PlaySfx()
	{
		minPitch = 1;
		maxPitch = 1;
	}

	public virtual void Start()
	{
		Sfx sfx = Splice.Sfx.PlaySound(sfx_name, transform.position);

		if (sfx)
			sfx.ApplyEffect(new RandomPitchEffect(minPitch, maxPitch));
	}

	public virtual void Update()
	{
	}
}
