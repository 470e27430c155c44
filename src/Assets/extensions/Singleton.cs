/*
 * On Awake, finds a scene object of the assigned behaviour's type and, through reflection, stores
 * it in that type's public field named instance; if that field is already set, this whole game
 * object is destroyed as a duplicate.
 */
using UnityEngine;
using System;

[Serializable]
public class Singleton : MonoBehaviour {

	public bool dontDestroyOnLoad;
	public MonoBehaviour behaviour;
	
	private Singleton _instance;
	
	public virtual void Awake() {
		if (behaviour) {
			Type type = behaviour.GetType();
			UnityEngine.Object behaviourInScene = FindObjectOfType(type);
			// Read and written on whichever object FindObjectOfType returns, not necessarily
			// behaviour itself.
			System.Reflection.FieldInfo instanceField = type.GetField("instance");
			if (instanceField != null) {
				if (instanceField.GetValue(behaviourInScene) == null) {
					instanceField.SetValue(behaviourInScene, behaviourInScene);
					gameObject.name = "Singleton_" + gameObject.name;
					if (dontDestroyOnLoad) {
						// Detached first because DontDestroyOnLoad applies only to root objects.
						gameObject.transform.parent = null;
						DontDestroyOnLoad(gameObject);
					}
				} else {
					print("Duplicate Singleton Object \"" + gameObject.name + "\" was created and is now being destroyed.");
					Destroy(gameObject);
				}
			} else {
				print("Singleton Object \"" + gameObject.name + "\" was set with a behaviour of type \"" + type + "\", but has no static instance property");
			}
		} else {
			print("Property \"behaviour\" not set on Singleton Object \"" + gameObject.name + "\".");
		}
	}
}
