using UnityEngine;

[System.Serializable]
public class NodePulse : MonoBehaviour {

	public float timing = 1;

	private MeshRenderer pulse;
	private float offset;
	private float increment = 0.01f;
	
	public virtual void Start() {
		pulse = GetComponent(typeof (MeshRenderer)) as MeshRenderer;
	}
	
	public virtual void Update() {
		
		// Ensures a loop... is this really the right way to do this/in the right place?
		if (offset < 0) offset = 1;
		if (offset > 1) offset = 0;
		
		Vector2 textureOffset = pulse.sharedMaterial.mainTextureOffset;
		textureOffset.y = offset;
		pulse.sharedMaterial.mainTextureOffset = textureOffset;
		
		offset += increment * timing;
	}
	
	public virtual void OnEnable() {
		this.renderer.enabled = true;
	}
	
	public virtual void OnDisable() {
		this.renderer.enabled = false;
	}
}
