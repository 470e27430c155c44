/*
 * Forwards Unity mouse events from this object as messages that carry this button, but only while
 * the component is enabled: clicks go up the parent chain as ButtonClicked, while hover and enter
 * go to the object's own components.
 */
using System;
using UnityEngine;
[System.Serializable()]
public class HudButton : MonoBehaviour
{
    public string type;

    public virtual void OnMouseDown ()
    {
        if (enabled)
        {
            gameObject.SendMessageUpwards("ButtonClicked", this);
        }
    }

    public virtual void OnMouseOver ()
    {
        if (enabled)
        {
            gameObject.SendMessage("Hover", this, SendMessageOptions.DontRequireReceiver);
        }
    }

    public virtual void OnMouseEnter ()
    {
        if (enabled && gameObject.active)
        {
            gameObject.SendMessage("MouseEnter", this, SendMessageOptions.DontRequireReceiver);
            // Each hover-enter plays the UI sound with its pitch randomized between 0.7 and 1.3
            // times.
            Splice.Sfx.PlaySound("UIHover").ApplyEffect(new RandomPitchEffect(0.7f, 1.3f));
        }
    }

    public virtual void Activate ()
    {
        gameObject.active = true;
        gameObject.SetActiveRecursively(true);
    }

    public virtual void Deactivate ()
    {
        gameObject.active = false;
        gameObject.SetActiveRecursively(false);
    }

    public virtual void Main ()
    {
    }
}
