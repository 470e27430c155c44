/*
 * Component that stores a hover cursor type and size; MakeInert destroys only this component.
 */
using UnityEngine;

[System.Serializable]
public class CursorHoverCallback : MonoBehaviour 
{
	
	public CursorHoverType CursorType = CursorHoverType.None;
	public float CursorSize = 1.0f;
	
    public virtual void MakeInert()
    {
        Destroy(this);
    }
}
