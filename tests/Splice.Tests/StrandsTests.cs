using System.Linq;
using Xunit;

// Every shipped strand is won within its splices by the steps listed in Solutions.txt, played through the game's
// simulation as a splice or an attach by the player, or a click on mutate, plays them.
public class StrandsTests {

	[Fact]
	public void EveryStrandIsWinnableWithinItsSplices() {
		using (Game game = new Game()) {
			string[] lines = Game.Solutions;
			// One line per shipped strand; this count moves with the file.
			Assert.Equal(52, lines.Length);
			SimulationSlide slide = Splice.Slides.simulationSlide;
			foreach (string line in lines) {
				string[] steps = line.Split(' ');
				// The level index is the last two digits of the line's first word.
				Level level = Splice.Levels.GetLevel(int.Parse(steps[0].Substring(steps[0].Length - 2)));
				slide.LoadLevel(level);
				Simulation sim = slide.workingSimulation;
				// A start that already equals the target would pass without any step.
				Assert.False(sim.mainNode.equals(slide.targetSimulation.mainNode), line);
				Game.Play(sim, steps.Skip(1));
				Assert.True(sim.mainNode.equals(slide.targetSimulation.mainNode), line + " ends as " + Host.Tree(sim.mainNode));
				// Allowed spliceCount is at most par plus the perfect override.
				Assert.True(sim.spliceCount <= level.par + level.perfectOverride, line);
				game.Run("frames 1");
			}
		}
	}
}
