using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;

// The host's part of the game: what the Unity player does around the scene. It loads the scene through the game's
// bootstrap, runs its frames (30 a second of game time) and turns typed commands into mouse, key and GUI input.
public class Host {

	/// <summary>
	/// After every input command this many more frames run, so the game can react before the next
	/// command is read.
	/// </summary>
	public const int FRAMES_PER_COMMAND = 5;

	public Host(params string[] args) {
		string build = null, distribution = null;
		Application.isEditor = false;
		Application.dataPath = Path.Combine(AppContext.BaseDirectory, "Assets");
		Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "Splice");
		// --data, --build and --distribution take the next argument as their value; given last
		// with no value, args[++i] throws IndexOutOfRangeException.
		for (int i = 0; i < args.Length; i++) {
			switch (args[i]) {
				case "--editor": Application.isEditor = true; break;
				case "--data": Application.persistentDataPath = Path.GetFullPath(args[++i]); break;
				case "--build": build = args[++i]; break;
				case "--distribution": distribution = args[++i]; break;
				default: throw new ArgumentException("unknown option " + args[i]);
			}
		}
		// The data folder is made before the game loads; CreateDirectory does nothing when it
		// already exists.
		Directory.CreateDirectory(Application.persistentDataPath);
		Engine.Reset();
		Bootstrap.Load(build, distribution);
		// Thirty frames are one second of game time, so the scene settles before the first
		// command.
		Engine.Frames(30);
	}

	public bool quit { get { return Engine.quit; } }

	// Runs one command line and returns what it prints.
	public string Run(string line) {
		// Only the first space splits, so the argument keeps its own spaces: "click Hud Camera/Hud
		// Player/Reset" gives "click" and "Hud Camera/Hud Player/Reset".
		string[] parts = line.Trim().Split(new[] { ' ' }, 2);
		string arg = parts.Length > 1 ? parts[1].Trim() : "";
		GameObject target, follow = null;
		switch (parts[0]) {
			// A blank line runs no frames.
			case "": return "";
			case "frames":
				int count;
				if (!int.TryParse(arg, out count)) throw new ArgumentException("frames takes a count, not \"" + arg + "\"");
				Engine.Frames(count); return "";
			case "click":
				target = Target(arg);
				// Hover, press and release each get a frame, and the mouse is aimed again before
				// each in case the object or a camera moved.
				Aim(target); Engine.Step();
				Aim(target); Input.SetMouseButton(0, true); Engine.Step();
				Aim(target); Input.SetMouseButton(0, false); Engine.Step();
				break;
			// The button stays down and follow keeps the mouse on the object through the frames
			// below, as in a drag.
			case "press": follow = Target(arg); Aim(follow); Engine.Step(); Aim(follow); Input.SetMouseButton(0, true); Engine.Step(); break;
			case "move": follow = Target(arg); Aim(follow); Engine.Step(); Aim(follow); break;
			// follow stays null, so the mouse keeps its last position through the release frames.
			case "release": Input.SetMouseButton(0, false); break;
			case "key":
				// "a+b" holds every key for one frame, then lets them all go before the trailing
				// frames.
				string[] keys = arg.Split('+');
				foreach (string key in keys) Input.Hold(key);
				Engine.Step();
				foreach (string key in keys) Input.Release(key);
				break;
			case "gui": GUI.Feed(arg, true); Engine.Step(); break;
			case "type": GUI.Feed("TextField", arg); Engine.Step(); break;
			case "dump": return Dump();
			case "quit": Engine.Quit(); return "";
			// An unknown command runs no frames and does not throw, unlike a bad frame count.
			default: return "unknown command: " + parts[0] + "\n";
		}
		// the mouse stays on a pressed or moved-to object while the command's frames run
		for (int i = 0; i < FRAMES_PER_COMMAND && !Engine.quit; i++) {
			Aim(follow);
			Engine.Step();
		}
		// Aimed once more after the last frame, so the next command starts with the mouse on the
		// object.
		Aim(follow);
		return "";
	}

	static GameObject Target(string path) {
		GameObject go = Find(path);
		if (!go) throw new ArgumentException("nothing at " + path);
		return go;
	}

	// Puts the mouse where the object is on screen, through the camera that draws its layer.
	static void Aim(GameObject go) {
		// A null object, or one that no camera draws, leaves the mouse where it was.
		Camera camera = go ? CameraFor(go) : null;
		if (!camera) return;
		// The collider's centre is where a click lands, which can differ from the transform's
		// position.
		Vector3 point = go.collider ? go.collider.bounds.center : go.transform.position;
		Vector3 screen = camera.WorldToScreenPoint(point);
		Input.mousePosition = new Vector3(screen.x, screen.y, 0);
	}

	static Camera CameraFor(GameObject go) {
		// Of the enabled cameras whose culling mask holds the object's layer, the one with the
		// highest depth, which draws last; null when none does.
		return UnityEngine.Object.FindObjectsOfType(typeof(Camera)).Cast<Camera>()
			.Where(c => c.enabled && (c.cullingMask & (1 << go.layer)) != 0).OrderByDescending(c => c.depth).FirstOrDefault();
	}

	// A path names an object under the current slide, or from a root object; "name#n" is the n-th of that name.
	public static GameObject Find(string path) {
		Slide slide = Splice.Slides.currentSlide;
		// Objects under the current slide win over a root object of the same name.
		GameObject go = slide ? FindUnder(slide.transform, path) : null;
		if (go) return go;
		foreach (GameObject root in UnityEngine.Object.FindObjectsOfType(typeof(GameObject)).Cast<GameObject>().Where(g => g.transform.parent == null)) {
			// Only the first segment is matched against root names, exactly and without "#n".
			string[] parts = path.Split(new[] { '/' }, 2);
			if (root.name == parts[0]) {
				go = parts.Length == 1 ? root : FindUnder(root.transform, parts[1]);
				if (go) return go;
			}
		}
		return null;
	}

	static GameObject FindUnder(Transform t, string path) {
		foreach (string part in path.Split('/')) {
			string[] nameAndIndex = part.Split('#');
			int index = 1;
			// The index counts from 1 among active children of that name; "#0" or a negative skips
			// none and so means the first; a non-number finds nothing.
			if (nameAndIndex.Length > 1 && !int.TryParse(nameAndIndex[1], out index)) return null;
			t = t.Cast<Transform>().Where(c => c.name == nameAndIndex[0] && c.gameObject.active).Skip(index - 1).FirstOrDefault();
			if (t == null) return null;
		}
		return t.gameObject;
	}

	// What a player reads and can click on the current slide and the HUD.
	public string Dump() {
		StringBuilder output = new StringBuilder();
		Slide slide = Splice.Slides.currentSlide;
		// Needs a current slide and a root object named "Hud Camera".
		output.AppendLine("slide: " + slide.GetType().Name + " \"" + slide.name + "\"");
		foreach (TextMesh text in slide.GetComponentsInChildren<TextMesh>().Where(t => t.text != ""))
			output.AppendLine("text: " + PathOf(slide.transform, text.transform) + " = \"" + text.text + "\"");
		foreach (string path in Clickables(slide.transform)) output.AppendLine("click: " + path);
		GameObject hudCamera = GameObject.Find("Hud Camera");
		foreach (TextMesh text in hudCamera.GetComponentsInChildren<TextMesh>().Where(t => t.text != ""))
			output.AppendLine("hud text: " + PathOf(null, text.transform) + " = \"" + text.text + "\"");
		// These paths are relative to the hud camera, so its name goes in front to make them
		// usable with Find.
		foreach (string path in Clickables(hudCamera.transform)) output.AppendLine("hud click: Hud Camera/" + path);
		SimulationSlide simulationSlide = slide as SimulationSlide;
		if (simulationSlide && simulationSlide.workingSimulation)
			Trees(output, "", slide.transform, simulationSlide.workingSimulation, simulationSlide.targetSimulation);
		HudOldEditor oldEditor = (HudOldEditor)UnityEngine.Object.FindObjectOfType(typeof(HudOldEditor));
		if (oldEditor) Trees(output, "old editor ", null, oldEditor.simulation, oldEditor.targetSimulation);
		return output.ToString();
	}

	// The working and target trees, the splices used and, while a segment is held, the splice points it can go to.
	static void Trees(StringBuilder output, string prefix, Transform root, Simulation working, Simulation target) {
		output.AppendLine(prefix + "working: " + Tree(working.mainNode));
		output.AppendLine(prefix + "target: " + Tree(target.mainNode));
		output.AppendLine(prefix + "splices: " + working.spliceCount + " used, step " + working.currentStep);
		foreach (Node point in working.GetComponentsInChildren<Node>().Where(n => n.nodeType == NodeType.SPLICE && n.parentNode))
			output.AppendLine(prefix + "splice point: " + PathOf(root, point.transform) + " = " + point.parentNode.name + " " + point.orientation);
	}

	// Colliders with a mouse handler; "(off)" where the handlers are disabled; the names of the materials shown on them.
	static IEnumerable<string> Clickables(Transform root) {
		foreach (Collider collider in root.GetComponentsInChildren<Collider>()) {
			var handlers = collider.GetComponentsInChildren<MonoBehaviour>()
				.Where(b => b.gameObject == collider.gameObject && (b.GetType().GetMethod("OnMouseDown") != null || b.GetType().GetMethod("OnMouseDrag") != null)).ToList();
			// A disabled collider is left out; one whose handlers are all disabled is still
			// listed, with "(off)".
			if (!collider.enabled || handlers.Count == 0) continue;
			var materials = collider.GetComponentsInChildren<Renderer>()
				.Where(r => r.enabled && r.sharedMaterial != null && r.sharedMaterial.name != "").Select(r => r.sharedMaterial.name).ToList();
			yield return PathOf(root, collider.transform) + (handlers.Any(b => b.enabled) ? "" : " (off)")
				+ (materials.Count > 0 ? " [" + string.Join(", ", materials) + "]" : "");
		}
	}

	// The path of an object from root (or from its scene root), with #n where siblings share its name.
	public static string PathOf(Transform root, Transform t) {
		List<string> parts = new List<string>();
		// Stops below root, or takes in the scene root when root is null or not an ancestor.
		for (; t != root && t != null; t = t.parent) {
			Transform parent = t.parent;
			if (parent == null) { parts.Insert(0, t.name); continue; }
			// Only active siblings count, as in FindUnder, so a printed path finds the same object
			// again.
			var same = parent.Cast<Transform>().Where(c => c.name == t.name && c.gameObject.active).ToList();
			parts.Insert(0, same.Count > 1 ? t.name + "#" + (same.IndexOf(t) + 1) : t.name);
		}
		return string.Join("/", parts);
	}

	// A tree as its node types' initials ("+" a splice point), children in brackets, "-" for a free left side.
	public static string Tree(Node node) {
		if (!node) return "-";
		string s = node.nodeType == NodeType.SPLICE ? "+" : node.nodeType.ToString().Substring(0, 1);
		// A node with only a right child prints "-" for its left; one with only a left child
		// prints no comma.
		if (node.leftNode || node.rightNode) s += "(" + Tree(node.leftNode) + (node.rightNode ? "," + Tree(node.rightNode) : "") + ")";
		return s;
	}
}
