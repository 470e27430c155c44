/*
 * An editor heads-up display for building and saving levels, layered on the shared Hud base.
 * Button clicks in ButtonClicked create nodes, clear commands, toggle flags or start coroutines.
 * UpdateHud and OnGUI turn the shared flags into button transparency and an on-screen filename
 * prompt. SaveSequence waits for OnGUI to collect a name through waitingForFilename. It then
 * captures the simulation at its start and end steps as XML, writes it to cloud storage, and
 * reloads the saved level in player mode.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

[Serializable]
public class HudEditor : Hud {

    public TextMesh spliceCountText;
    public GameObject trashBin;
    public Camera hudCamera;
    public GameObject buttonsParent;
    public GameObject angelicIcon;
    public GameObject saveButton;
    
    private string spliceCountFormat;
    
    
    private string _filenameText;    

    private string currentFilename;
    /// <summary>
    /// Set by SaveSequence while it waits for a name; OnGUI clears it when Save or Cancel is
    /// pressed, which resumes the coroutine.
    /// </summary>
    private bool waitingForFilename = false;
    private bool saveCanceled = false;

    /// <summary>
    /// True whenever the simulation is past step 0; this blocks the Make* tool buttons and changes
    /// how Validate treats drops on the trash bin.
    /// </summary>
    private bool _isButtonsDisabled = false;

    private bool _showNotes = false;
    private bool _showSave = false;
    /// <summary>
    /// Guards SaveLevel so a second click does not start another SaveSequence; reset when the save
    /// finishes or is cancelled.
    /// </summary>
    private bool _isSaveButtonClicked = false;
    
    private bool _isSaveAllowed = true;
    
    private string _notes = String.Empty;

    /// <summary>
    /// Used as a 0/1 toggle; any nonzero value shows the angelic icon at full opacity and is
    /// written to the saved XML.
    /// </summary>
    private int _perfectOverRide = 0;

    private bool _noCommandSetFlag = false;

    private bool changeFlag = false;
    
    /// <summary>
    /// Holds the step last seen by UpdateHud, so button state changes only when the step does; -1
    /// forces a refresh on the next update.
    /// </summary>
    private int _lastStep = -1;
    
    public override void Awake()
    {
        // Set before base.Awake so the base initialisation already sees this option.
        selectivelyActivateScrubberButtons = true;
        base.Awake();

        UGC.SendMessage("InitializeUGC");
    }

    public override void Update() {
        if (simulation)
            UpdateDepthIndicator();
        
        if (Input.GetButtonDown("ToNextLevel"))
            StartCoroutine(GenerateSequence());
    } 
    
    public virtual void OnGUI()
    {
        // The filename prompt appears only while a save is both shown and waiting. Pressing Save
        // or Cancel clears waitingForFilename, which lets SaveSequence continue on its next frame.
        if (_showSave && waitingForFilename) {
            if (currentFilename == null)
                currentFilename = String.Empty;
            Debug.Log("filename:"+currentFilename);
            currentFilename = GUI.TextField(new Rect(90, 77, 160, 25), currentFilename);

            if (GUI.Button(new Rect(260, 77, 50, 25), "Save"))
                waitingForFilename = false;

            if (GUI.Button(new Rect(320, 77, 50, 25), "Cancel")) {
                waitingForFilename = false;
                saveCanceled = true;
            }
        }
        
        Level level = Splice.Slides.simulationSlide.GetCurrentLevel();
        // Outside the editor floaters are always allowed; inside it, the toggle's value is written
        // back to the current level each GUI pass.
        level.allowFloaters = !Application.isEditor || GUI.Toggle(new Rect(15, 150, 150, 25), level.allowFloaters, "Allow Floaters");
        
        if (_perfectOverRide != 0) {
            Color color = angelicIcon.renderer.material.color;
            color.a = 1.0f;
            angelicIcon.renderer.material.color = color;
        }
        else
        {
            Color color1 = angelicIcon.renderer.material.color;
            color1.a = 0.4f; 
            angelicIcon.renderer.material.color = color1;
        }
    }
    public override IEnumerator UpdateHud() {
        if (simulation) {
            if (simulation.hasMutationNode) {
    
                Color color = saveButton.renderer.material.color;
                color.a = 0.4f;
                saveButton.renderer.material.color = color;
                
                _isSaveAllowed = false;
            }
            else {
                
                Color color1 = saveButton.renderer.material.color;
                color1.a = 1.0f;
                saveButton.renderer.material.color = color1;
                
                _isSaveAllowed = true;
            }
            
            // With the "(!) " prefix _filenameText is never empty, so the title below falls back
            // to "Synthesizing Strand..." only when the level has command sets and no filename.
            _filenameText = (!_noCommandSetFlag ? String.Empty : "(!) ") + currentFilename; 
            
            // Button state is recomputed only when the step changes: step 0 enables the tool
            // buttons, and any other step dims them to 0.4 alpha and disables them.
            if (_lastStep != simulation.currentStep) {
                _lastStep = simulation.currentStep;

                if (_lastStep == 0)
                {
                    Color color = buttonsParent.renderer.sharedMaterial.color;
                    color.a = 1.0f;
                    buttonsParent.renderer.sharedMaterial.color = color;
                    _isButtonsDisabled = false;
                }
                else
                {
                    Color color1 = buttonsParent.renderer.sharedMaterial.color;
                    color1.a = 0.4f;
                    buttonsParent.renderer.sharedMaterial.color = color1;
                    _isButtonsDisabled = true;
                }
            }
                        
            string titleText = String.IsNullOrEmpty(_filenameText) ? "Synthesizing Strand..." : currentFilename;
            tooltip.SetEditLevel(titleText);
            tooltip.SetEditSplices(simulation.spliceCount, simulation.spliceCount);
        }
        
        return base.UpdateHud();
    }
    public override bool Validate(Node node) { 
        Ray ray = hudCamera.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit;
        
        // && binds tighter than ?:, so this returns false only when the pointer ray hits the trash
        // bin within 100 units and the buttons are enabled; every other case returns true.
        return trashBin.collider.Raycast(ray, out hit, 100) && !_isButtonsDisabled ? false : true; 
    }
    public override void Activate() {
        Level level = Splice.Slides.simulationSlide.GetCurrentLevel();
        
        // Copies the level's override so OnGUI and SaveSequence use it; a name already set through
        // SetFilename is kept.
        _perfectOverRide = level.perfectOverride;
        
        if (currentFilename == null)
            currentFilename = level.name;
        
        // Reset so the next UpdateHud refreshes the button state even if the step matches the
        // previous level's last step.
        _lastStep = -1;
        
        CheckCommandSets(level); 
        
        base.Activate();   
    }
    public virtual IEnumerator SaveSequence() {
        
        if (!simulation) yield break;

        Level level = Splice.Slides.simulationSlide.GetCurrentLevel();
       
        Debug.Log("(1)filename:"+currentFilename);
        // With no name, the coroutine yields each frame until OnGUI clears waitingForFilename; a
        // cancel then resets the save state and stops.
        if (currentFilename == null || currentFilename == String.Empty) {
            waitingForFilename = true;
            while (waitingForFilename)
                yield return null;

            if (currentFilename == null || saveCanceled) {
                saveCanceled = false;
                _showSave = false;
                _isSaveButtonClicked = false;
                yield break;
            }
        }

        XmlDocument document = new XmlDocument();
        // The root element carries sequence id, total splice count, the perfect override and the
        // allow-floaters flag as attributes.
        document.LoadXml("<simulation id=\"" + simulation.currentSequenceId + "\" splices=\"" + simulation.totalSpliceCount + "\" perfect_override=\"" + _perfectOverRide + "\" allow_floaters=\"" + level.allowFloaters + "\" />");
         
        XmlElement start = document.CreateElement("start");
        XmlElement solution = document.CreateElement("solution");
        XmlElement commands = document.CreateElement("commandSets");
        XmlElement floaters = document.CreateElement("floaters");

        // Stepping to the start and yielding one frame lets the simulation update before its start
        // layout and floaters are captured. The same is done at the end for the solution and
        // commands.
        simulation.StepToStart();
        yield return null;
        simulation.GetXml(start, document);
        simulation.GetFloaterXml(floaters, document);

        simulation.StepToEnd();
        yield return null;
        simulation.GetXml(solution, document);
        simulation.GetCommandXml(commands, document);

        document.DocumentElement.AppendChild(start);
        document.DocumentElement.AppendChild(solution);
        document.DocumentElement.AppendChild(floaters);
        document.DocumentElement.AppendChild(commands);
        
        XmlNode root = document.DocumentElement;
        // Saved under "published/" plus the chosen name; the result only picks the log message,
        // and the steps below run either way.
        bool fileWritten = PlatformManager.Cloud.SaveFile("published/" + currentFilename, root.OuterXml);

        string message = fileWritten? "Saved File" : "Didn't Save";
      
        Debug.Log(message);
        
        changeFlag = false;
        _showSave = false;
        
        string tempCurrentFilename = currentFilename;
        
        Splice.Mode.SetMode(GameMode.PLAYER);
        Splice.Mode.editorLevelLoaded = false;
        _isSaveButtonClicked = false;
        
        // The just-saved file is loaded back in player mode, and its path is sent to the UGC
        // object.
        Reload("published/" + tempCurrentFilename);
        UGC.SendMessage("TestToCloud", "published/" + tempCurrentFilename);
    }
    
    public virtual void Reload(string filename) {
        Level level = new Level();
        
        level.OverrideName(filename); 
        string xmlData = PlatformManager.Cloud.LoadFileForEditor(filename);
        Debug.Log("Temp data: " + xmlData);
        level.fileData = xmlData;
        level.LoadFromData();

        CheckCommandSets(level);
        Splice.Slides.simulationSlide.LoadLevel(level, true);
    }
    
    public virtual void SetFilename(string filename) {
        currentFilename = filename;
    }

    public virtual void DoneEditing() {
        // Clearing the name makes the next save prompt for one, and lets Activate take the next
        // level's name.
        currentFilename = null;
    }
    
    
    public virtual void NewLevel() {
        Splice.Slides.simulationSlide.NewSequence();
        currentFilename = null;
        _noCommandSetFlag = false;
    }
    public override void ButtonClicked(HudButton button) {
        if (!simulation) return;
        
        base.ButtonClicked(button);
        
        // SPLICE doubles as "no tool chosen": only a Make* button with enabled buttons changes it,
        // and that triggers node creation after the switch.
        NodeType toolType = NodeType.SPLICE; //default to SPLICE


        switch (button.type) {
            case "MakeNormal":
                if (!_isButtonsDisabled)
                {
                    changeFlag = true;
                    simulation.ClearCommands();
                    toolType = NodeType.NORMAL;
                }
                break;
                
            case "MakeGrow":
                if (!_isButtonsDisabled)
                {
                    changeFlag = true;
                    simulation.ClearCommands();
                    toolType = NodeType.GROW;
                }
                break;
                
            case "MakeSplit":
                if (!_isButtonsDisabled)
                {
                    changeFlag = true;
                    simulation.ClearCommands();
                    toolType = NodeType.SPLIT;
                }
                break;
                
            case "MakeKill":
                if (!_isButtonsDisabled)
                {
                    changeFlag = true;
                    simulation.ClearCommands();
                    toolType = NodeType.KILL;
                }
                break;
                
            case "Done":
                Splice.Mode.SetMode(GameMode.PLAYER);
                simulation.StepToStart();
                break;

            case "NewLevel":
                NewLevel();
                break;
            
            case "SaveLevelCopy":
                // StartCoroutine runs SaveSequence up to its first yield before returning. The
                // coroutine therefore sees a null name and opens the prompt. The old name is then
                // put back, so the prompt's text field starts with it.
                string oldName = currentFilename;
                currentFilename = null;
                _showSave = true;
                StartCoroutine(SaveSequence());
                currentFilename = oldName;
                break;
                 
            case "LoadLevel":
                Splice.ShowFileBrowser(gameObject);
                break;

            case "SaveLevel":
                if (_isSaveAllowed) {
                    // Each click toggles the prompt's visibility, but a save coroutine is started
                    // only if none is already running.
                    _showSave = !_showSave;

                    if (!_isSaveButtonClicked) {
                        StartCoroutine(SaveSequence());
                        _isSaveButtonClicked = true;
                    }
                    
                }
                break;
                
            case "MakeFirst":
                changeFlag = true;
                simulation.ClearCommands();
                break;
                
            case "Cull":
                changeFlag = true;
                simulation.ClearCommandsAbove(simulation.currentStep);
                break;

            case "Notes":
                _showNotes = !_showNotes;
                break;

            case "OverridePerfect":
                // Flips between 0 and 1; any nonzero value read from a level counts as on and
                // turns into 0.
                _perfectOverRide = _perfectOverRide != 0 ? 0 : 1;
                break;
                
            case "Generate":
                StartCoroutine(GenerateSequence());
                break;
        }
        
        if (toolType != NodeType.SPLICE) {
            // The new node gets a simulated mouse press, so it starts out as if the player had
            // just grabbed it.
            Node node = simulation.GetNewNode(toolType);
            node.OnMouseDown();
        }
    }
    public virtual IEnumerator GenerateSequence()
    {
        Node newNode = simulation.GetNewNode(NodeType.NORMAL);
        newNode.OnMouseDown();
        
        List<Node> spliceNodeList = new List<Node>();
        
        // Collects every child of "Nodes" that carries a Node component of type SPLICE. There must
        // be at least one, because Random.Range(0, 0) returns 0 and the index below would be out
        // of range.
        foreach (Transform child in simulation.transform.Find("Nodes")) {
            Node nodeScript = (Node)child.GetComponent(typeof(Node)); 
            if(nodeScript && nodeScript.nodeType == NodeType.SPLICE)
                spliceNodeList.Add(nodeScript);   
        }
        
        // Waits one frame after the new node is created before it is spliced in.
        yield return null;
        
        // The int overload of Random.Range excludes the upper bound, so any splice node in the
        // list can be picked.
        int theChosenOne = UnityEngine.Random.Range(0, spliceNodeList.Count);
        simulation.SpliceFastComplete(newNode, spliceNodeList[theChosenOne]);
      
        print(theChosenOne);
    }
    
    private void CheckCommandSets(Level level) {
        if (level != null)
        {
            // A level without commands only raises the "(!)" marker; commands already in the
            // simulation are left as they are. A null level changes nothing.
            if (level.commands == null)
                _noCommandSetFlag = true;
            else {
                _noCommandSetFlag = false;
                simulation.LoadCommands(level.commands);
            }
        }
    }
    
    private string currentFileFullPath {
        get {
            Debug.Log(currentFilename);

            // Drops the last 9 characters of levelDirectory, appends "UGC", and places
            // currentFilename plus ".xml" under that folder. Substring throws if levelDirectory is
            // shorter than 9 characters.
            return String.Format("{0}/{1}.xml", Splice.levelDirectory.Substring(0,Splice.levelDirectory.Length-9) + "UGC", currentFilename);
        }
    }
    
    private string GetCurrentFileFullPath(string filename)
    { 
        return String.Format("{0}/{1}.xml", Splice.levelDirectory.Substring(0,Splice.levelDirectory.Length-9) + "UGC", filename);
    }


    /// <summary>
    /// Receives "InitializeUGC" in Awake and "TestToCloud" with the published path after each save.
    /// </summary>
    public GameObject UGC;
}
