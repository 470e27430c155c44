/*
 * Pairs a shader color property name with a palette color slot.
 */
using System;

[Serializable]
public class ColorizableProperty {
  public string property  = @"_Color";
  public PaletteColorType type ;
}
