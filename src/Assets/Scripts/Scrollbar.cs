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
}
