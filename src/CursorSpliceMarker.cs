/*
 * Holds fade settings for a marker: Start caches the attached Wedge, and the setters record a fade
 * time, a delay before fading and a target color.
 */
using UnityEngine;

[System.Serializable]
public class CursorSpliceMarker : MonoBehaviour 
{

	private Wedge wedge;
	private Color toColor;
	private float time;
	private float waitToFade;
	
	public virtual void Start () 
	{
		wedge = GetComponent<Wedge>();
	}
	
	public void SetFadeTime(float time)
	{
		this.time = time;
	}

	public void SetWaitToFade(float time)
	{
		this.waitToFade = time;
	}
	
	public void FadeToColor(Color color)
	{
		toColor = color;
	}
	
	// Update is called once per frame
	public virtual void Update () 
	{
	}

	public virtual void Main () 
	{
	}
}
