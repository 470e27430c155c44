/*
 * Puts the given material on this renderer and fades its color from startColor to endColor over
 * fadeTime seconds, one step per frame.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class RippleEffect : MonoBehaviour 
{
	public Material iOSMaterial;
	public Color startColor;
	public Color endColor;
	public float fadeTime = 1.5f;
	
	public virtual void Start()
	{
		// Because this is the shared material, the color fade reaches every renderer using it.
		renderer.sharedMaterial = iOSMaterial;
		StartCoroutine(FadeOut());
	}
	
	private IEnumerator FadeOut()
	{
		float t = 0;
		while (t < fadeTime)
		{
			
			renderer.sharedMaterial.color = Color.Lerp(startColor, endColor, t/fadeTime);
			t += Time.deltaTime;
			yield return null;
		}
	}

}
