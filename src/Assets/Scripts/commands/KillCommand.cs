using UnityEngine;
using System.Collections;
using System;
using System.Xml;
using UnityScript.Lang;

[System.Serializable]
public class KillCommand : Command {
	
	public NodeOrientation oldOrientation;
	
	// Used in Undo to restore node
	private XmlElement savedTree;
	
	// Constructor
	public KillCommand(Simulation simulation, Node node) {
		this.simulation = simulation;
		this.targetNodeCoordinate = node.coordinate;
		this.oldOrientation = node.orientation;
		this.name = "Kill";
	}
	
	// Xml Constructor
	public KillCommand(Simulation simulation, XmlElement element) {
		this.simulation = simulation;
		this.targetNodeCoordinate = new NodeCoordinate(element.GetAttribute("targetNodeCoordinate"));
		string orientation = element.GetAttribute("oldOrientation");
		if(orientation == String.Empty) this.oldOrientation = NodeOrientation.LEFT;
		else this.oldOrientation = (NodeOrientation)System.Enum.Parse(typeof(NodeOrientation), orientation);	
		this.name = "Kill";
	}

	// Do method -- define what happens during the execution of this command.
	public override IEnumerator Do(Node mainNode) {
		Node nodeToKill = mainNode.GetNodeByCoordinate(targetNodeCoordinate);
		resultNodeCoordinate = nodeToKill.parentNode.coordinate;
		oldOrientation = nodeToKill.orientation;
				
		// Save the node tree before life snaps out of it
		XmlDocument doc = new XmlDocument();
		savedTree = doc.CreateElement("tree");
		simulation.GetNodeXml(nodeToKill, savedTree, doc);
		
		nodeToKill.DisposeWithEffectRecursively();
		return UnityRuntimeServices.EmptyEnumerator;
	}
	
	// Undo method -- revert commands during the Do method.
	// The base class this function does nothing.  
	// Subclasses can override if they have a particular "undo" mechanism to 
	// implement -- or if they have additional commands that need to be run on undo
	public override IEnumerator Undo(Node mainNode) {	
		Node rebirthNode = mainNode.GetNodeByCoordinate(resultNodeCoordinate); 
		Node migrant = simulation.LoadNode(rebirthNode, savedTree);
		rebirthNode.Append(migrant, oldOrientation);
		return UnityRuntimeServices.EmptyEnumerator;
	}
	
	public override XmlElement GetXml(XmlDocument document) {
		XmlElement element = document.CreateElement("command");
		
		element.SetAttribute("type", name);
		element.SetAttribute("resultNodeCoordinate", resultNodeCoordinate.value);  		
		element.SetAttribute("targetNodeCoordinate", targetNodeCoordinate.value);
		element.SetAttribute("oldOrientation", oldOrientation.ToString());
		
		return element;
	}
	
	public override string ToString () {
		return "Kill " + targetNodeCoordinate;
	}
}
