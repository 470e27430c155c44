using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

// The game started through its bootstrap by the example host, with a data folder of its own.
public class Game : IDisposable {

	/// <summary>
	/// Each Game gets its own folder under the temp path, so one test's save never reaches another;
	/// Dispose removes it.
	/// </summary>
	public readonly string data = Path.Combine(Path.GetTempPath(), "splice-test-" + Guid.NewGuid().ToString("N"));
	public Host host;
	readonly string[] args;

	public Game(params string[] args) {
		// The data folder is appended after the caller's arguments and kept, so Restart starts a
		// new host on the same folder and save.
		this.args = args.Concat(new[] { "--data", data }).ToArray();
		host = new Host(this.args);
	}

	// Saves progress ("Key=value") as the game keeps it, then starts the game again on it.
	public Game Progress(params string[] values) {
		// "Level0009Available=1" stores key Level0009Available as 1; a value without '=' or with a
		// non-integer after it throws.
		foreach (string value in values) PlatformManager.Cloud.SetInt(value.Split('=')[0], int.Parse(value.Split('=')[1]));
		// Written before Restart so the new host starts on this progress.
		PlatformManager.Cloud.SaveFile();
		return Restart();
	}

	public Game Restart() {
		host = new Host(args);
		return this;
	}

	public string Run(params string[] commands) {
		StringBuilder output = new StringBuilder();
		foreach (string command in commands) output.Append(host.Run(command));
		return output.ToString();
	}

	/// <summary>
	/// These read the game's global Splice state, so they follow whichever host was started last.
	/// </summary>
	public static Slide Current { get { return global::Splice.Slides.currentSlide; } }
	public static Simulation Working { get { return global::Splice.Slides.simulationSlide.workingSimulation; } }
	public static Simulation Target { get { return global::Splice.Slides.simulationSlide.targetSimulation; } }

	// From the logo to the level select of the sequence shown first.
	public void OpenSequences() {
		// The 150 frames let the slide change finish before the next command clicks anything.
		Run("click Logo", "frames 150");
	}

	// Clicks the strand's selector on the current level select, through its tutorial slide if it has one.
	public void OpenStrand(int strand) {
		Run("click Selectors/SequenceSelector(Clone)#" + (strand + 1), "frames 150");
		if (Current is TutorialSlide) Run("click Next", "frames 150");
	}

	// Drags the segment at a working tree path onto the splice point beside its new parent, then runs some frames.
	public void SpliceOnto(string node, string parent, NodeOrientation side, int frames = 30) {
		Drag("Working Simulation(Clone)/Nodes/" + node, parent, side, frames);
	}

	// Presses an object that hands a segment to the cursor and releases it on the splice point beside the segment at
	// the parent coordinate ("" the root) of the simulation (the strand's working one unless given).
	public void Drag(string press, string parent, NodeOrientation side, int frames = 30, Simulation simulation = null) {
		Run("press " + press, "frames 10");
		// First splice point whose parent has that coordinate and side; throws if the tree has
		// none.
		Node point = (simulation ?? Working).GetComponentsInChildren<Node>()
			.First(n => n.nodeType == NodeType.SPLICE && n.parentNode && n.parentNode.coordinate.value == parent && n.orientation == side);
		Run("move " + Host.PathOf(null, point.transform), "release", "frames " + frames);
	}

	// Each strand's winning steps (Solutions.txt): "s<node>><parent><L|R>" splice, "a<n>>..." attach the n-th floater,
	// "m" mutate; nodes are side digits from the root, "-" the root.
	public static string[] Solutions { get { return File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Solutions.txt")); } }

	// Plays the current strand's winning steps through its simulation, as a player's moves do.
	public void Solve() {
		// Id 7 gives "_07 ", which matches the line whose first word ends in that id.
		string id = "_" + Splice.Levels.currentLevel.id.ToString("00") + " ";
		Play(Working, Solutions.First(l => l.Contains(id)).Split(' ').Skip(1));
		Working.RenderSequence();
	}

	public static void Play(Simulation sim, IEnumerable<string> steps) {
		foreach (string step in steps) {
			string[] nodes = step.Substring(1).Split('>');
			// "s2>1111L" gives parent "1111"; "-R" trims to "", the root.
			Node parent = sim.mainNode.GetNodeByCoordinate(new NodeCoordinate(nodes.Last().TrimEnd('L', 'R').Trim('-')));
			NodeOrientation side = step.EndsWith("L") ? NodeOrientation.LEFT : NodeOrientation.RIGHT;
			// For "m" the parent and side above are worked out from "" but not used; "a" takes the
			// n-th floater in child order.
			if (step == "m") sim.MutateCurrentDepth();
			else if (step[0] == 'a') sim.DoPlayerCommand(new AttachCommand(sim, sim.GetComponentsInChildren<Node>().Where(sim.IsFloater).ElementAt(int.Parse(nodes[0])), parent, side));
			else sim.SpliceAction(sim.mainNode.GetNodeByCoordinate(new NodeCoordinate(nodes[0])), parent, side);
			sim.HighlightCurrentDepth();
		}
	}

	public void Dispose() {
		Engine.Reset();
		// Engine is reset before the folder goes; a delete that fails with IOException is ignored
		// so cleanup never fails the test.
		try { Directory.Delete(data, true); } catch (IOException) { }
	}
}
