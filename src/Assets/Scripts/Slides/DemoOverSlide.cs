/*
 * Runs the end screen shown when a demo ends. It recolors its wedges, boxes and lines from the
 * active palette, and it is registered for palette changes from Start until it is destroyed. Init
 * hides the logo animations for two seconds before they appear and play. Update scrolls the stripe
 * texture sideways over time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DemoOverSlide : EndSlide, IColorizable
{
	public Wedge stripes;
	public Wedge solid;
	public Quad line;
	public BorderedQuad smallBox;
	public BorderedQuad largeBox;
	public Quad divider;
	public Transform logo;
	public float scrollRate = 1.2f;
	private Hud hud;

	public virtual void Start()
	{
		Splice.Colors.Register(this);
	}

	public override IEnumerator Init(Hud hud)
	{
		this.hud = hud;

		Component[] animations = logo.GetComponentsInChildren(typeof(BasicAnimation));
		// Every BasicAnimation under the logo is hidden and stopped, then after two seconds shown
		// and restarted.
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

	public virtual void OnDestroy()
	{
		Splice.Colors.Unregister(this);
	}

	public virtual void OnPaletteChanged(Palette palette)
	{
		stripes.color = solid.color = smallBox.color = palette.uiPrimary;
		line.color = largeBox.color = divider.color = palette.uiSecondary;
	}

	public virtual void Update()
	{
		// Because this sets sharedMaterial, the scroll affects every renderer using that material.
		// At 10 seconds with a scrollRate of 1.2, the offset is 12.
		stripes.renderer.sharedMaterial.mainTextureOffset = new Vector2((Time.time * scrollRate), 0);
	}
}
