/*
 * Makes a button pulse in scale, and optionally spins another object, while an alert is on. After
 * EndPulsing the pulse phase winds back toward zero, easing the scale down instead of snapping.
 */
using UnityEngine;

[System.Serializable]
public class ButtonAlertController : MonoBehaviour 
{
	public float pulseSpeed = 3;
	public float pulseMagnitude = 0.15f;

	public float spinSpeed = 3;
	public float spinPulseSpeed = 5;
	public float spinPulseMagnitude = 6;

	public GameObject spinTarget = null; // the target that we will move the rotation functionality to. 
	
	private bool isPulsing = false;
	private float pulseTime = 0;
	private float spinPulseTime = 0;
	
	private Vector3 originalScale;
	
	public virtual void Start()
	{
		originalScale = transform.localScale;
	}
	
	public virtual void Update()
	{
		if (isPulsing)
		{
			// Wrapping at 2π keeps the phase bounded without changing the sine.
			pulseTime = (pulseTime + Time.deltaTime * pulseSpeed) % (Mathf.PI * 2);
			spinPulseTime = (spinPulseTime + Time.deltaTime * spinPulseSpeed) % (Mathf.PI * 2);

			if (spinTarget != null)
				spinTarget.transform.Rotate(0, 0, spinSpeed + Mathf.Sin(spinPulseTime) * spinPulseMagnitude);
		}
		else if (pulseTime > 0)
		{
			pulseTime -= Time.deltaTime * pulseSpeed;
		}
		else
		{
			pulseTime = 0;
		}
		
		// The factor runs from 1 to 1 + pulseMagnitude; at phase 0 it is 1.075 with the default
		// 0.15, which is the resting size.
		transform.localScale = originalScale * ((1 + Mathf.Sin(pulseTime)) * 0.5f * pulseMagnitude + 1);
	}
	
	public virtual void StartPulsing()
	{
		isPulsing = true;
	}
	
	public virtual void EndPulsing()
	{
		isPulsing = false;
		spinPulseTime = 0;
	}
}
