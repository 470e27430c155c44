/*
 * Switches the simulation slide between the player HUD and the editor HUD. F1 toggles the mode
 * only when the editor is enabled, the game runs inside the Unity editor and the build type is not
 * Debug. SetMode records the mode and hands the matching HUD to the simulation slide. It then
 * starts a coroutine that hides the other HUD and activates the chosen one. That coroutine never
 * yields a value, so it finishes inside the StartCoroutine call.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
public class ModeManager : Manager {

	public HudEditor editor;
	public HudPlayer player;
	
	private GameMode currentMode;
	
	public bool editorEnabled;
	public bool editorLevelLoaded;
	
    public ModeManager()
    {
        currentMode = GameMode.PLAYER;
    }
	
	public virtual void Update ()
	{
        //toggle editor mode
		if (editorEnabled && Input.GetKeyDown(KeyCode.F1) && Splice.Platform.buildType != BuildType.Debug)
		{
			if (Application.isEditor)
				ToggleMode();
		}
	}
	
	public virtual void ToggleMode ()
	{
		if (currentMode == GameMode.PLAYER)
		{
			SetMode(GameMode.EDITOR);
			// Marks that an editor level is loaded; leaving editor mode clears it.
			editorLevelLoaded = true;
		}
		else
		{
			SetMode(GameMode.PLAYER);
			editorLevelLoaded = false;
		}
	}
	
	public virtual void SetMode (GameMode mode)
	{
		currentMode = mode;
		
		switch (mode)
		{
		case GameMode.PLAYER:
			Splice.Slides.simulationSlide.SetHud(player);
			player.hudActive = true;
			break;
			
		case GameMode.EDITOR:
			player.hudActive = false;
			Splice.Slides.simulationSlide.SetHud(editor);
			break;
		}

		StartCoroutine(ActivateHudForMode(mode));
	}
	
	public virtual GameMode GetMode ()
	{
		return currentMode;
	}
	
	public virtual IEnumerator ActivateHudForMode (GameMode mode)
	{
		switch (mode)
		{
		case GameMode.PLAYER:
			editor.gameObject.SetActiveRecursively(false);
			// The editor is deactivated before DoneEditing is called on it.
			editor.DoneEditing();
			player.gameObject.active = true;
			player.Activate();
			break;

		case GameMode.EDITOR:
			player.gameObject.SetActiveRecursively(false);
			editor.gameObject.active = true;
			editor.Activate();
			break;
		}
		
		yield break;
	}
}
