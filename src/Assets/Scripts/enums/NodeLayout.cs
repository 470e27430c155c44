/*
 * Serializable choice of LINEAR or RADIAL node layout; LINEAR is zero.
 */
using UnityEngine;

[System.Serializable]
public enum NodeLayout {
	LINEAR,
	RADIAL
}
