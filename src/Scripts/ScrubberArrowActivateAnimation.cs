/*
 * Plays a one-shot arrow effect. FireAnimation spawns the prefab at startPosition in local space,
 * moves it to endPosition, fades it in during the first quarter of animationTime, scales it up by
 * scaleUp, and destroys it after animationTime. The tint is the palette's uiPrimary, received
 * while registered with Splice.Colors between Start and OnDestroy. Until a palette arrives, color
 * keeps its default value.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class ScrubberArrowActivateAnimation : MonoBehaviour, IColorizable {
	public Vector3 startPosition;
	public Vector3 endPosition;
	public float scaleUp = 1.5f;
	public float animationTime = 1.0f;
	public GameObject animationTargetPrefab;
	
	Color color;
	
	public virtual void Start () 
	{
		Splice.Colors.Register(this);
	}
	
	public virtual IEnumerator FireAnimation()
	{
		// The current iTween count is appended to each tween name, so overlapping firings get
		// distinct names.
		int count = iTween.Count();
		GameObject target = (GameObject)Instantiate(animationTargetPrefab, transform.TransformPoint(startPosition), Quaternion.identity);
		Destroy(target, animationTime);
		
		//Set the target color
		target.GetComponentInChildren<Renderer>().material.color = this.color;
		iTween.MoveTo (target, iTween.Hash("name", "arrowPositionAnimation-"+count, "position", transform.TransformPoint(endPosition), "time", animationTime));
		
		// Same hue with zero alpha; the quad starts fully transparent and the fade-in tween runs
		// from this color.
		Color secondaryColor = new Color(this.color.r, this.color.g, this.color.b, 0);
		secondaryColor.a = 0.0f;
		target.GetComponentInChildren<Quad>().SetColor(secondaryColor);
		//Fade in the target
		iTween.ValueTo (target, iTween.Hash("name", "arrowFadingAnimation-"+count, "from", secondaryColor, "to", this.color, "time", animationTime/4f, "onupdate","SetColor", "onupdatetarget", target.GetComponentInChildren<Quad>().gameObject));
		
		//Scale Up the target a little bit
		iTween.ScaleTo(target, target.transform.localScale*scaleUp, animationTime);
		
		// Every tween is started before this point, so the empty enumerator ends the coroutine at
		// once.
		return new object[0].GetEnumerator();
	}
	
	public virtual void OnPaletteChanged(Palette palette)
	{
		color = palette.uiPrimary;
	}
	
	public virtual void OnDestroy()
	{
		Splice.Colors.Unregister(this);
	}
	
	public virtual void OnDrawGizmosSelected()
	{
		Gizmos.color = Color.green;
		Gizmos.DrawCube(transform.TransformPoint(startPosition), Vector3.one/2.0f);
		
		Gizmos.color = Color.yellow;
		Gizmos.DrawCube(transform.TransformPoint(endPosition), Vector3.one/2.0f);
	}
}
