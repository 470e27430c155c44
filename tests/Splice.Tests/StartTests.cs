/*
 * Checks what a fresh start loads, then how the logo, the sequence and title slides, the selectors
 * and a first drag behave. Tests send host commands through Game and read back slides, Splice
 * singletons and the dump text. Each test disposes its Game, which resets the engine and deletes
 * its data folder.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Start, sequences, playing a strand, splicing; driven as the example host drives them.
public class StartTests {

	[Fact]
	public void StartsOnTheLogoWithStrandsLoadedAndThePlatformSetUp() {
		using (Game game = new Game()) {
			Assert.Equal(Distribution.SteamDesktop, Splice.Platform.distribution);
			Assert.Equal(BuildType.Full, Splice.Platform.buildType);
			Assert.Equal(7, Splice.Levels.sequences.Count);
			// Each of the 7 sequences has exactly 7 non-empty strands with a positive par.
			Assert.All(Splice.Levels.sequences, s => Assert.Equal(7, s.levels.Count(l => !l.empty && l.par > 0)));
			Assert.True(Splice.Levels.epilogueSequences[0].levels.All(l => !l.empty));
			Assert.IsType<LogoSlide>(Game.Current);
			Assert.Equal(0, Splice.Colors.GetPaletteId());
			Assert.Equal("Track0", Splice.Music.currentTrack.track);
			Assert.Contains("click: Logo", game.Run("dump"));
			// A malformed frame count or object index throws ArgumentException instead of being
			// ignored.
			Assert.Throws<System.ArgumentException>(() => game.Run("frames x"));
			Assert.Throws<System.ArgumentException>(() => game.Run("click Logo#x"));
		}
	}

	[Fact]
	public void TheLogoOpensTheLastSequencePlayedAndMutateDevolveMove() {
		using (Game game = new Game().Progress("Sequence0001Available=1", "LastSequenceLoaded=1")) {
			// The saved LastSequenceLoaded of 1 picks Track1 before anything is clicked.
			Assert.Equal("Track1", Splice.Music.currentTrack.track);
			game.OpenSequences();
			LevelSelectSlide slide = Assert.IsType<LevelSelectSlide>(Game.Current);
			Assert.Equal(1, slide.sequence.id);
			string dump = game.Run("dump");
			Assert.Contains("Title = \"SEQUENCE 02\"", dump);
			Assert.Contains("Display = \"STR.201\"", dump);
			Assert.Contains("click: Selectors/SequenceSelector(Clone)#1 [Available, Incomplete]", dump);
			Assert.Contains("click: Selectors/SequenceSelector(Clone)#2 (off) [Unavailable, Incomplete]", dump);
			// Devolve steps back to sequence 0, and the Mutate button steps forward to sequence 1
			// again.
			game.Run("click Devolve", "frames 100");
			Assert.Equal(0, ((LevelSelectSlide)Game.Current).sequence.id);
			game.Run("click Mutate/MutateButton", "frames 100");
			Assert.Equal(1, ((LevelSelectSlide)Game.Current).sequence.id);
			Splice.Slides.NewSlide("LevelSelect").SetActive(true);
		}
	}

	[Fact]
	public void TheFirstSequenceOpensThroughItsTitle() {
		using (Game game = new Game()) {
			// The title slide reads GENESIS at 30 frames and is gone 130 frames later, leaving
			// sequence 0's level select.
			game.Run("click Logo", "frames 30");
			Assert.Equal("GENESIS", Splice.slidesList.OfType<TitleSlide>().Single().title.text);
			game.Run("frames 130");
			Assert.Equal(0, Assert.IsType<LevelSelectSlide>(Game.Current).sequence.id);
			Assert.DoesNotContain(Splice.slidesList, s => s is TitleSlide);
		}
	}

	[Fact]
	public void ASelectorLoadsItsStrand() {
		using (Game game = new Game()) {
			game.OpenSequences();
			game.OpenStrand(0);
			Assert.IsType<SimulationSlide>(Game.Current);
			string dump = game.Run("dump");
			Assert.Contains("Title = \"STRAND 101\"", dump);
			Assert.Contains("Splices = \"1 of 1 splice\"", dump);
			Assert.Contains("working: N(N(N))", dump);
			Assert.Contains("target: N(N,N)", dump);
			Assert.Contains("hud click: Hud Camera/Hud Player/Reset", dump);
			Assert.True(Splice.Slides.simulationSlide.hud.hudActive);
		}
	}

	[Fact]
	public void DraggingASegmentOntoASplicePointSplicesIt() {
		using (Game game = new Game()) {
			game.OpenSequences();
			game.OpenStrand(0);
			// Pressing and releasing the root without moving leaves no cursor node.
			game.Run("press Working Simulation(Clone)/Nodes/M", "release", "frames 10");
			Assert.Null(Game.Working.cursorNode);
			game.Run("press Working Simulation(Clone)/Nodes/M11", "frames 10");
			Assert.Contains("working: N(N(+),+)", game.Run("dump"));
			// Dropping M11 on the root itself changes nothing and counts no splice.
			game.Run("move Working Simulation(Clone)/Nodes/M", "release", "frames 30");
			Assert.Equal("N(N(N))", Host.Tree(Game.Working.mainNode));
			Assert.Equal(0, Game.Working.spliceCount);
			game.SpliceOnto("M11", "", NodeOrientation.RIGHT);
			Assert.Equal(1, Game.Working.spliceCount);
			Assert.IsType<SpliceCommand>(Game.Working.commandSets[1].commands.Single());
			// The scrubber shows one frame per command set, two after one splice.
			Assert.Equal(2, Splice.Slides.simulationSlide.hud.scrubber.GetComponentsInChildren<ScrubberFrame>().Length);
		}
	}
}
