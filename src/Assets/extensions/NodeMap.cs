/*
 * Lays out a binary tree of Node components rooted on this object, either fanned out radially or
 * stacked linearly, and animates it. UpdatePositions rebuilds the whole layout: it orients the
 * root, computes each node's target position, and records radial targets in nodePositions. Update
 * then adds a depth-dependent cosine sway to those recorded positions every frame. Every property
 * setter re-runs UpdatePositions, which reads the simulation, so SetSimulation must be called
 * before any of them. Randomize is a coroutine that keeps shifting the fan's spread until Restore
 * clears the alive flag.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

[Serializable]
public class NodeMap : MonoBehaviour {
    /// <summary>
    /// Distance between rings per depth level in the radial layout, and between rows and sibling
    /// slots in the linear one.
    /// </summary>
    public float radius = 2.2f;

    private Simulation simulation;
    /// <summary>
    /// Angular width of the radial fan in radians; 3π/2 is 270 degrees, centred on straight down.
    /// </summary>
    private float _spread = (3f/2f*Mathf.PI);
    private float _xSpacing = 0.25f;
    private float _ySpacing = 2;
    private Node _rootNode;
    private NodeLayout _layout = NodeLayout.RADIAL;
    public float nodeSpringForceMultiplier = 7;
    public float nodeSpringDampingMultiplier = 0.15f;
    public float subtleWaveSpeed = 0.5f;
    public float subtleWaveBaseMagnitude = 0;
    public float subtleWaveDepthMagnitude = 0.1f;
    public float subtleWaveOffset = 0.6f;
    private float _subtleWave = 0;
    private Vector3 subtleWaveDirection = new Vector3(1,0,0);
    /// <summary>
    /// Base positions from the last radial layout, without sway; Update adds the wave to these, so
    /// offsets never accumulate.
    /// </summary>
    private Dictionary<Node, Vector3> nodePositions = new Dictionary<Node, Vector3>();
    private Node hoverNode;
    private bool isHovering;
    private bool resetNodes = false;
    public float hoverAnimationAmount = 1f;
    public Node ghostNodePrefab;
    private GameObject currentGhostTree;
    private Node currentGhostRoot;

    public virtual void Update() {
        // Phase advances by subtleWaveSpeed radians per second and wraps at 2π so it stays
        // bounded.
        _subtleWave = (_subtleWave + Time.deltaTime * subtleWaveSpeed) % (2f*Mathf.PI);
        UpdateWaveOffset(_rootNode, 0);

        // Hover state unwinds one step per frame: a set hoverNode is cleared first, then
        // isHovering clears and raises resetNodes for exactly one frame.
        if (hoverNode) {
            hoverNode = null;
        } else if (isHovering) {
            isHovering = false;
            resetNodes = true;
        } else if (resetNodes) {
            resetNodes = false;
        }
    }

    private void UpdateWaveOffset(Node node, float depth) {
        if (node == null) return;
        // Amplitude grows with depth and phase lags by subtleWaveOffset per level; with the
        // defaults, depth 2 gets amplitude 0 + 0.1*2 = 0.2 and lags 1.2 radians, while the root at
        // depth 0 gets amplitude 0 and does not move.
        float offset = Mathf.Cos(_subtleWave + (depth * subtleWaveOffset)) * (subtleWaveBaseMagnitude + (subtleWaveDepthMagnitude * depth));
        
        // Only nodes with a recorded base sway; the node's own SetNodePosition is called so
        // nodePositions keeps the unswayed base.
        if (nodePositions.ContainsKey(node)) node.SetNodePosition(nodePositions[node] + subtleWaveDirection * offset, simulation.slide.normal);

        if (node.leftNode)  UpdateWaveOffset(node.leftNode, depth + 1);
        if (node.rightNode) UpdateWaveOffset(node.rightNode, depth + 1);
    }

    private void DisableRenderersUpwards(Node node) {
        node.gameObject.GetComponent<Renderer>().enabled = false;
        if (node.parentNode != null) DisableRenderersUpwards(node.parentNode);
    }

    // MOVE W/ SLIDE ////////////////////////////////////////////

    public virtual void SetSimulation(Simulation value) {
        simulation = value;
    }


    // PROPERTIES ///////////////////////////////////////////////
    
    public virtual void SetLayout(NodeLayout value) {
        // Goes through the layout property, so the tree is re-laid out at once.
        layout = value;
    }

    public virtual void UpdatePositions() {
        // Cleared first so nodes dropped from the tree since the last layout stop swaying.
        nodePositions.Clear();

        // The root Node must sit on this same game object.
        _rootNode = GetComponent(typeof(Node)) as Node;

        // Root should orient to slide up.
        if (!simulation.IsFloater(_rootNode)) {
            _rootNode.UpdateOrientation(simulation.slide.normal, simulation.slide.transform.up);
        } else {
            _rootNode.LookAtNode(simulation.mainNode, simulation.mainNode);
        }

        // LINEAR needs subtree weights first because DrawTree spaces each child by its neighbour's
        // weight.
        switch (_layout) {
        case NodeLayout.LINEAR:
            CalculateWeights(_rootNode);
            DrawNode(_rootNode, Vector3.zero);
            break;
        case NodeLayout.RADIAL:
            UpdatePositionsRadial(_rootNode, 0, 0);
            break;
        }

        // Sway runs along the slide's right axis.
        subtleWaveDirection = simulation.slide.transform.right;
    }

    private void SetNodePosition(Node node, Vector3 position, Vector3 normal) {
        // Stores the base for the sway and pushes this map's spring settings onto the node before
        // moving it.
        nodePositions[node] = position;
        node.springForceMultiplier = nodeSpringForceMultiplier;
        node.springDampingMultiplier = nodeSpringDampingMultiplier;
        node.SetNodePosition(position, normal);
    }

    public virtual Vector3 GetPositionRadial(int depth, float section) {
        // Depth d has 2^d equal slots across the spread and a node sits at the centre of its slot;
        // with spread 3π/2 at depth 1, section 0 gives angle -7π/8 and section 1 gives -π/8,
        // symmetric about -π/2, while depth 0 lands at distance 0, the origin.
        float divisions = Mathf.Pow(2, depth);
        float spreadRadians = spread;

        // Hard fucking core mode.
        if (Splice.hardFuckingCoreMode) spreadRadians = depth * spread;

        // With the Splice mode flag on, spread is multiplied by depth, so deeper levels fan wider.
        float angle = -Mathf.PI/2 - spreadRadians/2 + (spreadRadians * (section + 0.5f)/divisions);

        // If our root node has scaled to fit within the slide, we should remove the root node's scale here
        // and re-apply at the end so that our child nodes don't get scaled.
        Vector3 actualScale = _rootNode.transform.localScale;
        // Reads _rootNode, which UpdatePositions assigns, so this must run after it.
        _rootNode.transform.localScale = Vector3.one;
        Vector3 newPosition = new Vector3(Mathf.Cos(angle), Mathf.Sin(angle), 0);
        // Ring distance is radius times depth, and each level is pushed 0.75 toward negative local
        // z.
        newPosition *= radius * depth;
        newPosition.z = -depth * 0.75f;
        newPosition = transform.TransformPoint(newPosition);
        _rootNode.transform.localScale = actualScale;

        return newPosition;
    }

    // NOTE: Depth starts at 0.
    private void UpdatePositionsRadial(Node node, int depth, float section) {
        // Children take slots 2*section (left) and 2*section+1 (right) one level down, halving the
        // parent's arc.
        Vector3 newPosition = GetPositionRadial(depth, section);

        SetNodePosition(node, newPosition, simulation.slide.normal);
        node.rotationCenter = transform.position;

        bool boost;
        bool spliceLeft = false;
        bool spliceRight = false;
        if (node.leftNode) {
            // Boost when the right child is missing, or when the left is not a SPLICE while the
            // right is; && binds tighter, so a null right child short-circuits before it is read.
            // A boosted left child moves to 2*section+0.5, the centre of the parent's arc: for
            // parent section 0 at depth 1, slot 0.5 of 4 centres at (0.5+0.5)/4 = 1/4 of the
            // spread, directly under the parent.
            boost = (node.rightNode == null) || !(node.leftNode.nodeType == NodeType.SPLICE) && node.rightNode.nodeType == NodeType.SPLICE;
            // A right sibling flagged wasOccupiedHack cancels the boost, keeping the left child in
            // its own slot.
            if (boost && node.rightNode && node.rightNode.wasOccupiedHack) boost = false;
            UpdatePositionsRadial(node.leftNode, depth + 1, 2 * section + (boost ? 0.5f : 0));
            if (node.leftNode.nodeType == NodeType.SPLICE) spliceLeft = true;
        }

        if (node.rightNode) {
            boost = (node.leftNode == null) || !(node.rightNode.nodeType == NodeType.SPLICE) && node.leftNode.nodeType == NodeType.SPLICE;
            if (boost && node.leftNode && node.leftNode.wasOccupiedHack) boost = false;
            // Mirror of the left case: a boosted right child drops from 2*section+1 to the same
            // centred slot 2*section+0.5.
            UpdatePositionsRadial(node.rightNode, depth + 1, 2 * section + 1 + (boost ? -0.5f : 0));
            if (node.rightNode.nodeType == NodeType.SPLICE) spliceRight = true;
        }

        if (node.extraSpliceNode) {
            // The extra splice node takes the slot opposite the splice child; if neither child is
            // a SPLICE it is only warned about, not placed.
            if (spliceLeft) UpdatePositionsRadial(node.extraSpliceNode, depth + 1, 2 * section + 1);
            else if (spliceRight) UpdatePositionsRadial(node.extraSpliceNode, depth + 1, 2 * section);
            else Debug.LogWarning("Extraneous extra SpliceNode found.");
        }
    }

    public virtual Vector3 GetPositionLinear(int depth, float section) {
        float divisions = Mathf.Pow(2, depth);
        // Same slot halving laid along a row: depth 1 with radius 2.2 puts section 0 at x=-1.1 and
        // section 1 at x=1.1, both at y=-2.2, in local space.
        float x = radius * (section + 0.5f - (divisions / 2));
        float y = -depth * radius;

        return transform.TransformPoint(new Vector3(x, y , 0));
    }

    public virtual int CalculateWeights(Node node) {
        
        // SPLICE nodes count 0 and others 1, so weight is the number of non-splice nodes in the
        // subtree, stored on each node for DrawTree.
        node.weight = (node.nodeType == NodeType.SPLICE) ? 0 : 1;

        int leftWeight = 0;
        int rightWeight = 0;

    	if (node.leftNode)  leftWeight  = CalculateWeights(node.leftNode);
    	if (node.rightNode) rightWeight = CalculateWeights(node.rightNode);

    	node.weight += leftWeight + rightWeight;
    	
    	return node.weight;
    }

    private void DrawNode(Node node, Vector3 position) {
    	// Set positions of node and its child branches

        SetNodePosition(node, node.transform.TransformPoint(position), simulation.slide.normal);
        		
    	// Positions passed down are in the root's local space, starting at zero.
    	if (node.leftNode)  DrawTree(node, node.leftNode, position, NodeOrientation.LEFT);
    	if (node.rightNode) DrawTree(node, node.rightNode, position, NodeOrientation.RIGHT);
    }
    
    
    private void DrawTree(Node root, Node node, Vector3 parentPosition, NodeOrientation nodeOrientation) {
        // For each node/child pair, set node position depending
        // on node's parentheses orientation (L/R, T/B)

    	int neighborSubtreeWeight = 0;
        // A child shifts outward by its neighbour's subtree weight times xSpacing; neighbour
        // weight 3 with xSpacing 0.25 moves it 0.75 sideways and ySpacing 2 below its parent.
        if (node.neighbor != null) neighborSubtreeWeight += node.neighbor.weight;
        
        Vector3 delta = new Vector3();
        if (nodeOrientation == NodeOrientation.LEFT) {
            delta = new Vector3(parentPosition.x - (neighborSubtreeWeight * xSpacing), parentPosition.y - ySpacing, 0);
        } else if (nodeOrientation == NodeOrientation.RIGHT) {
            delta = new Vector3(parentPosition.x + (neighborSubtreeWeight * xSpacing), parentPosition.y - ySpacing, 0);
        }

        // Uses the node's own SetNodePosition, so these nodes get no nodePositions entry, no sway
        // and not this map's spring settings.
        node.SetNodePosition(root.transform.TransformPoint(delta), simulation.slide.normal);
        // delta becomes the next parent position, so offsets accumulate down the tree.
        if (node.leftNode)  DrawTree(root, node.leftNode,  delta, NodeOrientation.LEFT);
        if (node.rightNode) DrawTree(root, node.rightNode, delta, NodeOrientation.RIGHT);
    }

    private bool _isAlive = true;

    public virtual IEnumerator Randomize() {
    	// Loops until Restore clears _isAlive, checked once per pass.
    	_isAlive = true;
        float spreadMin = Mathf.PI * 1f;
        float spreadMax = Mathf.PI * 1.5f;
        float spreadTarget = spreadMin;
        float flapMin = 0.001f;
        float flapMax = 0.01f;
        float flapSpeed = UnityEngine.Random.Range(flapMin, flapMax);
        float randomWave = 0;
        while (_isAlive) {

            // Within one radian of the target it flips between a low target in [π, 1.25π] and a
            // high one in [1.75π, 2.25π]; after the high target it also picks a new flap speed and
            // pauses up to 3 seconds. The default 3π/2 is 1.57 from the first target π, so it
            // closes in first.
            if (Mathf.Abs(spread - spreadTarget) < 1f) {
                if (spreadTarget == spreadMax) {
                    spreadMin = UnityEngine.Random.Range(Mathf.PI * 1f, Mathf.PI * 1.25f);
                    spreadTarget = spreadMin;
                    flapSpeed = UnityEngine.Random.Range(flapMin, flapMax);
                    yield return new WaitForSeconds(UnityEngine.Random.value * 3);
                } else {
                    spreadMax = UnityEngine.Random.Range(Mathf.PI * 1.75f, Mathf.PI * 1.5f * 1.5f);
                    spreadTarget = spreadMax;
                    yield return null;
                }
                // New sway-speed target between 1 and 5, and springs return to 7 after any Jerk.
                randomWave = UnityEngine.Random.value * 4 + 1;
                nodeSpringForceMultiplier = 7;
            }
            // Closes a fraction flapSpeed (0.001 to 0.01) of the gap each frame; the spread setter
            // re-lays out the tree every frame.
            spread = Mathf.Lerp(spread, spreadTarget, flapSpeed);
            subtleWaveSpeed = Mathf.Lerp(subtleWaveSpeed, randomWave, Time.time);
            yield return null;
        }
    }

    public virtual void Restore() {
    	// Ends the Randomize loop and restores spread, sway speed and spring force to their field
    	// defaults.
    	_isAlive = false;
    	spread = 3f/2f*Mathf.PI;
    	subtleWaveSpeed = 0.5f;
    	nodeSpringForceMultiplier = 7;
    	
    	if (Splice.Slides.simulationSlide.targetSimulation != null) {
    		// Copies the sway phase from the target simulation's main tree so both sway in step;
    		// written to the field, skipping the setter's extra layout.
    		NodeMap nodeMap = Splice.Slides.simulationSlide.targetSimulation.mainNode.GetComponent(typeof(NodeMap)) as NodeMap;
    		if (nodeMap) _subtleWave = nodeMap.subtleWave;
    	}
    	
    	UpdatePositions();
    }

    public virtual void Jerk() {
        if (_isAlive) {
            // Only while alive: random spread up to 3π and stiffer springs, kept until Randomize
            // next switches target.
            spread = UnityEngine.Random.value * 3 * Mathf.PI;
            nodeSpringForceMultiplier = 15; // jank!
            UpdatePositions();
            return;
        }
    }

    public virtual void MakeInert() {
        // Destroys only this component; the nodes stay where they are.
        Destroy(this);
    }

    public virtual float spread {
        get {
            return _spread;
        }
        set {
            _spread = value;
            // Each setter here re-runs the full layout.
            UpdatePositions();
        }
    }

    public virtual float xSpacing {
        get {
            return _xSpacing;
        }
        set {
            _xSpacing = value;
            UpdatePositions();
        }
    }

    public virtual float ySpacing {
        get {
            return _ySpacing;
        }
        set {
            _ySpacing = value;
            UpdatePositions();
        }
    }
    
    public virtual NodeLayout layout {
        get {
            return _layout;
        }
        set {
            _layout = value;
            UpdatePositions();
        }
    }

    /// <summary>
    /// Reaches nodes on the re-layout through SetNodePosition.
    /// </summary>
    public virtual void SetSpring(float springForce, float springDamping) {
        nodeSpringForceMultiplier = springForce;
        nodeSpringDampingMultiplier = springDamping;
        UpdatePositions();
    }

    public virtual float subtleWave {
        get {
            return _subtleWave;
        }
        set {
            _subtleWave = value;
            UpdatePositions();
        }
    }
	
	public virtual bool isAlive {
        get {
	    	return _isAlive;
	    }
	}
}
