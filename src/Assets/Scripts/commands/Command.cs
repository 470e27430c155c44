using UnityEngine;
using System.Collections;
using System;
using System.Xml; 
using UnityScript.Lang;

[System.Serializable]
public class Command {

	public string name;
	protected Simulation simulation;
	protected NodeCoordinate targetNodeCoordinate;
	protected NodeCoordinate resultNodeCoordinate;
		
	public Command() {
	}
	
	// Do method -- define what happens during the execution of this command.
	// The base class this function does nothing.  
	// Subclasses can override if they have a particular "do" mechanism to 
	// implement
	public virtual IEnumerator Do(Node mainNode) {
		return UnityRuntimeServices.EmptyEnumerator;
	}
	
	// Undo method -- revert commands during the Do method.
	// The base class this function does nothing.  
	// Subclasses can override if they have a particular "undo" mechanism to 
	// implement -- or if they have additional commands that need to be run on undo
	public virtual IEnumerator Undo(Node mainNode) {
		return UnityRuntimeServices.EmptyEnumerator;
	}
	
	// Retrieves an XML DOM element with corrent Command data
	public virtual XmlElement GetXml(XmlDocument document) {
		XmlElement element = document.CreateElement("command");
		
		element.SetAttribute("type", name);
		element.SetAttribute("targetNodeCoordinate", targetNodeCoordinate.value);  
		element.SetAttribute("resultNodeCoordinate", resultNodeCoordinate.value);
		
		return element;
	}
}
