using UnityEngine;
using System.Collections;
using System;
using System.Xml;
using UnityScript.Lang;

[System.Serializable]
public class GrowCommand : Command {
	
	// Constructor
	public GrowCommand(Simulation simulation, Node node) {
		this.simulation = simulation;
		this.targetNodeCoordinate = node.coordinate;
		this.name = "Grow";
	}
	
	// Xml Constructor
	public GrowCommand(Simulation simulation, XmlElement element) {
		this.simulation = simulation;
		this.targetNodeCoordinate = new NodeCoordinate(element.GetAttribute("targetNodeCoordinate"));
		this.name = "Grow";
	}
	
	// Do method -- define what happens during the execution of this command.
	public override IEnumerator Do(Node mainNode) {
		Node growNode = mainNode.GetNodeByCoordinate(targetNodeCoordinate);
		// This holds the inserted node's coordinate, which Undo uses to remove that node.
		resultNodeCoordinate = GrowAction(growNode).coordinate;
		return UnityRuntimeServices.EmptyEnumerator;
	}
	
	// Undo method -- revert commands during the Do method.
	// The base class this function does nothing.  
	// Subclasses can override if they have a particular "undo" mechanism to 
	// implement -- or if they have additional commands that need to be run on undo
	public override IEnumerator Undo(Node mainNode) {
		Node ungrowNode = mainNode.GetNodeByCoordinate(resultNodeCoordinate);
		Node oldNode = mainNode.GetNodeByCoordinate(targetNodeCoordinate);
		// The original node is passed first and the inserted node second.
		UngrowAction(oldNode, ungrowNode);
		return UnityRuntimeServices.EmptyEnumerator;
	}
	
	private Node GrowAction(Node node) {
		// The grown node becomes NORMAL, and Undo brings the prior type back with RestoreType.
		node.nodeType = NodeType.NORMAL;
		
		Node newNode = simulation.GetNewNode(NodeType.NORMAL);
		// The new node starts at the grown node's position and rotation.
		newNode.transform.position = node.transform.position;
		newNode.transform.rotation = node.transform.rotation;

		// Move children down
		if(node.leftNode) node.leftNode.AttachTo(newNode);
		if(node.rightNode) node.rightNode.AttachTo(newNode);
		
		// Finally, will append new parent to mainNode
		newNode.AttachTo(node);
		return newNode;
	}

	/// <summary>
	/// Reverses GrowAction. The inserted node is detached, its children go back to node, and it is
	/// disposed.
	/// </summary>
	private void UngrowAction(Node node, Node oldNode) {
		
		// Extract and delete the parent
		oldNode.Detach();
		
		// Re attach children
		node.AppendLeft(oldNode.leftNode);
		node.AppendRight(oldNode.rightNode);
		
		// Delete node from parent
		oldNode.Dispose();
		
		// Restore Original Type
		node.RestoreType();
	}
	
	public override string ToString () {
		return "Grow " + targetNodeCoordinate + " yielding " + resultNodeCoordinate;
	}
}
