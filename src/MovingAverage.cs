using System.Collections.Generic;
using UnityEngine;

// Average of the last values added, up to a fixed count.
public class MovingAverage {

	private int _count;
	private Queue<Vector3> _values = new Queue<Vector3>();
	private Vector3 _sum = Vector3.zero;

	public MovingAverage(int count) {
		_count = count;
	}

	public virtual void AddValue(Vector3 value) {
		_values.Enqueue(value);
		_sum += value;
		if (_values.Count > _count) _sum -= _values.Dequeue();
	}

	public virtual Vector3 Value {
		get { return _values.Count == 0 ? Vector3.zero : _sum / _values.Count; }
	}
}
