/*
 * Runs a help screen that shows one tutorial object at a time, copies its header and text into the
 * slide's text meshes, and scrolls two striped quads in opposite directions. Start swaps any
 * object named HelpControls for the controlsIOS tutorial before the first focus, so currentContent
 * must already be a valid index into helpPrefabs. Next and previous buttons wrap that index. The
 * Help button or the Quit input returns to the simulation slide, reactivating the Hud passed to
 * Init, so Init must run before either can fire.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang.Runtime;
using UnityScript.Lang;
using Boo.Lang;
[Serializable]
public class HelpSlide : Slide, IColorizable
{
	public TextMesh header;
	public Quad topStripes;
	public Quad bottomStripes;
	public int currentContent;
	public Transform center;
	public Tutorial[] helpPrefabs;
	public TextMesh helpText;
	public Tutorial controlsIOS;
	public float scrollSpeed;
	public Vector3 boundingBox;
	public float slidesRadius;
	private float degreeDelta;
	private Hud hud;
	private float currentAngle;
	private float maxDeltas;
	public virtual void Init(Hud hud)
	{
		this.hud = hud;
	}
	public virtual void Start()
	{
		Splice.Colors.Register(this);
		for (var i = 0; i < helpPrefabs.Length; i++)
		{
			// The scene object is destroyed and its array slot replaced, so later indexing reaches
			// controlsIOS instead.
			if (helpPrefabs[i].gameObject.name == "HelpControls")
			{
				UnityEngine.Object.Destroy(helpPrefabs[i].gameObject);
				helpPrefabs[i] = controlsIOS;
			}
		}
		FocusContent(currentContent);
		ResetContent();
		(((this.GetComponent(typeof(BoxCollider))) as BoxCollider)).size = boundingBox;
		// Moves the center pivot back along z by slidesRadius.
		float finalPos = center.localPosition.z - slidesRadius;
		Vector3 position = center.localPosition;
		position.z = finalPos;
		center.localPosition = position;
	}
	public virtual void Update()
	{
		float offsetX = topStripes.uvOffset.x + scrollSpeed * UnityEngine.Time.deltaTime;
		Vector2 offset = topStripes.uvOffset;
		offset.x = offsetX;
		topStripes.uvOffset = offset;
		offsetX = bottomStripes.uvOffset.x - scrollSpeed * UnityEngine.Time.deltaTime;
		offset = bottomStripes.uvOffset;
		offset.x = offsetX;
		bottomStripes.uvOffset = offset;
		// Taking % 1 keeps both offsets between -1 and 1; the C# remainder keeps its sign, so the
		// bottom offset stays negative.
		offsetX = topStripes.uvOffset.x % 1;
		offset = topStripes.uvOffset;
		offset.x = offsetX;
		topStripes.uvOffset = offset;
		offsetX = bottomStripes.uvOffset.x % 1;
		offset = bottomStripes.uvOffset;
		offset.x = offsetX;
		bottomStripes.uvOffset = offset;
		// Quit only exits when the current slide is exactly a HelpSlide.
		if (Input.GetButtonDown("Quit") && Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(Splice.Slides.currentSlide), typeof(HelpSlide)))
		{
			ExitHelpSlide();
		}
	}
	public virtual void OnPaletteChanged(Palette palette)
	{
		topStripes.color = (bottomStripes.color = palette.uiPrimary);
	}
	public virtual void OnDestroy()
	{
		Splice.Colors.Unregister(this);
	}
	private void ResetContent()
	{
		header.text = helpPrefabs[currentContent].header;
		helpText.text = helpPrefabs[currentContent].text;
	}
	private void FocusContent(int number)
	{
		for (var i = 0; i < helpPrefabs.Length; i++)
		{
			if (i == number)
			{
				helpPrefabs[i].gameObject.SetActiveRecursively(true);
			}
			else
			{
				helpPrefabs[i].gameObject.SetActiveRecursively(false);
			}
		}
		ResetContent();
	}
	public virtual void ButtonClicked(HudButton button)
	{
		string buttonType;
		if ((buttonType = button.type) != null)
		{
			if (buttonType == "Help")
			{
				ExitHelpSlide();
			}
			else
			{
				if (buttonType == "NextTip")
				{
					// Wraps around: with 4 tips, index 3 goes to 0, and going back from 0 gives 3.
					currentContent = (currentContent + 1 != helpPrefabs.Length ? currentContent + 1 : 0);
					FocusContent(currentContent);
				}
				else
				{
					if (buttonType == "PrevTip")
					{
						currentContent = (currentContent - 1 >= 0 ? currentContent - 1 : helpPrefabs.Length - 1);
						FocusContent(currentContent);
					}
				}
			}
		}
	}
	public virtual void ExitHelpSlide()
	{
		hud.Activate();
		Splice.Slides.ViewSlide(Splice.Slides.simulationSlide, true);
	}
	public virtual IEnumerator Rotate(float degrees)
	{
		// The target yaw is the current yaw minus degrees, wrapped into the range 0 to 360.
		Vector3 target = new Vector3(center.localEulerAngles.x, Mathf.Repeat(center.localEulerAngles.y - degrees, 360), center.localEulerAngles.z);
		while (true)
		{
			yield return null;
			center.localEulerAngles = Vector3.RotateTowards(center.localEulerAngles, target, 2f, 2f);
			MonoBehaviour.print("Target is" + target + " and current is" + center.localEulerAngles);
			if (center.localEulerAngles == target)
			{
				MonoBehaviour.print("Okay");
				break;
			}
		}
	}
	public HelpSlide()
	{
		boundingBox = new Vector3(16f, 15f, 1.18f);
	}
}
