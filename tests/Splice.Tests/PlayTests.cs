using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Jobs 5 to 11: floaters, mutations, scrubbing, winning, sequences, the HUD's buttons and tutorials, played as the
// example host plays them; then the rules under them.
public class PlayTests {

	const string HUD = "Hud Camera/Hud Player/";

	// Steps as Solutions.txt writes them: "s<node>><parent><L|R>" splice, "a0>..." the start floater, "m" mutate.
	static void Play(Game game, string steps) {
		foreach (string step in steps.Split(' ')) {
			if (step == "m") { game.Run("click Working Simulation(Clone)/Nodes/MutateEffect(Clone)"); continue; }
			string[] fromTo = step.Substring(1).Split('>');
			string parent = fromTo[1].Substring(0, fromTo[1].Length - 1);
			game.SpliceOnto(step[0] == 'a' ? "Node(Clone)" : "M" + fromTo[0], parent == "-" ? "M" : "M" + parent,
				fromTo[1].EndsWith("L") ? NodeOrientation.LEFT : NodeOrientation.RIGHT);
		}
	}

	// Picks a segment and lets it go over the target tree, where there is no splice point.
	static void Drop(Game game, string node) {
		game.Run("press Working Simulation(Clone)/Nodes/" + node, "frames 10", "move Target Simulation(Clone)/Nodes/M", "release", "frames 30");
	}

	static string Working { get { return Host.Tree(Game.Working.mainNode); } }
	static GameObject WinSlide { get { return Splice.Slides.simulationSlide.winSlide; } }

	[Fact]
	public void FloatersDetachIntoSpaceAndAttachOntoSplicePoints() {
		using (Game game = new Game().Progress("Level0009Available=1", "Sequence0001Available=1", "LastSequenceLoaded=1")) {
			game.OpenSequences();
			game.OpenStrand(2);
			Assert.Contains("Nodes/Node(Clone)/Tooltip/Left/Title = \"SEGMENT B\"", game.Run("dump"));
			Drop(game, "M2");
			Assert.IsType<DetachCommand>(Game.Working.commandSets[1].commands.Single());
			string dump = game.Run("dump");
			Assert.Contains("working: N(N(N))", dump);
			Assert.Contains("SEGMENT E", dump);
			Assert.Contains("Splices = \"1 of 2 splices\"", dump);
			game.SpliceOnto("Node(Clone)", "M11", NodeOrientation.LEFT);
			Assert.IsType<AttachCommand>(Game.Working.commandSets[2].commands.Single());
			Assert.Equal("N(N(N(N)))", Working);
			Assert.Equal(2, Game.Working.spliceCount);
			Splice splice = Splice.GetSpliceInstance();
			splice.attachCountsAsSplice = false;
			Assert.Equal(1, Game.Working.spliceCount);
			splice.detachCountsAsSplice = false;
			Assert.Equal(0, Game.Working.spliceCount);
		}
	}

	[Fact]
	public void MutateGrowsSplitsAndKillsAtTheCurrentDepth() {
		using (Game game = new Game().Progress("Level0047Available=1", "Sequence0006Available=1", "LastSequenceLoaded=6")) {
			game.OpenSequences();
			game.OpenStrand(5);
			Assert.Equal("N(G(N(N,N),K(K)),N(S(N)))", Working);
			Play(game, "m");
			Assert.Equal("N(N(N(N(N,N),K(K))),N(S(N)))", Working);
			Assert.Equal(2, Game.Working.currentDepth);
			Play(game, "m");
			Assert.Equal("N(N(N(N(N,N),K(K))),N(N(N),N(N)))", Working);
			Play(game, "m");
			string dump = game.Run("dump");
			Assert.Contains("working: N(N(N(N(N,N))),N(N(N),N(N)))", dump);
			Assert.Contains("splices: 0 used, step 3", dump);
			Assert.DoesNotContain("MutateEffect", dump);
			Assert.IsType<KillCommand>(Game.Working.commandSets[3].commands.Single());
		}
	}

	[Fact]
	public void ScrubbingStepsTheWorkingTreeThroughTheRecordedSteps() {
		using (Game game = new Game().Progress("Level0047Available=1", "Sequence0006Available=1", "LastSequenceLoaded=6")) {
			game.OpenSequences();
			game.OpenStrand(5);
			string start = Working;
			Play(game, "m m m");
			string end = Working;
			game.Run("key StepBackward");
			Assert.Equal("N(N(N(N(N,N),K(K))),N(N(N),N(N)))", Working);
			game.Run("key StepToStart");
			Assert.Equal(start, Working);
			game.Run("key StepForward");
			Assert.Equal(1, Game.Working.currentStep);
			game.Run("key StepToEnd");
			Assert.Equal(end, Working);
			game.Run("frames 30", "click " + HUD + "Scrubber/MutateFrame(Clone)#1", "frames 10");
			Assert.Equal("N(N(N(N(N,N),K(K))),N(S(N)))", Working);
			game.Run("click " + HUD + "Scrubber/NextArrow", "frames 10");
			Assert.Equal(2, Game.Working.currentStep);
			game.Run("key StepBackward");
			Play(game, "m");
			Assert.Equal(3, Game.Working.commandSets.Count);
			Assert.DoesNotContain("NextArrow", game.Run("dump"));
			// fails: the Pause button's collider (Bootstrap.cs) covers the PrevArrow, so this click pauses the strand
			game.Run("click " + HUD + "Scrubber/PrevArrow", "frames 10");
			Assert.Equal(1, Game.Working.currentStep);
		}
	}

	[Fact]
	public void WinningWithinParShowsTheWinSlideSavesAndGoesOn() {
		using (Game game = new Game().Progress("Level0011Available=1", "Sequence0001Available=1", "LastSequenceLoaded=1")) {
			game.OpenSequences();
			game.OpenStrand(4);
			Play(game, "s2>1R s12>-R s112>111L s2>1111L");
			string dump = game.Run("frames 150", "dump");
			Assert.Contains("working: N(N(N(N(N(N)))))", dump);
			Assert.Contains("SplicesExhausted/Text = \"SPLICES EXHAUSTED\"", dump);
			Assert.Null(WinSlide);
			game.Run("key StepToStart");
			Play(game, "s112>111L s2>1111L");
			Assert.Contains("Strand = \"sTR.205\"", game.Run("frames 150", "dump"));
			WinSlide win = WinSlide.GetComponent<WinSlide>();
			Assert.True(win.angelic.renderer.enabled && !win.success.renderer.enabled);
			Assert.Equal(new[] { 1, 2, 1 }, new[] { "Level0011Complete", "Level0011BestSplices", "Level0012Available" }.Select(PlatformManager.Cloud.GetInt));
			game.Run("click Win(Clone)/Buttons/Restart", "frames 10");
			Assert.Equal("N(N(N(N,N)),N)", Working);
			Assert.Null(WinSlide);
			Play(game, "s112>111L s2>1111L");
			game.Run("frames 150", "click Win(Clone)/Buttons/Next", "frames 150");
			Assert.Contains("Title = \"STRAND 206\"", game.Run("dump"));
			Play(game, "s111>2L s112>2R s12>22L");
			game.Run("frames 150");
			Assert.True(WinSlide.GetComponent<WinSlide>().success.renderer.enabled);
			game.Run("click Win(Clone)/Buttons/Exit", "frames 10");
			Assert.Equal(1, Assert.IsType<LevelSelectSlide>(Game.Current).sequence.id);
		}
	}

	[Fact]
	public void TheSeventhStrandCompletesItsSequenceAndTheLastEndsTheGame() {
		using (Game game = new Game().Progress(Enumerable.Range(0, 6).Select(i => "Level000" + i + "Complete=1").Append("Level0006Available=1").ToArray())) {
			game.OpenSequences();
			game.OpenStrand(6);
			Play(game, "s12>111L s11111>-R");
			game.Run("frames 150", "click Win(Clone)/Buttons/Next", "frames 20");
			Assert.Contains(Splice.slidesList, s => s is SeqCompleteAniSlide);
			game.Run("frames 150");
			Assert.Equal(1, Assert.IsType<LevelSelectSlide>(Game.Current).sequence.id);
			Assert.Equal(new[] { 1, 1, 1 }, new[] { "Sequence0000Complete", "Sequence0001Available", "LastSequenceLoaded" }.Select(PlatformManager.Cloud.GetInt));
			game.Progress("Level0048Available=1", "Sequence0006Available=1", "LastSequenceLoaded=6").OpenSequences();
			game.OpenStrand(6);
			Play(game, "m m s2>122L s12>112L s11212>1R s1121>1211L a0>11L");
			game.Run("frames 150", "click Win(Clone)/Buttons/Next", "frames 30");
			Assert.IsType<GameOverSlide>(Game.Current);
			Assert.Equal(1, PlatformManager.Cloud.GetInt("GameFinished"));
		}
	}

	[Fact]
	public void TheHudRestartsPausesHelpsAndTheLogoQuits() {
		using (Game game = new Game().Progress("Level0001Available=1")) {
			game.OpenSequences();
			game.OpenStrand(1);
			Play(game, "s2>1R");
			game.Run("click " + HUD + "Reset", "frames 10");
			Assert.Equal("N(N(N),N)", Working);
			Play(game, "s2>1R");
			game.Run("key Restart");
			Assert.Equal("N(N(N),N)", Working);
			Assert.Empty(Game.Working.commandSets);
			game.Run("click " + HUD + "Help", "frames 150");
			Assert.IsType<HelpSlide>(Game.Current);
			Assert.Contains("Header = \"SPLICE\"", game.Run("dump"));
			Assert.Contains("Header = \"MUTATE\"", game.Run("click NextTip", "dump"));
			Assert.Contains("Header = \"SCRUB\"", game.Run("click PrevTip", "click PrevTip", "dump"));
			Assert.Contains("hud click: Hud Player/Reset", game.Run("click Help", "frames 150", "dump"));
			Assert.IsType<SimulationSlide>(Game.Current);
			game.Run("click " + HUD + "Pause", "frames 150");
			Assert.IsType<LevelSelectSlide>(Game.Current);
			game.OpenStrand(1);
			game.Run("key Quit", "frames 150");
			Assert.IsType<LevelSelectSlide>(Game.Current);
			game.Run("click Devolve", "frames 150", "key Quit", "frames 150");
			Assert.Contains("Question = \"QUIT SPLICE?\"", game.Run("dump"));
			game.Run("click Exit", "frames 150");
			Assert.IsType<LogoSlide>(Game.Current);
			string save = Path.Combine(game.data, "steam-remote", "splice.sav");
			File.Delete(save);
			game.Run("key Quit", "frames 150", "click Quit", "frames 60");
			Assert.True(Engine.quit);
			Assert.True(File.Exists(save));
		}
	}

	[Fact]
	public void ATutorialStrandOpensThroughItsTutorial() {
		using (Game game = new Game()) {
			game.OpenSequences();
			game.Run("click Selectors/SequenceSelector(Clone)#1", "frames 150");
			Assert.IsType<TutorialSlide>(Game.Current);
			Assert.Contains("Text = \"Drag a segment onto a splice point to match the target strand.\"", game.Run("dump"));
			game.Run("click Next", "frames 10");
			Assert.IsType<SimulationSlide>(Game.Current);
			Assert.Equal("N(N(N))", Working);
		}
	}

	// Rules: a detach that does not count, replayed from the start through a mutation, leaves a floater that wins
	// the strand only when Splice allows victory with floaters.
	[Fact]
	public void AFloaterLeftOverWinsOnlyWhenSpliceAllowsIt() {
		using (Game game = new Game().Progress("Level0039Available=1", "Sequence0005Available=1", "LastSequenceLoaded=5")) {
			game.OpenSequences();
			game.OpenStrand(4);
			Splice splice = Splice.GetSpliceInstance();
			splice.detachCountsAsSplice = splice.allowVictoryWithFloaters = false;
			Drop(game, "M12");
			Play(game, "s111>1R s2>12L m s12112>12R");
			game.Run("key StepToStart");
			Assert.False(Game.Working.hasFloaters);
			game.Run("key StepToEnd");
			Assert.Equal(Host.Tree(Game.Target.mainNode), Working);
			Assert.True(Game.Working.hasFloaters);
			Assert.Equal(3, Game.Working.spliceCount);
			game.Run("frames 150");
			Assert.Null(WinSlide);
			splice.allowVictoryWithFloaters = true;
			game.Run("frames 150");
			Assert.NotNull(WinSlide);
		}
	}
}
