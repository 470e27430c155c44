/*
 * Keeps a static name-to-instance registry of layouts and, every two seconds, re-places its
 * registered anchors at world points taken from this object's camera viewport.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

[Serializable]
[ExecuteInEditMode]
public class Layout : MonoBehaviour {
  [NonSerialized]
  public static Dictionary<string,Layout> layouts  = new Dictionary<string,Layout>();
  private List<LayoutAnchor> anchors  = new List<LayoutAnchor>();
  public string layoutName  = @"Default";

  public virtual void Awake() {
    // A later layout with the same name replaces the earlier entry.
    layouts[layoutName] = this;
    StartCoroutine("UpdatePositions");
  }
  
  public virtual IEnumerator UpdatePositions () {
    foreach (var anchor in anchors) {
      
      anchor.UpdatePosition();
    }
    yield return new WaitForSeconds(2);
    // Restarting itself after the wait keeps the refresh loop running for the component's
    // lifetime.
    StartCoroutine(UpdatePositions());
  }
  
  public virtual void AddAnchor (LayoutAnchor anchor ) {
    anchors.Add(anchor);
  }
  
  public virtual Vector3 GetPoint (Vector2 point ) {
    // Viewport coordinates run 0 to 1, so (0.5, 0.5) maps to the screen centre, one unit before
    // the far clip plane.
    return camera.ViewportToWorldPoint(new Vector3(point.x, point.y, camera.farClipPlane - 1));
  }
  
  public static Layout GetLayout (string layoutName ) {
    return layouts.ContainsKey(layoutName) ? layouts[layoutName] : null;
  }
}
