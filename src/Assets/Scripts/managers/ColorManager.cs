/*
 * Applies the current palette from a list to configured materials and to registered IColorizable
 * objects. RefreshColors sets the colors at once. FadeToPalette clamps the id and starts the
 * FadeColors coroutine, which for six seconds blends material colors toward the palette each frame
 * and notifies colorizables each frame. Registering pushes the current palette to the new object
 * immediately.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using System;

[Serializable]
public class ColorManager : Manager {
  public float colorChangeSmoothing  = .01f;
  public List<ColorizableMaterial> materials  = new List<ColorizableMaterial>();
  public List<Palette> levels  = new List<Palette>();
  private List<IColorizable> colorizables  = new List<IColorizable>();
  private int currentPalette  = 0;
  public int debugId = 0 ;

  public virtual void Start () {
    RefreshColors();
  }
  
  public virtual void Register (IColorizable colorizable ) {
    if (!colorizables.Contains(colorizable)) {
      colorizables.Add(colorizable);
      // levels must be non-empty here, or the index throws.
      colorizable.OnPaletteChanged(levels[currentPalette]);
    }
  }
  
  public virtual void Unregister (IColorizable colorizable ) {
    colorizables.Remove(colorizable);
  }
  
  public virtual void FadeToPalette (int id ) {
    if (id < 0 || id >= levels.Count) Debug.LogWarning(("There is no color entry for id " + id));
    // For example, id 7 with three palettes selects palette 2.
    currentPalette = Mathf.Clamp(id, 0, levels.Count - 1);
    // Stopping first keeps only one fade running.
    this.StopCoroutine("FadeColors");
    this.StartCoroutine("FadeColors");
  }
  
  public virtual int GetPaletteId () {
    return currentPalette;
  }
  
  public virtual IEnumerator FadeColors () {
    var palette = levels[currentPalette];
    float t = 0;
    float fadeTime = 6;
    while (t <= fadeTime) {
      foreach (var cMaterial in materials) {
        foreach (var cProperty in cMaterial.properties) {
          // The blend starts from the material's current color, so each frame's step compounds and
          // the color nears the target before six seconds.
          cMaterial.LerpColors(palette, (t / fadeTime));
        }
      }
      foreach (var colorizable in colorizables) {
        colorizable.OnPaletteChanged(palette);
      }
      t += Time.deltaTime;
      yield return null;
    }
  }
  
  public virtual void SetColors (Palette colors ) {
    foreach (var material in materials) {
      material.SetColors(colors);
    }
    foreach (var colorizable in colorizables) {
      colorizable.OnPaletteChanged(colors);
    }
  }
  
  public virtual void RefreshColors () {
    // Stopping the fade keeps it from overwriting the colors set below.
    this.StopCoroutine("FadeColors");
    var palette = levels[currentPalette];
    SetColors(palette);
  }
  
  public virtual void RefreshColors (int paletteId ) {
    Debug.LogWarning(("Current Palette Id: " + paletteId));
    this.StopCoroutine("FadeColors");
    // The id is not clamped here, so it must be a valid index into levels.
    currentPalette = paletteId;
    var palette = levels[paletteId];
    SetColors(palette);
  }
}
