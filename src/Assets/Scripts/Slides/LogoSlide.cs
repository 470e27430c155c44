using UnityEngine;
using System;
using Boo.Lang.Runtime;
using UnityScript.Lang;
using Boo.Lang;
[Serializable]
public class LogoSlide : Slide
{
	public HudButton button;
	public GameObject epilogueButton;
	public GameObject editorButton;
	public GameObject rumbleBufferButton;
	public Hud hud;
	public int paletteId;
	public Vector3 epilogueDefaultPosition;
	public Vector3 epiloguEditorDefaultPosition;
	public Vector3 editorDefaultPosition;
	private bool isActive;
	private bool isFirstTimeEpiloguEditor;
	private Bounds androidBounds;
	public override void SetActive(bool value)
	{
		base.SetActive(value);
		if (value)
		{
			Splice.Colors.FadeToPalette(paletteId);
		}
	}
	public virtual void OnSlideActivate()
	{
		button.enabled = true;
		epilogueButton.GetComponent<HudButton>().enabled = true;
		editorButton.GetComponent<HudButton>().enabled = true;
		hud.ShowCopyright(true);
		// Layout changes only apply to Full builds; other builds leave these buttons as they are.
		if (Splice.Platform.defaultBuildType == BuildType.Full)
		{
			if (Splice.Slides.showEpilogue)
			{
				if (Splice.Slides.showEditor)
				{
					epilogueButton.transform.localPosition = epiloguEditorDefaultPosition;
					editorButton.transform.localPosition = editorDefaultPosition;
					epilogueButton.SetActiveRecursively(true);
					editorButton.SetActiveRecursively(true);
					rumbleBufferButton.SetActiveRecursively(true);
					// UpdateCurrentPosition is only sent on the first pass after the epilogue-only
					// or hidden layout, because both of those reset isFirstTimeEpiloguEditor to
					// true.
					if (isFirstTimeEpiloguEditor)
					{
						epilogueButton.SendMessage("UpdateCurrentPosition");
						editorButton.SendMessage("UpdateCurrentPosition");
						isFirstTimeEpiloguEditor = false;
					}
					string buttonText = ((TextMesh)(epilogueButton.GetComponent(typeof(TextMesh)))).text;
					// Trims this exact label to its first seven characters.
					if (buttonText == "ePIL0Gue")
					{
						((TextMesh)(epilogueButton.GetComponent(typeof(TextMesh)))).text = buttonText.Substring(0, 7);
					}
				}
				else
				{
					epilogueButton.transform.localPosition = epilogueDefaultPosition;
					epilogueButton.SetActiveRecursively(true);
					editorButton.SetActiveRecursively(false);
					rumbleBufferButton.SetActiveRecursively(false);
					isFirstTimeEpiloguEditor = true;
				}
			}
			else
			{
				epilogueButton.SetActiveRecursively(false);
				editorButton.SetActiveRecursively(false);
				rumbleBufferButton.SetActiveRecursively(false);
				isFirstTimeEpiloguEditor = true;
			}
		}
		isActive = true;
	}
	public virtual void OnSlideDeactivate()
	{
		button.enabled = false;
		epilogueButton.GetComponent<HudButton>().enabled = false;
		editorButton.GetComponent<HudButton>().enabled = false;
		hud.ShowCopyright(false);
		isActive = false;
	}
	public override Bounds GetBounds()
	{
		return androidBounds;
	}
	/// <summary>
	/// Logs each transform's name and world position recursively, adding one dash of indent per
	/// level of depth.
	/// </summary>
	public virtual void printHierarchy(string inString, Transform toCheck)
	{
		UnityEngine.Debug.Log(inString + "I AM " + toCheck.gameObject.name + " WITH POSITION " + toCheck.position);
		foreach (Transform child in toCheck)
		{
			printHierarchy(inString + "-", child);
		}
	}
	public LogoSlide()
	{
		epilogueDefaultPosition = new Vector3(-2f, -3.5f, 0f);
		epiloguEditorDefaultPosition = new Vector3(-4.5f, -3.5f, 0f);
		editorDefaultPosition = new Vector3(0.55f, -3.5f, 0f);
		isFirstTimeEpiloguEditor = true;
		// The box is centered 0.8 units toward negative z and measures 12.3 by 5.6 by 1.3.
		androidBounds = new Bounds(Vector3.back * 0.8f, new Vector3(12.3f, 5.6f, 1.3f));
	}
}
