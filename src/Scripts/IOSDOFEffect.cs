using UnityEngine;

[System.Serializable]
public class IOSDOFEffect : MonoBehaviour
{
	public float rad1 = 0.005F;
	public float rad2 = 0.007F;
	
	public Material blitMaterial;

	virtual public void  OnRenderImage ( RenderTexture source  ,   RenderTexture destination  )
	{
		RenderTexture interTexture = RenderTexture.GetTemporary(source.width, source.height, source.depth);
		
		// set material's radius to radius 1
		blitMaterial.SetFloat("_Radius", rad1);
		// Graphics blit
		Graphics.Blit(source, interTexture, blitMaterial);
		
		// Now, circle number 2
		blitMaterial.SetFloat("_Radius", rad2);
		// Graphics Blit to destination
		Graphics.Blit(interTexture, destination, blitMaterial);
		
		// Release from temp memory
		RenderTexture.ReleaseTemporary(interTexture);
	}
}
