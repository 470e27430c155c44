using UnityEngine;

[System.Serializable]
public class Slide : MonoBehaviour {
	public string activeLayerName = "Default";
	
	public string inactiveLayerName = "DepthOfField";
	
	public int id;
	
	// Default front/back matrix index
	public float helixPosition;
	
	
	// Controls whether or not this slide should be destroyed or not
	public bool destroyable = true;
	
	private bool _active = true;
	
	public Vector3 normal = Vector3.forward;
	
	#region Gizmos
	
	/// Draws a wire box around the bounding volume of the slide in the scene view
	/// Useful for seeing exactly how the slides are getting bound.
	public virtual void OnDrawGizmos()
	{
		Bounds bounds = GetBounds();
		
		// Bounds are in slide-local space, so they are drawn through the slide's matrix.
		Gizmos.matrix = transform.localToWorldMatrix;
		Gizmos.color = Color.magenta;
		Gizmos.DrawWireCube(bounds.center, bounds.size);
		
		Gizmos.color = Color.yellow;
		Gizmos.DrawWireCube(bounds.center, Vector3.one * 0.25f);
	}
	#endregion
	
	#region Basic Accessors / Mutators
	/// A bounding GameObject should specify setting active logic here.  
	public virtual void SetActive(bool value)
	{
		_active = value;
		
		if(_active)
		{
			// The layer changes before the broadcast, so receivers already see the new layer.
			SetLayerRecursively(gameObject, activeLayer);
			BroadcastMessage("OnSlideActivate", null, SendMessageOptions.DontRequireReceiver);
		}
		else
		{
			SetLayerRecursively(gameObject, inactiveLayer);
			BroadcastMessage("OnSlideDeactivate", null, SendMessageOptions.DontRequireReceiver);
		}
	}
	
	public virtual void SetLayerRecursively(GameObject go, int layer) 
	{
		go.layer = layer;
		
		foreach(Transform child in go.transform)
		{
			SetLayerRecursively(child.gameObject, layer);
		}	
	}
	
	public virtual int nextPosition{
		get { return id + 1; }
	}
	
	public virtual int activeLayer{
		// NameToLayer returns -1 when no layer has that name.
		get { return LayerMask.NameToLayer(activeLayerName); }
	}
	
	public virtual int inactiveLayer{
		get { return LayerMask.NameToLayer(inactiveLayerName); }
	}
	#endregion
	
	#region Lifecycle
	public virtual void Clear() {}
	#endregion
	
	#region Bounds API
	/*
	 * A Slide's bounds specifies the 3 dimensional volume of the slide and is used to specify 
	 * the moving volume of the camera.  This method should be overriden to give the slide more
	 * control over the way the camera moves on the slide.  The base slide simply computes the bounds
	 * of every collider attached to the slide as one large bounding volume, but that may not match up
	 * with what you actually want to future: Overriding this callback allows you to arrange and 
	 * compute the bounds in any way you like.
	 */
	public virtual Bounds GetBounds() {
		// The slide is moved to the origin and unrotated while measuring, so the bounds are local.
		// The transform is restored afterwards.
		var oldPosition = transform.position;
		var oldRotation = transform.rotation;
		transform.position = Vector3.zero;
		transform.rotation = Quaternion.identity;
		// Starts from a unit cube at the origin, so the result always contains it, even when there
		// are no colliders.
		var bounds = new Bounds(transform.position, Vector3.one);
		
		foreach(Collider collider in GetComponentsInChildren(typeof(Collider)))
		{
			bounds.Encapsulate(collider.bounds);
		}
		
		transform.position = oldPosition;
		transform.rotation = oldRotation;
		
		return bounds;
	}
	#endregion
	
}
