/*
 * Shows a banner that opens its text from the centre outward and widens its border, both driven by
 * the percent property. PlayIn and PlayOut switch between the in and out clips, and isShown keeps
 * each from replaying. PlayOneShot plays the in clip and queues the out clip without touching
 * isShown. Close runs as a coroutine that lowers percent from 1 to 0 over closeTime seconds.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class SplicesExhausted : MonoBehaviour 
{
	public WinBorder border;
	public TextMesh textMesh;
	public string text;
	public float closeTime;
	public bool isShown;
	public bool shouldPlaySound;
	
	public SplicesExhausted(){
		closeTime = .2F;
		shouldPlaySound = true;
	}
	
	public virtual void Start () 
	{
		
	}
	
	public virtual void Update () 
	{
		
	}
	
	public virtual void HitHud() {
		// shouldPlaySound starts true, so the sound plays unless it is turned off.
		if(shouldPlaySound)
			Splice.Sfx.PlaySound("Heartbeat", transform.position);
	}
	
	public virtual void AnimationOver() 
	{
		// Deactivates this object and all its children.
		Off();
	}
	
	public virtual void Off() 
	{
		gameObject.SetActiveRecursively(false);
	}
	
	public virtual void PlayOneShot() 
	{
		// Rewinding first makes the one-shot start from its beginning even if a clip was still
		// running.
		animation.Rewind();
		gameObject.SetActiveRecursively(true);
		percent = 1;
		animation.Play("SplicesExhaustedIn");
		animation.PlayQueued("SplicesExhaustedOut");
	}
	
	public virtual void PlayIn() 
	{
		// Returns at once if already shown, so a second call does not restart the in clip.
		if(isShown)	return;
		gameObject.SetActiveRecursively(true);
		percent = 1;
		animation.Stop();
		animation.Play("SplicesExhaustedIn");
		isShown = true;
	}
	
	public virtual void PlayOut() 
	{
		if(!isShown) return;
		gameObject.SetActiveRecursively(true);
		percent = 1;
		animation.Stop();
		animation.Play("SplicesExhaustedOut");
		isShown = false;
	}
	
	public virtual IEnumerator Close() 
	{
		// t counts down from closeTime; with 0.2 s and 0.05 s frames percent is about 1, 0.75,
		// 0.5, 0.25, and then it is forced to exactly 0.
		var t = closeTime;
		while(t >= 0){
			percent = t / closeTime;
			t -= Time.deltaTime;
			yield return null;
		}
		percent = 0;
	}
	
	[SerializeField]
	private float _percent;
	public virtual float percent 
	{
		get {
			return _percent;
		}
		set {
			// text must be set before any write. With 10 characters and 0.5, number is 5 and
			// interval is (10-5)/2=2, so the middle 6 characters show. At 0 the text is empty and
			// at 1 it is complete.
			_percent = Mathf.Clamp(value, 0, 1);
			//compute an interval according to the rest of the text length
			var number = (int)(_percent * text.Length);
			var interval = (text.Length-number) / 2;
			//build a substring
			var shownText = text.Substring(interval, (text.Length - 2 * interval));
			//set it to the display
			textMesh.text = shownText;
			//scale the border
			border.width = Mathf.Lerp(1, 20, _percent);
		}
	}
}
