using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Xml;
using UnityScript.Lang;

// A CommandSet parses XML nodes to create an ordered list of commands, 
// and contains methods to Do() or Undo() them on a given node 
[System.Serializable]
public class CommandSet {
	
	public List<Command> commands;
	public bool hasSplices;
	public bool hasDetach;
	public bool hasAttach;
	
	public CommandSet() {
		commands = new List<Command>();
	}
	
	public CommandSet(Simulation simulation, XmlNode xml) {
		commands = new List<Command>();
		
		foreach(XmlNode commandNode in xml.SelectNodes("command")) {
			string type = commandNode.Attributes["type"].Value;
			Command c = null;

			switch (type) {
				case "Grow":
					c = new GrowCommand(simulation, (XmlElement)commandNode);
					break;
				case "Split":
					c = new SplitCommand(simulation, (XmlElement)commandNode);
					break;
				case "Splice":
					c = new SpliceCommand(simulation, (XmlElement)commandNode);
					break;
				case "Kill":
					c = new KillCommand(simulation, (XmlElement)commandNode);
					break;
				case "Detach":
					c = new DetachCommand(simulation, (XmlElement)commandNode);
					break;
				case "Attach":
					c = new AttachCommand(simulation, (XmlElement)commandNode);
					break;
			}
		
			this.Add(c);
		}	
	}

	public virtual XmlElement GetXml(XmlDocument document) {
		XmlElement element = document.CreateElement("commandSet");
		
		foreach(Command command in commands) {
			element.AppendChild(command.GetXml(document));	
		}
		
		return element;
	}


	// Do method -- define what happens during the execution of this command.
	// The base class this function performs the Do() method of each
	// contained Command in a forward queue.
	public virtual IEnumerator Do(Node mainNode) {
		
		foreach (Command command in commands) {
			command.Do(mainNode);
		}
		
		// Instead of returning actual commands, we're going to just
		// use an empty enumerator until we find the need to yield this.
		return UnityRuntimeServices.EmptyEnumerator;
	}
	

	// Undo method -- revert commands during the Do method.
	// The base class this function performs the Undo() method of each
	// contained Command in a REVERSE queue
	// Subclasses can override if they have a particular "undo" mechanism to 
	// implement -- or if they have additional commands that need to be run on undo
	public virtual IEnumerator Undo(Node mainNode) {
				
		int i = commands.Count; 
		while(--i >= 0) {
			Command command = commands[i];
			command.Undo(mainNode);
		}
		
		// Instead of returning actual commands, we're going to just
		// use an empty enumerator until we find the need to yield this.
		return UnityRuntimeServices.EmptyEnumerator;
	}
	
	
	// Adds a command to the list
	public virtual void Add(Command command) {
		
		commands.Add(command);
		
		if (!hasSplices && command.GetType() == typeof(SpliceCommand))		hasSplices = true;
		if (!hasDetach && command.GetType() == typeof(DetachCommand))		hasDetach = true;
		if (!hasAttach && command.GetType() == typeof(AttachCommand))		hasAttach = true;

	}
	
	// Clears your command list
	public virtual void Clear() {
		commands.Clear();
		
		// Reset global variables
		hasSplices = false;
		hasDetach = false;
		hasAttach = false;
	}
	
	// returns true if there are no commands in the queue
	public virtual bool isEmpty {
		get {
			return commands.Count == 0;
		}
	}
	

	public virtual bool hasPlayerActions {

		get {
			
			bool hasPlayerAction=hasSplices;
			
			if (!hasPlayerAction)
				hasPlayerAction = hasDetach;
			
			if (!hasPlayerAction )
				hasPlayerAction = hasAttach;
			
			return hasPlayerAction;
		}

	}

}
