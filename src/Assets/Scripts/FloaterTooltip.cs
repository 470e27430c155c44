/*
 * Keeps a floating label beside a node, facing the slide and showing one of two tooltips: the
 * right one when the parent sits at positive local x, the left one otherwise. SetLabel stores the
 * node and writes the same title into both tooltips. The title's letter code comes from
 * GetHashNumber, which walks the node tree, and GetHashString. Update then swaps sides,
 * rate-limited by a countdown set to swapTime, and hides the current tooltip while the stored node
 * is the cursor.
 */
using UnityEngine;
using System.Collections;
[System.Serializable()]
public class FloaterTooltip : MonoBehaviour
{
    public Tooltip leftTooltip;
    public Tooltip rightTooltip;
    public Slide slide;
    public float fadeTime;
    public float swapTime;
    public Material iOSMaterial;
    private float _swapTime;
    private float _lastSign;
    private Tooltip _currentTooltip;
    private Node _node;
    private bool _lastAllow;

    public virtual void Start ()
    {
        // Both tooltips get the same material on their ascend and baseline renderers, once at
        // startup.
        leftTooltip.ascend.renderer.material = iOSMaterial;
        leftTooltip.baseline.renderer.material = iOSMaterial;
        rightTooltip.ascend.renderer.material = iOSMaterial;
        rightTooltip.baseline.renderer.material = iOSMaterial;
    }

    public virtual void Update ()
    {
        var sign = default(float);
        var allowHover = default(bool);
        if (slide)
        {
            transform.rotation = Quaternion.LookRotation(slide.normal, slide.transform.up);
            sign = Mathf.Sign(transform.parent.localPosition.x);
            // The assignment sits inside the condition: hover is allowed unless the stored node is
            // the cursor, and the result is kept in _lastAllow below.
            if (allowHover = !(_node && _node.isCursor))
            {
                // A swap happens when hovering has just become allowed again, or when the
                // countdown has run out and the parent has crossed to the other side of x = 0;
                // Mathf.Sign gives 1 for 0, so zero counts as the right side.
                if (allowHover != _lastAllow || (_swapTime < 0 && sign != _lastSign))
                {
                    if (sign > 0)
                    {
                        ChangeToTooltip(rightTooltip, leftTooltip);
                    }
                    else
                    {
                        ChangeToTooltip(leftTooltip, rightTooltip);
                    }
                    _swapTime = swapTime;
                }
            }
            else if (_currentTooltip)
            {
                HideTooltip(_currentTooltip);
            }
        }
        _lastAllow = allowHover;
        // The countdown keeps falling every frame, even with no slide, so it is negative whenever
        // no swap happened in the last swapTime seconds.
        _swapTime -= Time.deltaTime;
    }

    public virtual void ChangeToTooltip (Tooltip tooltip, Tooltip oldTooltip)
    {
        StartCoroutine(SwapToTooltip(tooltip, oldTooltip));
    }

    public virtual void HideTooltip (Tooltip tooltip)
    {
        _currentTooltip.enabled = false;
    }

    /// <summary>
    /// This is not an iterator: the body runs at call time, before StartCoroutine receives the
    /// empty enumerator, so the switch is immediate.
    /// </summary>
    public virtual IEnumerator SwapToTooltip (Tooltip tooltip, Tooltip oldTooltip)
    {
        tooltip.enabled = true;
        oldTooltip.enabled = false;
        _currentTooltip = tooltip;
        return new object[0].GetEnumerator();
    }

    /// <summary>
    /// The body also runs at call time; iTween carries out the fades over time seconds, raising one
    /// tooltip to full opacity and lowering the other to zero.
    /// </summary>
    public virtual IEnumerator FadeToTooltip (Tooltip tooltip, Tooltip oldTooltip, float time)
    {
        iTween.FadeTo(tooltip.gameObject, 1, time);
        iTween.FadeTo(oldTooltip.gameObject, 0, time);
        _currentTooltip = tooltip;
        return new object[0].GetEnumerator();
    }

    public virtual void DestroyTooltip ()
    {
        Destroy(gameObject);
    }

    public virtual void SetLabel (Node node)
    {
        _node = node;
        // The whole subtree under node contributes, starting with orientation NONE at the root.
        var number = GetHashNumber(node, 0, NodeOrientation.NONE);
        var hash = GetHashString(number);
        rightTooltip.title.text = leftTooltip.title.text = "SEGMENT " + hash;
        rightTooltip.splices.text = leftTooltip.splices.text = string.Empty;
    }

    /// <summary>
    /// Each node adds a type weight (NORMAL 1, SPLIT 2, GROW 4, KILL 8, any other type 0) times a
    /// factor: 1 at the root, 3 for left children and for right children without a neighbor, 5 for
    /// right children with one. Example: a NORMAL root with a SPLIT left child and a GROW right
    /// child that has a neighbor gives 1 + 6 + 20 = 27.
    /// </summary>
    public virtual int GetHashNumber (Node node, int runningTotal, NodeOrientation orientation)
    {
        var typeNumber = default(int);
        switch (node.nodeType)
        {
            case NodeType.NORMAL:
                typeNumber = 1;
                break;
            case NodeType.SPLIT:
                typeNumber = 2;
                break;
            case NodeType.GROW:
                typeNumber = 4;
                break;
            case NodeType.KILL:
                typeNumber = 8;
                break;
        }
        switch (orientation)
        {
            case NodeOrientation.NONE:
                runningTotal += typeNumber;
                break;
            case NodeOrientation.LEFT:
                runningTotal += 3 * typeNumber;
                break;
            case NodeOrientation.RIGHT:
                if (node.neighbor != null)
                {
                    runningTotal += 5 * typeNumber;
                }
                else
                {
                    runningTotal += 3 * typeNumber;
                }
                break;
        }
        if (node.leftNode)
        {
            runningTotal = GetHashNumber(node.leftNode, runningTotal, NodeOrientation.LEFT);
        }
        if (node.rightNode)
        {
            runningTotal = GetHashNumber(node.rightNode, runningTotal, NodeOrientation.RIGHT);
        }
        return runningTotal;
    }
    /// <summary>
    /// The letters act as base-26 digits, with A as zero.
    /// </summary>
    private string hashkey = "ABCDEFGHIJKLMNOPQRSTUVWXYZ";

    /// <summary>
    /// Writes number in base 26, most significant letter first; the loop always emits at least one
    /// letter, so 0 gives "A". Example: 27 gives 27 % 26 = 1, "B", then 1 gives "B" again, so "BB".
    /// </summary>
    public virtual string GetHashString (int number)
    {
        var returnString = string.Empty;
        while (true)
        {
            returnString = hashkey[number % hashkey.Length] + returnString;
            number = number / hashkey.Length;
            if (!(number > 0))
            {
                break;
            }
        }
        return returnString;
    }
}
