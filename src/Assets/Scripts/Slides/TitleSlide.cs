/*
 * Shows a title as a typing animation inside a pair of braces, then removes it and deletes the
 * slide. SetText must run before Animate, because Animate reads the stored text. Start blocks
 * leaving through the AllowExit message, and only the end of Deanimate allows it again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class TitleSlide : Slide
{
    public TextMesh title;
    public TextMesh brackets;

    private string text;

    public virtual void Start()
    {
        gameObject.SendMessageUpwards("AllowExit", false, SendMessageOptions.DontRequireReceiver);
    }

    public virtual void SetText(string text)
    {
        this.text = text;
        brackets.text = (string.Empty);
        title.text = (string.Empty);
    }

    /// <summary>
    /// Adds one character per frame while the braces widen. For "AB", the first frame shows "A"
    /// with "{}" and the second shows "AB" with "{ }", so the gap stays one less than the title
    /// length.
    /// </summary>
    public virtual IEnumerator Animate()
    {
        int lastPos = text.Length;
        int i = 0;
        title.text = (string.Empty);
        Splice.Sfx.PlaySound("TextOpen");
        for (; i < lastPos; i++)
        {
            title.text = (title.text + text[i]);
            brackets.text = (("{" + new string(' ', i)) + "}");
            yield return null;
        }
    }

    public virtual IEnumerator Deanimate()
    {
        Splice.Sfx.PlaySound("TextClose");
        // Removes one character per frame and keeps the gap between the braces equal to the
        // remaining length.
        for (; (title.text.Length > 0); )
        {
            title.text = title.text.Substring(0, title.text.Length - 1);
            brackets.text = (("{" + new string(' ', title.text.Length)) + "}");
            yield return null;
        }
        brackets.text = (string.Empty);
        title.text = (string.Empty);
        // The order matters: the text clears, the slide is deactivated after 0.1s, and exit is
        // allowed only after a further 0.2s, just before the slide is deleted.
        yield return new WaitForSeconds(0.1f);
        SetActive(false);
        yield return new WaitForSeconds(0.2f);
        gameObject.SendMessageUpwards("AllowExit", true, SendMessageOptions.DontRequireReceiver);
        Splice.Slides.DeleteSlide(this);
        yield break;
    }
}
