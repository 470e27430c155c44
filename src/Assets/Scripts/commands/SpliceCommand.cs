/*
 * Moves a node subtree under a new parent with a chosen orientation, and can reverse the move. Do
 * looks up both nodes by coordinate from the main node and records the node's old orientation and
 * its old parent. It then appends the node to the new parent, stores the coordinate the node ends
 * up at, and removes it from the simulation's floaters. Undo uses those recorded values, so it has
 * to follow a Do on the same tree.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Xml;
using UnityScript.Lang;

[System.Serializable]
public class SpliceCommand : Command {
	
	public NodeCoordinate oldParentNodeCoordinate;
	public NodeCoordinate newParentNodeCoordinate;
	public NodeCoordinate newTargetNodeCoordinate;
	private NodeOrientation newOrientation;
	private NodeOrientation oldOrientation;
	
		
	// Constructor
	public SpliceCommand(Simulation simulation, Node fromNode, Node newParentNode, NodeOrientation orientation) {
		this.simulation = simulation;
		this.targetNodeCoordinate = fromNode.coordinate;
		this.newParentNodeCoordinate = newParentNode.coordinate;
		this.newOrientation = orientation;
		this.name = "Splice";
	}
	
	// Xml Constructor
	public SpliceCommand(Simulation simulation, XmlElement element) {
		this.simulation = simulation;
		this.targetNodeCoordinate = new NodeCoordinate(element.GetAttribute("targetNodeCoordinate"));
		this.newParentNodeCoordinate = new NodeCoordinate(element.GetAttribute("newParentNodeCoordinate"));
		// If the newOrientation attribute is missing or unknown, Enum.Parse throws instead of
		// falling back to a default.
		this.newOrientation = (NodeOrientation)System.Enum.Parse(typeof(NodeOrientation), element.GetAttribute("newOrientation"));		
		this.name = "Splice";
	}

	// Do method -- define what happens during the execution of this command.
	public override IEnumerator Do(Node mainNode) {
		Node fromNode = mainNode.GetNodeByCoordinate(targetNodeCoordinate);
		Node newParentNode = mainNode.GetNodeByCoordinate(newParentNodeCoordinate);
		Node oldParentNode = fromNode.parentNode;
		oldOrientation = fromNode.orientation; 
				
		newParentNode.Append(fromNode, newOrientation);
		// The old parent is captured before the move. A node with no parent is stored as null, so
		// Undo detaches it instead of reattaching it.
		oldParentNodeCoordinate = (!oldParentNode) ? null : oldParentNode.coordinate;
		// This is read after Append because Undo finds the moved node here, not at
		// targetNodeCoordinate.
		newTargetNodeCoordinate = fromNode.coordinate;
		simulation.RemoveFloater(fromNode);
		return UnityRuntimeServices.EmptyEnumerator;
	}
	
	// Undo method -- revert commands during the Do method.
	// The base class this function does nothing.  
	// Subclasses can override if they have a particular "undo" mechanism to 
	// implement -- or if they have additional commands that need to be run on undo
	public override IEnumerator Undo(Node mainNode) {
		Node oldParentNode = mainNode.GetNodeByCoordinate(oldParentNodeCoordinate);
		Node undetachNode = mainNode.GetNodeByCoordinate(newTargetNodeCoordinate);
		if(oldParentNode) {
			oldParentNode.Append(undetachNode, oldOrientation);
		} else {
			simulation.Detach(undetachNode);
		}
		return UnityRuntimeServices.EmptyEnumerator;
	}
		
	/// <summary>
	/// Only constructor inputs are written, so a command rebuilt from this XML must run Do before
	/// Undo.
	/// </summary>
	public override XmlElement GetXml(XmlDocument document) {
		XmlElement element = document.CreateElement("command");
		
		element.SetAttribute("type", name);
		element.SetAttribute("targetNodeCoordinate", targetNodeCoordinate.value);  
		element.SetAttribute("newParentNodeCoordinate", newParentNodeCoordinate.value);  
		element.SetAttribute("newOrientation", newOrientation.ToString());
		
		return element;
	}
	
	public override string ToString () {
		return "Splice " + targetNodeCoordinate + " to " + newParentNodeCoordinate + " yielding " + newTargetNodeCoordinate;
	}
}
