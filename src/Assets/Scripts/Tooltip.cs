/*
 * Fills a title and a splice count from level data. While helpScreenAnimator is set, it scrolls
 * the textures of two lines over time. Enabling or disabling it switches its direct children on or
 * off with it.
 */
using UnityEngine;
using System;

[System.Serializable]
public class Tooltip : MonoBehaviour 
{
	public Line ascend, baseline;
	public TextMesh title;
	public TextMesh splices;

	public float spliceTextOffset;

	public bool helpScreenAnimator;
	public float scrollSpeed;
	
	public Tooltip(){
		scrollSpeed = 1.83f;
	}
	
	public virtual void SetSplices(int used, int available) {
		// Shows the remaining count: used 1 of 3 gives "2 of 3 splices", and the noun becomes
		// singular only when available is 1.
		splices.text = string.Format("{0} of {1} splice{2}", available - used, available, (available != 1 ? "s" : string.Empty));
	}
	
	public virtual void SetLevel(int sequence, int level) {
		// Sequence 2, level 5 gives "STRAND 205".
		title.text = string.Format("STRAND {0:0}0{1:0}", sequence, level);
	}
	
	public virtual void SetLevel(string levelName) {
		title.text = levelName;
	}
	
	public virtual void SetEditLevel(string message) {
		title.text = message;
	}

	public virtual void SetEditSplices(int used, int available) {
		// Only available goes into this text; 1 gives "1 splice used".
		splices.text = string.Format("{0} splice{1} used", available, (available != 1 ? "s" : string.Empty));
	}

	public virtual void Update(){
		if(helpScreenAnimator){
			float fakescroll = Time.time * scrollSpeed;
			// Changing sharedMaterial moves the texture on every renderer that uses that material,
			// not only these two lines.
			ascend.renderer.sharedMaterial.mainTextureOffset = new Vector2(fakescroll, 0);
			baseline.renderer.sharedMaterial.mainTextureOffset = new Vector2(fakescroll, 0);
		}
	}

	public virtual void OnEnable(){
		// Only direct children are switched, matching OnDisable below.
		foreach(Transform child in transform)
			child.gameObject.active = true;
	}
	
	public virtual void OnDisable(){
		foreach(Transform child in transform)
			child.gameObject.active = false;
	}
}
