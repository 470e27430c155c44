/*
 * Plays a short success animation and then removes its slide. Start blocks exit through AllowExit,
 * hides the success image and collapses its x scale to zero. Animate, which is not started within
 * this class, widens the image while pinning the brackets to their end points, fades the image in,
 * waits 1.75 s and then starts Deanimate. Deanimate fades the image and the bracket text out,
 * re-allows exit and asks Splice.Slides to delete this slide.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class SeqCompleteAniSlide : Slide 
{
	public Quad successImage;
	public TextMesh bracketsLeft;
	public TextMesh bracketsRight;
	
	public Transform endPointLeft;
	public Transform endPointRight;
	
	public ParticleSystem destroyEffect;

	private float scaleFactor = 0f;
	
	public virtual void Start(){
		SendMessageUpwards("AllowExit", false, SendMessageOptions.DontRequireReceiver);
		
		Splice.FadePrimitives(successImage.gameObject, 0, 0);
		
		Vector3 newScale = successImage.transform.localScale;
		
		newScale.x = 0f;
		successImage.transform.localScale = newScale;
	}
	
	public virtual IEnumerator Animate()
	{
		while(scaleFactor < 1f){
			// Each frame adds 0.1, so the image reaches full width in about ten frames.
			scaleFactor += 0.1f; 
			
			Vector3 newScale = successImage.transform.localScale;
			newScale.x = scaleFactor;
			successImage.transform.localScale = newScale;
			
			// The brackets are snapped to their end points on every frame of the widening loop, so
			// they follow those transforms while the image grows.
			bracketsLeft.transform.position = endPointLeft.position;
			bracketsRight.transform.position = endPointRight.position;
			yield return null;
		}
		
		Splice.FadePrimitives(successImage.gameObject, 1f, 0.5f);
		
		yield return new WaitForSeconds(1.75f);
		
		StartCoroutine(Deanimate());
	}
	
	public virtual IEnumerator Deanimate()
	{
		Splice.Sfx.PlaySound("TextClose");
		
		Splice.FadePrimitives(successImage.gameObject, 0, 0.5f);
		
		float time = 0;
		
		while(time < 1f)
		{
			Color leftColor = bracketsLeft.renderer.material.color;
			// MoveTowards lowers alpha by at most 0.1 per frame, so a fully opaque bracket is
			// invisible after ten frames, while the loop itself lasts about one second of frame
			// time.
			leftColor.a = Mathf.MoveTowards(leftColor.a, 0, 0.1f); 
			bracketsLeft.renderer.material.color = leftColor;
			
			Color rightColor = bracketsRight.renderer.material.color;
			rightColor.a = Mathf.MoveTowards(rightColor.a, 0, 0.1f);
			bracketsRight.renderer.material.color = rightColor;
			
			time += Time.deltaTime;
			
			yield return null;
		}
		
		// Exit is re-allowed before the slide is deleted, so the parent is not left blocked.
		SendMessageUpwards("AllowExit", true, SendMessageOptions.DontRequireReceiver);
		Splice.Slides.DeleteSlide(this);
	}
	
	/// <summary>
	/// Deactivating also re-allows exit, so a slide deactivated mid-animation does not keep exit
	/// blocked.
	/// </summary>
	public virtual void Deactivate(){
		SendMessageUpwards("AllowExit", true, SendMessageOptions.DontRequireReceiver);
	}
}
