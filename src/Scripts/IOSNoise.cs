/*
 * Animates a two-Quad film-grain overlay, in edit mode too. Each frame it clamps the intensity
 * bounds, gives both quads one random alpha and one random UV offset, and hides the light quad
 * when that alpha is low. Enabling activates the child objects but hides the dark quad's renderer.
 */
using UnityEngine;

[System.Serializable]
[ExecuteInEditMode]
public class IOSNoise : MonoBehaviour
{
	public float grainIntensityMin = 0.1f;
	public float grainIntensityMax = 0.2f;
	
	// Quads to hold the dirt
	public Quad	lightQuad;
	public Quad	darkQuad;
	// Texture Length
	private float _textureSize = 128;
	
	virtual public void  Update ()
	{
		if (!SanitizeParameters ())
		{
			return;
		}
		UpdateIntensity ();
		UpdateOffset ();
	}
	
	virtual public void OnEnable()
	{
		foreach (Transform childTransform in transform)
		{
			childTransform.gameObject.active = true;
		}
		
		darkQuad.renderer.enabled = false;
	}
	
	virtual public void OnDisable()
	{
		foreach (Transform childTransform in transform)
		{
			childTransform.gameObject.active = false;
		}
	}
	
	void UpdateIntensity ()
	{
		float intensity = Mathf.Lerp (grainIntensityMin, grainIntensityMax, Random.value);
		
		// With the default 0.1 to 0.2 range the alpha is 0.02 to 0.04, so the light quad stays
		// hidden; it shows only once intensity reaches 0.75.
		float fIntensity = intensity / 5.0F;
		
		Color lightColor = lightQuad.color;
		lightColor.a = fIntensity;
		lightQuad.color = lightColor;
		Color darkColor = darkQuad.color;
		darkColor.a = fIntensity;
		darkQuad.color = darkColor;
		
		if (fIntensity < .15f)
			{
				lightQuad.renderer.enabled = false;
			}
		else
			{
				lightQuad.renderer.enabled = true;
			}
		
	}

	void UpdateOffset ()
	{
		// Scales a random offset by how many 128-pixel tiles span the screen, times the quad's
		// tiling.
		lightQuad.uvOffset = new Vector2 (Random.value * Screen.width / _textureSize * lightQuad.uvTiling.x, Random.value * Screen.height / _textureSize * lightQuad.uvTiling.y);
		darkQuad.uvOffset = lightQuad.uvOffset;
	}
	
	bool SanitizeParameters ()
	{
		grainIntensityMin = Mathf.Clamp (grainIntensityMin, 0.0F, 5.0F);
		grainIntensityMax = Mathf.Clamp (grainIntensityMax, 0.0F, 5.0F);

		return lightQuad != null && darkQuad != null;	
	}
}
