/*
 * Scrolls the connector material's texture vertically by game time multiplied by scrollSpeed.
 */
using UnityEngine;

[ExecuteInEditMode]
[System.Serializable]
public class NodeConnectorAnimator : MonoBehaviour 
{
	public float scrollSpeed;
	public Material nodeConnectorMaterial;
	
	public virtual void Start ()
	{
		
	}
	
	public virtual void Update ()
	{
		float offset = Time.time * scrollSpeed;
		nodeConnectorMaterial.mainTextureOffset = new Vector2(0.0f, offset);
	}
}
