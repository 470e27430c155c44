using UnityEngine;
using System.Collections;
using System;
using System.Xml;
using UnityScript.Lang;

[System.Serializable]
public class SplitCommand : Command {
	
	// Constructor
	public SplitCommand(Simulation simulation, Node node) {
		this.simulation = simulation;
		this.targetNodeCoordinate = node.coordinate;
		this.name = "Split";
	}
	
	// Xml Constructor
	public SplitCommand(Simulation simulation, XmlElement element) {
		this.simulation = simulation;
		this.targetNodeCoordinate = new NodeCoordinate(element.GetAttribute("targetNodeCoordinate"));
		this.name = "Split";
	}
	
	// Do method -- define what happens during the execution of this command.
	public override IEnumerator Do(Node mainNode) {
		Node splitNode = mainNode.GetNodeByCoordinate(targetNodeCoordinate);
		resultNodeCoordinate = SplitAction(splitNode, true).coordinate;
		return UnityRuntimeServices.EmptyEnumerator;
	}
	
	// Undo method -- revert commands during the Do method.
	// The base class this function does nothing.  
	// Subclasses can override if they have a particular "undo" mechanism to 
	// implement -- or if they have additional commands that need to be run on undo
	public override IEnumerator Undo(Node mainNode) {
		Node unsplitNode = mainNode.GetNodeByCoordinate(resultNodeCoordinate);
		Node oldNode = mainNode.GetNodeByCoordinate(targetNodeCoordinate);
		UnsplitAction(oldNode, unsplitNode);
		return UnityRuntimeServices.EmptyEnumerator;
	}
	
	private Node SplitAction (Node node, bool isTop) {
		if(isTop) node.nodeType = NodeType.NORMAL;

		// Note: Only nodes of the same birthtype are compatible
		Node newNode = simulation.GetNewNode(node.birthType);
		newNode.nodeType = node.nodeType;
		newNode.transform.position = node.transform.position;
		newNode.transform.rotation = node.transform.rotation;
		if(node.leftNode)newNode.Append(SplitAction(node.leftNode, false));
		if(node.rightNode)newNode.Append(SplitAction(node.rightNode, false));
		if(isTop) node.parentNode.Append(newNode);
		return newNode;
	}

	private void UnsplitAction(Node node, Node oldNode) {
		if(oldNode.leftNode)UnsplitAction(node, oldNode.leftNode);
		if(oldNode.rightNode)UnsplitAction(node, oldNode.rightNode);
		
		// now kill this node
		oldNode.Dispose();
		node.RestoreType();
	}

	public override string ToString () {
		return "Split " + targetNodeCoordinate + " yielding " + resultNodeCoordinate;
	}
}
