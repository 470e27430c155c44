/*
 * Runs the game-over end screen. Thin stripes, the box and the line take the palette's secondary
 * UI color, and the fat stripes take its primary one. The two stripe layers scroll in opposite
 * directions. Init hides the logo animations for two seconds, then shows and restarts them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameOverSlide : EndSlide, IColorizable
{
	public Wedge stripes;
	public Wedge solid;
	public Wedge stripesFat;
	public Wedge solidFat;
	public Quad line;
	public BorderedQuad largeBox;
	public Transform logo;
	private Hud hud;
	public float scrollRate = 1.2f;

	public virtual void Start()
	{
		Splice.Colors.Register(this);
	}

	public virtual void OnDestroy()
	{
		Splice.Colors.Unregister(this);
	}

	public virtual void OnPaletteChanged(Palette palette)
	{
		stripes.color = solid.color = largeBox.color = line.color = palette.uiSecondary;
		stripesFat.color = solidFat.color = palette.uiPrimary;
	}

	public virtual void Update()
	{
		stripes.renderer.sharedMaterial.mainTextureOffset = new Vector2((Time.time * scrollRate), 0);
		// The negated rate scrolls the fat stripes the other way. At 5 seconds with a rate of 1.2
		// their offset is -6 while the thin stripes are at 6.
		stripesFat.renderer.sharedMaterial.mainTextureOffset = new Vector2((Time.time * -scrollRate), 0);
	}

	public override IEnumerator Init(Hud hud)
	{
		this.hud = hud;

		Component[] animations = logo.GetComponentsInChildren(typeof(BasicAnimation));
		// Every BasicAnimation under the logo is hidden and stopped, then after two seconds shown
		// and played again.
		foreach (BasicAnimation anim in animations)
		{
			anim.renderer.enabled = false;
			anim.Stop();
		}
		yield return new WaitForSeconds(2);
		foreach (BasicAnimation anim in animations)
		{
			anim.renderer.enabled = true;
			anim.Play();
		}
	}
}
