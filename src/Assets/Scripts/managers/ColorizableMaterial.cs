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
      (material as Material).SetColor((property as ColorizableProperty).property, colors.GetColor((property as ColorizableProperty).type));
    }
  }
  
  public virtual void LerpColors (Palette colors, float t ) {
    foreach (var property in properties) {
      (material as Material).SetColor((property as ColorizableProperty).property, Color.Lerp((material as Material).GetColor((property as ColorizableProperty).property), colors.GetColor((property as ColorizableProperty).type), t));
    }
  }
}
