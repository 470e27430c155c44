using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

[Serializable]
public class SimpleObjectPool {

	private Queue<GameObject> _pool;
	public bool autoExpand;
	public GameObject prefab;
	public int size;
	private int _origSize;
	
	public SimpleObjectPool (GameObject prefab, int size) {
		this.prefab = prefab;
		_origSize = this.size = size;
		_pool = new Queue<GameObject>(size);
		Reset();
	}
	
	// Add a new prefab to the pool
	private void NewPrefab() {
		GameObject newPrefab = (GameObject) MonoBehaviour.Instantiate(prefab);
		_pool.Enqueue(newPrefab);
		size++;
	}
	
	// Reset pool to its original size (WARNING: this also destroys objects currently taken from the pool!)
	public virtual void Reset() {
		_pool.Clear();
		int i = _origSize;
		while(--i > -1) NewPrefab();
	}
	
	public virtual GameObject @object {
		get {
			if (_pool.Count > 0) return _pool.Dequeue();
			else if (autoExpand) {
				NewPrefab();
				return _pool.Dequeue();
			} else {
				Debug.LogError("Object pool exhausted");
				return null;
			}
		}
		set {
			_pool.Enqueue(value);
		}
	}
}
