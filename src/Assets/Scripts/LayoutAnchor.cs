/*
 * Pins this object to a viewport position on a named layout and registers with it for periodic
 * re-placement.
 */
using UnityEngine;
using System;
using System.Collections;

[Serializable]
[ExecuteInEditMode]
public class LayoutAnchor : MonoBehaviour {
  public string layoutName ;
  public Vector2 position ;
  Layout layout ;
  
  public virtual IEnumerator Start() {
    // Waiting one frame lets each Layout's Awake register its name first.
    yield return null;
    layout = Layout.GetLayout(layoutName);
    if (layout) {
      layout.AddAnchor  (this) ;
      UpdatePosition();
    }
  }
  
  public virtual void UpdatePosition () {
    if (layout) {
      transform.position = layout.GetPoint(position);
    }
  }
}
