/*
 * Runs the game host through both level editors and the platform services, reading results from
 * node trees, saved files, cloud values, PlayerPrefs and console output. Captured swaps
 * Console.Out for a StringWriter while one action runs and restores the old writer in a finally
 * block, so output after the action still reaches the console even when the action throws.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The level editors, progress, achievements, tracking, URLs and the preview expiry.
public class EditorTests {

	static string Captured(Action action) {
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		try { action(); } finally { Console.SetOut(console); }
		return output.ToString();
	}

	[Fact]
	public void TheEditorBuildsAStrandAndSavesItToTheCloudToPlay() {
		using (Game game = new Game("--editor")) {
			game.OpenSequences();
			game.OpenStrand(0);
			game.Run("key F1", "frames 30", "click Hud Camera/Hud Editor/NewLevel", "frames 10");
			// The first save, made on a fresh level with no name typed, must print Didn't Save;
			// the later save types mine before pressing Save.
			Assert.Contains("Didn't Save", Captured(() => game.Run("click Hud Camera/Hud Editor/SaveLevel", "frames 5", "gui Save", "frames 30")));
			game.Run("key F1", "frames 30", "click Hud Camera/Hud Editor/NewLevel", "frames 10");
			Assert.Equal(GameMode.EDITOR, Splice.Mode.GetMode());
			// MakeNormal dropped on the root, coordinate "", gives N(N); MakeGrow dropped on
			// coordinate 1 then puts G under that child, giving N(N(G)).
			game.Drag("Hud Camera/Hud Editor/Buttons/MakeNormal", "", NodeOrientation.LEFT);
			game.Drag("Hud Camera/Hud Editor/Buttons/MakeGrow", "1", NodeOrientation.LEFT);
			Assert.Equal("N(N(G))", Host.Tree(Game.Working.mainNode));
			// Clicking the mutate effect runs one mutation of the working strand, and the grow
			// node turns N(N(G)) into N(N(N(N))).
			game.Run("click Working Simulation(Clone)/Nodes/MutateEffect(Clone)", "frames 10");
			Assert.Equal("N(N(N(N)))", Host.Tree(Game.Working.mainNode));
			string output = Captured(() => game.Run("click Hud Camera/Hud Editor/SaveLevel", "frames 5", "type mine", "gui Save", "frames 30"));
			Assert.Contains("Steam share: published/mine", output);
			Level saved = new Level();
			saved.fileData = PlatformManager.Cloud.LoadFileForEditor("published/mine");
			saved.LoadFromData();
			Assert.Equal(0, saved.par);
			Assert.Equal(GameMode.PLAYER, Splice.Mode.GetMode());
			Assert.Equal("N(N(G))", Host.Tree(Game.Working.mainNode));
			Assert.Equal("N(N(N(N)))", Host.Tree(Game.Target.mainNode));
			// SaveLevelCopy writes a second file without replacing the first, so both
			// published/copy and published/mine load afterwards.
			game.Run("key F1", "frames 30", "click Hud Camera/Hud Editor/SaveLevelCopy", "frames 5", "type copy", "gui Save", "frames 30");
			Assert.NotNull(PlatformManager.Cloud.LoadFileForEditor("published/copy"));
			Assert.NotNull(PlatformManager.Cloud.LoadFileForEditor("published/mine"));
			game.Run("key F1", "frames 30");
			// After one activate and deactivate of the editor mode, ten frames of output must not
			// contain super.UpdateHud().
			Splice.Mode.editor.Activate();
			Splice.Mode.editor.Deactivate();
			Assert.DoesNotContain("super.UpdateHud()", Captured(() => game.Run("frames 10")));
		}
	}

	[Fact]
	public void TheFileBrowserListsPublishedStrandsAndLoadsOneToEdit() {
		using (Game game = new Game()) {
			string strand = "<simulation id=\"0\" splices=\"1\" allow_floaters=\"False\"><start><node type=\"NORMAL\"><node type=\"NORMAL\"><node type=\"NORMAL\"/></node></node></start>"
				+ "<solution><node type=\"NORMAL\"><node type=\"NORMAL\"/><node type=\"NORMAL\"/></node></solution></simulation>";
			PlatformManager.Cloud.SaveFile("published/pair", strand);
			// Strands pair to pair5 get the start N(N(N)) and the solution N(N,N); for pair6 the
			// Replace drops the innermost start node, which leaves the start N(N).
			for (int i = 2; i <= 6; i++) PlatformManager.Cloud.SaveFile("published/pair" + i, i < 6 ? strand : strand.Replace("<node type=\"NORMAL\"/></node></node></start>", "</node></node></start>"));
			game.Progress("GameFinished=1", "Level0048Complete=1");
			game.Run("click Buttons/Editor", "frames 150");
			Assert.IsType<FileBrowserSlide>(Game.Current);
			string dump = game.Run("dump");
			Assert.Contains("= \"pair\"", dump);
			Assert.DoesNotContain("splice.sav", dump);
			Assert.DoesNotContain("pair6", dump);
			game.Run("press FileList/Scrollbar", "move FileList/Scrollbar/Bottom", "release");
			// After the scrollbar is dragged to the bottom, item #5 previews N(N), the start that
			// only pair6 has, while the first item previews the N(N(N)) of pair.
			game.Run("click FileList/Items/FileListItem(Clone)#5", "frames 10");
			Assert.Equal("N(N)", Host.Tree(((FileBrowserSlide)Game.Current).preview.simulation.mainNode));
			game.Run("click FileList/Items/FileListItem(Clone)", "frames 10");
			Assert.Equal("N(N(N))", Host.Tree(((FileBrowserSlide)Game.Current).preview.simulation.mainNode));
			game.Run("click Load", "frames 150");
			Assert.Equal(GameMode.EDITOR, Splice.Mode.GetMode());
			Assert.Equal("N(N,N)", Host.Tree(Game.Target.mainNode));
			game.Run("click Hud Camera/Hud Editor/LoadLevel", "frames 150", "click Cancel", "frames 150");
			Assert.IsType<LogoSlide>(Game.Current);
		}
	}

	[Fact]
	public void TheOldEditorSpawnsSavesAndLoadsSequenceFiles() {
		using (Game game = new Game("--editor")) {
			HudOldEditor editor = (HudOldEditor)UnityEngine.Object.FindObjectOfType(typeof(HudOldEditor));
			game.Run("gui Load Sequence", "gui Splice_sequence_03");
			Assert.Equal("N(N(N),N(N))", Host.Tree(editor.simulation.mainNode));
			Assert.Equal(1, editor.currentPar);
			const string NODES = "Old Editor Slide/Working Simulation(Clone)/Nodes/";
			game.Run("key G");
			// With G pressed, dropping a node on coordinate 11 adds a grow node under it, giving
			// N(N(N(G)),N(N)); dropping M2 on coordinate 1 then moves the N(N) branch under that
			// node and counts as one splice.
			game.Drag(NODES + "Node(Clone)", "11", NodeOrientation.LEFT, 30, editor.simulation);
			Assert.Equal("N(N(N(G)),N(N))", Host.Tree(editor.simulation.mainNode));
			game.Drag(NODES + "M2", "1", NodeOrientation.RIGHT, 30, editor.simulation);
			Assert.Equal("N(N(N(G),N(N)))", Host.Tree(editor.simulation.mainNode));
			Assert.Equal(1, editor.simulation.spliceCount);
			// The prefix missing/Test is tried first, then Test; the cloud value read afterwards
			// is Test, and the sequence is read back from Test_sequence_03.xml.
			game.Run("type missing/Test", "gui Set File Prefix", "gui Save Sequence", "frames 90");
			game.Run("type Test", "gui Set File Prefix", "gui Save Sequence", "frames 90");
			Assert.Equal("Test", PlatformManager.Cloud.GetString("LevelFilePrefix"));
			Level saved = new Level();
			saved.fileData = File.ReadAllText(Path.Combine(Application.dataPath, "Resources/Sequences/Test_sequence_03.xml"));
			saved.LoadFromData();
			Assert.Equal(1, saved.par);
			Assert.NotEqual(saved.start.OuterXml, saved.solution.OuterXml);
			game.Run("key C", "gui New Sequence");
			Assert.Equal("N", Host.Tree(editor.simulation.mainNode));
			// The file is deleted right after LoadSequence reads it, so the tree check uses the
			// loaded copy and no file stays under Resources.
			editor.LoadSequence("Test_sequence_03.xml");
			File.Delete(Path.Combine(Application.dataPath, "Resources/Sequences/Test_sequence_03.xml"));
			Assert.Equal("N(N(N(G)),N(N))", Host.Tree(editor.simulation.mainNode));
		}
	}

	[Fact]
	public void ProgressLivesInTheSteamCloudOrElseInPlayerPrefs() {
		using (Game game = new Game()) {
			game.OpenSequences();
			game.OpenStrand(0);
			game.SpliceOnto("M11", "", NodeOrientation.RIGHT);
			game.Run("frames 200");
			game.Restart();
			Assert.True(Splice.Levels.GetLevel(0).GetComplete());
			// Completion survives a restart, but no Level0000Complete key is written to
			// PlayerPrefs.
			Assert.False(PlayerPrefs.HasKey("Level0000Complete"));
			game.Run("key LeftControl+LeftShift+Backspace");
			Assert.False(Splice.Levels.GetLevel(0).GetComplete());
		}
		using (Game game = new Game("--distribution", "OSX", "--editor")) {
			// In this OSX editor run, Ctrl+1 makes level 48 available and writes that flag to
			// PlayerPrefs.
			game.Run("key LeftControl+Alpha1");
			Assert.True(Splice.Levels.GetLevel(48).GetAvailable());
			Assert.Equal(1, PlayerPrefs.GetInt("Level0048Available"));
		}
		using (Game game = new Game("--build", "Release").Progress("Level0000Complete=1")) {
			Assert.True(Splice.Levels.GetLevel(0).GetComplete());
		}
	}

	[Fact]
	public void WinningUnlocksAchievementsAndIsTracked() {
		using (Game game = new Game()) {
			Assert.NotNull(GameObject.Find("PlatformManager").GetComponent<StatHooks>());
			Assert.Contains("Steam overlay: http://game.example", Captured(() => game.Run("click Hud Camera/Hud Player/Copyright/Button")));
			game.OpenSequences();
			game.OpenStrand(0);
			string output = Captured(() => { game.SpliceOnto("M11", "", NodeOrientation.RIGHT); game.Run("frames 100"); });
			Assert.Contains("Analytics event: Splice, Levels, Level 001, Complete", output);
			Assert.Contains("ACH_FIRST_SPLICE", File.ReadAllText(Path.Combine(game.data, "steam-stats.txt")));
		}
		// Range(1, 6) seeds Level0001Complete through Level0006Complete and leaves
		// Level0000Complete unset, and ACH_SEQ1_COMPLETE must then be absent from the stats file.
		using (Game game = new Game().Progress(Enumerable.Range(1, 6).Select(i => "Level000" + i + "Complete=1").ToArray())) {
			Assert.DoesNotContain("ACH_SEQ1_COMPLETE", File.ReadAllText(Path.Combine(game.data, "steam-stats.txt")));
		}
		using (Game game = new Game("--build", "Debug")) {
			Assert.False(PlatformManager.Stats.isInitialized);
		}
		// On MobileAppStore an achievement still reads as unlocked in the same run, while the
		// cloud service is not initialized.
		using (Game game = new Game("--distribution", "MobileAppStore")) {
			PlatformManager.Stats.UnlockAchievement("ACH_FIRST_SPLICE");
			Assert.True(PlatformManager.Stats.AchievementUnlocked("ACH_FIRST_SPLICE"));
			Assert.False(PlatformManager.Cloud.isInitialized);
		}
	}

	[Fact]
	public void APreviewBuildQuitsOutsideItsWindow() {
		// The PREVIEW build sets host.quit at start, while a Full build keeps running.
		using (Game game = new Game("--build", "PREVIEW")) Assert.True(game.host.quit);
		using (Game game = new Game("--build", "Full")) Assert.False(game.host.quit);
	}
}
