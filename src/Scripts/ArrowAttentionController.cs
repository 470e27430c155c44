/*
 * Coroutine loop that waits a random time between the minimum and maximum, then emits particles
 * for one second, but only if the parent's renderer is enabled.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
[RequireComponent(typeof(ParticleEmitter))]
public class ArrowAttentionController : MonoBehaviour 
{
	public float minimumWaitTimeBetweenAttentions = 3.0f;
	public float maximumWaitTimeBetweenAttentions = 20.0f;
    public virtual IEnumerator Start()
    {
		while(true)
		{
            float rand = Random.Range(minimumWaitTimeBetweenAttentions, maximumWaitTimeBetweenAttentions);

            yield return new WaitForSeconds(rand);
            

			if(transform.parent.GetComponent<UnityEngine.Renderer>().enabled == true)
				particleEmitter.emit = true;

            yield return new WaitForSeconds(1);
            

			// Emission is cleared unconditionally, so every cycle ends with the emitter off.
			particleEmitter.emit = false;
		}
	}
}
