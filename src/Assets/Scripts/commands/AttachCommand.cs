using UnityEngine;
using System.Collections;
using System;
using System.Xml;
using UnityScript.Lang;

[System.Serializable]
public class AttachCommand : Command {

	public string floaterHash;		// the dead floater we're attaching
	public NodeCoordinate newParentNodeCoordinate;	// the node @coordinate to attach floater to
	/// <summary>
	/// Saved and restored only through the newOrientation XML attribute.
	/// </summary>
	private NodeOrientation newOrientation;
	
	// Constructor
	public AttachCommand(Simulation simulation, Node node, Node newParentNode, NodeOrientation orientation) {
		this.simulation = simulation;
		this.floaterHash = node.hash();
		this.newParentNodeCoordinate = newParentNode.coordinate;
		this.newOrientation = orientation;
		this.name = "Attach";
	}
	
	// Xml Constructor
	public AttachCommand(Simulation simulation, XmlElement element) {
		this.simulation = simulation;
		this.floaterHash = element.GetAttribute("floaterHash");
		this.newParentNodeCoordinate = new NodeCoordinate(element.GetAttribute("newParentNodeCoordinate"));
		// Enum.Parse throws if the attribute is missing or is not a NodeOrientation name. GetXml
		// writes ToString() names, so saved values load back.
		this.newOrientation = (NodeOrientation)System.Enum.Parse(typeof(NodeOrientation), element.GetAttribute("newOrientation"));		
		// Restored so that Undo can find the attached node without running Do again.
		this.resultNodeCoordinate = new NodeCoordinate(element.GetAttribute("resultNodeCoordinate"));
		this.name = "Attach";
	}

	// Do method -- define what happens during the execution of this command.
	public override IEnumerator Do(Node mainNode) {
		// A floater is outside the tree under mainNode, so it is found by hash rather than by
		// coordinate.
		Node floaterNode = simulation.GetFloaterByHash(floaterHash);
		Node newParentNode = mainNode.GetNodeByCoordinate(newParentNodeCoordinate);
		
		// Make sure all children of these floater nodes are active before transplanting
		// this is so breakdown children dynamically created by floaters don't get to float away
		if(!floaterNode.gameObject.active) {
			foreach(Node node in floaterNode) {
				node.gameObject.SetActiveRecursively(true);
			}
		}
		
		newParentNode.Append(floaterNode, newOrientation);
		// Read after Append, once the floater's coordinate reflects its place under the new
		// parent.
		resultNodeCoordinate = floaterNode.coordinate;
		Debug.LogWarning("Error location of wrong-node-type reappearing");
		// Removed from the floater list only after it has joined the tree.
		simulation.RemoveFloater(floaterNode);

		return UnityRuntimeServices.EmptyEnumerator;
	}
	
	// Undo method -- revert commands during the Do method.
	// The base class this function does nothing.  
	// Subclasses can override if they have a particular "undo" mechanism to 
	// implement -- or if they have additional commands that need to be run on undo
	public override IEnumerator Undo(Node mainNode) {
		// Relies on resultNodeCoordinate being set by Do or loaded from XML.
		Node detachNode = mainNode.GetNodeByCoordinate(resultNodeCoordinate);
		simulation.Detach(detachNode);
		return UnityRuntimeServices.EmptyEnumerator;
	}
	
	public override XmlElement GetXml(XmlDocument document) {
		XmlElement element = document.CreateElement("command");
		
		element.SetAttribute("type", name);
		// These attribute names must match the ones the XML constructor reads.
		element.SetAttribute("newParentNodeCoordinate", newParentNodeCoordinate.value);  
		element.SetAttribute("newOrientation", newOrientation.ToString());
		element.SetAttribute("resultNodeCoordinate", resultNodeCoordinate.value);
		element.SetAttribute("floaterHash", floaterHash);
		
		return element;
	}
	
	public override string ToString () {
		return "Attach " + floaterHash + " to " + newParentNodeCoordinate;
	}
}
