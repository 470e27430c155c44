/*
 * Pairs a type string with a GameObject prefab as one serializable record.
 */
using System;using System.Collections;using System.Collections.Generic;using Boo.Lang.Runtime;using UnityScript.Lang;using UnityEngine;

/// <summary>
/// Serializable lets Unity save and edit this when it is held in fields.
/// </summary>
[Serializable]
public class SlideType
{
	public string type;
	public GameObject prefab;
}
