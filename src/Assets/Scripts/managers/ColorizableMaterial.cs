/*
 * Maps shader color properties of one material to palette color slots, either setting them
 * outright or blending them toward a palette.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class ColorizableMaterial {
  public Material material ;
  public List<ColorizableProperty> properties ;
  
  public ColorizableMaterial () {
    properties = new List<ColorizableProperty>();
  }
  
  public virtual void SetColors (Palette colors ) {
    foreach (var property in properties) {
      material.SetColor(property.property, colors.GetColor(property.type));
    }
  }
  
  public virtual void LerpColors (Palette colors, float t ) {
    foreach (var property in properties) {
      // t of 0 keeps the current color; t of 1 sets the palette color exactly.
      material.SetColor(property.property, Color.Lerp(material.GetColor(property.property), colors.GetColor(property.type), t));
    }
  }
}
