/*
 * Scrolls a material's main texture horizontally with elapsed time times scrollSpeed, and does
 * nothing while no material is assigned.
 */
using UnityEngine;
using System;

[System.Serializable]
public class WarningScroller : MonoBehaviour 
{
	public Material material;
	public float scrollSpeed;
	
	public WarningScroller(){
		scrollSpeed=.5f;
	}
	
	public virtual void Start(){
		
	}
	
	public virtual void Update(){
		if (material) {
			material.mainTextureOffset = new Vector2(Time.time * scrollSpeed, 0);
		}
	}
	
	public virtual void Main(){}
}
