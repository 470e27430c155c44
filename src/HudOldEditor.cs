/*
 * Provides an in-game editor for building simulation sequences and storing them as XML under
 * Application.dataPath/Resources/Sequences. Key presses spawn nodes at a spawn point, which is
 * drawn as a gizmo in the scene view. An immediate-mode GUI creates, saves, loads, resets and
 * culls sequences, and switches the node layout on both simulations. Saving steps the editable
 * simulation to its start and end and captures each state. Loading sends the start state to
 * simulation and the solution to targetSimulation. The _enabled flag greys out the GUI while a
 * save coroutine runs.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Xml;
using System.IO;
using System.Text.RegularExpressions;

[System.Serializable]
public class HudOldEditor : MonoBehaviour
{
    /// <summary>
    /// The editable simulation, which receives spawned nodes, command edits and the loaded start
    /// state.
    /// </summary>
    public Simulation simulation;
    /// <summary>
    /// Shows the solution state of a loaded sequence and is reset when a new sequence begins.
    /// </summary>
    public Simulation targetSimulation;
    
    bool _displayCommands;
    private bool _showSequences;
    /// <summary>
    /// A value of -1 means no entry in the sequence grid is picked, and it is set back to -1 after
    /// each load or cancel.
    /// </summary>
    private int _currentlySelectedSequence = -1;
    private bool _enabled = true;
    /// <summary>
    /// Holds the file name with its .xml extension, and a null value disables the Reset button.
    /// </summary>
    private string _lastFile;
    /// <summary>
    /// This buffer holds the prefix being typed, which is only committed to _levelFilePrefix by the
    /// Set File Prefix button.
    /// </summary>
    private string _levelFilePrefixTextField = string.Empty;
    private string _levelFilePrefix = string.Empty;
	
    /// <summary>
    /// Holds the splice count read from a loaded file, where zero hides the Par label.
    /// </summary>
    public int currentPar;

	public Vector3 spawnPosition;
    public void Start()
    {         
        // Restores the prefix stored by a previous Set File Prefix press, so saves keep the same
        // naming across sessions.
        if (PlatformManager.Cloud.HasKey("LevelFilePrefix"))
            _levelFilePrefix = PlatformManager.Cloud.GetString("LevelFilePrefix");       
        else
        {
            print ("default prefix");
            _levelFilePrefix = "NoPrefixSet";
        }
        _levelFilePrefixTextField = _levelFilePrefix;      
    }
    
    public void Update()
    {
        // If several spawn keys are pressed in one frame, each spawn overwrites node, so only the
        // last node is moved to the spawn point.
        Node node = null;
        if (Input.GetKeyDown("n"))
            node = simulation.SpawnAddNode(NodeType.NORMAL);
        
        if (Input.GetKeyDown("s"))
            node = simulation.SpawnAddNode(NodeType.SPLIT);
            
        if (Input.GetKeyDown("g"))
            node = simulation.SpawnAddNode(NodeType.GROW);
            
        if (Input.GetKeyDown("c"))
           simulation.ClearCommands();
        
        if (node)
        {
            // Spawned nodes are placed at spawnPosition and turned 180 degrees about the vertical
            // axis.
            node.transform.position = spawnPosition;
            node.transform.Rotate(Vector3.up, 180);
        }
    }
    
    public void OnDrawGizmos()
    {
        Gizmos.color = Color.magenta;
        Gizmos.DrawWireSphere(spawnPosition, 2);
    }
    
    public void OnGUI()
    {
        if (!simulation) return;
        GUI.enabled = _enabled;
        GUILayout.BeginHorizontal();
        GUILayout.BeginVertical();
        GUILayout.BeginHorizontal();
        // The 00 format pads the id, so 7 is shown as "07".
        GUILayout.Label(string.Format("Sequence {0:00}", simulation.currentSequenceId));
        GUILayout.Label("Splices: " + simulation.spliceCount);
        if (currentPar != 0)
            GUILayout.Label("Par: " + currentPar);
        GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal();
        if (GUILayout.Button("New Sequence"))
        {
            simulation.NewSequence();
            targetSimulation.Reset();
            _lastFile = null;
            currentPar = 0;
        }
        if (GUILayout.Button("Save Sequence"))
            StartCoroutine(SaveSequence());
        if (_showSequences == true)
        {
            // The directory is listed again on every GUI event while the picker is open.
            var sequences = Directory.GetFiles(string.Format("{0}{1}", Application.dataPath, "/Resources/Sequences/"), "*.xml");
            
            for (var i = 0; i < sequences.Length; i++)
                sequences[i] = Regex.Replace(sequences[i], @"^.*/(.*).xml$", "$1");
                
            GUILayout.BeginVertical();
            _currentlySelectedSequence = GUILayout.SelectionGrid(_currentlySelectedSequence, sequences, 3);
            
            if (_currentlySelectedSequence >= 0)
            {
                // The extension is added back because LoadSequence joins the name directly onto
                // the sequences directory.
                _lastFile = string.Format("{0}.xml", sequences[_currentlySelectedSequence]);
                LoadSequence(_lastFile);
                _showSequences = false;
                _currentlySelectedSequence = -1;
            }

            if (GUILayout.Button("Cancel"))
            {
                _showSequences = false;
                _currentlySelectedSequence = -1;
            }
            GUILayout.EndVertical();
        }
        else if (GUILayout.Button("Load Sequence"))
            _showSequences = true;
        GUI.enabled = _enabled && _lastFile != null;
        if (GUILayout.Button("Reset"))
            LoadSequence(_lastFile);
        GUI.enabled = _enabled;
		if (GUILayout.Button("Cull"))
            simulation.ClearCommandsAbove(simulation.currentStep);
		if (GUILayout.Button("Clear"))
			simulation.ClearCommands();
        GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal();
        _levelFilePrefixTextField = GUILayout.TextField(_levelFilePrefixTextField);
        if (GUILayout.Button("Set File Prefix"))
        {
            _levelFilePrefix = _levelFilePrefixTextField;
            PlatformManager.Cloud.SetString("LevelFilePrefix", _levelFilePrefix);
        }
        GUILayout.Space(100);
        if (GUILayout.Button("Radial"))
        {
            // BroadcastMessage calls SetLayout on every component of the simulation object and its
            // children.
            simulation.BroadcastMessage("SetLayout", NodeLayout.RADIAL);
            targetSimulation.BroadcastMessage("SetLayout", NodeLayout.RADIAL);
        }
        if (GUILayout.Button("Linear"))
        {
            simulation.BroadcastMessage("SetLayout", NodeLayout.LINEAR);
            targetSimulation.BroadcastMessage("SetLayout", NodeLayout.LINEAR);
        }
        GUILayout.EndHorizontal();
        GUILayout.EndVertical();
        GUILayout.BeginVertical();
        _displayCommands = GUILayout.Toggle(_displayCommands, "Display Commands");
        if (_displayCommands == true)
        {
            GUILayout.BeginHorizontal();
            for (var i = 0; i < simulation.commandSets.Count; i++)
            {
                var commandSet = simulation.commandSets[i];
                // The column for the current step is tinted cyan, and the colour is set back to
                // white afterwards so later controls are not tinted.
                if (i == simulation.currentStep)
                    GUI.color = Color.cyan;
                else
                    GUI.color = Color.white;
                GUILayout.BeginVertical();
                foreach (Command command in commandSet.commands)
                    GUILayout.Label(command.ToString());
                GUILayout.EndVertical();
            }
            GUILayout.EndHorizontal();
            GUI.color = Color.white;
        }
        GUILayout.EndVertical();
        GUILayout.EndHorizontal();
    }
    
    public IEnumerator SaveSequence()
    {
        _enabled = false;
        var document = new XmlDocument();
        // The root element stores the sequence id and splice count that LoadSequence later reads
        // as the id and par.
        document.LoadXml("<simulation id=\"" + simulation.currentSequenceId + "\" splices=\"" + simulation.spliceCount + "\"/>");
        var start = document.CreateElement("start");
        var solution = document.CreateElement("solution");
        simulation.StepToStart();
        // The one-second waits let the simulation reach the stepped state before its XML is
        // captured.
        yield return new WaitForSeconds(1);
        simulation.GetXml(start, document);
        simulation.StepToEnd();
        yield return new WaitForSeconds(1);
        simulation.GetXml(solution, document);
        document.DocumentElement.AppendChild(start);
        document.DocumentElement.AppendChild(solution);
        // For prefix "lvl" and id 3, the file is saved as lvl_sequence_03.xml. The finally block
        // turns the GUI back on even if saving throws.
        try { document.Save(string.Format("{0}/Resources/Sequences/{1}_sequence_{2:00}.xml", Application.dataPath, _levelFilePrefix, simulation.currentSequenceId)); }
        finally { _enabled = true; }
    }
    
    public void LoadSequence(string file)
    {
        var document = new XmlDocument();
        document.Load(string.Format("{0}{1}{2}", Application.dataPath, "/Resources/Sequences/", file));
        var sequenceId = int.Parse(document.DocumentElement.GetAttribute("id"));
        currentPar = int.Parse(document.DocumentElement.GetAttribute("splices"));
        // The start element seeds the editable simulation, while the solution element goes to the
        // target simulation.
        simulation.LoadSequence(sequenceId, document.DocumentElement.SelectSingleNode("start"));
        targetSimulation.LoadSequence(sequenceId, document.DocumentElement.SelectSingleNode("solution"));
    }
}
