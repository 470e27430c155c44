/*
 * A hover HUD button that also carries a Level reference.
 */
using UnityEngine;

[System.Serializable]
public class  TutorialHudButton: HudButtonHover
{
	public Level level;
}
