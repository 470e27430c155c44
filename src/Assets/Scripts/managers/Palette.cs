/*
 * Holds one serializable set of named theme colors and returns one of them for a PaletteColorType
 * value. Background and UI colors default to black, and game colors default to white.
 */
using UnityEngine;
using System;

[Serializable]
public class Palette {
  public string name ;
  public Color ambient  = Color.black;
  public Color bgPrimary  = Color.black;
  public Color bgSecondary  = Color.black;
  public Color bgTertiary  = Color.black;
  public Color uiPrimary  = Color.black;
  public Color uiSecondary  = Color.black;
  public Color gamePrimary  = Color.white;
  public Color gameSecondary  = Color.white;
  /// <summary>
  /// Maps each listed enum value to its field. Any value without a case falls through to magenta;
  /// for example, a newly added PaletteColorType member shows up as magenta until it gets a case
  /// here.
  /// </summary>
  public virtual Color GetColor (PaletteColorType type ) {
    var color = Color.magenta;
    switch (type) {
      case PaletteColorType.AMBIENT: {
        color = ambient;
        break;
      }
      case PaletteColorType.BG_PRIMARY: {
        color = bgPrimary;
        break;
      }
      case PaletteColorType.BG_SECONDARY: {
        color = bgSecondary;
        break;
      }
      case PaletteColorType.BG_TERTIARY: {
        color = bgTertiary;
        break;
      }
      case PaletteColorType.UI_PRIMARY: {
        color = uiPrimary;
        break;
      }
      case PaletteColorType.UI_SECONDARY: {
        color = uiSecondary;
        break;
      }
      case PaletteColorType.GAME_PRIMARY: {
        color = gamePrimary;
        break;
      }
      case PaletteColorType.GAME_SECONDARY: {
        color = gameSecondary;
        break;
      }
    }
    return color;
  }
}
