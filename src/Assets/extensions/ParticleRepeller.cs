/*
 * Prints a message whenever particles collide with this object; Start and Update do nothing.
 */
using UnityEngine;

[System.Serializable]
public class ParticleRepeller : MonoBehaviour {

	public virtual void Start() {
	}
	
	public virtual void Update() {
	}
	
	public virtual void OnParticleCollision() {
		print("COLLIDE!");
	}
}
