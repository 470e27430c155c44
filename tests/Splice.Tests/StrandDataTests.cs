/*
 * Feeds XML straight to Level.LoadFromData and to CommandSet's XML constructor and checks the
 * fields they fill. It then drives LevelManager.CompleteLevel on a started Game and reads the
 * results back from PlatformManager.Cloud.
 */
using System.Linq;
using System.Xml;
using UnityEngine;
using Xunit;

// Strand files as Level and CommandSet read them, and progress kept when a strand is completed.
public class StrandDataTests {

	[Fact]
	public void LevelReadsParOverrideFloatersAndNotes() {
		Level level = new Level();
		// Here splices sets par to 2, perfect_override 1 makes the level angelic, and a non-empty
		// floaters element sets hasFloaters.
		level.fileData = "<simulation id=\"3\" splices=\"2\" perfect_override=\"1\" allow_floaters=\"True\"><start><node type=\"NORMAL\"/></start>"
			+ "<solution><node type=\"NORMAL\"><node type=\"GROW\"/></node></solution><floaters><node type=\"KILL\"/></floaters><notes>swap</notes></simulation>";
		level.LoadFromData();
		Assert.Equal(2, level.par);
		Assert.Equal(1, level.perfectOverride);
		Assert.True(level.isAngelic);
		Assert.True(level.allowFloaters);
		Assert.True(level.hasFloaters);
		Assert.Equal("swap", level.notes);
		Assert.Equal("GROW", ((XmlElement)level.solution.FirstChild.FirstChild).GetAttribute("type"));

		// Loading again into the same Level checks that perfectOverride falls back to 0 when the
		// attribute is absent.
		level.fileData = "<simulation id=\"4\" splices=\"1\" allow_floaters=\"False\"><start><node type=\"NORMAL\"/></start><solution/><floaters/></simulation>";
		level.LoadFromData();
		Assert.Equal(0, level.perfectOverride);
		Assert.False(level.isAngelic);
		Assert.False(level.allowFloaters);
		Assert.False(level.hasFloaters);
	}

	[Fact]
	public void CommandSetsReadTheirCommandsByType() {
		XmlDocument document = new XmlDocument();
		document.LoadXml("<commandSet><command type=\"Splice\" targetNodeCoordinate=\"11\" newParentNodeCoordinate=\"\" newOrientation=\"RIGHT\"/>"
			+ "<command type=\"Grow\" targetNodeCoordinate=\"1\" resultNodeCoordinate=\"11\"/><command type=\"Split\" targetNodeCoordinate=\"1\" resultNodeCoordinate=\"2\"/>"
			+ "<command type=\"Kill\" targetNodeCoordinate=\"2\" resultNodeCoordinate=\"\"/><command type=\"Detach\" targetNodeCoordinate=\"2\" oldOrientation=\"RIGHT\" floaterHash=\"N\"/>"
			+ "<command type=\"Attach\" floaterHash=\"N\" newParentNodeCoordinate=\"1\" newOrientation=\"LEFT\" resultNodeCoordinate=\"11\"/></commandSet>");
		// The simulation is passed as null, so each command is built from its XML alone.
		CommandSet set = new CommandSet(null, document.DocumentElement);
		Assert.Equal(new[] { typeof(SpliceCommand), typeof(GrowCommand), typeof(SplitCommand), typeof(KillCommand), typeof(DetachCommand), typeof(AttachCommand) },
			set.commands.Select(c => c.GetType()).ToArray());
		Assert.True(set.hasSplices && set.hasDetach && set.hasAttach);
		// Each command's name matches its type attribute.
		Assert.Equal("Splice,Grow,Split,Kill,Detach,Attach", string.Join(",", set.commands.Select(c => c.name)));
	}

	[Fact]
	public void CompletingAStrandOpensTheNextAndKeepsTheBestSplices() {
		using (Game game = new Game()) {
			LevelManager levels = Splice.Levels;
			// Levels 5 and 6 are the last two strands of sequence 0.
			Level sixth = levels.GetLevel(5), last = levels.GetLevel(6);
			Assert.False(last.GetAvailable());
			levels.CompleteLevel(sixth, 3);
			// A worse second result of 4 does not replace the best of 3.
			levels.CompleteLevel(sixth, 4);
			Assert.True(last.GetAvailable());
			Assert.Equal(3, PlatformManager.Cloud.GetInt("Level0005BestSplices"));
			Assert.False(levels.GetSequence(1).GetAvailable());
			// The seventh strand opens sequence 1 and saves it as last loaded. Sequence 0 counts
			// as complete only once strands 0 to 5 are complete too.
			levels.CompleteLevel(last, 2);
			Assert.True(levels.GetSequence(1).GetAvailable());
			Assert.Equal(1, PlatformManager.Cloud.GetInt("LastSequenceLoaded"));
			Assert.False(levels.GetSequence(0).GetComplete());
			for (int i = 0; i < 6; i++) levels.CompleteLevel(levels.GetLevel(i), 1);
			Assert.True(levels.GetSequence(0).GetComplete());
		}
	}
}
