using UnityEngine;
using System.Collections;
using System;
using System.Xml;
using UnityScript.Lang;

[System.Serializable]
public class DetachCommand : Command {
	
	/// <summary>
	/// Undo uses this hash to find the detached node again among the floaters.
	/// </summary>
	public string floaterHash;		// node and children UUIDs (identity)
	public NodeOrientation oldOrientation;
		
	// Constructor
	public DetachCommand(Simulation simulation, Node node) {
		this.simulation = simulation;
		this.targetNodeCoordinate = node.coordinate;
		this.floaterHash = node.hash();
		this.oldOrientation = node.orientation;
		this.name = "Detach";
	}
	
	// Xml Constructor
	public DetachCommand(Simulation simulation, XmlElement element) {
		this.simulation = simulation;
		this.targetNodeCoordinate = new NodeCoordinate(element.GetAttribute("targetNodeCoordinate"));
		this.floaterHash = element.GetAttribute("floaterHash");
		// Enum.Parse throws if the attribute is missing or is not a NodeOrientation name.
		this.oldOrientation = (NodeOrientation)System.Enum.Parse(typeof(NodeOrientation), element.GetAttribute("oldOrientation"));
		this.name = "Detach";
	}

	// Do method -- define what happens during the execution of this command.
	public override IEnumerator Do(Node mainNode) {
		Node detachNode = mainNode.GetNodeByCoordinate(targetNodeCoordinate);
		// This stores the old parent's coordinate, not the detached node's, because Undo appends
		// back under that parent. The target must have a parent.
		resultNodeCoordinate = DetachAction(detachNode).coordinate;
		return UnityRuntimeServices.EmptyEnumerator;
	}
	
	// Undo method -- revert commands during the Do method.
	// The base class this function does nothing.  
	// Subclasses can override if they have a particular "undo" mechanism to 
	// implement -- or if they have additional commands that need to be run on undo
	public override IEnumerator Undo(Node mainNode) {
		Node oldParentNode = mainNode.GetNodeByCoordinate(resultNodeCoordinate);
		Node floaterNode = simulation.GetFloaterByHash(floaterHash);
		UndetachAction(floaterNode, oldParentNode, oldOrientation);
		return UnityRuntimeServices.EmptyEnumerator;
	}
		
	private Node DetachAction(Node node) {
		// Captured before Detach so the old parent is still known afterwards.
		Node oldParentNode = node.parentNode;
		simulation.Detach(node);
		return oldParentNode;
	}
	
	private void UndetachAction(Node floaterNode, Node parentNode, NodeOrientation orientation) {
		// Make sure all children of these floater nodes are active before transplanting
		// this is so breakdown children dynamically created by floaters don't get to float away
		if(!floaterNode.gameObject.active) {
			foreach(Node node in floaterNode) {
				node.gameObject.SetActiveRecursively(true);
			}
		}

		NodeMap m = floaterNode.GetComponent<NodeMap>();
		// Any NodeMap component on the floater is removed before it rejoins the tree.
		if(m) GameObject.Destroy(m);
		  
		// Appended first and dropped from the floater list afterwards, in the same order as
		// AttachCommand.
		parentNode.Append(floaterNode, orientation);
		simulation.RemoveFloater(floaterNode);
	}

	public override XmlElement GetXml(XmlDocument document) {
		XmlElement element = document.CreateElement("command");
		
		element.SetAttribute("type", name);
		// These attribute names must match the ones the XML constructor reads.
		element.SetAttribute("targetNodeCoordinate", targetNodeCoordinate.value);  
		element.SetAttribute("resultNodeCoordinate", resultNodeCoordinate.value);
		element.SetAttribute("oldOrientation", oldOrientation.ToString());	
		element.SetAttribute("floaterHash", floaterHash);
		
		return element;
	}
	
	public override string ToString () {
		return "Detach " + targetNodeCoordinate + " yielding " + resultNodeCoordinate;
	}
}
