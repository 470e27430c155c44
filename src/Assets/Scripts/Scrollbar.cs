using System.Collections.Generic;
using UnityEngine;

// Tells its listeners where it is scrolled to (0 to 1).
[System.Serializable]
public class Scrollbar : MonoBehaviour {

	public delegate void ScrollListener(float position);

	private List<ScrollListener> _listeners = new List<ScrollListener>();

	public virtual void Register(ScrollListener listener) {
		_listeners.Add(listener);
	}

	public virtual void Unregister(ScrollListener listener) {
		_listeners.Remove(listener);
	}

	// Dragged by the mouse along its box's height: tells where, from 0 at the top to 1 at the bottom.
	public virtual void OnMouseDrag() {
		BoxCollider box = (BoxCollider)collider;
		Camera camera = Camera.main;
		Vector3 top = camera.WorldToScreenPoint(transform.TransformPoint(box.center + Vector3.up * box.size.y / 2));
		Vector3 bar = camera.WorldToScreenPoint(transform.TransformPoint(box.center - Vector3.up * box.size.y / 2)) - top;
		Vector3 mouse = Input.mousePosition - top;
		float position = Mathf.Clamp01((mouse.x * bar.x + mouse.y * bar.y) / (bar.x * bar.x + bar.y * bar.y));
		foreach (ScrollListener listener in _listeners.ToArray()) listener(position);
	}
}
