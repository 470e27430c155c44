/*
 * Bounces the button out by bounceOffset and back with iTween when the mouse enters. The
 * isAnimating flag blocks overlapping bounces until iTween's completion callback calls
 * DoneHoverEffect.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class ButtonHoverController : MonoBehaviour
{
	public Vector3 bounceOffset;
	public float bounceTime;
	
	private bool isAnimating;
	private Vector3 startingPosition;
	
	public virtual void Start ()
	{
		isAnimating = false;
		// Captured once in world space, so every bounce returns to the same spot.
		startingPosition = transform.position;
	}
	
	public virtual void MouseEnter()
	{
		if (!isAnimating)
		{
			isAnimating = true;
			iTween.MoveTo(gameObject, new Hashtable { {"path", new Vector3[] {startingPosition, startingPosition + bounceOffset, startingPosition}}, 
												{"time", bounceTime}, 
												{"oncomplete", "DoneHoverEffect"},
												{"oncompletetarget", gameObject} });
		
		}
	}
	
	public virtual void DoneHoverEffect()
	{
		isAnimating = false;
	}
}
