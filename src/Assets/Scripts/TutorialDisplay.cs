/*
 * Keeps a scaled text panel a fixed distance in front of the main camera and slides its heading
 * and subheading together or apart. Start must run before Animate, because it records the resting
 * positions that Animate offsets from. Animate, run as a coroutine, hides the text for one frame,
 * may trigger a HUD edge effect, then lerps the two texts in opposite vertical directions over
 * flyTime.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class TutorialDisplay : MonoBehaviour 
{

	public float textOverallScale;
	public int textDistanceFromCamera;
	
	public TextMesh heading;
	public TextMesh subHeading;
	public GameObject angelicBackground;
	
	public float verticalSizeMultiplier;
	public float horizontalSizeMultiplier;
	
	public bool isAngelic;
	public bool isLosing;
	
	public HudPlayer Hud;
	
	private Slide targetSlide;
	private Bounds targetBounds;
	
	private Vector3 headingStart;
	private Vector3 subHeadingStart;
	private Vector3 distance;
	private float flyTime;
	
	public TutorialDisplay(){
		textOverallScale = 0.1f;
		textDistanceFromCamera = 5;
		
		// Added to the heading's position and subtracted from the subheading's, so fully flown out
		// they sit 60 units apart beyond their resting gap.
		distance = new Vector3(0, 30, 0);
		flyTime = 0.1f;
	}
	
	public virtual void Start()
	{
		//adjust scale
		transform.localScale = (Vector3.one * textOverallScale);
		headingStart = heading.transform.localPosition;
		subHeadingStart = subHeading.transform.localPosition;
	} 
	
	public virtual void Update()
	{
		transform.position = Camera.main.transform.TransformPoint(new Vector3(0, 0, textDistanceFromCamera));
	} 
	
	public virtual void SetHeading(string text){
		heading.text = text;
	} 
	
	public virtual void SetSubHeading(string text)
	{
		subHeading.text = text;
	} 
	
	public virtual IEnumerator Animate(bool flyIn) 
	{
		heading.renderer.enabled = false;
		subHeading.renderer.enabled = false;
		angelicBackground.active = false;
		yield return null;
		heading.renderer.enabled = true;
		subHeading.renderer.enabled = true;
		if(isAngelic){
			angelicBackground.active = true;
			this.Hud.SendMessage("ShowEdgeLightening");
		} else if(isLosing)
			this.Hud.SendMessage("ShowEdgeDarkening");
		Vector3 swayDistance = new Vector3();
		float t = 0;
		// With a flyTime of 0.1 at 60 fps, about six steps run, and the last lerp rarely lands on
		// exactly 1, so exact positions are set after the loop.
		while(t <= flyTime){
			if(flyIn){
				swayDistance = Vector3.Lerp(distance, Vector3.zero, t / flyTime);
			} else {
				swayDistance = Vector3.Lerp(Vector3.zero, distance, t / flyTime);
			}
			heading.transform.localPosition = (headingStart + swayDistance);
			subHeading.transform.localPosition = (subHeadingStart - swayDistance);
			t+=Time.deltaTime;
			yield return null;
		}
		if(flyIn){
			heading.transform.localPosition = (headingStart);
			subHeading.transform.localPosition = (subHeadingStart);
		} else {
			heading.transform.localPosition = (headingStart + distance);
			subHeading.transform.localPosition = (subHeadingStart - distance);
			// Flying out clears both edge effects, whichever one was shown.
			this.Hud.SendMessage("HideEdgeLightening");
			this.Hud.SendMessage("HideEdgeDarkening");
		}
	} 
}
