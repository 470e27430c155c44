/*
 * Drives undo through the simulation on levels loaded via the simulation slide, comparing the root
 * node's hash or Host.Tree string before a change, after it and after StepBackward. Mutations on
 * levels 14, 21 and 28 must each record one command of the listed type, a splice on level 0 turns
 * N(N(N)) into N(N,N), and on level 9 a segment is detached and attached, with one undo run
 * through an AttachCommand rebuilt from its XML.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Each command done on a strand the game loaded, then undone by stepping back, gives back the same tree.
public class CommandTests {

	[Fact]
	public void EveryCommandUndoesToTheSameTree() {
		using (Game game = new Game()) {
			SimulationSlide slide = Splice.Slides.simulationSlide;
			foreach (var mutation in new[] { new { level = 14, command = typeof(GrowCommand) }, new { level = 21, command = typeof(SplitCommand) }, new { level = 28, command = typeof(KillCommand) } }) {
				slide.LoadLevel(Splice.Levels.GetLevel(mutation.level));
				Simulation sim = slide.workingSimulation;
				string start = sim.mainNode.hash();
				sim.MutateCurrentDepth();
				// Single throws unless the command set at index 1 holds exactly one command.
				Assert.IsType(mutation.command, sim.commandSets[1].commands.Single());
				Assert.NotEqual(start, sim.mainNode.hash());
				sim.StepBackward();
				Assert.Equal(start, sim.mainNode.hash());
				game.Run("frames 1");
			}

			slide.LoadLevel(Splice.Levels.GetLevel(0));
			Simulation splice = slide.workingSimulation;
			splice.SpliceAction(splice.mainNode.GetNodeByCoordinate(new NodeCoordinate("11")), splice.mainNode, NodeOrientation.RIGHT);
			Assert.Equal("N(N,N)", Host.Tree(splice.mainNode));
			splice.StepBackward();
			Assert.Equal("N(N(N))", Host.Tree(splice.mainNode));

			slide.LoadLevel(Splice.Levels.GetLevel(9));
			Simulation floaters = slide.workingSimulation;
			string tree = floaters.mainNode.hash();
			Node segment = floaters.mainNode.GetNodeByCoordinate(new NodeCoordinate("2"));
			floaters.DoPlayerCommand(new DetachCommand(floaters, segment));
			Assert.True(floaters.IsFloater(segment));
			AttachCommand attach = new AttachCommand(floaters, segment, floaters.mainNode.GetNodeByCoordinate(new NodeCoordinate("11")), NodeOrientation.LEFT);
			floaters.DoPlayerCommand(attach);
			Assert.False(floaters.IsFloater(segment));
			// Undoing the copy rebuilt from XML, not the original object, must detach the segment
			// again.
			new AttachCommand(floaters, attach.GetXml(new System.Xml.XmlDocument())).Undo(floaters.mainNode);
			Assert.True(floaters.IsFloater(segment));
			attach.Do(floaters.mainNode);
			floaters.StepBackward();
			Assert.True(floaters.IsFloater(segment));
			floaters.StepBackward();
			Assert.Equal(tree, floaters.mainNode.hash());
		}
	}
}
