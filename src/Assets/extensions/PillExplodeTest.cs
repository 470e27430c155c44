/*
 * Moves the object to the world origin, then on any key press spawns the effect there and hides
 * its own renderer.
 */
using UnityEngine;

[System.Serializable]
public class PillExplodeTest : MonoBehaviour {
	
	public ParticleSystem effect;

	public virtual void Start() {
		this.transform.position = Vector3.zero;
	}
	
	public virtual void Update() {
		if (Input.anyKeyDown == true) {
			Instantiate(effect, transform.position, transform.localRotation);
			this.renderer.enabled = false;
		}
	}

}
