/*
 * Plays strands through Game's host as a player would, then checks what follows from the slides,
 * the dump text, Host.Tree and the Splice singletons. Each test seeds a save with Game.Progress to
 * reach a chosen strand. Open gets there through the logo, the selector and any tutorial. Play
 * then turns Solutions.txt-style steps into drags and clicks. Reach runs frames until the target
 * settles before each press, so steps never act on a moving object. Flags on the Splice instance
 * are changed mid-test to check how counting and winning depend on them.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Floaters, mutations, scrubbing, winning, sequences, the HUD's buttons and tutorials, played as the
// example host plays them; then the rules under them.
public class PlayTests {

	/// <summary>
	/// These are path prefixes for the HUD player's buttons and for the working tree's node
	/// objects.
	/// </summary>
	const string HUD = "Hud Camera/Hud Player/", WORKING = "Working Simulation(Clone)/Nodes/";

	// Runs frames until the object stands still on screen with nothing in front of it, as a player waits for the
	// camera before clicking, then clicks it.
	static void Click(Game game, string path) {
		Reach(game, path);
		game.Run("click " + path);
	}

	/// <summary>
	/// Reach makes at most 80 tries with 5 frames after each one, so it gives up silently after 400
	/// frames. It returns once the screen point has moved under 15 pixels since the last try and a
	/// ray from the main camera hits this object's own collider first.
	/// </summary>
	static void Reach(Game game, string path) {
		Vector3 last = Vector3.zero;
		for (int i = 0; i < 80; i++, game.Run("frames 5")) {
			GameObject go = Host.Find(path);
			// While the object is missing, last keeps its old value and frames still run.
			if (!go) continue;
			Camera camera = Camera.main;
			Vector3 point = camera.WorldToScreenPoint(go.collider.bounds.center);
			RaycastHit hit;
			if ((point - last).magnitude < 15 && Physics.Raycast(camera.ScreenPointToRay(point), out hit, camera.farClipPlane, camera.cullingMask)
				&& hit.collider.gameObject == go) return;
			last = point;
		}
	}

	// From the logo (past the first sequence's title) to the strand on the level select shown, through its tutorial.
	static void Open(Game game, int strand) {
		Click(game, "Logo");
		while (Splice.slidesList.Any(s => s is TitleSlide)) game.Run("frames 5");
		// Selector paths count from 1, so strand 0 is #1.
		Click(game, "Selectors/SequenceSelector(Clone)#" + (strand + 1));
		if (Game.Current is TutorialSlide) Click(game, "Next");
	}

	// Steps as Solutions.txt writes them: "s<node>><parent><L|R>" splice, "a0>..." the start floater, "m" mutate.
	static void Play(Game game, string steps) {
		foreach (string step in steps.Split(' ')) {
			if (step == "m") { Click(game, WORKING + "MutateEffect(Clone)"); continue; }
			string[] fromTo = step.Substring(1).Split('>');
			// A splice step drags M plus its coordinate, while an attach step always drags
			// Node(Clone). The parent drops its trailing L or R; for example "s111>2R" drags M111
			// onto parent "2" on the right.
			string node = step[0] == 'a' ? "Node(Clone)" : "M" + fromTo[0], parent = fromTo[1].Substring(0, fromTo[1].Length - 1);
			Reach(game, WORKING + node);
			// "-" names the root, whose coordinate is "".
			game.SpliceOnto(node, parent == "-" ? "" : parent,
				fromTo[1].EndsWith("L") ? NodeOrientation.LEFT : NodeOrientation.RIGHT, 0);
		}
	}

	// Picks a segment and lets it go over the target tree, where there is no splice point.
	static void Drop(Game game, string node) {
		Reach(game, WORKING + node);
		// The segment is released over the target tree's root, where there is no splice point, so
		// it leaves the working tree.
		game.Run("press " + WORKING + node, "frames 10", "move Target Simulation(Clone)/Nodes/M", "release");
	}

	static string Working { get { return Host.Tree(Game.Working.mainNode); } }
	static GameObject Win { get { return Splice.Slides.simulationSlide.winSlide; } }

	[Fact]
	public void FloatersDetachIntoSpaceAndAttachOntoSplicePoints() {
		// Sequence 1 holds levels 7 to 13, so strand 2 here is level 9.
		using (Game game = new Game().Progress("Level0009Available=1", "Sequence0001Available=1", "LastSequenceLoaded=1")) {
			Open(game, 2);
			Assert.Contains("SEGMENT B", game.Run("dump"));
			Drop(game, "M2");
			// After the strand loads, the first player action is recorded at commandSets[1].
			Assert.IsType<DetachCommand>(Game.Working.commandSets[1].commands.Single());
			string dump = game.Run("dump");
			Assert.Contains("working: N(N(N))", dump);
			Assert.Contains("SEGMENT E", dump);
			Assert.Contains("Splices = \"1 of 2 splices\"", dump);
			Play(game, "a0>11L");
			Assert.IsType<AttachCommand>(Game.Working.commandSets[2].commands.Single());
			Assert.Equal("N(N(N(N)))", Working);
			// Both the detach and the attach count while Splice's flags allow it. Clearing each
			// flag lowers spliceCount with no frames run, so the count follows the flags as they
			// stand.
			Assert.Equal(2, Game.Working.spliceCount);
			Splice splice = Splice.GetSpliceInstance();
			splice.attachCountsAsSplice = false;
			Assert.Equal(1, Game.Working.spliceCount);
			splice.detachCountsAsSplice = false;
			Assert.Equal(0, Game.Working.spliceCount);
			Attractor attractor = Splice.Slides.simulationSlide.attractor;
			// Both new objects sit at the origin with repel values of 1, and one attractor frame
			// must not give NaN positions.
			attractor.repelRadius = attractor.repelStrength = 1;
			GameObject first = new GameObject("A"), second = new GameObject("B");
			attractor.AddObject(first);
			attractor.AddObject(second);
			game.Run("frames 1");
			Assert.False(float.IsNaN(first.transform.position.x));
		}
	}

	[Fact]
	public void MutateSplitsKillsAndGrowsAtTheCurrentDepth() {
		using (Game game = new Game().Progress("Level0034Available=1", "Sequence0004Available=1", "LastSequenceLoaded=4")) {
			// Sequence 4 starts at level 28, so strand 6 is level 34.
			Open(game, 6);
			Assert.Equal("N(N(N(K),N(G)),N(S))", Working);
			// The split at depth 2 mutates first, and currentDepth moves to 3, where the second
			// mutate kills and grows together.
			Play(game, "m");
			Assert.Equal("N(N(N(K),N(G)),N(N,N))", Working);
			Assert.Equal(3, Game.Working.currentDepth);
			Play(game, "m");
			Assert.NotNull(GameObject.Find("DisposeEffect(Clone)"));
			string dump = game.Run("dump");
			Assert.Contains("working: N(N(N,N(N(N))),N(N,N))", dump);
			Assert.Contains("splices: 0 used, step 2", dump);
			// No unactivated node is left, so no MutateEffect is offered.
			Assert.DoesNotContain("MutateEffect", dump);
		}
	}

	[Fact]
	public void ScrubbingStepsTheWorkingTreeThroughTheRecordedSteps() {
		using (Game game = new Game().Progress("Level0016Available=1", "Sequence0002Available=1", "LastSequenceLoaded=2")) {
			Open(game, 2);
			// The mutate turns N(N(G),N(N)) into N(N(N(N)),N(N)), and the splice of 111 onto 2's
			// right side gives N(N(N),N(N,N)). StepBackward undoes only the splice.
			Play(game, "m s111>2R");
			game.Run("key StepBackward");
			Assert.Equal("N(N(N(N)),N(N))", Working);
			game.Run("key StepToStart");
			Assert.Equal("N(N(G),N(N))", Working);
			game.Run("key StepForward");
			Assert.Equal(1, Game.Working.currentStep);
			game.Run("key StepToStart", "key StepToEnd");
			Assert.Equal("N(N(N),N(N,N))", Working);
			// Clicking the mutate's scrubber frame jumps to its step, step 1.
			game.Run("click " + HUD + "Scrubber/MutateFrame(Clone)", "frames 5");
			Assert.Equal(1, Game.Working.currentStep);
			game.Run("click " + HUD + "Scrubber/NextArrow", "frames 5");
			Assert.Equal("N(N(N),N(N,N))", Working);
			game.Run("key StepToStart");
			// A new splice made at step 0 replaces the later steps, leaving two command sets and
			// no next arrow.
			Play(game, "s2>11L");
			Assert.Equal(2, Game.Working.commandSets.Count);
			Assert.DoesNotContain("NextArrow", game.Run("dump"));
			game.Run("click " + HUD + "Scrubber/PrevArrow", "frames 5");
			Assert.Equal(0, Game.Working.currentStep);
			Assert.True(Game.Working.HasActions());
			// StepToStep runs on a background thread and must return within 5 seconds. Asking for
			// step 5 when only step 1 exists ends at step 1.
			System.Threading.Thread step = new System.Threading.Thread(() => Game.Working.StepToStep(5)) { IsBackground = true };
			step.Start();
			Assert.True(step.Join(5000));
			Assert.Equal(1, Game.Working.currentStep);
		}
	}

	[Fact]
	public void WinningWithinParShowsTheWinSlideSavesAndGoesOn() {
		using (Game game = new Game().Progress("Level0011Available=1", "Sequence0001Available=1", "LastSequenceLoaded=1")) {
			// Sequence 1 strand 4 is level 11.
			Open(game, 4);
			// These four splices use up the allowance without matching the target, so the HUD
			// stays active.
			Play(game, "s2>1R s12>-R s112>111L s2>1111L");
			string dump = game.Run("frames 10", "dump");
			Assert.Contains("working: N(N(N(N(N(N)))))", dump);
			Assert.Contains("SplicesExhausted/Text = \"SPLICES EXHAUSTED\"", dump);
			Assert.True(Splice.Slides.simulationSlide.hud.hudActive);
			game.Run("key StepToStart");
			// From the start, two splices win, which is saved as BestSplices 2.
			Play(game, "s112>111L s2>1111L");
			Reach(game, "Win(Clone)/Buttons/Restart");
			Assert.Contains("Strand = \"sTR.205\"", game.Run("dump"));
			WinSlide win = Win.GetComponent<WinSlide>();
			// This two-splice win shows the angelic mark instead of the success one.
			Assert.True(win.angelic.renderer.enabled && !win.success.renderer.enabled);
			Assert.Equal(new[] { 1, 2, 1 }, new[] { "Level0011Complete", "Level0011BestSplices", "Level0012Available" }.Select(PlatformManager.Cloud.GetInt));
			game.Run("click Win(Clone)/Buttons/Restart");
			Assert.Equal("N(N(N(N,N)),N)", Working);
			Assert.Null(Win);
			Play(game, "s112>111L s2>1111L");
			// Next loads level 12, titled STRAND 206, which is won here with three splices and
			// shows the plain success mark.
			Click(game, "Win(Clone)/Buttons/Next");
			game.Run("frames 40");
			Assert.Contains("Title = \"STRAND 206\"", game.Run("dump"));
			Play(game, "s111>2L s112>2R s12>22L");
			Reach(game, "Win(Clone)/Buttons/Exit");
			Assert.True(Win.GetComponent<WinSlide>().success.renderer.enabled);
			game.Run("click Win(Clone)/Buttons/Exit");
			Assert.Equal(1, Assert.IsType<LevelSelectSlide>(Game.Current).sequence.id);
		}
	}

	[Fact]
	public void TheSeventhStrandCompletesItsSequenceAndTheLastEndsTheGame() {
		// Levels 0 to 5 complete and level 6 available put the player on the seventh strand of
		// sequence 0.
		using (Game game = new Game().Progress(Enumerable.Range(0, 6).Select(i => "Level000" + i + "Complete=1").Append("Level0006Available=1").ToArray())) {
			Open(game, 6);
			Play(game, "s12>111L s11111>-R");
			Click(game, "Win(Clone)/Buttons/Next");
			game.Run("frames 20");
			Assert.Contains(Splice.slidesList, s => s is SeqCompleteAniSlide);
			// After the sequence-complete animation, sequence 1 is open and saved as last loaded.
			game.Run("frames 130");
			Assert.Equal(1, Assert.IsType<LevelSelectSlide>(Game.Current).sequence.id);
			Assert.Equal(new[] { 1, 1, 1 }, new[] { "Sequence0000Complete", "Sequence0001Available", "LastSequenceLoaded" }.Select(PlatformManager.Cloud.GetInt));
			Click(game, "Selectors/SequenceSelector(Clone)#1");
			Assert.Contains("Title = \"STRAND 201\"", game.Run("dump"));
			// Progress restarts the host on the last sequence's seventh strand, level 48 (6 × 7 +
			// 6), and its Next ends the game.
			Open(game.Progress("Level0048Available=1", "Sequence0006Available=1", "LastSequenceLoaded=6"), 6);
			Play(game, "m m s2>122L s12>112L s11212>1R s1121>1211L a0>11L");
			Click(game, "Win(Clone)/Buttons/Next");
			Assert.IsType<GameOverSlide>(Game.Current);
			Assert.Equal(1, PlatformManager.Cloud.GetInt("GameFinished"));
		}
	}

	[Fact]
	public void TheHudRestartsPausesHelpsAndTheLogoQuits() {
		using (Game game = new Game().Progress("Level0001Available=1")) {
			Open(game, 1);
			Play(game, "s2>1R");
			// Both the HUD Reset and the Restart key return to the start tree, and the key also
			// empties the recorded steps.
			game.Run("click " + HUD + "Reset");
			Assert.Equal("N(N(N),N)", Working);
			Play(game, "s2>1R");
			game.Run("key Restart");
			Assert.Equal("N(N(N),N)", Working);
			Assert.Empty(Game.Working.commandSets);
			game.Run("click " + HUD + "Help");
			Assert.IsType<HelpSlide>(Game.Current);
			Assert.Contains("Header = \"SPLICE\"", game.Run("dump"));
			// The tips wrap around: SPLICE goes forward to MUTATE, and two steps back reach SCRUB.
			Click(game, "NextTip");
			Assert.Contains("Header = \"MUTATE\"", game.Run("dump"));
			Click(game, "PrevTip");
			Click(game, "PrevTip");
			Assert.Contains("Header = \"SCRUB\"", game.Run("dump"));
			HelpSlide help = (HelpSlide)Game.Current;
			help.StartCoroutine(help.Rotate(30));
			game.Run("frames 200");
			// After Rotate(30) and 200 frames the center reads 330 degrees, to three decimal
			// places.
			Assert.Equal(330, help.center.localEulerAngles.y, 3);
			Click(game, "Help");
			Assert.IsType<SimulationSlide>(Game.Current);
			Assert.Contains("hud click: Hud Camera/Hud Player/Reset", game.Run("dump"));
			game.Run("click " + HUD + "Pause");
			Assert.IsType<LevelSelectSlide>(Game.Current);
			Click(game, "Selectors/SequenceSelector(Clone)#2");
			Click(game, "Next");
			// Quit inside a strand goes back to the level select; only after Devolve does it ask
			// to quit.
			game.Run("key Quit");
			Assert.IsType<LevelSelectSlide>(Game.Current);
			Click(game, "Devolve");
			game.Run("key Quit");
			Assert.Contains("Question = \"QUIT SPLICE?\"", game.Run("dump"));
			Click(game, "Exit");
			Assert.IsType<LogoSlide>(Game.Current);
			// The save file is deleted, so its presence after quitting shows that quitting writes
			// it again.
			string save = Path.Combine(game.data, "steam-remote", "splice.sav");
			File.Delete(save);
			game.Run("key Quit");
			Click(game, "Quit");
			game.Run("frames 50");
			Assert.True(Engine.quit);
			Assert.True(File.Exists(save));
		}
	}

	[Fact]
	public void NextIntoATutorialStrandOpensItsTutorialFirst() {
		using (Game game = new Game()) {
			// With a fresh save, strand 0 wins with one splice, and Next leads into a strand with
			// a SCRUB tutorial.
			Open(game, 0);
			Play(game, "s11>-R");
			Click(game, "Win(Clone)/Buttons/Next");
			Assert.IsType<TutorialSlide>(Game.Current);
			Assert.Contains("Header = \"SCRUB\"", game.Run("dump"));
			Click(game, "Next");
			Assert.IsType<SimulationSlide>(Game.Current);
			Assert.Contains("Title = \"STRAND 102\"", game.Run("frames 40", "dump"));
		}
	}

	// Rules: a detach that Splice does not count leaves a floater behind; the strand is won with it only when Splice
	// allows victory with floaters.
	[Fact]
	public void AFloaterLeftOverWinsOnlyWhenSpliceAllowsIt() {
		using (Game game = new Game().Progress("Level0039Available=1", "Sequence0005Available=1", "LastSequenceLoaded=5")) {
			// Sequence 5 strand 4 is level 39.
			Open(game, 4);
			Splice splice = Splice.GetSpliceInstance();
			splice.detachCountsAsSplice = splice.allowVictoryWithFloaters = false;
			Drop(game, "M12");
			// With the detach uncounted, three splices match the target while a floater remains,
			// so the HUD stays active.
			Play(game, "s111>1R s2>12L m s12112>12R");
			Assert.Equal(Host.Tree(Game.Target.mainNode), Working);
			Assert.True(Game.Working.hasFloaters);
			Assert.Equal(3, Game.Working.spliceCount);
			Assert.True(Splice.Slides.simulationSlide.hud.hudActive);
			// Once floaters may win, the win is detected within 5 frames and the HUD closes.
			splice.allowVictoryWithFloaters = true;
			game.Run("frames 5");
			Assert.False(Splice.Slides.simulationSlide.hud.hudActive);
		}
	}
}
