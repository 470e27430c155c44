using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml;

[System.Serializable]
public class Simulation : MonoBehaviour
{
	// For levels
	public bool editorMode = true;
	
	public Node mainNode;
	public NodeMap mainNodeMap;
	public List<CommandSet> commandSets = new List<CommandSet>();
	public int currentDepth;
	public int currentStep;
	public Node nodePrefab;
	public GameObject nodeContainer;
	public Node spliceNodePrefab;
	public bool splicePointsShown;
	public Node cursorNode;
	public Node cursorParentNode;
	public NodeOrientation cursorOrientation;
	public int currentSequenceId = -1;
	public bool acceptInput;
	public NodeConnector connectorPrefab;
	public GameObject connectorContainer;
	public MutateShimmer shimmerPrefab;
	public MutateShimmer shimmer;
	public bool winnableHack;
	public Slide slide;
	public FloaterTooltip floaterTooltipPrefab;
	
	// Output vars
	private int _spliceCount = 0;
	private bool _stepSfxOn = true;
	
	public NodeTree<Node> mainTree;
	public NodeTree<NodeData> dataTree;
	public bool nodesLifted;
	private List<Node> floaters = new List<Node>();
	public NodeCoordinate oldPosition;
	public NodeOrientation oldOrientation;
    
    public void Awake()
    {
		// Set up main node
		mainNode = Instantiate(nodePrefab, nodeContainer.transform.position, nodeContainer.transform.rotation) as Node;
		mainNode.transform.parent = nodeContainer.transform;
		mainNodeMap = mainNode.gameObject.AddComponent(typeof(NodeMap)) as NodeMap;
		mainNode.SendMessage("SetSimulation", this);
		mainNode.selectable = false; // Allow the tutorials to get through without people mucking it up
		
		
		if (shimmerPrefab)
		{
			shimmer = (MutateShimmer)Instantiate(shimmerPrefab, nodeContainer.transform.position, nodeContainer.transform.rotation);
			shimmer.transform.parent = nodeContainer.transform;
			HideMutate();
		}

		NewSequence();
    }
	
	public void ShowMutate()
	{
		if (shimmer && !shimmer.gameObject.active)
			shimmer.gameObject.SetActiveRecursively(true);
	}
	
	public void HideMutate()
	{
		// Hiding also clears hover and scale on the main node.
		if (shimmer && shimmer.gameObject.active) 
		{
			shimmer.gameObject.SetActiveRecursively(false);
			HoverNode(mainNode, false);
		}
	}
   
    public Node SpawnAddNode(NodeType nodeType)
    {
		Node newNode = GetNewNode(nodeType);
		newNode.gameObject.AddComponent(typeof(NodeMap));
    
	    return newNode;
    }
    
    public Node GetNewNode(NodeType nodeType)
    {
	    // Select prefab
	    Node newNodePrefab;
	    switch (nodeType)
	    {
		    case NodeType.SPLICE:
		    	newNodePrefab = spliceNodePrefab;
		    	break;
		    default:
		    	newNodePrefab = nodePrefab;
		    	break;
	    }

	    // Create Connector
	    NodeConnector newConnector = null;
	    if (connectorPrefab)
	    {
		    newConnector = Instantiate(connectorPrefab) as NodeConnector;
		    newConnector.transform.parent = connectorContainer.transform;
		}
	    
	    // Create node
	    Node newNode = Instantiate(newNodePrefab, nodeContainer.transform.position, nodeContainer.transform.rotation) as Node;
	    newNode.nodeType = nodeType;
	    // birthType keeps the type the node was created with; DuplicateAction uses it to pick the
	    // prefab.
	    newNode.birthType = nodeType;
	    newNode.transform.parent = nodeContainer.transform;
	    
	    if (connectorPrefab)
	    	newNode.connector = newConnector;

	    // A node created with a connector starts unselectable.
	    if (connectorPrefab)
	    	newNode.selectable = false;
		
		return newNode;
    }
   
    public CommandSet GetCommandSet(int step)
    {
	    int count = 0;
	    // Padding follows currentStep, not the requested step, and adds at most 10 sets per call.
	    // With 2 sets and currentStep 4 it adds 3, leaving 5. The index returned is still step, so
	    // callers pass currentStep.
	    while (commandSets.Count <= currentStep && count < 10)
	    {
		    commandSets.Add(new CommandSet());
		    count++;
	    }
	    
	    if (count == 10)
	    	print("WTF");
	    
	    return commandSets[step];
    }
	
	public int GetNodeValue(Node node)
	{
		// A split counts 2, any other node 1, a missing node 0; AttachSplicePoints compares sums
		// of these against 2.
		if (node)
			return (node.nodeType == NodeType.SPLIT) ? 2 : 1;
		else
			return 0;
	}

    public List<Node> GetNodesAtCurrentDepth()
    {
	    List<Node> nodesAtDepth = new List<Node>();
	    // When currentDepth is -1 this returns every node, because -1 is also the helper's
	    // all-nodes marker.
	    GetNodesAtDepthHelper(mainNode, 0, nodesAtDepth, currentDepth);
	    return nodesAtDepth;
    }
    
    public List<Node> GetAllNodes()
    {
	    List<Node> nodesAtDepth = new List<Node>();
	    GetNodesAtDepthHelper(mainNode, 0, nodesAtDepth, -1);
	    return nodesAtDepth;
    }
 
    private void GetNodesAtDepthHelper(Node node, int depth, List<Node> nodes, int desiredDepth)
    {
	    if (depth == desiredDepth)
	    {
		    nodes.Add(node);
	    }
	    else {
		    // -1 is the all-nodes marker: the depth passed down never equals it, so every node is
		    // added in pre-order. A matching depth stops the descent, so nodes below it are never
		    // visited.
		    if (desiredDepth == -1) nodes.Add(node);
		    if (node.leftNode)  GetNodesAtDepthHelper(node.leftNode,  depth + 1, nodes, desiredDepth);
		    if (node.rightNode) GetNodesAtDepthHelper(node.rightNode, depth + 1, nodes, desiredDepth);
	    }
    }

    public bool HasActions()
    {
	    // A negative currentDepth, taken from GetShallowestUnactivatedDepth, means no depth is
	    // left to mutate.
	    return (currentDepth >= 0);
    }
   
    public bool StepForward()
    {
	    // Seek runs even when there is no next step and false is returned.
	    Splice.Display.Seek(true);
	    if (currentStep + 1 >= commandSets.Count) 
	    {
            return false;
    	}
    	
    	currentStep++;
    	CommandSet commandSet = GetCommandSet(currentStep);
    	bool result = true; // Splices can't be checked here, as the actual splice counting events happen outside of the commandset

    	commandSet.Do(mainNode);
    	
    	RenderSequence();
    	
    	return result;
    }
    
	public bool StepBackward()
	{
	    bool result;
	    if (currentStep >= 0)
	    {
			CommandSet commandSet = GetCommandSet(currentStep);
			commandSet.Undo(mainNode);
			result = true;
		}
		else
			result = false;
		// Undoing step 0 still clamps currentStep to 0 and reports false. StepToStart loops only
		// while above 0, so set 0 is never undone there.
		if (--currentStep < 0)
		{
			currentStep = 0;
			result = false;
		}
		
		Splice.Display.Seek(false);
		RenderSequence();
		
		return result;
	}
	
	public IEnumerator StepToStep(int step)
	{
	    StartCoroutine(StepToStep(step, false));
	    // Returns an empty enumerator, so a caller yielding on this finishes at once while the
	    // started coroutine keeps stepping on its own.
	    return new object[0].GetEnumerator();
	}
	
	public IEnumerator StepToStep(int step, bool showSteps)
	{
	    while (currentStep > step && step >= 0)
	    {
		    StepBackward();
		    if (showSteps)
		    	yield return new WaitForSeconds(0.1f);
	    }
	    // Forward stepping also stops as soon as StepForward reports no next set.
	    while ((currentStep < step) && (step < commandSets.Count || HasActions()))
	    {
		    if (!StepForward()) yield break;
		    if (showSteps)
		    	yield return new WaitForSeconds(0.1f);
	    }
	}
	
	public void StopCoroutinesThenStep(int step, bool showSteps)
	{
		// This stops every other coroutine on this component too, not only earlier StepToStep
		// runs.
		StopAllCoroutines();
		StartCoroutine(StepToStep(step, showSteps));
	}
	
	// Play all steps in the chain
	public void StepToStart()
	{
		StepToStart(true);
	}
	public void StepToStart(bool playSound)
	{
		// Only MutateCurrentDepth reads this flag, so this mutes the mutate sound for the batch;
		// it is turned back on afterwards.
		_stepSfxOn = false;
		while (currentStep > 0)
			StepBackward();
		_stepSfxOn = true;
	}
	
	public void StepToEnd()
	{
		StepToEnd(true);
	}
	public void StepToEnd(bool playSound)
	{
		_stepSfxOn = false;
        // Step up to the higher depth
        int i = 0;
    	// First steps forward until GetShallowestUnactivatedDepth turns negative, then replays any
    	// sets still ahead. Each loop is capped at 100 iterations.
    	for (int depth = 0; depth >= 0 && i < 100; i++)
    	{
        	StepForward();
        	depth = mainNode.GetShallowestUnactivatedDepth();
        }
        if (i == 100) Debug.LogWarning("Depth cap reached. Something's broken.");
        
        // Step through the actual commands
        i = 0;
        for (int numCommandSets = commandSets.Count; currentStep+1 < numCommandSets && i < 100; i++)
        {
	        StepForward();
        }
        _stepSfxOn = true;
        if (i == 100) Debug.LogWarning("Step cap reached. Something's broken.");
	}
   
    public void MutateCurrentDepth()
    {
	    if (currentDepth == -1)
	    	return;
	    
	    // Later sets are dropped first, so a new mutation after stepping back discards the redo
	    // history instead of mixing with it.
	    ClearCommandSetsAbove(currentStep);
	    
	    currentStep++;
	    CommandSet commandSet = GetCommandSet(currentStep);
	    // All commands are built before any runs, so each one sees the tree as it was before this
	    // step.
	    List<Node> validNodes = mainNode.GetNodesAtRelativeDepth(currentDepth);
	    RunSimulation(validNodes, commandSet);
	    commandSet.Do(mainNode);

		if (_stepSfxOn)
			Splice.Sfx.PlaySound("Mutate", transform.position).ApplyEffect(new RandomPitchEffect(0.8f, 1.2f));
	    
	    RenderSequence();
    }
   
    public void RunSimulation(List<Node> nodes, CommandSet commandSet)
    {
		foreach (Node node in nodes)
	    {
		    // Only GROW, SPLIT and KILL nodes produce commands; an empty list leaves the set
		    // empty.
		    if (node.nodeType == NodeType.GROW)
		    {
		    	commandSet.Add( new GrowCommand(this, node) );
		    }
		    else if (node.nodeType == NodeType.SPLIT)
		    {
			   	// Add command
			   	commandSet.Add( new SplitCommand(this, node) );	    
			}
		    else if (node.nodeType == NodeType.KILL)
		    {
			   	// Add command
			   	commandSet.Add( new KillCommand(this, node) );	    
			}
	    }
    }
    
    public void RenderSequence()
    {
	    HighlightCurrentDepth();
	    mainNode.SetNames();
	    
	    mainNode.SendMessage("UpdatePositions");
	    SendMessageUpwards("SimulationUpdate");
	}
   
    public void Highlight(int depth, bool highlight)
    {
	    List<Node> nodes = mainNode.GetNodesAtRelativeDepth(depth);
	    foreach (Node node in nodes)
	    {
		    // Only non-NORMAL nodes get highlighted.
		    if (node.nodeType != NodeType.NORMAL)
		    	node.HighlightNode(true);
	    }
	}
   
    public void HighlightCurrentDepth()
    {
	    ClearHighlights(mainNode);
	    // Besides highlighting, this recomputes currentDepth, which HasActions, MutateCurrentDepth
	    // and hasMutationNode then read.
	    currentDepth = mainNode.GetShallowestUnactivatedDepth();
	    Highlight(currentDepth, true);
	}
   
   	public void ClearHighlights(Node node)
   	{
		foreach (Node subNode in node)
   		{
   			subNode.HighlightNode(false);
   		}
    }
   
    public void ClearCommandsAbove(int step)
    {
    	// Empties later sets but keeps them, so Count is unchanged; ClearCommandSetsAbove removes
    	// them instead.
    	for (int i = step+1; i < commandSets.Count; i++)
	    {
		    commandSets[i].Clear();
	    }
    }

    public void ClearCommandSetsAbove(int step)
    {
    	// Leaves Count at step+1: with 5 sets and step 2, two are removed and 3 remain.
    	while (commandSets.Count > step+1)
	    {
		    commandSets.RemoveAt(step+1);
	    }
    }
    
    public void ClearCommands()
    {
	    commandSets.Clear();
    	currentStep = 0;
    }
   
    public void HoverNode(Node node, bool hover)
    {
	    if (node)
	    {
	    	node.HoverNode(hover);
	    	node.ScaleNode(hover);
	    }
	}

    public void ShowSplicePoints(bool show)
    {
	    // Only show=true while hidden attaches points. Every other call, including show=true while
	    // already shown, detaches them and clears the flag.
	    if (show && !splicePointsShown)
	    {
		    AttachSplicePoints(mainNode);
		    SendMessageUpwards("EnablePunchthrough", true, SendMessageOptions.DontRequireReceiver);
		    splicePointsShown = true;
	    }
	    else {
		    DetachSplicePoints(mainNode);
		    SendMessageUpwards("EnablePunchthrough", false, SendMessageOptions.DontRequireReceiver);
		    splicePointsShown = false;
	    }
	    mainNode.SendMessage("UpdatePositions");
	}
   
   	private void AttachSplicePoints(Node node)
   	{
   		bool addedSplicePoint = false;
   		bool changeOrder = false;
   		
   		// process left node
   		if (node.leftNode)
	   		AttachSplicePoints(node.leftNode);
   		else
   		{
	   		// A point is offered only if the lifted subtree's value plus the existing sibling's
	   		// stays at most 2. A split cursor beside one child gives 3 and gets no point; a normal
	   		// cursor on a childless node gives 1.
	   		int rawValue = GetNodeValue(cursorNode) + GetNodeValue(node.rightNode);
   			if (rawValue <= 2)
   			{
		   		Node spliceNodeLeft = GetNewNode(NodeType.SPLICE);
		   		spliceNodeLeft.transform.position = node.transform.position;
		   		spliceNodeLeft.transform.rotation = node.transform.rotation;
		   		spliceNodeLeft.AttachTo(node);
   				addedSplicePoint = true;
	   		}
   		}
	   		
   		// process right node
   		if (node.rightNode)
	   		AttachSplicePoints(node.rightNode);
   		else if (!addedSplicePoint)
   		{
	   		// Reached only when no left point was added for this node, so each node gets at most
	   		// one child-side point.
	   		int rawValue = GetNodeValue(cursorNode) + GetNodeValue(node.leftNode);
   			if (rawValue <= 2)
   			{
		   		Node spliceNodeRight = GetNewNode(NodeType.SPLICE);
		   		spliceNodeRight.transform.position = node.transform.position;
		   		spliceNodeRight.transform.rotation = node.transform.rotation;
		   		spliceNodeRight.AttachTo(node);
		   		changeOrder = true;
	   		}
   		}
   		
   		// also add a middle (extra) node if there's a left and right, so there are safely 4 orientations per node
   		if ((addedSplicePoint && node.rightNode) || (changeOrder && node.leftNode))
   		{
	   		// The middle node is not attached as a child. It lives only in extraSpliceNode with
	   		// parentNode set, so DetachSplicePoints disposes it separately.
	   		Node spliceNodeMiddle = GetNewNode(NodeType.SPLICE);
	   		spliceNodeMiddle.transform.position = node.transform.position;
	   		spliceNodeMiddle.transform.rotation = node.transform.rotation;
	   		node.extraSpliceNode = spliceNodeMiddle;
	   		spliceNodeMiddle.parentNode = node;
   		}
	}
   
   	private void DetachSplicePoints(Node node)
   	{
   	    if (node.nodeType == NodeType.SPLICE)
   		{
	   		node.Dispose();
   		}
   		else {
	   		if (node.leftNode)
		   		DetachSplicePoints(node.leftNode);
	   		if (node.rightNode)
		   		DetachSplicePoints(node.rightNode);
   		
	   		if (node.extraSpliceNode)
	   		{
		   		node.extraSpliceNode.Dispose();
		   		node.extraSpliceNode = null;
	   		}
   		}
	}
	
	// Run from player action, so the command is inserted properly
	public void DoPlayerCommand(Command command)
	{
	    // Same history rule as MutateCurrentDepth: later sets are dropped, then the command runs
	    // as a new one-command step.
	    ClearCommandSetsAbove(currentStep);
	    
	    currentStep++;
	    CommandSet commandSet = GetCommandSet(currentStep);
	    commandSet.Add(command);
	    commandSet.Do(mainNode);
	}
   
    public void Detach(Node node)
    {
	    node.Detach();

		// Remove the node from any influence it may have on highlights or naming
	    HoverNode(node, false);
	    ClearHighlights(mainNode);
	    Highlight(currentDepth, true);
	    
	    AddFloater(node);
	    
	    mainNode.SetNames();
    }

    public void SpliceAction(Node node, Node parentNode, NodeOrientation orientation)
    {
	    DoPlayerCommand( new SpliceCommand(this, node, parentNode, orientation) );
	    
	    ClearHighlights(mainNode);
	    Highlight(currentDepth, true);

	    mainNode.SetNames();
    }
   
	public void SpliceStart(Node node)
	{
		if (node.selectable)
		{
			node.SetCursorMode(true);

			oldPosition = node.coordinate;
			oldOrientation = node.orientation;
		    
		    cursorNode = node;
		    cursorParentNode = cursorNode.parentNode;
		    cursorOrientation = cursorNode.orientation;
		    // Clearing parentNode lets the node move freely while lifted; its old parent and
		    // orientation stay in cursorParentNode and cursorOrientation for the drop.
		    cursorNode.parentNode = null;
		    
		    SetFreeNodeMap(cursorNode);
		    MakeNodePrimaryHash(cursorNode);
		    BlurFloaters(cursorNode, true);
		    
		    SendMessageUpwards("RemoveObject", cursorNode);
		    
		    nodesLifted = true;
		    
		    foreach (Node subNode in cursorNode)
		    	HoverNode(subNode, true);
		    ShowSplicePoints(true);

			Splice.Sfx.PlaySound("Pickup", cursorNode.transform.position).ApplyEffect(new RandomPitchEffect(0.8f, 1.2f));
		}
	}
   
	public bool SpliceComplete(Node node)
	{
	    Node targetNode = null;
		Ray ray = Camera.main.ScreenPointToRay(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0));
		RaycastHit hit;
		NodeOrientation orientation = default(NodeOrientation);
	    int layerMask = 1 << LayerMask.NameToLayer("SpliceTarget");
		if (Physics.Raycast(ray, out hit, Mathf.Infinity, layerMask))
		{
			Node spliceTargetNode = hit.collider.gameObject.GetComponent(typeof(Node)) as Node;
			if (spliceTargetNode)
			{
				targetNode = spliceTargetNode.parentNode;
				orientation = spliceTargetNode.orientation;
			}
		}
		
		nodesLifted = false;
		BlurFloaters(node, false);
	    node.SetCursorMode(false);
		ShowSplicePoints(false);
		
		// Add node back as a parent or floater

		Level currentLevel = Splice.Slides.simulationSlide.GetCurrentLevel();
		// True when dropped on empty space in a level that allows floaters.
		bool doDetach = !targetNode && currentLevel.allowFloaters;
		if (!doDetach && !IsFloater(cursorNode))
			Destroy(cursorNode.GetComponent(typeof(NodeMap))); // Remove the free nodemap (added when it was selected)
		else
			SendMessageUpwards("AddObject", node.gameObject);
		if (cursorParentNode)
		{
			// The lifted node is first put back under its old parent at its old orientation, so
			// any splice or detach recorded below starts from the tree as it was before the lift.
			cursorParentNode.Append(cursorNode, cursorOrientation);
			if (doDetach) DoPlayerCommand( new DetachCommand(this, node) );
		}
		
		bool result = false;
		// A drop counts as a move only onto a different parent or a different orientation;
		// dropping it back where it came from returns false.
		if (targetNode && (targetNode != cursorParentNode || orientation != oldOrientation))
		{
			if (cursorParentNode) 
			{
				SpliceAction(cursorNode, targetNode, orientation);
				if (cursorParentNode && targetNode != cursorParentNode) cursorParentNode.RemoveNode(cursorNode);
			}
			else {
				if (IsFloater(cursorNode))
					DoPlayerCommand( new AttachCommand(this, cursorNode, targetNode, orientation) );	
				else
					targetNode.Append(cursorNode, orientation);
			}
			
			// Sound
			Splice.Sfx.PlaySound("Place", targetNode.transform.position).ApplyEffect(new RandomPitchEffect(0.8f, 1.2f));

			result = true;
		}
		else {
			if (!currentLevel.allowFloaters)
			{
				Vector3 soundPos;
				// Without floaters, a node that had no parent has nowhere to go and is disposed;
				// one with a parent stays where it was restored.
				if (cursorParentNode == null)
				{
					cursorNode.Dispose();
					soundPos = transform.position;
				}
				else
					soundPos = cursorParentNode.transform.position;
				Splice.Sfx.PlaySound("Cancel", soundPos);
				result = false;
			}
			else if (!targetNode && !cursorParentNode)
			{
				// If the node is already a floater, AddFloater's Contains check keeps it from
				// being listed twice.
				AddFloater(cursorNode);
			}
		}
		
		// Clean up
		foreach (Node subNode in cursorNode)
			HoverNode(subNode, false);
		cursorNode = null;
		cursorParentNode = null;

		// Rerender
		HighlightCurrentDepth();
		mainNode.SendMessage("UpdatePositions");
		SendMessageUpwards("SimulationUpdate");
		
		return result;
	}
	
	public bool SpliceFastComplete(Node node, Node spliceTargetNode)
	{
		NodeOrientation orientation = spliceTargetNode.orientation;
		Node targetNode = spliceTargetNode.parentNode;
		
		nodesLifted = false;
		BlurFloaters(node, false);
	    node.SetCursorMode(false);
		ShowSplicePoints(false);

		// Same flow as SpliceComplete with the splice node given instead of found by raycast;
		// unlike it, this sends no SimulationUpdate upwards.
		Level currentLevel = Splice.Levels.currentLevel;
		bool doDetach = !targetNode && currentLevel.allowFloaters;
		if (!doDetach && !IsFloater(cursorNode))
			Destroy(cursorNode.GetComponent(typeof(NodeMap))); // Remove the free nodemap (added when it was selected)
		else
			SendMessageUpwards("AddObject", node.gameObject);
		
		if (cursorParentNode)
		{
			cursorParentNode.Append(cursorNode, cursorOrientation);
			if (doDetach) DoPlayerCommand( new DetachCommand(this, node) );
		}
		
		bool result = false;
		if (targetNode && (targetNode != cursorParentNode || orientation != oldOrientation))
		{
			if (cursorParentNode) 
			{
				SpliceAction(cursorNode, targetNode, orientation);
				if (cursorParentNode && targetNode != cursorParentNode) cursorParentNode.RemoveNode(cursorNode);
			}
			else {
				if (IsFloater(cursorNode))
					DoPlayerCommand( new AttachCommand(this, cursorNode, targetNode, orientation) );	
				else
					targetNode.Append(cursorNode, orientation);
			}
			
			// Sound
			Splice.Sfx.PlaySound("Place", targetNode.transform.position).ApplyEffect(new RandomPitchEffect(0.8f, 1.2f));

			result = true;
		}
		else {
			if (!currentLevel.allowFloaters)
			{
				Vector3 soundPos;
				if (cursorParentNode == null)
				{
					cursorNode.Dispose();
					soundPos = transform.position;
				}
				else
					soundPos = cursorParentNode.transform.position;
				Splice.Sfx.PlaySound("Cancel", soundPos);
				result = false;
			}
			else if (!targetNode && !cursorParentNode)
			{
				AddFloater(cursorNode);
			}
		}
		
		foreach (Node subNode in cursorNode)
			HoverNode(subNode, false);
		cursorNode = null;
		cursorParentNode = null;

		// Rerender
		HighlightCurrentDepth();
		mainNode.SendMessage("UpdatePositions");
		
		return result;
	}
	
	public void DeselectCursor()
	{
		if (cursorNode) 
			SpliceComplete(cursorNode);
	}
	
	public void DeleteCursor()
	{
		// Deleting is allowed only at step 0, and cursorNode must be set.
		if (currentStep != 0) return;
		
		RemoveFloater(cursorNode);
		cursorNode.DisposeRecursively();
		cursorNode = null;
		cursorParentNode = null;
		ShowSplicePoints(false);

		mainNode.SendMessage("UpdatePositions");
	}
    
    public void SetFreeNodeMap(Node node)
    {
	    NodeMap nodeMap = node.GetComponent<NodeMap>();
	    if (!nodeMap) nodeMap = node.gameObject.AddComponent<NodeMap>();
		nodeMap.SetSimulation(this);
	    nodeMap.SetLayout(NodeLayout.RADIAL);
	    // A quarter turn, 90 degrees, for the radial layout. An existing NodeMap is reused, not
	    // replaced.
	    nodeMap.spread = Mathf.PI/2;
		nodeMap.UpdatePositions();
    }
   
    public Node GetFloaterByHash(string hash)
    {
	    foreach (Node node in floaters)
	    {
		    if (node.hash() == hash)
		    	return node;
	    }
	    return null;
    }
    
    public void AddTooltipToNode(Node node)
    {
	    FloaterTooltip tooltip = (FloaterTooltip)Instantiate(floaterTooltipPrefab, node.transform.position, node.transform.rotation);
	    tooltip.transform.parent = node.transform;
	    tooltip.name = "Tooltip"; // Clone isn't pretty
	    tooltip.SetLabel(node);
	    tooltip.slide = slide;
    }
    
	public void AddFloater(Node node)
	{
		if (!floaters.Contains(node)) floaters.Add(node);
	
		ClearHighlights(node);
		// MakeNodeIndependent is not an iterator, so its body runs right here during the call;
		// StartCoroutine only receives an empty enumerator.
		StartCoroutine(MakeNodeIndependent(node));
		
		SendMessageUpwards("AddObject", node.gameObject);
		node.SetFloaterMode(true);
		node.SetChildrenSelectable(false);
	}
    
	public void RemoveFloater(Node node)
	{
		floaters.Remove(node);
		
		SendMessageUpwards("RemoveObject", node.gameObject);
		
		// Transform node back
		MakeNodeDependent(node);
		node.SetFloaterMode(false);
		node.SetChildrenSelectable(true);
	}
	
	public bool IsFloater(Node node)
	{
		return floaters.Contains(node);
	}
    
    public void KillFloaters()
    {
	    // Runs backwards because RemoveFloater takes each node out of the list being walked.
	    for (int i = floaters.Count-1; i >= 0; i--)
	    {
		    Node floater = floaters[i];
		    RemoveFloater(floater);
		    floater.DisposeWithEffectRecursively();
	    }
   }
   
    public void SoftKillFloaters()
    {
	    // Floaters are only hidden, not removed, so hasFloaters stays true and Reset later
	    // disposes them.
	    foreach (Node floater in floaters)
	    {
		    floater.PlayDisposeEffectRecursively();
		    foreach (Node node in floater)
				node.gameObject.SetActiveRecursively(false);
	    }
   }

   	public IEnumerator MakeNodeIndependent(Node node)
	{
	    if (!node.GetComponent<NodeMap>()) SetFreeNodeMap(node); // Allows it to be free from the parentNode
	    node.BroadcastMessage("DestroyTooltip", null, SendMessageOptions.DontRequireReceiver);
	    AddTooltipToNode(node);
	    return new object[0].GetEnumerator();
	}
	
	public void MakeNodeDependent(Node node)
	{
		NodeMap nodeMap = node.GetComponent<NodeMap>();
		if (nodeMap) Destroy(nodeMap);
		
	    node.BroadcastMessage("DestroyTooltip", null, SendMessageOptions.DontRequireReceiver);
	}

	private void MakeNodePrimaryHash(Node node)
	{
		if (IsFloater(node))
		{
			floaters.Remove(node);
			// Moving the lifted floater to the front makes GetFloaterByHash return it first when
			// several floaters share a hash.
			floaters.Insert(0, node);
		}
	}
	
	private void BlurFloaters(Node except, bool blur)
	{
		// While dragging, other floaters go to the DepthOfField layer and the dragged one is left
		// alone; on drop they return to Default.
		int layer = LayerMask.NameToLayer(blur ? "DepthOfField" : "Default");
		foreach (Node node in floaters)
		{
			if (node != except)
				SetNodeLayer(node, layer);
		}
	}
	
	private void SetNodeLayer(Node node, int layer)
	{
		foreach (Node subNode in node)
		{
			SetLayerRecursively(subNode.gameObject, layer);
		}
	}
	
	private void SetLayerRecursively(GameObject obj, int newLayer)
    {
	    if (null == obj)
        	return;
        
        obj.layer = newLayer;
        
        foreach (Transform child in obj.transform)
        {
	        if (null == child)
	          continue;
	        
	        SetLayerRecursively(child.gameObject, newLayer);
	    }
	}
	
	public Node DuplicateAction(Node node)
	{
		// The prefab follows birthType while the copy takes the current nodeType. Subtrees are
		// copied recursively; the copy gets no NodeMap here.
		Node newNode = GetNewNode(node.birthType);
		newNode.nodeType = node.nodeType;
		newNode.transform.position = node.transform.position;
		newNode.transform.rotation = node.transform.rotation;
		
		if (node.leftNode)
			newNode.Append(DuplicateAction(node.leftNode));
		
		if (node.rightNode)
			newNode.Append(DuplicateAction(node.rightNode));
		
		return newNode;
	}
	
	public void MakeInert()
	{ // Cease input, removing it from any future work done by simulations
		// Destroys only this component; the nodes and the GameObject stay.
		Destroy(this);
	}
	
	public void NewSequence()
	{
		currentSequenceId = GetNewSequenceId();
		Reset();
	}
	
	public void LoadCommands(XmlNode xml)
	{
		if (xml != null)
		{
			commandSets.Clear();
			
			foreach (XmlNode commandSetXml in xml.SelectNodes("commandSet"))
			{
				CommandSet commandSet = new CommandSet(this, commandSetXml);
				commandSets.Add(commandSet);
			}
		}
	}
	
	public void LoadSequence(int id, XmlNode xml)
	{
		Reset();
		if (mainNode) mainNode.transform.localScale = Vector3.one;
		winnableHack = true;
		currentSequenceId = id;
		// The tree under mainNode is read from the first child of xml, which must be an element.
		LoadNode(mainNode, xml.FirstChild as XmlElement);
		RenderSequence();
		HighlightCurrentDepth();
		
		if (acceptInput)
			Splice.Sfx.PlaySound("LevelStart", transform.position);
	}
	
	public void LoadFloaters(XmlElement xml)
	{
		foreach (XmlElement childNode in xml.SelectNodes("node"))
		{
	        // x is random between -1 and 1, with y -1 and z 1, scaled to length 5; x = 0 gives
	        // about (0, -3.54, 3.54).
	        Vector3 randomPosition = new Vector3(Random.value*2-1, -1, 1);
	        randomPosition.Normalize();
	        randomPosition *= 5;
	        // Enum.Parse is case-sensitive and throws on a name that is not a NodeType member.
	        NodeType nodeType = (NodeType)System.Enum.Parse(typeof(NodeType), childNode.GetAttribute("type"));
		    
		    Node node = GetNewNode(nodeType);
	        node.transform.localPosition = randomPosition;
			LoadNode(node, childNode);
	        AddFloater(node);
	        SetFreeNodeMap(node);
		}
	}
	
	// Loads any node, calls LoadNode on children
	public Node LoadNode(Node node, XmlElement xml)
	{
		Node leftNode = null;
		// The first child becomes the left node and the second the right; later siblings are
		// ignored. Children must be elements, since anything else cast here becomes null.
		if (xml.FirstChild != null)
		{
			XmlElement childNode = xml.FirstChild as XmlElement;
			NodeType nodeType = (NodeType)System.Enum.Parse(typeof(NodeType), childNode.GetAttribute("type"));
			leftNode = GetNewNode(nodeType);
			node.Append(leftNode);
			LoadNode(leftNode, xml.FirstChild as XmlElement);
		}
		
		Node rightNode = null;
		if (xml.FirstChild != null && xml.FirstChild.NextSibling != null)
		{
			XmlElement childNode = xml.FirstChild.NextSibling as XmlElement;
			NodeType nodeType = (NodeType)System.Enum.Parse(typeof(NodeType), childNode.GetAttribute("type"));
			rightNode = GetNewNode(nodeType);
			node.Append(rightNode);
			LoadNode(rightNode, xml.FirstChild.NextSibling as XmlElement);
		}
		
		// Returns the left child if one was created, else the right, else null. The given node's
		// own type is never read here; the caller creates it.
		return (leftNode) ? leftNode : ((rightNode) ? rightNode : null);
	}
	
	public int GetNewSequenceId()
	{
		// Always 0, so every new sequence gets id 0.
		return 0;
	}
	
	
	/* Serializing Output */

	public void GetXml(XmlElement element, XmlDocument document)
	{
		GetNodeXml(mainNode, element, document);
	}
	
	public void GetFloaterXml(XmlElement element, XmlDocument document)
	{
		foreach (Node node in floaters)
		{
			GetNodeXml(node, element, document);
		}
	}
	
	public void GetNodeXml(Node node, XmlElement parentElement, XmlDocument document)
	{
	    XmlElement element = document.CreateElement("node");
	    element.SetAttribute("type", node.nodeType.ToString());
	    parentElement.AppendChild(element);
	    
	    // Left is written before right, the order LoadNode reads back as first and second child.
	    if (node.leftNode) GetNodeXml(node.leftNode, element, document);
	    if (node.rightNode) GetNodeXml(node.rightNode, element, document);
	}
	
	public XmlElement GetCommandXml(XmlElement element, XmlDocument document)
	{
		foreach (CommandSet commandSet in commandSets)
			element.AppendChild(commandSet.GetXml(document));
		return element;
	}
	
	public Bounds GetBounds()
	{
		// Starts as a 1-unit box at the simulation's position, so that point is always inside the
		// result. Every node needs a collider.
		Bounds output = new Bounds(transform.position, Vector3.one);
		foreach (Node node in mainNode)
			output.Encapsulate(node.collider.bounds);
		return output;
	}

    public void Reset()
    {
        // mainNode itself is kept; only its subtrees and all floaters are disposed.
        if (mainNode && mainNode.leftNode) mainNode.leftNode.DisposeRecursively();
        if (mainNode && mainNode.rightNode) mainNode.rightNode.DisposeRecursively();
		
        commandSets.Clear();
		currentDepth = 0;
        currentStep = 0;

        foreach (Node node in floaters)
        {
	        node.DisposeRecursively();
	    }
        floaters.Clear();
        
        Highlight(0, true);
    }
    
	// Handles counting splices.
	public int spliceCount
	{
		get
		{
			_spliceCount = 0;
			Splice splice = (Splice)Managers.GetInstance();
			// Counts steps 0 through currentStep, clamped to the last set. Each step adds at most
			// 1 even if it holds both a splice and an attach; attach or detach steps count only
			// when the Splice settings say so.
			int lastStep = Mathf.Min(currentStep, commandSets.Count - 1);
			for (int i = 0; i <= lastStep; i++)
			{
				CommandSet commandSet = commandSets[i];
				if (commandSet.hasSplices) _spliceCount++;
				else if (splice.attachCountsAsSplice && commandSet.hasAttach) _spliceCount++;
				else if (splice.detachCountsAsSplice && commandSet.hasDetach) _spliceCount++;
			}
			return _spliceCount;
		}
	}
	
    public int totalSpliceCount
    {
		get
		{
			_spliceCount = 0;
			Splice splice = (Splice)Managers.GetInstance();
			// Unlike spliceCount, this also counts sets ahead of currentStep, i.e. steps undone
			// but not discarded.
			int lastStep = commandSets.Count - 1;
			for (int i = 0; i <= lastStep; i++)
			{
				CommandSet commandSet = commandSets[i];
				if (commandSet.hasSplices) _spliceCount++;
				else if (splice.attachCountsAsSplice && commandSet.hasAttach) _spliceCount++;
				else if (splice.detachCountsAsSplice && commandSet.hasDetach) _spliceCount++;
			}
			return _spliceCount;
		}
	}
	
	public bool hasFloaters { get { return (floaters.Count > 0); } }
	
	public bool hasMutationNode
	{
		get
		{
		    List<Node> nodes = GetNodesAtCurrentDepth();
		    foreach (Node node in nodes)
		    {
			    if (node.nodeType == NodeType.GROW || node.nodeType == NodeType.SPLIT || node.nodeType == NodeType.KILL)
			    	return true;
		    }
		    
		    return false;
		}
	}
}
