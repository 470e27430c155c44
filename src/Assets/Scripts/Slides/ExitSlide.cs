/*
 * Asks the player to confirm quitting the game. Init must supply the slide to return to. Keys are
 * only read while this is the current slide, and the buttons lead to the same two actions.
 * Confirming saves the cloud file and quits after a short glitch effect.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ExitSlide : Slide, IColorizable
{
	public WinBorder winBorder;
	public Quad topLine;
	public BorderedQuad buttonBorder;

	private Hud hud;
	private int prevSlideId;

	public virtual void Init(Hud hud, int prevSlideId)
	{
		this.hud = hud;
		this.prevSlideId = prevSlideId;
	}

	public virtual void Start()
	{
		Splice.Colors.Register(this);
	}

	public virtual void Update()
	{
		// This check stops the Quit and ToNextLevel keys from acting while another slide is in
		// view.
		if (Splice.Slides.currentSlide == this)
		{
			if (Input.GetButtonDown("Quit"))
				ExitExitSlide();
			if (Input.GetButtonDown("ToNextLevel"))
				StartCoroutine(ConfirmExit());
		}
	}

	public virtual void ButtonClicked(HudButton button)
	{
		switch (button.type)
		{
			case "Exit": ExitExitSlide(); break;
			case "ConfirmExitGame": StartCoroutine(ConfirmExit()); break;
		}
	}

	public virtual void OnPaletteChanged(Palette palette)
	{
		topLine.color = palette.uiSecondary;
		buttonBorder.color = palette.uiSecondary;
	}

	public virtual void OnDestroy()
	{
		Splice.Colors.Unregister(this);
	}

	public virtual void ExitExitSlide()
	{
		Splice.Slides.ViewSlide(prevSlideId, true);
	}

	/// <summary>
	/// Hides the current slide, fades to the last palette, glitches the screen for 1.5 seconds and
	/// plays "Static". It saves the cloud file before the wait, so the save is issued before
	/// Application.Quit runs.
	/// </summary>
	public virtual IEnumerator ConfirmExit()
	{
		Splice.Slides.currentSlide.SetActive(false);
		Splice.Colors.FadeToPalette(Splice.Colors.levels.Count - 1);
		Splice.Display.StartCoroutine(Splice.Display.GlitchScreen(1.5f));
		Splice.Sfx.PlaySound("Static");
		PlatformManager.Cloud.SaveFile();
		yield return new WaitForSeconds(1.5f);
		Application.Quit();
	}
}
