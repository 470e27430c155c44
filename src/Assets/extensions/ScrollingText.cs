/*
 * A component whose Start and Update hooks are empty, so it adds no behavior.
 */
using UnityEngine;

[System.Serializable]
public class ScrollingText : MonoBehaviour {

	public virtual void Start() {
	}
	
	public virtual void Update() {
	}
}
