/*
 * Carries one serialized tag name string on a game object.
 */
using UnityEngine;

[System.Serializable]
public class TrackingTag : MonoBehaviour
{
	public string trackingTagName;
}
