/*
 * Runs the title-and-helix navigation for the game as a singleton manager. Start loads the normal
 * and epilogue level sets and picks which helix to show from the last sequence loaded.
 * ButtonClicked then turns each HUD button type into slide creation, insertion and camera moves.
 * The static fields slidesList, sequenceList and isNormal are shared by every method, and
 * ToggleSlides always switches all three together, so navigation calls that pass slidesList act on
 * whichever helix is active. Static helpers reach the instance through GetSpliceInstance so other
 * code can start coroutines and fades on it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class Splice : Managers {

	/// <summary>
	/// Set by PauseGame and cleared by LoadLevelSlide; TogglePause reads it to decide which way to
	/// switch.
	/// </summary>
	[NonSerialized]
	static bool isPaused = false;
	[NonSerialized]
	static bool isConfirmingExit = false;
	
	[NonSerialized]
	public static SfxManager Sfx;
	[NonSerialized]
	public static ColorManager Colors;
	[NonSerialized]
	public static LevelManager Levels;
	[NonSerialized]
	public static SlideManager Slides;
	[NonSerialized]
	public static DisplayManager Display;
	[NonSerialized]
	public static ModeManager Mode;
	[NonSerialized]
	public static TrackingManager Tracking;
	[NonSerialized]
	public static TextureManager Textures;
	[NonSerialized]
	public static PlatformManager Platform;
	[NonSerialized]
	public static MusicManager Music;
	
	/// <summary>
	/// True only until the first MainLogo or MainLogoShadow click, so only the first logo click can
	/// jump straight to a later sequence.
	/// </summary>
	bool _skipToHighestSequenceAvailable = true;

	// Level file location
	[NonSerialized]
	public static String levelDirectory;
	
	public bool allowVictoryWithFloaters = true;
	public bool attachCountsAsSplice = true;
	public bool detachCountsAsSplice = true;
	
	public bool devShortCutsOn = false;
	
	[NonSerialized]
	public static bool hardFuckingCoreMode = false;

	[NonSerialized]
	public static bool isNormal = true;
	
	/// <summary>
	/// Points at either the normal or the epilogue slide list, always matching sequenceList and
	/// isNormal.
	/// </summary>
	[NonSerialized]
	public static List<Slide> slidesList;
	[NonSerialized]
	public static List<Sequence> sequenceList;
	
	/// <summary>
	/// All the work happens on the first step; it returns an empty enumerator, so the coroutine
	/// ends right after setup.
	/// </summary>
	public virtual IEnumerator Start() {
		
		Platform.Initialize();
		
		slidesList = Slides.slides;
		sequenceList = Levels.sequences;
		
		StartCoroutine(DevShortcuts());
		
		levelDirectory = Application.dataPath + "/Resources/Sequences";
		Levels.LoadLevels(Levels.sequences, false);
		Levels.LoadLevels(Levels.epilogueSequences, true);
		
		// If the last loaded sequence is an epilogue one, the lists are switched before LoadSlides
		// starts, so the slides load onto the epilogue helix.
		Sequence lastSequence = Levels.GetSequence(Levels.GetLastSequenceLoaded());
		
		if (lastSequence.id >= Levels.epilogueStartSequence) {
			ToggleSlides();
		}
		
		Slides.StartCoroutine(Slides.LoadSlides());
		
		Music.SelectTrack(lastSequence.trackId);
		
		// Demo builds never show the epilogue; other builds show it only when the level just
		// before epilogueStart exists and is complete.
		if (Platform.defaultBuildType == BuildType.DEMO) {
			Slides.showEpilogue = false;
		} else {
			Level lastMainLevel = Levels.GetLevel(Levels.epilogueStart-1);
			if (lastMainLevel != null && lastMainLevel.GetComplete()) {
				Slides.showEpilogue = true;
			} else {
				Slides.showEpilogue = false;
			}
		}

		if (lastSequence.id >= Levels.epilogueStartSequence) {
			Slides.ShowLogoSlide(true);
			Slides.ViewSlide(0, true);
			Slides.PositionSlides();
		} else {
			Slides.ShowLogoSlide(true);
		}
		
		return UnityScript.Lang.UnityRuntimeServices.EmptyEnumerator;
		
	}
	
	public virtual void ButtonClicked(HudButton button) {

		LevelSelectSlide levelSelectSlide = null;
		
		string sfx = "UISelect";
		
		// The sound defaults to UISelect, some branches replace it, and it is played once at the
		// end for any type, even one that matches no branch.
		string type = button.type;
		if (type == "MainLogo") {
			// Index 0 is the logo, so index 1 is the first slide after it.
			int slideIndex = 1;
			
			// If slide 1 is not a level select, the helix is rebuilt: everything above the logo is
			// dropped and one LevelSelectSlide is added per sequence in the active list.
			if ( Slides.GetSlide(slideIndex).GetType() != typeof(LevelSelectSlide) ) {
				// remove all slides after logo slide
				Slides.ClearSlidesAbove(slideIndex-1);
				// add a new LevelSelectSlide for every sequence
				foreach (Sequence sequence in sequenceList) {
					levelSelectSlide = Slides.NewSlide("LevelSelect", slidesList.Count-1) as LevelSelectSlide;
					levelSelectSlide.Init(sequence, true, !isNormal);
				}
			}
			
			// For example, if the last sequence loaded is 9, 9 % 7 = 2 and the view jumps to slide
			// 3.
			if (_skipToHighestSequenceAvailable) {
				_skipToHighestSequenceAvailable = false;
				slideIndex += Levels.GetLastSequenceLoaded() % 7;
			}
			
			// At slide 1 a title slide is placed at 0.5, between the logo and the first level
			// select, and the camera glides through it. Otherwise the target slide is viewed
			// directly and the slides above it are dropped.
			if (slideIndex == 1) {
				
				Sequence sequence = sequenceList[0];
				
				TitleSlide titleSlide = Slides.NewSlide("Title") as TitleSlide;
				titleSlide.helixPosition = 0.5f;
				titleSlide.SetText(sequence.title);
				Slides.SetSlidePosition(titleSlide, titleSlide.helixPosition);
				// float needs to be at the end
				StartCoroutine(SlideThroughTitleSlide(titleSlide, Slides.GetSlidesOfType(typeof(LevelSelectSlide))[0]));
				
			} else {
				
				Slides.ViewSlide(slideIndex, true);
				Slides.ClearSlidesAbove(slideIndex);
				
			}
			
			sfx = "UISpliceLogo";
			
		} else if (type == "MainLogoShadow") {
			
			SwitchHelix();
			_skipToHighestSequenceAvailable = false;
			
		} else if (type == "Editor") {
			
			ShowFileBrowser(this.gameObject);
			
		} else if (type == "Devolve") {
			
			// Steps back one sequence id. If no slide exists for that sequence, the view falls
			// back to slide 0, the logo.
			levelSelectSlide = Slides.currentSlide as LevelSelectSlide;
			int sequenceId = levelSelectSlide.sequence.id-1;
			
			levelSelectSlide = Slides.GetLevelSlideBySequenceId(sequenceId, slidesList);
			if (levelSelectSlide) {
				Slides.ViewSlide(levelSelectSlide, true, slidesList);
			} else {
				Slides.ViewSlide(0, true, slidesList);
			}
			
			sfx = "UIDevolve";
			
		} else if (type == "Mutate") {
			
			levelSelectSlide = Slides.currentSlide as LevelSelectSlide;
			int sequenceId = levelSelectSlide.sequence.id+1;
			// The cast below yields null when the next slide is missing or is not a level select;
			// the else branch relies on that to create one.
			int logicalSlideIndex = levelSelectSlide.id; // this will be one behind what's illustrated on the helix while moving up. for logical indexing in the slide list
			
			// move up the helix
			levelSelectSlide = Slides.ViewSlide(logicalSlideIndex+1, true, slidesList) as LevelSelectSlide;
			
			// check next mutation sequence
			Sequence sequence = Levels.GetSequence(sequenceId);
			// The game only ends when there is no next sequence and the cloud flag GameFinished is
			// 1. The end slide depends on the active list, and a demo build overrides it with
			// DemoOver.
			if (sequence == null && PlatformManager.Cloud.GetInt("GameFinished") == 1) {
				Slides.simulationSlide.Clear();
				Slide endSlide;
				if (slidesList != Slides.epilogueSlides) {
					endSlide = Slides.NewSlide("GameOver");
				} else {
					endSlide = Slides.NewSlide("EpilogueOver");
				}
				if (Platform.defaultBuildType == BuildType.DEMO) {
					endSlide = Slides.NewSlide("DemoOver");
				}
				Slides.InsertSlide(endSlide, logicalSlideIndex+1, slidesList);
				
				Slides.PositionSlides();
				Slides.ViewSlide(endSlide, true);
			} else {
				if (!levelSelectSlide) {
					// create the level select slide
					levelSelectSlide = Slides.NewLevelSelectSlide(sequence);
					Slides.InsertSlide(levelSelectSlide, logicalSlideIndex+1, slidesList);
					Slides.PositionSlides();
				}
				
				// Titled sequences get a title slide halfway between the current slide and the
				// next; for example, slide id 4 puts it at 4.5.
				if (!String.IsNullOrEmpty(sequence.title)) {
					TitleSlide titleSlide = Slides.NewSlide("Title") as TitleSlide;
					titleSlide.helixPosition = logicalSlideIndex + 0.5f;
					titleSlide.SetText(sequence.title);
					Slides.SetSlidePosition(titleSlide, titleSlide.helixPosition);
					// float needs to be at the end
					StartCoroutine(SlideThroughTitleSlide(titleSlide, levelSelectSlide));
				} else {
					Slides.ViewSlide(levelSelectSlide, false, slidesList);
				}
			}
			// Runs on both paths, so the simulation slide is empty after any mutate.
			Slides.simulationSlide.Clear();
			
			sfx = "UIMutate";
			
		} else if (type == "LoadSequence") {
			
			SequenceSelector sequenceSelector = button.GetComponent<SequenceSelector>();
			
			// The ids are stored before either path runs, so they are already set by the time the
			// tutorial or the level loads.
			Levels.currentSequenceId = sequenceSelector.level.sequenceId;
			Levels.currentLevelId = sequenceSelector.level.id;
			
			// check tutorial level first
			if ( sequenceSelector.level.tutorial ) {
				ShowTutorialSlide(sequenceSelector.level);
			} else {
				LoadLevelSlide(sequenceSelector.level);
			}
			
			
		} else if (type == "NextSlide") {
			
			// Assumes the button is a TutorialHudButton carrying the level the tutorial was shown
			// for.
			LoadLevelSlide((button as TutorialHudButton).level);
			
		} else if (type == "Credits") {
			
			if (Platform.defaultBuildType == BuildType.DEMO) {
				BackToLogo();
			} else {
				StartCoroutine(RollCredits());
			}
			
			
		} else if (type == "QuitGame") {
			
			BackToLogo();
			
		} else if (type == "Preorder") {
			
			PreOrder();
			
		}
		
		Sfx.PlaySound(sfx);
		
	}
	
	/// <summary>
	/// Clearing editorLevelLoaded makes a later BackToSlideSwitch return to the sequence slide
	/// instead of the file browser.
	/// </summary>
	public virtual void BackToLogo() {
		Slides.ViewSlide(0, true, slidesList);
		Slides.simulationSlide.Clear();
		Slides.simulationSlide.EnableHud(false);
		Slides.PositionSlides();
		Mode.editorLevelLoaded = false;
	}
	
	public virtual IEnumerator RollCredits() {
		int i;
		Level level = null;
		CreditRoll creditRoll = GameObject.Find("Hud Camera/CreditRoll").GetComponent(typeof(CreditRoll)) as CreditRoll;
		GameObject cursor =  GameObject.Find("Hud Camera/Cursor");
		
		// The cursor stays hidden for the whole credit roll and is only re-enabled in the last
		// step.
		cursor.SetActiveRecursively(false);
		Colors.FadeToPalette(Colors.levels.Count-1);
		
		Display.StartCoroutine(Display.GlitchScreen(9));
		
		creditRoll.FadeOut();
		FadePrimitives(creditRoll.fadeOutScreen.gameObject, 1.0f, 5);
		FadePrimitives(creditRoll.alphaScreen.gameObject, 0.337f, 5);
		
		yield return new WaitForSeconds(2);
		
		// Rebuilds the helix as a record of play. Each main level, index 0 up to epilogueStart-1,
		// is loaded as finished and the simulation slide is duplicated, one level per frame, while
		// sounds are muted.
		Slides.ClearSlidesAbove(0);
		Sfx.IgnoreSounds();
		for (i = 0; i < Levels.epilogueStart; i++) {
			level = Levels.GetLevel(i);
			Slides.simulationSlide.LoadFinishedLevel(level);
			Slides.StartCoroutine(Slides.DupeSlide());
			yield return null; // just need to wait a frame
		}
		
		yield return new WaitForSeconds(1);
		
		// DontRequireReceiver lets slides without a MakeInert handler ignore the broadcast.
		Slides.BroadcastMessage("MakeInert", SendMessageOptions.DontRequireReceiver);
		
		Slides.mainCamera.MoveToSlide(slidesList[slidesList.Count-2]);
		Display.StartCoroutine(Display.SetCameraSpeed(10, 0.1f));
		
		yield return new WaitForSeconds(0.5f);
		
		FadePrimitives(creditRoll.fadeOutScreen.gameObject, 0, 5);
		
		Sfx.AcceptSounds();
		
		Display.StartCoroutine(Display.SetCameraSpeed(0.01f, 56));
		
		// The camera swoops down the helix in steps of 7 slides, spending swoopLength seconds on
		// each. For example, 30 slides visits 21, 14, 7 and 0 with palettes 7, 6, 5 and 4.
		int paletteId = 7;
		int swoopLength = 8;
		Display.StartCoroutine(Display.Aberrate(swoopLength*7));
		creditRoll.SetScrollSpeed(swoopLength*6);
		creditRoll.ScrollCredits();
		creditRoll.alphaScreen.renderer.enabled = true;
		for (i = slidesList.Count-9; i >= 0; i -= 7) {
			Colors.FadeToPalette(paletteId--);
			Slides.mainCamera.MoveToSlide(slidesList[i]);
			
			
			yield return new WaitForSeconds(swoopLength);
		}
		
		Slides.ViewSlide(0, true);
		StopCoroutine("UpdateCreditsPositions");
		FadePrimitives(creditRoll.alphaScreen.gameObject, 0, 5);
		
		
		
		yield return new WaitForSeconds(2);
		
		creditRoll.alphaScreen.renderer.enabled = false;
		creditRoll.fadeOutScreen.renderer.enabled = false;
		
		// Ends on the other helix, playing the track of the new list's first sequence.
		SwitchHelix();
		Music.SelectTrack(sequenceList[0].trackId);
		
		yield return new WaitForSeconds(1);
		cursor.SetActiveRecursively(true);
		
	}
	
	 /// <summary>
	 /// Drops the slides above the logo, swaps the lists, then returns to slide 0 with a short
	 /// glitch and static sound.
	 /// </summary>
	 public virtual void SwitchHelix() {
	 	Slides.ClearSlidesAbove(0);
		ToggleSlides();

		Slides.ViewSlide(0, true);
		Slides.PositionSlides();
		Display.StartCoroutine(Display.GlitchScreen(0.5f));
		Sfx.PlaySound("Static");

	}

	public virtual void ToggleSlides() {
		// The old helix's logo is hidden before the swap and the new helix's logo is shown after
		// it.
		isNormal =! isNormal;
		Slides.ShowLogoSlide(false);
		if (isNormal) {
			slidesList = Slides.slides;
			sequenceList = Levels.sequences;
		} else {
			slidesList = Slides.epilogueSlides;
			sequenceList = Levels.epilogueSequences;
		}
		Slides.ShowLogoSlide(true);
	}
	
	public virtual void PreOrder() {

		if (Platform.distribution == Distribution.STEAM) {
			Platform.OpenURL("http://store.steampowered.com/app/YOUR_STEAM_APP_ID");
		} else {
			Platform.OpenURL("http://www.game-homepage.example");
		}

	}
	
	/// <summary>
	/// Drops the slides above the current one and inserts the tutorial directly after it. No list
	/// is passed, so the manager's default list is used.
	/// </summary>
	public static void ShowTutorialSlide(Level level) {
		Slides.ClearSlidesAbove(Slides.currentSlide.id);
		TutorialSlide tutorialSlide = Slides.NewTutorialSlide(level);
		Slides.InsertSlide(tutorialSlide, Slides.currentSlide.id+1);
		Slides.PositionSlides();
		Slides.ViewSlide(tutorialSlide, true);
	}
	
	/// <summary>
	/// Clears the slides above the current one on the active list, moves to the simulation slide,
	/// loads the level, enables the HUD and player, and clears the pause flag.
	/// </summary>
	public virtual void LoadLevelSlide(Level level) {
		Slides.ClearSlidesAbove(Slides.currentSlide.id, slidesList);
		Slides.ViewSlide(Slides.simulationSlide.id, true, slidesList);
		Slides.simulationSlide.LoadLevel(level);
		Slides.simulationSlide.EnableHud(true);
		Mode.player.Activate();
		Slides.simulationSlide.CheckAngelicIcon(level);
		isPaused = false;
	}
	
	/// <summary>
	/// Each yield on a started coroutine waits for that camera-speed change to finish. The title
	/// animates while the camera is slowed and deanimates after the second slowdown.
	/// </summary>
	public virtual IEnumerator SlideThroughTitleSlide(TitleSlide titleSlide, Slide lvlSelectSlide) {
		Slides.ViewSlide(lvlSelectSlide, true);
		titleSlide.SetActive(true);
		yield return new WaitForSeconds(0.3f);
		yield return Display.StartCoroutine(Display.SetCameraSpeed(0.01f, 0.3f));
		titleSlide.StartCoroutine(titleSlide.Animate());
		yield return Display.StartCoroutine(Display.SetCameraSpeed(0.009f, 1));
		yield return new WaitForSeconds(0.1f);
		titleSlide.StartCoroutine(titleSlide.Deanimate());

	}
	
	/// <summary>
	/// The real coroutine runs on the Splice instance, so it continues after this wrapper finishes
	/// one frame later.
	/// </summary>
	public static IEnumerator GetSlideThroughTitleSlide (TitleSlide titleSlide, Slide lvlSelectSlide) {
		GetSpliceInstance().StartCoroutine(GetSpliceInstance().SlideThroughTitleSlide(titleSlide, lvlSelectSlide));
		yield return null;
	}
	
	/// <summary>
	/// Pausing views a freshly created pause slide. Unpausing returns to the simulation slide
	/// before destroying the pause slide.
	/// </summary>
	public virtual void PauseGame(bool value) {
		if (value) {
			Slide pauseSlide = Slides.CreatePauseSlide();
			Slides.ViewSlide(pauseSlide, true);
			Slides.simulationSlide.ShowHud(false);
		} else {
			Slides.ViewSlide(Slides.simulationSlide, true);
			Slides.DestroyPauseSlide();
			Slides.simulationSlide.ShowHud(true);
		}
		isPaused = value;
	}
	
	public virtual void FileBrowser(GameObject listener) {
		Slides.ClearSlidesAbove(0);
		
		// The slide is created at index 1, then its helix position is pulled back by half a slot
		// to sit between the logo and the next slide.
		FileBrowserSlide slide = Slides.NewSlide("FileBrowser", 1) as FileBrowserSlide;
		slide.AddListener(listener);
		slide.LoadFiles();
		slide.helixPosition -= 0.5f;
		
		// debug res
		string listStr = String.Empty;
		foreach (Slide s in slidesList) {
			listStr += ", " + s.name;
			if (s.GetType() == typeof(LevelSelectSlide)) {
				Debug.Log(s + " is of type LevelSelectSlide");
			}
			if (s.GetType() == typeof(FileBrowserSlide)) {
				Debug.Log(s + " is of type FileBrowserSlide");
			}
		}
		Debug.Log("current lvl:" + Levels.currentLevel.sequenceId + "; slidelist:" + listStr);
		
		Slides.SetSlidePosition(slide, slide.helixPosition);
		Slides.ViewSlide(slide, true);
		Slides.simulationSlide.ShowHud(false);
	}
	
	/// <summary>
	/// Each frame lerps from the primitive's current alpha, not its starting alpha, so the fade
	/// eases in rather than moving linearly. With time 0 the loop runs once and sets the alpha
	/// directly, avoiding a division by zero.
	/// </summary>
	public virtual IEnumerator DoFadePrimitives(GameObject go, float alpha, float time) {
		GeometricPrimitive[] primitives = go.GetComponentsInChildren<GeometricPrimitive>();
		float a;
		for (float t = 0; t <= time; t += Time.deltaTime) {
			
			foreach (GeometricPrimitive p in primitives) {
				// Primitives destroyed during the fade are skipped.
				if (p) {
				a = time == 0 ? alpha : Mathf.Lerp(p.color.a, alpha, t/time);
				Color color = p.color;
				color.a = a;
				p.color = color;
				}
			}
			
			yield return null; // eqauls 1 iteration
		}
	}
	
	public static void FadePrimitives (GameObject go, float alpha, float time) {
		GetSpliceInstance().StartCoroutine(GetSpliceInstance().DoFadePrimitives(go, alpha, time));
	}
	
	public static void ShowOrientations (Component component) {
		ShowOrientations(component.gameObject);
	}

	/// <summary>
	/// Draws the local right, up and forward axes in red, green and blue; Unity's Gizmos only
	/// render from gizmo-drawing callbacks.
	/// </summary>
	public static void ShowOrientations (GameObject go) {
		Gizmos.color = Color.red;
		Gizmos.DrawRay( go.transform.position, go.transform.right);
		Gizmos.color = Color.green;
		Gizmos.DrawRay(go.transform.position, go.transform.up);
		Gizmos.color = Color.blue;
		Gizmos.DrawRay(go.transform.position, go.transform.forward);
	}
	
	public static void TogglePause() {
		// Does nothing when the manager instance is not a Splice.
		if (GetSpliceInstance()) GetSpliceInstance().PauseGame(!isPaused);
	}

	public static void BackToSlideSwitch() {
		
		// An editor-loaded level returns to the file browser, forcing player mode off editor
		// first. Any other level returns to its sequence slide.
		if (Mode.editorLevelLoaded) {
			if (Mode.GetMode() == GameMode.EDITOR) Mode.SetMode(GameMode.PLAYER);
			Mode.editorLevelLoaded = false;
			BackToFileBrowserSlide();
		} else {
			BackToSequenceSlide();
		}
		
	}
	
	public static void BackToSequenceSlide() {
		LevelSelectSlide slide_ = Slides.GetLevelSlideBySequenceId(Levels.currentLevel.sequenceId, slidesList);
		if (slide_) {
			Slides.ViewSlide(slide_, true, slidesList);
		} else {
			Debug.LogWarning("No slide found for sequence " + (Levels.currentLevel.sequenceId+1) + "; going home");
			// Falls back to index 1, the first slide after the logo.
			Slides.ViewSlide(1, true, slidesList); // default logo
		}
		Slides.simulationSlide.ShowHud(false);
		Slides.simulationSlide.EnableHud(false);
	}
	
	public static void BackToFileBrowserSlide() {
		FileBrowserSlide slide_ = null;
		slide_ = Slides.GetLevelSlideByFileBrowserSlide(slidesList);
		if (slide_) {
			Slides.ViewSlide(slide_, true, slidesList);
		} else {
			Debug.LogWarning("No file browser slide found; going back to logo");
			Slides.ViewSlide(0, true, slidesList); // show logo
		}
		Slides.simulationSlide.ShowHud(false);
		Slides.simulationSlide.EnableHud(false);
	}
	
	public static void ShowFileBrowser(GameObject listener) {
		if (GetSpliceInstance()) GetSpliceInstance().FileBrowser(listener);
	}
	
	public static void ShowBackToLogo() {
		if (GetSpliceInstance()) GetSpliceInstance().BackToLogo();
	}
	
	public static Splice GetSpliceInstance(){
		// Returns null when the shared manager instance is not a Splice; the static wrappers check
		// for that.
		return Managers.GetInstance() as Splice;
	}
	
	public virtual IEnumerator DevShortcuts() {
		
		int timeMod = 0;

		while (true) {
			// Yields first, so every key check below runs once per frame.
			yield return null;
			
			// Available in every build: Ctrl+Shift+Backspace deletes all cloud data, then makes
			// sequence 0 and level 0 available again.
			if ( Input.GetKey(KeyCode.LeftControl) && Input.GetKey(KeyCode.LeftShift) && Input.GetKeyDown(KeyCode.Backspace) ) {
				Slides.ViewSlide(1, true, slidesList);
				Slides.simulationSlide.Clear();
				Slides.simulationSlide.EnableHud(false);
				Slides.PositionSlides();
				PlatformManager.Cloud.DeleteAll();
				Levels.GetSequence(0).SetAvailable(true);
				Levels.GetLevel(0).SetAvailable(true);
			}
			
			// Unlocking every sequence and level is allowed in the editor, in audio builds, or in
			// dev builds with devShortCutsOn set.
			if (Application.isEditor || Platform.buildType == BuildType.AUDIO || (Platform.buildType == BuildType.DEV && devShortCutsOn)) {
				if ( Input.GetKey(KeyCode.LeftControl) && Input.GetKey(KeyCode.Alpha1) ) {
					for (int i = 0; i < Levels.sequences.Count; i++) {
						Sequence sequence = Levels.sequences[i];
						sequence.SetAvailable(true);
						for (int j = 0; j < sequence.levels.Count; j++) {
							Level level = sequence.levels[j];
							level.SetAvailable(true);
						}
					}
					Slides.ViewSlide(0, true, slidesList);
					Slides.simulationSlide.Clear();
					Slides.simulationSlide.EnableHud(false);
				}
			}
			
			// audio build
			if (Application.isEditor || Platform.buildType == BuildType.AUDIO) {
			
				// toggle cursor
				if ( Input.GetKey(KeyCode.LeftControl) && Input.GetKeyDown(KeyCode.Alpha2) ) {
					GameObject cursor =  GameObject.Find("Hud Camera/Cursor");
					print(cursor);
					foreach (Renderer c in cursor.GetComponentsInChildren(typeof(Renderer))) {
						c.enabled = !c.enabled;
					}
				}	
				
				// tell main camera to expect flick
				if ( Input.GetKey(KeyCode.LeftControl) && Input.GetKeyDown(KeyCode.Alpha3) ) {
					Slides.HideSlide(Slides.currentSlide);
				}
				
				// change time speed
				if ( Input.GetKey(KeyCode.LeftControl) && Input.GetKeyDown(KeyCode.Alpha4) ) {
					// Each press adds 2, so the time scale cycles 2, 4, 0, 2, and so on, freezing
					// time every third press.
					timeMod += 2;
					Time.timeScale = timeMod % 6;
					print(Time.timeScale);
				}
				
			}
			
		}
	}
}
