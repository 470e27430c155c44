/*
 * Lists published cloud files, previews the one chosen and loads it into the editor simulation.
 * The list is rebuilt each time the slide activates. Selecting an item builds a level for the
 * preview and shows the Load button. Load rebuilds that level for the simulation slide and
 * switches to editor mode, and Cancel returns to the logo and deletes this slide.
 */
using System.Collections.Generic;
using UnityEngine;

public class FileBrowserSlide : Slide
{
	public TextMesh title;
	public FileList fileList;
	public FileBrowserPreview preview;
	public HudButton loadButton;
	public HudButton cancelButton;

	private List<GameObject> listeners;

	public FileBrowserSlide()
	{
		listeners = new List<GameObject>();
	}

	public virtual void Start()
	{
		preview.simulation.slide = this;
		// Load stays hidden until FileSelected runs, so Load is never pressed with nothing
		// selected.
		loadButton.gameObject.active = false;
	}

	public virtual void OnSlideActivate()
	{
		LoadFiles();
	}

	public virtual void LoadFiles()
	{
		int length = PlatformManager.Cloud.GetFileCount();
		List<string> levels = new List<string>();

		for (int i = 0; i < length; i++)
		{
			string name = PlatformManager.Cloud.GetFileNameAndSize(i)[0];
			// Keeps files whose first 10 characters are "published/", so "published/level1" is
			// listed and a name shorter than 10 characters is not. The full name is stored.
			string extractName = name.Length <= 10 ? name : name.Substring(0, 10);

			if (extractName == "published/")
				levels.Add(name);
		}

		fileList.LoadFiles(levels.ToArray());
	}

	public virtual void AddListener(GameObject go)
	{
		// Duplicates are ignored, and removing a GameObject that isn't there has no effect.
		if (!listeners.Contains(go))
			listeners.Add(go);
	}

	public virtual void RemoveListener(GameObject go)
	{
		listeners.Remove(go);
	}

	public virtual void FileSelected(FileListItem item)
	{
		preview.LoadLevel(GetLevelForItem(item));
		fileList.SelectListItem(item);
		loadButton.gameObject.active = true;
	}

	public virtual void ButtonClicked(HudButton button)
	{
		switch (button.type)
		{
			// Clears slides above id 1 and marks an editor level as loaded before loading the
			// selected file into the simulation.
			case "Load":
				Splice.Slides.ClearSlidesAbove(1);
				Splice.Mode.editorLevelLoaded = true;
				Splice.Slides.simulationSlide.LoadLevel(GetLevelForItem(fileList.SelectedItem), true);
				ShowSimulation();
				break;
			case "New": break; //We don't have this button as yet.
			case "Cancel":
				Splice.ShowBackToLogo();
				Splice.Slides.DeleteSlide(this);
				break;
		}
	}

	private Level GetLevelForItem(FileListItem item)
	{
		Level level = new Level();
		level.OverrideName(item.simplename);
		// Each call reads the file again and parses it into a new Level, so the preview and the
		// loaded level are separate objects.
		string levelData = PlatformManager.Cloud.LoadFileForEditor("published/" + item.simplename);

		Debug.Log("Temp data: " + levelData);
		level.fileData = levelData;
		level.LoadFromData();

		return level;
	}

	private void ShowSimulation()
	{
		Splice.Slides.simulationSlide.ShowHud(true);
		Splice.Slides.ViewSlide(Splice.Slides.simulationSlide, true);
		// The simulation slide is shown first, then every slide above its id is cleared.
		Splice.Slides.ClearSlidesAbove(Splice.Slides.simulationSlide.id);
		Splice.Mode.SetMode(GameMode.EDITOR);
	}
}
