/*
 * Builds the game's whole scene in code in one call to Load, between Engine.BeginLoad and
 * Engine.EndLoad: a Managers object with its manager components, an optional PlatformHelper,
 * sound, music and palette data, the level sequences, the cameras, the huds, the slides and the
 * prefabs that the slide types instantiate. The helpers below share static state: hudLayer, plus
 * the node, splice-node and connector prefabs that NewSimulationSlide stores and that
 * NewSimulation and FileBrowserPrefab later read, so that call has to come first. Go gives each
 * child its parent's layer when it is made, so a layer set on a parent before its children exist
 * carries down to them. Objects are found later by their names, through paths such as Host.Find
 * builds, so renaming an object here changes how it is addressed.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

// Builds in code the scene that Unity loaded for the game: cameras, managers, slides, huds and prefabs, with the
// components and field values the scene gave them. Art is left blank: primitives hold only their colours and sizes.
public static class Bootstrap {

	/// <summary>
	/// Seven main sequences of STRANDS levels each, so the main levels have ids 0 to 48; the
	/// epilogue is one more sequence with id SEQUENCES.
	/// </summary>
	public const int SEQUENCES = 7;
	public const int STRANDS = 7;
	public const int EPILOGUE_STRANDS = 3;

	/// <summary>
	/// Each name is loaded from Resources under "Sounds/"; a name with no clip leaves that entry's
	/// audio null rather than failing.
	/// </summary>
	static readonly string[] SOUNDS = {
		"Cancel", "Heartbeat", "LevelStart", "Mutate", "NodeHover", "Pickup", "Place", "PotentialAngelic", "Static",
		"TextClose", "TextOpen", "UIDevolve", "UIHover", "UIMutate", "UISelect", "UISpliceLogo", "WhooshIn"
	};
	/// <summary>
	/// Indexed by sequence id in NewSequence: ids 0 to 6 take the main titles and id 7, the
	/// epilogue sequence, takes the last one, so the array needs SEQUENCES + 1 entries.
	/// </summary>
	static readonly string[] SEQUENCE_TITLES = { "GENESIS", "GROWTH", "DIVISION", "DECAY", "DRIFT", "SYMMETRY", "ASCENSION", "EPILOGUE" };

	/// <summary>
	/// Shared by the tutorial on level 1 and by the HelpScrub page, so both show the same wording.
	/// </summary>
	const string SCRUB_TIP = "Step back and forth through your steps with the scrubber; a new step drops the ones after it.";

	/// <summary>
	/// Looked up once, when the class is first used, and reused for every hud object and camera
	/// mask below.
	/// </summary>
	static int hudLayer = LayerMask.NameToLayer("Hud");
	/// <summary>
	/// Set by NewSimulationSlide and read by NewSimulation, so any simulation built before that
	/// call would get null prefabs.
	/// </summary>
	static Node nodePrefab, spliceNodePrefab;
	static NodeConnector connectorPrefab;

	// Loads the scene; build and distribution, when given, are set on a PlatformHelper object as a build would be.
	public static Splice Load(string buildType, string distribution) {
		Splice.isNormal = true; // a new game starts on the main helix
		// Everything from here to Engine.EndLoad is created as one load.
		Engine.BeginLoad();

		// One root object carries the managers; later code reaches them through the fields
		// assigned below, not by searching.
		GameObject managersGo = Go("Managers", null);
		SfxManager sfx = managersGo.AddComponent<SfxManager>();
		ColorManager colors = managersGo.AddComponent<ColorManager>();
		LevelManager levels = managersGo.AddComponent<LevelManager>();
		SlideManager slides = managersGo.AddComponent<SlideManager>();
		DisplayManager display = managersGo.AddComponent<DisplayManager>();
		ModeManager mode = managersGo.AddComponent<ModeManager>();
		TrackingManager tracking = managersGo.AddComponent<TrackingManager>();
		managersGo.AddComponent<TextureManager>();
		MusicManager music = managersGo.AddComponent<MusicManager>();
		Splice splice = managersGo.AddComponent<Splice>();
		PlatformManager platform = Go("PlatformManager", managersGo).AddComponent<PlatformManager>();
		// Defaults used when no PlatformHelper is made, that is when neither --build nor
		// --distribution is given.
		platform.defaultDistribution = Distribution.SteamDesktop;
		platform.defaultBuildType = BuildType.Full;

		// A helper object exists only when at least one option is given; the option left out falls
		// back to Full or SteamDesktop.
		if (buildType != null || distribution != null) {
			GameObject helperGo = Go("PlatformHelper", null);
			PlatformHelper helper = helperGo.AddComponent<PlatformHelper>();
			// Parsing ignores case, so "full" gives BuildType.Full; a name that is not in the enum
			// makes Enum.Parse throw an ArgumentException, which ends the load.
			helper.buildType = buildType == null ? BuildType.Full : (BuildType)Enum.Parse(typeof(BuildType), buildType, true);
			// The full flag worked out further down reads defaultBuildType, so a given build type
			// decides whether the logo's extra buttons are shown.
			platform.defaultBuildType = helper.buildType; // the scene of a build is made for its build type
			helper.distribution = distribution == null ? Distribution.SteamDesktop : (Distribution)Enum.Parse(typeof(Distribution), distribution, true);
			QuitAfterDate quitAfterDate = helperGo.AddComponent<QuitAfterDate>();
			quitAfterDate.startDate = "2013-04-01";
			quitAfterDate.quitDate = "2013-05-01";
			// With no options at all there is no helper, and therefore no Steamworks object, even
			// though the default distribution is SteamDesktop.
			if (helper.distribution == Distribution.SteamDesktop) Go("Steamworks", null).AddComponent<Steamworks>(); // a Steam build's scene holds it
		}

		// Sounds, music, palettes
		foreach (string name in SOUNDS) {
			// One SfxData for each name in SOUNDS, kept in the same order.
			SfxData data = new SfxData();
			data.name = name;
			data.audio = (AudioClip)Resources.Load("Sounds/" + name, typeof(AudioClip));
			sfx.sounds.Add(data);
		}
		music.trackLocation = "Music/";
		music.fadeTime = 2;
		// The loop runs for i from 0 to SEQUENCES inclusive, which makes eight tracks, Track0 to
		// Track7, one for each sequence id that NewSequence gives a trackId, the epilogue's
		// included.
		for (int i = 0; i <= SEQUENCES; i++) {
			BgmInfo info = new BgmInfo();
			info.track = "Track" + i;
			// Every track loads the same success, angelic and sequence-complete clips; only the
			// track name differs.
			info.success = (AudioClip)Resources.Load("Music/Success", typeof(AudioClip));
			info.angelic = (AudioClip)Resources.Load("Music/Angelic", typeof(AudioClip));
			info.sequence = (AudioClip)Resources.Load("Music/SequenceComplete", typeof(AudioClip));
			music.tracks.Add(info);
		}
		// The loop makes nine palettes, 0 to 8, with hues spread evenly over the colour wheel in
		// steps of 1/9. Palette ids 0 to 7 are the ones NewSequence and the logo slides use.
		for (int i = 0; i <= SEQUENCES + 1; i++) {
			Palette palette = new Palette();
			// For i = 3 the hue is 3/9, about 0.333, which Shade turns into a green-leaning
			// colour.
			float hue = i / (float)(SEQUENCES + 2);
			palette.name = "Palette " + i;
			palette.bgPrimary = Shade(hue, 0.15f);
			palette.bgSecondary = Shade(hue, 0.3f);
			palette.bgTertiary = Shade(hue, 0.45f);
			palette.uiPrimary = Shade(hue, 0.7f);
			// Adding 0.5 gives the opposite hue and adding 0.25 gives a quarter turn; Shade wraps
			// both back into 0 to 1.
			palette.uiSecondary = Shade(hue + 0.5f, 0.8f);
			palette.gamePrimary = Shade(hue, 0.9f);
			palette.gameSecondary = Shade(hue + 0.25f, 0.9f);
			colors.levels.Add(palette);
		}
		// The tracking tag is a prefab root, so it is never part of the scene itself.
		GameObject trackingTag = Prefab("TrackingTag");
		tracking.trackingTagPrefab = trackingTag.AddComponent<TrackingTag>();
		tracking.trackingTagPrefab.trackingTagName = "Splice";

		// Strands
		for (int s = 0; s < SEQUENCES; s++) levels.sequences.Add(NewSequence(s, s * STRANDS, STRANDS, "Splice"));
		// The epilogue starts right after the last main level, at 7 * 7 = 49, and runs for three
		// levels, 49 to 51.
		levels.epilogueStart = SEQUENCES * STRANDS;
		levels.epilogueStartSequence = SEQUENCES;
		levels.epilogueSequences.Add(NewSequence(SEQUENCES, levels.epilogueStart, EPILOGUE_STRANDS, "Epilogue"));
		// The tutorials go on the first two levels of sequence 0, the first levels a new game
		// plays; each is a prefab root made by TutorialPrefab.
		levels.sequences[0].levels[0].tutorial = TutorialPrefab("SpliceTutorial", "SPLICE", "Drag a segment onto a splice point to match the target strand.");
		levels.sequences[0].levels[1].tutorial = TutorialPrefab("ScrubTutorial", "SCRUB", SCRUB_TIP);

		// Cameras
		GameObject mainCameraGo = Go("Main Camera", null);
		mainCameraGo.tag = "MainCamera";
		Camera mainCamera = mainCameraGo.AddComponent<Camera>();
		// Draws every layer except Hud and DepthOfField, so the hud camera alone draws hud
		// objects.
		mainCamera.cullingMask = ~(1 << hudLayer | 1 << LayerMask.NameToLayer("DepthOfField"));
		DynamicCamera dynamicCamera = mainCameraGo.AddComponent<DynamicCamera>();
		mainCameraGo.AddComponent<AudioListener>();
		mainCameraGo.AddComponent<Vignetting>();
		mainCameraGo.AddComponent<NoiseEffect>();
		// Placed 20 units back on z, looking toward the slides.
		mainCameraGo.transform.position = new Vector3(0, 0, -20);

		GameObject hudCameraGo = Go("Hud Camera", null);
		Camera hudCamera = hudCameraGo.AddComponent<Camera>();
		// Host.Aim picks, from the enabled cameras whose mask holds an object's layer, the one
		// with the greatest depth, so this depth of 1 makes hud-layer objects resolve to this
		// camera.
		hudCamera.orthographic = true;
		hudCamera.depth = 1;
		hudCamera.cullingMask = 1 << hudLayer;
		hudCameraGo.AddComponent<Vignetting>();
		// Put far above the slides at y 1000, so its children sit well away from the world that
		// the main camera shows.
		hudCameraGo.transform.position = new Vector3(0, 1000, 0);

		// The DOF camera is a child of the main camera and follows it.
		GameObject dofCameraGo = Go("DOF Camera", mainCameraGo);
		// Disabled, so Host.CameraFor, which only takes enabled cameras, never aims through it.
		dofCameraGo.AddComponent<Camera>().enabled = false;
		DepthOfField dof = dofCameraGo.AddComponent<DepthOfField>();
		dynamicCamera.dof = dof;

		display.mainCamera = mainCamera;
		display.hudCamera = hudCamera;
		// Children of the hud camera object are made with its layer, which is never set here, so
		// they keep the default layer 0.
		display.iOSVignette = Go("Vignette", hudCameraGo);
		// Noise sits one unit in front along local z, holding a light quad and a dark quad.
		GameObject noiseGo = Go("Noise", hudCameraGo, new Vector3(0, 0, 1));
		display.iOSNoise = noiseGo.AddComponent<IOSNoise>();
		display.iOSNoise.lightQuad = Prim<Quad>("Light", noiseGo);
		display.iOSNoise.darkQuad = Prim<Quad>("Dark", noiseGo);

		// Huds
		HudPlayer player = NewHud<HudPlayer>("Hud Player", hudCameraGo);
		player.splicesExhausted = SplicesExhaustedPopup(player.gameObject);
		player.rippleEffectPrefab = RipplePrefab();
		player.oldSimulationPrefab = Prefab("OldSimulation");
		// The three buttons share y -3.2 and are one unit apart, at x -6, -5 and -4.
		HudButton(player.gameObject, "Reset", "Reset", new Vector3(-6, -3.2f, 0));
		HudButton(player.gameObject, "Help", "Help", new Vector3(-5, -3.2f, 0));
		HudButton(player.gameObject, "Pause", "Pause", new Vector3(-4, -3.2f, 0));
		mode.player = player;

		HudEditor editor = NewHud<HudEditor>("Hud Editor", hudCameraGo);
		editor.hudCamera = hudCamera;
		// Starts empty; the text is filled in while the game runs.
		editor.spliceCountText = Text("SpliceCount", editor.gameObject, "", new Vector3(-5, 3, 0));
		editor.trashBin = Prim<Quad>("TrashBin", editor.gameObject, new Vector3(5.5f, -1.5f, 0)).gameObject;
		// The trash bin needs a collider, 1 by 1, to be clickable; the other quads here have none.
		Box(editor.trashBin, new Vector3(1, 1, 0.2f));
		editor.angelicIcon = Prim<Quad>("AngelicIcon", editor.gameObject, new Vector3(5, 3, 0)).gameObject;
		editor.buttonsParent = Prim<Quad>("Buttons", editor.gameObject, new Vector3(-6, 0, 0)).gameObject;
		string[] tools = { "MakeNormal", "MakeGrow", "MakeSplit", "MakeKill", "Generate", "Cull", "MakeFirst", "OverridePerfect", "Notes" };
		// Tool buttons form a column 0.6 apart, from y 2.4 for the first to -2.4 for the ninth (i
		// = 8).
		for (int i = 0; i < tools.Length; i++) HudButton(editor.buttonsParent, tools[i], tools[i], new Vector3(0, 2.4f - 0.6f * i, 0));
		string[] files = { "NewLevel", "LoadLevel", "SaveLevel", "SaveLevelCopy", "Done" };
		// File buttons form a row one unit apart, from x -2 to 2 at y 3.
		for (int i = 0; i < files.Length; i++) HudButton(editor.gameObject, files[i], files[i], new Vector3(-2 + i, 3, 0));
		// Found by name among the buttons just made, so it has to come after them and keep the
		// same name.
		editor.saveButton = editor.transform.Find("SaveLevel").gameObject;
		editor.UGC = Go("UGC", managersGo);
		editor.UGC.AddComponent<SteamUGC>();
		// Runs after all children exist, so every one of them starts inactive; Host.FindUnder
		// skips inactive children, so editor buttons cannot be reached by path until the editor is
		// shown.
		editor.gameObject.SetActiveRecursively(false);
		mode.editor = editor;
		mode.editorEnabled = true;

		// The cursor is a child of the hud camera object; its two cameras let it relate hud
		// positions to game positions.
		slides.cursor = Cursor(hudCameraGo, hudCamera, mainCamera);
		CreditRoll(hudCameraGo, hudCamera);

		// Slides
		slides.mainCamera = dynamicCamera;
		// Slides live under their own root, apart from the managers and cameras.
		slides.slideParent = Go("Slides", null);
		slides.helixWidth = 10;
		slides.helixHeight = 2;
		slides.slideDistance = 0.8f;
		slides.slides = new List<Slide>();
		slides.epilogueSlides = new List<Slide>();
		slides.showEditor = true;
		SimulationSlide simulationSlide = NewSimulationSlide(slides.slideParent, player, colors);
		slides.simulationSlide = simulationSlide;
		// True when no build type was given as well, since Full is then the default.
		bool full = platform.defaultBuildType == BuildType.Full;
		// The logo is added first, so slides[0] is the logo and slides[1] the simulation slide.
		slides.slides.Add(NewLogoSlide("Logo Slide", slides.slideParent, player, 0, full));
		// the slide the scene was saved on: a start on the epilogue reads it before the slides are loaded
		typeof(SlideManager).GetField("_currentSlide", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(slides, slides.slides[0]);
		slides.slides.Add(simulationSlide);
		slides.epilogueSlides.Add(NewLogoSlide("Epilogue Logo Slide", slides.slideParent, player, SEQUENCES, full));
		// Both lists hold the same SimulationSlide instance; only their logo slides differ, and
		// the epilogue logo uses palette SEQUENCES.
		slides.epilogueSlides.Add(simulationSlide);
		// Slide types are looked up by these strings, and each prefab is a root that is never
		// placed in the scene.
		slides.slideTypes.Add(SlideType("LevelSelect", LevelSelectPrefab()));
		slides.slideTypes.Add(SlideType("Title", TitlePrefab()));
		slides.slideTypes.Add(SlideType("Tutorial", TutorialSlidePrefab()));
		// The plain Slide type has no content of its own, just the disabled box that SlidePrefab
		// adds.
		slides.slideTypes.Add(SlideType("Slide", SlidePrefab<Slide>("Slide").gameObject));
		slides.slideTypes.Add(SlideType("Win", WinPrefab()));
		slides.slideTypes.Add(SlideType("Help", HelpPrefab()));
		slides.slideTypes.Add(SlideType("Pause", SlidePrefab<PauseSlide>("Pause").gameObject));
		slides.slideTypes.Add(SlideType("Exit", ExitPrefab()));
		slides.slideTypes.Add(SlideType("SeqCompleteAni", SeqCompleteAniPrefab()));
		slides.slideTypes.Add(SlideType("GameOver", GameOverPrefab()));
		slides.slideTypes.Add(SlideType("DemoOver", DemoOverPrefab()));
		slides.slideTypes.Add(SlideType("EpilogueOver", EpilogueOverPrefab()));
		slides.slideTypes.Add(SlideType("FileBrowser", FileBrowserPrefab()));

		// Inside the Unity editor, the old editor's HUD works on simulations that its own slide makes on Awake.
		HudOldEditor oldEditor = null;
		SimulationSlide oldEditorSlide = null;
		if (Application.isEditor) {
			// Placed at y -100, away from the main slides at the origin.
			oldEditorSlide = Go("Old Editor Slide", null, new Vector3(0, -100, 0)).AddComponent<SimulationSlide>();
			oldEditorSlide.attractor = oldEditorSlide.gameObject.AddComponent<Attractor>();
			// Shares the main simulation slide's prefabs, so both slides build the same kinds of
			// simulation.
			oldEditorSlide.workingSimulationPrefab = simulationSlide.workingSimulationPrefab;
			oldEditorSlide.targetSimulationPrefab = simulationSlide.targetSimulationPrefab;
			oldEditorSlide.tooltipPrefab = simulationSlide.tooltipPrefab;
			oldEditorSlide.hud = editor;
			// With autoCreateSimulations set, the slide makes its own working and target
			// simulations instead of waiting to be given them.
			oldEditorSlide.autoCreateSimulations = true;
			oldEditorSlide.gameObject.AddComponent<EditorInputHandler>().simulationSlide = oldEditorSlide;
			oldEditor = Go("Hud Old Editor", null).AddComponent<HudOldEditor>();
			// Three units above its slide.
			oldEditor.spawnPosition = oldEditorSlide.transform.position + new Vector3(0, 3, 0);
		}

		Engine.EndLoad();
		// Done only after EndLoad: before that point the slide's simulation fields have not been
		// filled, and copying them would store nulls.
		if (oldEditor) {
			oldEditor.simulation = oldEditorSlide.workingSimulation;
			oldEditor.targetSimulation = oldEditorSlide.targetSimulation;
		}
		// Returns the Splice component on Managers.
		return splice;
	}

	/// <summary>
	/// Turns a hue in 0 to 1 into an RGB colour scaled by value, with one cosine per channel, each
	/// a third of a turn apart. For hue 0 and value 0.15 this gives red 0.15 and green and blue
	/// each 0.15 × 0.25 = 0.0375, since cos(-2π/3) is -0.5.
	/// </summary>
	static Color Shade(float hue, float value) {
		// Wraps hues of 1 or more, such as hue + 0.5 for the last palettes, back into 0 to 1; the
		// ones used here are never negative.
		hue = hue % 1;
		return new Color(value * (0.5f + 0.5f * Mathf.Cos(2 * Mathf.PI * hue)), value * (0.5f + 0.5f * Mathf.Cos(2 * Mathf.PI * (hue - 1 / 3f))),
			value * (0.5f + 0.5f * Mathf.Cos(2 * Mathf.PI * (hue - 2 / 3f))), 1);
	}

	/// <summary>
	/// Makes count levels numbered from firstLevel, each tagged with the sequence's id. The id also
	/// picks the title, palette and track, so it must be at most SEQUENCES.
	/// </summary>
	static Sequence NewSequence(int id, int firstLevel, int count, string prefix) {
		Sequence sequence = new Sequence();
		sequence.id = id;
		sequence.title = SEQUENCE_TITLES[id];
		sequence.paletteId = id;
		sequence.trackId = id;
		for (int i = 0; i < count; i++) {
			Level level = new Level();
			level.id = firstLevel + i;
			level.sequenceId = id;
			// The id is padded to two digits, so level 5 of the main game loads
			// "Sequences/Splice_sequence_05" and level 49 loads "Sequences/Epilogue_sequence_49".
			// A missing file leaves that level's file null.
			level.file = (TextAsset)Resources.Load(string.Format("Sequences/{0}_sequence_{1:00}", prefix, level.id), typeof(TextAsset));
			sequence.levels.Add(level);
		}
		return sequence;
	}

	/// <summary>
	/// Pairs a type name with its prefab, for the slide manager's list.
	/// </summary>
	static SlideType SlideType(string type, GameObject prefab) {
		SlideType slideType = new SlideType();
		slideType.type = type;
		slideType.prefab = prefab;
		return slideType;
	}

	// Objects

	static GameObject Go(string name, GameObject parent) {
		return Go(name, parent, Vector3.zero);
	}

	/// <summary>
	/// A child takes the parent's layer at creation only, so a layer set on the parent later does
	/// not reach children that already exist. Position and rotation are local, set after parenting.
	/// </summary>
	static GameObject Go(string name, GameObject parent, Vector3 localPosition) {
		GameObject go = new GameObject(name);
		if (parent) {
			go.transform.parent = parent.transform;
			go.layer = parent.layer;
		}
		go.transform.localPosition = localPosition;
		go.transform.localRotation = Quaternion.identity;
		return go;
	}

	// A prefab asset: never in the scene itself, only its instances are.
	static GameObject Prefab(string name) {
		// Always a root object, with no parent.
		GameObject go = Go(name, null);
		go.isPrefab = true;
		return go;
	}

	/// <summary>
	/// Every primitive gets its renderer and material before the primitive component itself is
	/// added.
	/// </summary>
	static T Prim<T>(string name, GameObject parent) where T : GeometricPrimitive {
		return Prim<T>(name, parent, Vector3.zero);
	}

	static T Prim<T>(string name, GameObject parent, Vector3 localPosition) where T : GeometricPrimitive {
		GameObject go = Go(name, parent, localPosition);
		Rendered(go);
		return go.AddComponent<T>();
	}

	// A renderer with a blank material of its own, as art would give it.
	static void Rendered(GameObject go) {
		// Each call makes a separate material, so colouring one object's material leaves the
		// others alone.
		go.AddComponent<MeshRenderer>().sharedMaterial = new Material((Material)null);
	}

	/// <summary>
	/// Gives the material a name, so it can be told apart from the blank ones; Host.Clickables
	/// lists named materials after a clickable object's path.
	/// </summary>
	static Material NamedMaterial(string name) {
		Material material = new Material((Material)null);
		material.name = name;
		return material;
	}

	/// <summary>
	/// The text mesh gets a renderer first, as primitives do.
	/// </summary>
	static TextMesh Text(string name, GameObject parent, string text, Vector3 localPosition) {
		GameObject go = Go(name, parent, localPosition);
		Rendered(go);
		TextMesh textMesh = go.AddComponent<TextMesh>();
		textMesh.text = text;
		return textMesh;
	}

	static BoxCollider Box(GameObject go, Vector3 size) {
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.size = size;
		return box;
	}

	/// <summary>
	/// A button of the plain HudButton type; the type string is what tells buttons apart.
	/// </summary>
	static HudButton HudButton(GameObject parent, string name, string type, Vector3 localPosition) {
		return Button<HudButton>(parent, name, type, localPosition);
	}

	/// <summary>
	/// Each button is a quad with a 0.8 by 0.5 box collider for mouse input, plus the button
	/// component of type T.
	/// </summary>
	static T Button<T>(GameObject parent, string name, string type, Vector3 localPosition) where T : HudButton {
		Quad quad = Prim<Quad>(name, parent, localPosition);
		Box(quad.gameObject, new Vector3(0.8f, 0.5f, 0.2f));
		T button = quad.gameObject.AddComponent<T>();
		button.type = type;
		return button;
	}

	static Line Line(string name, GameObject parent, Vector2 start, Vector2 end) {
		Line line = Prim<Line>(name, parent);
		line.start = start;
		line.end = end;
		return line;
	}

	/// <summary>
	/// Ascend goes from (0,0) to (1,1) and baseline carries on from (1,1) to (3,1); the title sits
	/// 0.4 above the baseline and the splice count 0.2 below it.
	/// </summary>
	static Tooltip NewTooltip(string name, GameObject parent) {
		Tooltip tooltip = Go(name, parent).AddComponent<Tooltip>();
		tooltip.ascend = Line("Ascend", tooltip.gameObject, Vector2.zero, new Vector2(1, 1));
		tooltip.baseline = Line("Baseline", tooltip.gameObject, new Vector2(1, 1), new Vector2(3, 1));
		tooltip.title = Text("Title", tooltip.gameObject, "", new Vector3(1, 1.4f, 0));
		tooltip.splices = Text("Splices", tooltip.gameObject, "", new Vector3(1, 0.8f, 0));
		return tooltip;
	}

	/// <summary>
	/// Every slide prefab gets a 12 by 6 box collider that starts disabled; Host.Clickables skips
	/// disabled colliders, so this box never shows in a dump.
	/// </summary>
	static T SlidePrefab<T>(string name) where T : Slide {
		GameObject go = Prefab(name);
		Box(go, new Vector3(12, 6, 0.1f)).enabled = false;
		return go.AddComponent<T>();
	}

	// Huds

	static T NewHud<T>(string name, GameObject hudCameraGo) where T : Hud {
		// Ten units in front of the hud camera along its local z.
		GameObject go = Go(name, hudCameraGo, new Vector3(0, 0, 10));
		// Set before any child is made, so every child below starts on the Hud layer.
		go.layer = hudLayer;
		T hudComponent = go.AddComponent<T>();
		hudComponent.depthIndicator = Prim<Ring>("DepthIndicator", go);
		// Moved back to layer 0 after it is made, so the main camera draws it and the hud camera
		// does not.
		hudComponent.depthIndicator.gameObject.layer = 0;
		hudComponent.angelicMarker = Prim<Quad>("AngelicMarker", go, new Vector3(5, 3, 0)).gameObject;
		hudComponent.copyright = HudButton(Go("Copyright", go), "Button", "Copyright", new Vector3(5, -3.2f, 0));
		hudComponent.copyrightText = Text("Text", Go("CopyrightText", go), "(c) Splice", new Vector3(3, -3.2f, 0)).gameObject;
		// The scrubber sits at the bottom of the hud, at y -3.2.
		ScrubberController scrubber = Go("Scrubber", go, new Vector3(0, -3.2f, 0)).AddComponent<ScrubberController>();
		scrubber.selectedLine = Line("SelectedLine", scrubber.gameObject, new Vector2(-2, 0), new Vector2(2, 0));
		// Four frame prefabs, one for each kind of step the scrubber shows.
		scrubber.initialPrefab = ScrubberFramePrefab("InitialFrame");
		scrubber.splicePrefab = ScrubberFramePrefab("SpliceFrame");
		scrubber.oversplicePrefab = ScrubberFramePrefab("OverspliceFrame");
		scrubber.mutatePrefab = ScrubberFramePrefab("MutateFrame");
		// The arrows, with direction -1 and +1, sit at x -2.6 and 2.6, just outside the selected
		// line's ends at -2 and 2.
		scrubber.prevArrow = ScrubberArrow(scrubber.gameObject, "PrevArrow", -1, new Vector3(-2.6f, 0, 0));
		scrubber.nextArrow = ScrubberArrow(scrubber.gameObject, "NextArrow", 1, new Vector3(2.6f, 0, 0));
		hudComponent.scrubber = scrubber;
		return hudComponent;
	}

	static ScrubberFrame ScrubberFramePrefab(string name) {
		GameObject go = Prefab(name);
		// Set before the frame's line is made, so the line inherits the Hud layer.
		go.layer = hudLayer;
		Rendered(go);
		go.AddComponent<Quad>().size = new Vector2(0.3f, 0.3f);
		Box(go, new Vector3(0.3f, 0.3f, 0.2f));
		ScrubberFrame frame = go.AddComponent<ScrubberFrame>();
		frame.line = Line("Line", go, Vector2.zero, new Vector2(1, 0));
		return frame;
	}

	/// <summary>
	/// Returns the arrow's object; its controller holds the direction.
	/// </summary>
	static GameObject ScrubberArrow(GameObject parent, string name, int direction, Vector3 localPosition) {
		Quad quad = Prim<Quad>(name, parent, localPosition);
		Box(quad.gameObject, new Vector3(0.4f, 0.4f, 0.2f));
		quad.gameObject.AddComponent<ScrubberArrowController>().direction = direction;
		return quad.gameObject;
	}

	static SplicesExhausted SplicesExhaustedPopup(GameObject parent) {
		// The popup is placed 2.5 units above the player hud's centre; its text starts empty while
		// the message is kept in popup.text.
		GameObject go = Go("SplicesExhausted", parent, new Vector3(0, 2.5f, 0));
		go.AddComponent<Animation>();
		SplicesExhausted popup = go.AddComponent<SplicesExhausted>();
		popup.text = "SPLICES EXHAUSTED";
		popup.textMesh = Text("Text", go, "", Vector3.zero);
		popup.border = NewBorder(go);
		return popup;
	}

	/// <summary>
	/// A border of eight quads, four edges and four corners, all at the border's origin.
	/// </summary>
	static WinBorder NewBorder(GameObject parent) {
		WinBorder border = Go("Border", parent).AddComponent<WinBorder>();
		GameObject go = border.gameObject;
		border.top = Prim<Quad>("Top", go);
		border.bottom = Prim<Quad>("Bottom", go);
		border.left = Prim<Quad>("Left", go);
		border.right = Prim<Quad>("Right", go);
		border.topLeft = Prim<Quad>("TopLeft", go);
		border.topRight = Prim<Quad>("TopRight", go);
		border.bottomLeft = Prim<Quad>("BottomLeft", go);
		border.bottomRight = Prim<Quad>("BottomRight", go);
		return border;
	}

	static CursorController Cursor(GameObject hudCameraGo, Camera hudCamera, Camera mainCamera) {
		// Five units in front of the hud camera, nearer than the huds at 10.
		GameObject go = Go("Cursor", hudCameraGo, new Vector3(0, 0, 5));
		CursorController cursor = go.AddComponent<CursorController>();
		cursor.refCamera = hudCamera;
		cursor.gameCamera = mainCamera;
		cursor.ring = Prim<Ring>("Ring", go);
		cursor.highlightRing = Prim<Ring>("HighlightRing", go);
		cursor.center = Prim<Quad>("Center", go).gameObject;
		// The cursor's own transform holds the splice markers, and the marker list starts empty.
		cursor.spliceMarkerObject = go.transform;
		cursor.spliceMarkers = new List<Wedge>();
		return cursor;
	}

	// Slides

	// Only a Full build's logo shows its Epilogue and Editor buttons (LogoSlide switches them); another build's scene
	// holds them inactive off the slide, where showing the logo does not switch them on.
	static LogoSlide NewLogoSlide(string name, GameObject parent, Hud hudPlayer, int paletteId, bool full) {
		GameObject go = Go(name, parent);
		LogoSlide logo = go.AddComponent<LogoSlide>();
		logo.destroyable = false;
		logo.hud = hudPlayer;
		logo.paletteId = paletteId;
		logo.button = HudButton(go, "Logo", "MainLogo", Vector3.zero);
		((BoxCollider)logo.button.collider).size = new Vector3(8, 2.5f, 0.2f);
		LogoRumble rumble = logo.button.gameObject.AddComponent<LogoRumble>();
		rumble.greenObject = Prim<Quad>("Green", logo.button.gameObject).gameObject;
		rumble.magentaObject = Prim<Quad>("Magenta", logo.button.gameObject).gameObject;
		rumble.shadowObject = Prim<Quad>("Shadow", logo.button.gameObject).gameObject;
		// When full is false the buttons object is a root with no parent.
		GameObject buttons = Go("Buttons", full ? go : null);
		// Set before the buttons are made, so in a non-Full build they start inactive.
		buttons.active = full;
		logo.epilogueButton = Button<EpiloguEditorMenuButton>(buttons, "Epilogue", "MainLogoShadow", new Vector3(-2, -3.5f, 0)).gameObject;
		logo.epilogueButton.AddComponent<TextMesh>().text = "ePIL0Gue";
		logo.editorButton = Button<EpiloguEditorMenuButton>(buttons, "Editor", "Editor", new Vector3(0.55f, -3.5f, 0)).gameObject;
		logo.editorButton.AddComponent<TextMesh>().text = "EDIT0R";
		// An empty object beside the two buttons.
		logo.rumbleBufferButton = Go("RumbleBuffer", buttons);
		// The animation component is on the buttons object and points at both buttons and at the
		// logo button.
		EpiloguEditorAnimation animation = buttons.AddComponent<EpiloguEditorAnimation>();
		animation.epilogueButton = logo.epilogueButton;
		animation.editorButton = logo.editorButton;
		animation.rumbleObject = logo.button.gameObject;
		return logo;
	}

	static SimulationSlide NewSimulationSlide(GameObject parent, HudPlayer player, ColorManager colors) {
		// The simulation slide itself, its input handler and its attractor, with radius 5 and
		// strength 0.05.
		GameObject go = Go("Simulation Slide", parent);
		SimulationSlide slide = go.AddComponent<SimulationSlide>();
		go.AddComponent<PlayInputHandler>();
		slide.attractor = go.AddComponent<Attractor>();
		slide.attractor.radius = 5;
		slide.attractor.strength = 0.05f;
		slide.destroyable = false;
		slide.hud = player;
		// These assignments fill the static fields that NewSimulation reads, so they have to come
		// before the simulation prefabs below and before FileBrowserPrefab.
		nodePrefab = NodePrefab("Node", 0);
		// Splice nodes go on the SpliceTarget layer, and their icon children inherit it; plain
		// nodes use layer 0.
		spliceNodePrefab = NodePrefab("SpliceNode", LayerMask.NameToLayer("SpliceTarget"));
		// Made with Prim so it gets a renderer and material, then marked as a prefab, which gives
		// the same result as Prefab.
		connectorPrefab = Prim<Quad>("Connector", null).gameObject.AddComponent<NodeConnector>();
		connectorPrefab.gameObject.isPrefab = true;
		MutateShimmer shimmerPrefab = Prefab("MutateEffect").AddComponent<MutateShimmer>();
		Rendered(shimmerPrefab.gameObject);
		// A sphere of radius 0.8, a little larger than a node's 0.5.
		shimmerPrefab.gameObject.AddComponent<SphereCollider>().radius = 0.8f;
		shimmerPrefab.amplitude = 0.5f;
		shimmerPrefab.@base = 0.5f;
		shimmerPrefab.time = 2;
		FloaterTooltip floaterTooltipPrefab = Prefab("FloaterTooltip").AddComponent<FloaterTooltip>();
		floaterTooltipPrefab.leftTooltip = NewTooltip("Left", floaterTooltipPrefab.gameObject);
		floaterTooltipPrefab.rightTooltip = NewTooltip("Right", floaterTooltipPrefab.gameObject);
		floaterTooltipPrefab.fadeTime = 0.3f;
		floaterTooltipPrefab.swapTime = 0.5f;
		floaterTooltipPrefab.iOSMaterial = new Material((Material)null);
		// Only the target's segments have connectors, which leaves them unselectable (Simulation.GetNewNode).
		slide.workingSimulationPrefab = SimulationPrefab("Working Simulation", new Vector3(-2.5f, 0, 0), 1, null, shimmerPrefab, floaterTooltipPrefab);
		// The target has no shimmer, so it takes no input; it is half size and placed 4 right and
		// 1 up.
		slide.targetSimulationPrefab = SimulationPrefab("Target Simulation", new Vector3(4, 1, 0), 0.5f, connectorPrefab, null, floaterTooltipPrefab);
		// The tooltip prefab is a child of its own prefab root, and the field holds that child.
		slide.tooltipPrefab = NewTooltip("Tooltip", Prefab("TooltipPrefab"));
		// Registers the blank materials made by Rendered for node and connector, so palette
		// changes recolour them; the splice node's material is not registered.
		colors.materials.Add(Colorizable(nodePrefab.renderer.sharedMaterial, PaletteColorType.GAME_PRIMARY));
		colors.materials.Add(Colorizable(connectorPrefab.renderer.sharedMaterial, PaletteColorType.GAME_SECONDARY));
		return slide;
	}

	/// <summary>
	/// One property per material, telling which palette colour to apply.
	/// </summary>
	static ColorizableMaterial Colorizable(Material material, PaletteColorType type) {
		ColorizableMaterial colorizable = new ColorizableMaterial();
		colorizable.material = material;
		ColorizableProperty property = new ColorizableProperty();
		property.type = type;
		colorizable.properties.Add(property);
		return colorizable;
	}

	static Node NodePrefab(string name, int layer) {
		GameObject go = Prefab(name);
		// Set before the icon is made so the icon and its quads share the node's layer.
		go.layer = layer;
		go.tag = "Node";
		Rendered(go);
		// The sphere collider is what the mouse hits on a node.
		go.AddComponent<SphereCollider>().radius = 0.5f;
		go.AddComponent<CursorHoverCallback>().CursorType = CursorHoverType.SpliceNode;
		Node node = go.AddComponent<Node>();
		node.icon = Go("Icon", go).AddComponent<NodeIcon>();
		node.icon.split = Prim<Quad>("Split", node.icon.gameObject);
		node.icon.grow = Prim<Quad>("Grow", node.icon.gameObject);
		node.icon.cut = Prim<Quad>("Cut", node.icon.gameObject);
		node.disposeEffect = DisposeEffectPrefab();
		return node;
	}

	// Played where a segment dies; gone when its animation ends.
	static GameObject DisposeEffectPrefab() {
		GameObject go = Prefab("DisposeEffect");
		Rendered(go);
		// Each node prefab gets its own dispose effect, whose animation clip lasts one unit of
		// length.
		go.AddComponent<DestroyAfterAnimation>().animation.clip = new AnimationClip();
		go.animation.clip.length = 1;
		return go;
	}

	// A simulation on the game object, its segments and connectors under "Nodes" and "Connectors".
	static Simulation NewSimulation(GameObject go, Vector3 offset, float scale, NodeConnector connector) {
		// Both containers share the offset; only the node container is scaled, so the connectors
		// are not.
		Simulation simulation = go.AddComponent<Simulation>();
		simulation.nodeContainer = Go("Nodes", go, offset);
		simulation.nodeContainer.transform.localScale = Vector3.one * scale;
		simulation.connectorContainer = Go("Connectors", go, offset);
		simulation.nodePrefab = nodePrefab;
		simulation.spliceNodePrefab = spliceNodePrefab;
		simulation.connectorPrefab = connector;
		return simulation;
	}

	/// <summary>
	/// Makes a simulation prefab and derives acceptInput from whether a shimmer prefab was given.
	/// </summary>
	static GameObject SimulationPrefab(string name, Vector3 offset, float scale, NodeConnector connector, MutateShimmer shimmerPrefab,
			FloaterTooltip floaterTooltipPrefab) {
		Simulation simulation = NewSimulation(Prefab(name), offset, scale, connector);
		simulation.shimmerPrefab = shimmerPrefab;
		simulation.floaterTooltipPrefab = floaterTooltipPrefab;
		simulation.acceptInput = shimmerPrefab != null;
		// Always false here; the same prefabs also serve the old editor slide.
		simulation.editorMode = false;
		return simulation.gameObject;
	}

	static GameObject LevelSelectPrefab() {
		LevelSelectSlide slide = SlidePrefab<LevelSelectSlide>("LevelSelect");
		GameObject go = slide.gameObject;
		slide.sequenceString = "SEQUENCE ";
		slide.completeString = "COMPLETE ";
		slide.epilogueString = "EPILOGUE ";
		slide.numberFormat = "0{0}";
		// A 0.05 frequency with a one-unit duration for the glitch effect, which swaps in the
		// three listed words.
		slide.glitchFrequency = 0.05f;
		slide.glitchDuration = 1;
		slide.glitchWords = new List<string> { "MUTATE", "DEVOLVE", "SPLICE" };
		slide.title = Text("Title", go, "", new Vector3(0, 2, 0));
		slide.devolveButton = LevelSelectButton(go, "Devolve", "Devolve", new Vector3(-5, 0, 0));
		// The Mutate object holds both its button and a blank version at the same spot, five units
		// right of centre.
		GameObject mutate = Go("Mutate", go, new Vector3(5, 0, 0));
		slide.mutateButton = LevelSelectButton(mutate, "MutateButton", "Mutate", Vector3.zero);
		slide.mutateButtonBlank = LevelSelectButton(mutate, "MutateButtonBlank", "", Vector3.zero);
		slide.selector = Go("Selectors", go).AddComponent<SequenceSelectorController>();
		slide.selector.spacing = 1.2f;
		// Selectors are spaced 1.2 apart and made from the prefab below.
		slide.selector.sequenceSelectorPrefab = SequenceSelectorPrefab();
		return go;
	}

	/// <summary>
	/// Each level select button also gets its own hover callback.
	/// </summary>
	static LevelSelectButton LevelSelectButton(GameObject parent, string name, string type, Vector3 localPosition) {
		LevelSelectButton button = Button<LevelSelectButton>(parent, name, type, localPosition);
		button.cursorCallback = button.gameObject.AddComponent<CursorHoverCallback>();
		return button;
	}

	static GameObject SequenceSelectorPrefab() {
		// The selector's HudButton is added to the same object as its 1 by 1 collider, with type
		// "LoadSequence".
		GameObject go = Prefab("SequenceSelector");
		Rendered(go);
		Box(go, new Vector3(1, 1, 0.2f));
		SequenceSelector selector = go.AddComponent<SequenceSelector>();
		selector.display = Text("Display", go, "", Vector3.zero);
		selector.divider = Prim<Quad>("Divider", go, new Vector3(0.6f, 0, 0)).gameObject;
		selector.completedBar = Prim<Quad>("CompletedBar", go, new Vector3(0, -0.6f, 0)).gameObject;
		selector.angelicCompletion = Prim<Quad>("AngelicCompletion", go);
		selector.button = go.AddComponent<HudButton>();
		selector.button.type = "LoadSequence";
		selector.cursorCallback = go.AddComponent<CursorHoverCallback>();
		// Each call makes a separate material, so the two materials named "Complete" are distinct
		// objects.
		selector.completedMaterial = NamedMaterial("Available");
		selector.hoverMaterial = NamedMaterial("Hovered");
		selector.notCompletedMaterial = NamedMaterial("Unavailable");
		selector.completedBarLight = NamedMaterial("Complete");
		selector.completedBarDark = NamedMaterial("Incomplete");
		selector.completedBarWhite = NamedMaterial("Complete");
		return go;
	}

	static GameObject TitlePrefab() {
		TitleSlide slide = SlidePrefab<TitleSlide>("Title");
		slide.title = Text("Title", slide.gameObject, "", Vector3.zero);
		slide.brackets = Text("Brackets", slide.gameObject, "", Vector3.zero);
		return slide.gameObject;
	}

	static GameObject TutorialSlidePrefab() {
		TutorialSlide slide = SlidePrefab<TutorialSlide>("Tutorial");
		slide.button = Button<TutorialHudButton>(slide.gameObject, "Next", "NextSlide", new Vector3(4, -2.5f, 0));
		slide.lines = new Quad[] { Prim<Quad>("Line", slide.gameObject, new Vector3(0, 2.5f, 0)) };
		slide.borderedQuad = Prim<BorderedQuad>("Border", slide.gameObject);
		return slide.gameObject;
	}

	/// <summary>
	/// The header and text are stored on the Tutorial and also shown as text meshes, one unit
	/// apart.
	/// </summary>
	static GameObject TutorialPrefab(string name, string header, string text) {
		Tutorial tutorial = NewTutorial(name, null, header, text);
		Text("Header", tutorial.gameObject, header, new Vector3(0, 1, 0));
		Text("Text", tutorial.gameObject, text, Vector3.zero);
		return tutorial.gameObject;
	}

	static GameObject RipplePrefab() {
		GameObject go = Prefab("RippleEffect");
		// The renderer gets no material, unlike Rendered.
		go.AddComponent<MeshRenderer>();
		RippleEffect ripple = go.AddComponent<RippleEffect>();
		ripple.iOSMaterial = new Material((Material)null);
		ripple.startColor = Color.white;
		// Fades from opaque white to transparent white.
		ripple.endColor = new Color(1, 1, 1, 0);
		return go;
	}

	static GameObject WinPrefab() {
		// Made from Prefab, not SlidePrefab, so the win slide has no 12 by 6 box.
		GameObject go = Prefab("Win");
		WinSlide win = go.AddComponent<WinSlide>();
		win.winBorder = NewBorder(go);
		win.topLine = Prim<Quad>("TopLine", go, new Vector3(0, 1.5f, 0));
		win.buttonBorder = Prim<BorderedQuad>("ButtonBorder", go, new Vector3(0, -1.5f, 0));
		win.sequence = Text("Strand", go, "", new Vector3(0, 1, 0));
		win.potential = Go("Potential", go, new Vector3(2, 1, 0));
		Prim<Quad>("Halo", win.potential);
		win.success = Prim<Quad>("Success", go);
		win.angelic = Prim<Quad>("Angelic", go);
		win.buttons = Go("Buttons", go, new Vector3(0, -1.5f, 0));
		// The three buttons are 1.5 apart, under the Buttons object at y -1.5.
		HudButton(win.buttons, "Restart", "Restart", new Vector3(-1.5f, 0, 0));
		HudButton(win.buttons, "Exit", "Exit", Vector3.zero);
		HudButton(win.buttons, "Next", "Next", new Vector3(1.5f, 0, 0));
		return go;
	}

	static Tutorial NewTutorial(string name, GameObject parent, string header, string text) {
		// With a parent the tutorial is an ordinary child; without one it is a prefab root.
		GameObject go = parent ? Go(name, parent) : Prefab(name);
		Tutorial tutorial = go.AddComponent<Tutorial>();
		tutorial.header = header;
		tutorial.text = text;
		tutorial.highlightColorQuad = Prim<Quad>("Highlight", go);
		tutorial.backgroundColorQuad = Prim<Quad>("Background", go);
		tutorial.whiteColorQuad = Prim<Quad>("White", go);
		return tutorial;
	}

	static GameObject HelpPrefab() {
		HelpSlide help = SlidePrefab<HelpSlide>("Help");
		GameObject go = help.gameObject;
		help.header = Text("Header", go, "", new Vector3(0, 2.5f, 0));
		help.helpText = Text("Text", go, "", new Vector3(0, -2, 0));
		help.topStripes = Prim<Quad>("TopStripes", go, new Vector3(0, 3, 0));
		help.bottomStripes = Prim<Quad>("BottomStripes", go, new Vector3(0, -3, 0));
		help.center = Go("Center", go).transform;
		// These three pages are children of Center, so they are part of the help prefab rather
		// than roots of their own.
		help.helpPrefabs = new Tutorial[] {
			NewTutorial("HelpSplice", help.center.gameObject, "SPLICE", "Drag a segment onto a splice point. Each splice counts against the strand's splices."),
			NewTutorial("HelpMutate", help.center.gameObject, "MUTATE", "Click the shimmer on the root to mutate the highlighted depth: GROW adds a segment, SPLIT doubles, KILL removes."),
			NewTutorial("HelpScrub", help.center.gameObject, "SCRUB", SCRUB_TIP)
		};
		help.scrollSpeed = 0.2f;
		help.slidesRadius = 2;
		// A Help button on the help slide, four right and 2.5 down; the tip buttons sit at x -4
		// and 4.
		HudButton(go, "Help", "Help", new Vector3(4, -2.5f, 0));
		HudButton(go, "PrevTip", "PrevTip", new Vector3(-4, 0, 0));
		HudButton(go, "NextTip", "NextTip", new Vector3(4, 0, 0));
		return go;
	}

	static GameObject ExitPrefab() {
		ExitSlide exit = SlidePrefab<ExitSlide>("Exit");
		GameObject go = exit.gameObject;
		exit.winBorder = NewBorder(go);
		exit.topLine = Prim<Quad>("TopLine", go, new Vector3(0, 1.5f, 0));
		exit.buttonBorder = Prim<BorderedQuad>("ButtonBorder", go, new Vector3(0, -1.5f, 0));
		Text("Question", go, "QUIT SPLICE?", new Vector3(0, 0.5f, 0));
		// Exit and Quit sit two units apart; Quit's type is "ConfirmExitGame".
		HudButton(go, "Exit", "Exit", new Vector3(-1, -1.5f, 0));
		HudButton(go, "Quit", "ConfirmExitGame", new Vector3(1, -1.5f, 0));
		return go;
	}

	static GameObject SeqCompleteAniPrefab() {
		SeqCompleteAniSlide slide = SlidePrefab<SeqCompleteAniSlide>("SeqCompleteAni");
		GameObject go = slide.gameObject;
		slide.successImage = Prim<Quad>("Success", go);
		slide.bracketsLeft = Text("BracketLeft", go, "{", new Vector3(-1, 0, 0));
		slide.bracketsRight = Text("BracketRight", go, "}", new Vector3(1, 0, 0));
		slide.endPointLeft = Go("EndLeft", go, new Vector3(-4, 0, 0)).transform;
		slide.endPointRight = Go("EndRight", go, new Vector3(4, 0, 0)).transform;
		// The particle system sits on its own child at the slide's centre.
		slide.destroyEffect = Go("DestroyEffect", go).AddComponent<ParticleSystem>();
		return go;
	}

	/// <summary>
	/// Shared by the three end slides: a fixed title two units up and a "QuitGame" button at path
	/// "Bottom/Button/Next".
	/// </summary>
	static T EndSlidePrefab<T>(string name, string title) where T : EndSlide {
		T slide = SlidePrefab<T>(name);
		Text("Title", slide.gameObject, title, new Vector3(0, 2, 0));
		GameObject button = Go("Button", Go("Bottom", slide.gameObject, new Vector3(0, -2.5f, 0)));
		HudButton(button, "Next", "QuitGame", Vector3.zero);
		return slide;
	}

	static GameObject GameOverPrefab() {
		GameOverSlide slide = EndSlidePrefab<GameOverSlide>("GameOver", "SEQUENCES COMPLETE");
		GameObject go = slide.gameObject;
		slide.stripes = Prim<Wedge>("Stripes", go);
		slide.solid = Prim<Wedge>("Solid", go);
		slide.stripesFat = Prim<Wedge>("StripesFat", go);
		slide.solidFat = Prim<Wedge>("SolidFat", go);
		slide.line = Prim<Quad>("Line", go);
		slide.largeBox = Prim<BorderedQuad>("LargeBox", go);
		slide.logo = Go("Logo", go).transform;
		// GameOver adds a Credits button three to the right of the Next button, at the same
		// height.
		HudButton(go, "Credits", "Credits", new Vector3(3, -2.5f, 0));
		return go;
	}

	static GameObject DemoOverPrefab() {
		DemoOverSlide slide = EndSlidePrefab<DemoOverSlide>("DemoOver", "END OF DEMO");
		GameObject go = slide.gameObject;
		slide.stripes = Prim<Wedge>("Stripes", go);
		slide.solid = Prim<Wedge>("Solid", go);
		slide.line = Prim<Quad>("Line", go);
		slide.smallBox = Prim<BorderedQuad>("SmallBox", go);
		slide.largeBox = Prim<BorderedQuad>("LargeBox", go);
		slide.divider = Prim<Quad>("Divider", go);
		slide.logo = Go("Logo", go).transform;
		// DemoOver puts a Preorder button where GameOver has Credits.
		HudButton(go, "Preorder", "Preorder", new Vector3(3, -2.5f, 0));
		return go;
	}

	/// <summary>
	/// EpilogueOver adds no button beyond the shared Next.
	/// </summary>
	static GameObject EpilogueOverPrefab() {
		EpilogueOverSlide slide = EndSlidePrefab<EpilogueOverSlide>("EpilogueOver", "EPILOGUE COMPLETE");
		GameObject go = slide.gameObject;
		slide.shadowLogo = Go("ShadowLogo", go);
		slide.stripesFront = Prim<Wedge>("StripesFront", go);
		slide.solidFront = Prim<Wedge>("SolidFront", go);
		slide.stripesBack = Prim<Wedge>("StripesBack", go);
		slide.solidBack = Prim<Wedge>("SolidBack", go);
		slide.backIcon = Prim<Quad>("BackIcon", go);
		slide.line = Prim<Quad>("Line", go);
		slide.largeBox = Prim<BorderedQuad>("LargeBox", go);
		return go;
	}

	static GameObject FileBrowserPrefab() {
		FileBrowserSlide slide = SlidePrefab<FileBrowserSlide>("FileBrowser");
		GameObject go = slide.gameObject;
		slide.title = Text("Title", go, "PUBLISHED STRANDS", new Vector3(0, 2.8f, 0));
		FileList list = Go("FileList", go, new Vector3(-3, 2, 0)).AddComponent<FileList>();
		list.scrollbar = Prim<Quad>("Scrollbar", list.gameObject, new Vector3(2.5f, 0, 0)).gameObject.AddComponent<Scrollbar>();
		// The collider is five tall and centred 2.5 down, so it spans from the Top quad at 0 to
		// the Bottom quad at -5.
		Box(list.scrollbar.gameObject, new Vector3(0.3f, 5, 0.2f)).center = new Vector3(0, -2.5f, 0);
		Prim<Quad>("Top", list.scrollbar.gameObject);
		Prim<Quad>("Bottom", list.scrollbar.gameObject, new Vector3(0, -5, 0));
		list.items = Go("Items", list.gameObject);
		// A negative y size, matching a list that grows downward from its origin.
		list.size = new Vector3(5, -5, 0);
		// The list item is a prefab with a text mesh, a 4 by 1 collider and a highlight quad.
		GameObject item = Prefab("FileListItem");
		Rendered(item);
		item.AddComponent<TextMesh>();
		Box(item, new Vector3(4, 1, 0.2f));
		item.AddComponent<FileListItem>().highlight = Prim<Quad>("Highlight", item);
		list.listItemPrefab = item;
		slide.fileList = list;
		GameObject preview = Go("Preview", go, new Vector3(3, 0, 0));
		// The preview box starts disabled, like a slide's.
		Box(preview, new Vector3(5, 5, 0.2f)).enabled = false;
		slide.preview = preview.AddComponent<FileBrowserPreview>();
		// Uses the connector prefab and the static node prefabs set by NewSimulationSlide, which
		// Load runs first.
		slide.preview.simulation = NewSimulation(Go("Simulation", preview), Vector3.zero, 0.5f, connectorPrefab);
		slide.preview.displayCube = preview;
		slide.loadButton = HudButton(go, "Load", "Load", new Vector3(2, -2.8f, 0));
		slide.cancelButton = HudButton(go, "Cancel", "Cancel", new Vector3(4, -2.8f, 0));
		return go;
	}

	static CreditRoll CreditRoll(GameObject hudCameraGo, Camera hudCamera) {
		// Ten units in front of the hud camera, as the huds are.
		GameObject go = Go("CreditRoll", hudCameraGo, new Vector3(0, 0, 10));
		CreditRoll credits = go.AddComponent<CreditRoll>();
		credits.hudCamera = hudCamera;
		credits.creditText = (TextAsset)Resources.Load("Credits", typeof(TextAsset));
		credits.alphaScreen = Prim<Quad>("AlphaScreen", go).transform;
		credits.fadeOutScreen = Prim<Quad>("FadeOutScreen", go).transform;
		credits.textLines = Go("TextLines", go);
		// The text mesh is a child named "CreditText" of a prefab root, and the field holds the
		// child.
		credits.textPrefab = Text("CreditText", Prefab("CreditTextPrefab"), "", Vector3.zero);
		credits.primaryMat = new Material((Material)null);
		credits.secondaryMat = new Material((Material)null);
		return credits;
	}
}
