/*
 * A list entry that shows a file's short name, keeps its highlight state and reports clicks upward
 * as FileSelected. It registers with Splice.Colors on Start and unregisters on destroy, so its
 * highlight follows palette changes.
 */
using UnityEngine;
using System.Text.RegularExpressions;

[System.Serializable]
public class FileListItem : MonoBehaviour, IColorizable
{
	public string filename;
	public string simplename;
	public Quad highlight;
	private bool highlighted = false;

	public virtual void Start()
	{
		Splice.Colors.Register(this);
		Select(false);
	}

	public virtual void Init(string filename)
	{
		this.filename = filename;
		TextMesh text = GetComponent<TextMesh>();
		// The greedy pattern keeps text after the last slash, so "a/b/c.txt" shows "c.txt"; a name
		// with no slash is unchanged.
		text.text = simplename = Regex.Replace(filename, "^.*/(.*)", "$1");
	}

	public virtual void Select(bool value)
	{
		highlighted = value;
		highlight.renderer.enabled = highlighted;
	}

	public virtual void Show(bool value)
	{
		gameObject.active = value;
		// Hiding keeps the highlighted flag, so the highlight returns when the item is shown
		// again.
		highlight.renderer.enabled = highlighted && value;
	}

	public virtual void OnMouseDown()
	{
		// trigger select event via parent
		SendMessageUpwards("FileSelected", this);
	}

	public virtual void OnPaletteChanged(Palette palette)
	{
		highlight.color = palette.uiSecondary;
	}

	public virtual void OnDestroy()
	{
		Splice.Colors.Unregister(this);
	}
}
