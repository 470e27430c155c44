/*
 * Sizes the attached Quad once at start so it fills an orthographic camera's view.
 */
using UnityEngine;

[System.Serializable]
[RequireComponent(typeof(Quad))]
public class ScaleQuadToCamera : GeometricModifier
{
	public Camera scaleCamera;
	
	Quad _quad;
	
	virtual public bool modifiesWidth { get { return true; } }
	virtual public bool modifiesHeight { get { return true; } }
	
	// Use this for initialization
	virtual public void Start () 
	{
		_quad = GetComponent<Quad>();
		if(scaleCamera && scaleCamera.orthographic)
		{
			// orthographicSize is half the view height; size 5 with aspect 1.6 gives a 16 by 10
			// quad. A perspective or missing camera leaves the size unchanged.
			float orthoSize = scaleCamera.orthographicSize*2;
			_quad.size = new Vector2(scaleCamera.aspect*orthoSize, orthoSize);
		}
	}

	virtual public void Update () {}
}
