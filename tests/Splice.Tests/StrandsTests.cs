using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Every shipped strand is won within its splices by the steps listed in Solutions.txt, played through the game's
// simulation as a splice or an attach by the player, or a click on mutate, plays them.
public class StrandsTests {

	static NodeOrientation Side(char c) { return c == 'L' ? NodeOrientation.LEFT : NodeOrientation.RIGHT; }
	static NodeCoordinate At(string c) { return new NodeCoordinate(c == "-" ? "" : c); }

	[Fact]
	public void EveryStrandIsWinnableWithinItsSplices() {
		using (Game game = new Game()) {
			string[] lines = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Solutions.txt"));
			Assert.Equal(52, lines.Length);
			SimulationSlide slide = Splice.Slides.simulationSlide;
			foreach (string line in lines) {
				string[] steps = line.Split(' ');
				int id = int.Parse(steps[0].Substring(steps[0].Length - 2));
				Level level = Splice.Levels.GetLevel(id);
				slide.LoadLevel(level);
				Simulation sim = slide.workingSimulation;
				Assert.False(sim.mainNode.equals(slide.targetSimulation.mainNode), line);
				foreach (string step in steps.Skip(1)) {
					if (step == "m") { sim.MutateCurrentDepth(); continue; }
					string[] fromTo = step.Substring(1).Split('>');
					Node parent = sim.mainNode.GetNodeByCoordinate(At(fromTo[1].Substring(0, fromTo[1].Length - 1)));
					NodeOrientation side = Side(fromTo[1][fromTo[1].Length - 1]);
					if (step[0] == 's') sim.SpliceAction(sim.mainNode.GetNodeByCoordinate(At(fromTo[0])), parent, side);
					else sim.DoPlayerCommand(new AttachCommand(sim, sim.GetComponentsInChildren<Node>().First(n => sim.IsFloater(n)), parent, side));
					sim.HighlightCurrentDepth();
				}
				Assert.True(sim.mainNode.equals(slide.targetSimulation.mainNode), line + " ends as " + Host.Tree(sim.mainNode));
				Assert.True(sim.spliceCount <= level.par + level.perfectOverride, line);
				game.Run("frames 1");
			}
		}
	}
}
