/*
 * Pairs a raycast result with the camera type that produced it. The parameterless constructor
 * marks a miss and leaves hit and camType at their defaults.
 */
using UnityEngine;

[System.Serializable]
public class RaycastHitInfo
{
		
    [System.Serializable]
    public enum CameraType 
    { 
        Hud,
        World 
    };


    public RaycastHit hit;
    public bool hasHit;
    public CameraType camType;
	
	public RaycastHitInfo()
	{
		hasHit = false;
	}
	
	public RaycastHitInfo(RaycastHit hit, CameraType cam)
	{
		hasHit = true;
		this.hit = hit;
		camType = cam;
	}
}
