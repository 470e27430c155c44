/*
 * Each Node is one piece of a binary tree of game objects. It keeps left and right child links, a
 * parent link and an extra splice slot, and from those links it works out its side, its path
 * coordinate and a hash of the tree's shape. Within this class, links change through Unlink,
 * Append and the parentNode setter, which keep a child's parent pointer in step with the parent's
 * slot and share _vacated, so a splice appended where a picked-up child left gets flagged. Each
 * frame, Update springs the node toward the position last given by SetNodePosition, draws its
 * connector to the parent and colours it by type, while mouse input goes up the hierarchy as
 * messages.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class Node : MonoBehaviour, IEnumerable
{
	public NodeType nodeType;
	public NodeType birthType;
	public Node leftNode;
	public Node rightNode;
	public Node extraSpliceNode;	// splice point beside a lone child, standing for the side the child moves away from
	[SerializeField]
	private Node _parentNode;
	public NodeConnector connector;
	public NodeIcon icon;
	public GameObject disposeEffect;
	public Color[] colors = { Color.white, Color.green, Color.cyan, Color.red, new Color(1, 1, 1, 0.3f) };	// by NodeType
	public float hoverScale = 1.25f;
	public int weight;
	public bool selectable = true;
	public bool hoverable = true;
	public bool isCursor;
	public bool isFloater;
	public bool isHovered;
	public bool isScaled;
	/// <summary>
	/// Set by Append: true only when this node is a SPLICE placed on the side its new parent last
	/// had a child taken from.
	/// </summary>
	public bool wasOccupiedHack;
	public float springForceMultiplier = 7;
	public float springDampingMultiplier = 0.15f;
	/// <summary>
	/// Pivot for the limited turn toward the target in Update, so the node swings around this point
	/// rather than moving straight.
	/// </summary>
	public Vector3 rotationCenter;
	
	private bool _highlighted;
	private bool _hasTarget;
	private Vector3 _targetPosition;
	private Vector3 _normal = Vector3.forward;
	private Vector3 _velocity;
	private NodeOrientation _vacated;	// side a picked-up child left
	
	// TREE ////////////////////////////////////////////////////
	
	public virtual Node parentNode {
		get { return _parentNode; }
		set {
			// Unlinks from the old parent and records on it which side was emptied; setting the
			// same parent again does nothing. The new parent's slots are not touched, so the
			// caller must still place this node there.
			if (_parentNode && _parentNode != value) _parentNode._vacated = _parentNode.Unlink(this);
			_parentNode = value;
		}
	}
	
	public virtual NodeOrientation orientation {
		get {
			if (!_parentNode) return NodeOrientation.NONE;
			if (_parentNode.leftNode == this) return NodeOrientation.LEFT;
			if (_parentNode.rightNode == this) return NodeOrientation.RIGHT;
			// The extra splice slot takes the side opposite a SPLICE in the left slot: RIGHT when
			// the left child is a SPLICE, otherwise LEFT.
			if (_parentNode.extraSpliceNode == this)
				return (_parentNode.leftNode && _parentNode.leftNode.nodeType == NodeType.SPLICE) ? NodeOrientation.RIGHT : NodeOrientation.LEFT;
			return NodeOrientation.NONE;
		}
	}
	
	public virtual Node neighbor {
		get {
			if (!_parentNode) return null;
			if (_parentNode.leftNode == this) return _parentNode.rightNode;
			if (_parentNode.rightNode == this) return _parentNode.leftNode;
			return null;
		}
	}
	
	public virtual NodeCoordinate coordinate {
		// Adds one digit per step down from the root, so the root gives an empty string and the
		// root's left child's right child gives "12".
		get { return new NodeCoordinate(_parentNode ? _parentNode.coordinate.value + (int)orientation : string.Empty); }
	}
	
	private Node GetChild (NodeOrientation side)
	{
		return side == NodeOrientation.LEFT ? leftNode : rightNode;
	}
	
	private void SetChild (NodeOrientation side, Node node)
	{
		if (side == NodeOrientation.LEFT) leftNode = node; else rightNode = node;
	}
	
	private static NodeOrientation Opposite (NodeOrientation side)
	{
		return side == NodeOrientation.LEFT ? NodeOrientation.RIGHT : NodeOrientation.LEFT;
	}
	
	public virtual void RemoveNode (Node child)
	{
		Unlink(child);
	}
	
	/// <summary>
	/// Returns the side that was cleared, or NONE for the extra splice slot or a node that is not a
	/// child here. The child's parent is cleared only if it still points here, so a stale parent
	/// cannot cut the child's current link.
	/// </summary>
	private NodeOrientation Unlink (Node child)
	{
		NodeOrientation side = NodeOrientation.NONE;
		if (!child) return side;
		if (leftNode == child) { leftNode = null; side = NodeOrientation.LEFT; }
		else if (rightNode == child) { rightNode = null; side = NodeOrientation.RIGHT; }
		else if (extraSpliceNode == child) extraSpliceNode = null;
		if (child._parentNode == this) child._parentNode = null;
		return side;
	}
	
	public virtual void Append (Node node)
	{
		Append(node, NodeOrientation.NONE);
	}
	
	// Takes the node off its old parent; a lone child on that side moves over to the other
	public virtual void Append (Node node, NodeOrientation orientation)
	{
		if (!node) return;
		if (node._parentNode) node._parentNode.Unlink(node);
		if (orientation == NodeOrientation.NONE)
			orientation = !leftNode ? NodeOrientation.LEFT : (!rightNode ? NodeOrientation.RIGHT : NodeOrientation.NONE);
		if (orientation == NodeOrientation.NONE) return;
		
		Node occupant = GetChild(orientation);
		if (occupant) {
			// When the other slot is free the occupant moves there; otherwise only its parent is
			// cleared, and its object stays in the scene.
			if (!GetChild(Opposite(orientation))) SetChild(Opposite(orientation), occupant);
			else occupant._parentNode = null;
		}
		SetChild(orientation, node);
		node._parentNode = this;
		// _vacated survives splice appends and is cleared by any other append.
		node.wasOccupiedHack = node.nodeType == NodeType.SPLICE && orientation == _vacated;
		if (node.nodeType != NodeType.SPLICE) _vacated = NodeOrientation.NONE;
	}
	
	public virtual void AppendLeft (Node node)
	{
		Append(node, NodeOrientation.LEFT);
	}
	
	public virtual void AppendRight (Node node)
	{
		Append(node, NodeOrientation.RIGHT);
	}
	
	// Keeps its side when it has one
	public virtual void AttachTo (Node parent)
	{
		// orientation is read before Append unlinks, so the node returns to the same side on the
		// new parent; with no parent it is NONE and the first free slot is taken.
		if (parent) parent.Append(this, orientation);
	}
	
	public virtual void Detach ()
	{
		if (_parentNode) _parentNode.Unlink(this);
	}
	
	// A lone child answers to either side, as it is drawn and saved without one
	public virtual Node GetNodeByCoordinate (NodeCoordinate coordinate)
	{
		if (coordinate == null || coordinate.value == null) return null;
		Node node = this;
		foreach (char digit in coordinate.value) {
			if (digit == '0') continue;
			// Any digit other than 0, 1 or 2 ends the search with null, and a 0 is skipped.
			// Example: with root.leftNode empty, "1" falls back to root.rightNode.
			if (digit != '1' && digit != '2') return null;
			Node child = digit == '1' ? node.leftNode : node.rightNode;
			node = child ? child : (digit == '1' ? node.rightNode : node.leftNode);
			if (!node) return null;
		}
		return node;
	}
	
	public virtual List<Node> GetNodesAtRelativeDepth (int depth)
	{
		List<Node> nodes = new List<Node>();
		// Depth 0 is this node alone, 1 its children, 2 its grandchildren; a negative depth gives
		// an empty list.
		if (depth == 0) nodes.Add(this);
		else if (depth > 0) {
			if (leftNode) nodes.AddRange(leftNode.GetNodesAtRelativeDepth(depth - 1));
			if (rightNode) nodes.AddRange(rightNode.GetNodesAtRelativeDepth(depth - 1));
		}
		return nodes;
	}
	
	public virtual int GetShallowestUnactivatedDepth ()
	{
		// Rebuilds each level from this node, returning the first depth that holds a GROW, SPLIT
		// or KILL node, or -1 once a level is empty.
		for (int depth = 0; ; depth++) {
			List<Node> nodes = GetNodesAtRelativeDepth(depth);
			if (nodes.Count == 0) return -1;
			foreach (Node node in nodes)
				if (node.nodeType == NodeType.GROW || node.nodeType == NodeType.SPLIT || node.nodeType == NodeType.KILL)
					return depth;
		}
	}
	
	// Types and shape; a lone child counts the same on either side (it is drawn centred and saved without a side)
	public virtual string hash ()
	{
		// One character of "NGSKX" per type, indexed by the enum value, so any type past the fifth
		// throws. Example: a type-0 node with children of types 1 and 3 gives "N(G,K)".
		string output = "NGSKX"[(int)nodeType].ToString();
		if (leftNode && rightNode) output += "(" + leftNode.hash() + "," + rightNode.hash() + ")";
		else if (leftNode || rightNode) output += "(" + (leftNode ? leftNode : rightNode).hash() + ")";
		return output;
	}
	
	public virtual bool equals (Node other)
	{
		// Two trees are equal when their hashes match, so the same shape and types count as equal
		// whatever objects hold them; null gives false.
		return other && hash() == other.hash();
	}
	
	public virtual IEnumerator GetEnumerator ()
	{
		// Preorder snapshot of this node and its left then right subtrees; extraSpliceNode is not
		// visited, and changes to the tree during a loop do not affect it.
		List<Node> nodes = new List<Node>();
		AddSubtree(nodes);
		return nodes.GetEnumerator();
	}
	
	private void AddSubtree (List<Node> nodes)
	{
		nodes.Add(this);
		if (leftNode) leftNode.AddSubtree(nodes);
		if (rightNode) rightNode.AddSubtree(nodes);
	}
	
	public virtual void SetNames ()
	{
		SetNames("M");
	}
	
	private void SetNames (string path)
	{
		// The root is named "M" and each child adds its side's digit, e.g. "M12" for the root's
		// left child's right child.
		name = path;
		if (leftNode) leftNode.SetNames(path + (int)NodeOrientation.LEFT);
		if (rightNode) rightNode.SetNames(path + (int)NodeOrientation.RIGHT);
	}
	
	// LIFE ////////////////////////////////////////////////////
	
	public virtual void RestoreType ()
	{
		nodeType = birthType;
	}
	
	public virtual void Activate (bool value)
	{
		foreach (Node node in this)
			node.gameObject.SetActiveRecursively(value);
	}
	
	public virtual void Dispose ()
	{
		isCursor = false;
		if (_parentNode) _parentNode.Unlink(this);
		if (connector) Destroy(connector.gameObject);
		Destroy(gameObject);
	}
	
	public virtual void DisposeRecursively ()
	{
		List<Node> nodes = new List<Node>();
		AddSubtree(nodes);
		// Disposes in reverse preorder, so every child goes before its parent; the list is
		// collected first because Dispose unlinks nodes.
		for (int i = nodes.Count - 1; i >= 0; i--)
			nodes[i].Dispose();
	}
	
	public virtual void PlayDisposeEffectRecursively ()
	{
		foreach (Node node in this)
			if (node.disposeEffect) Instantiate(node.disposeEffect, node.transform.position, node.transform.rotation);
	}
	
	public virtual void DisposeWithEffectRecursively ()
	{
		PlayDisposeEffectRecursively();
		DisposeRecursively();
	}
	
	// INPUT AND LOOKS /////////////////////////////////////////
	
	public virtual void OnMouseDown ()
	{
		// SPLICE nodes, the held cursor and unselectable nodes send no click.
		if (selectable && !isCursor && nodeType != NodeType.SPLICE)
			SendMessageUpwards("OnNodeClicked", this, SendMessageOptions.DontRequireReceiver);
	}
	
	public virtual void OnMouseDrag ()
	{
		if (isCursor) SendMessageUpwards("OnNodeDragged", this, SendMessageOptions.DontRequireReceiver);
	}
	
	// Let go after the frame's coroutines: a handler that releases it through its own (PlayInputHandler) has by then
	public virtual void LateUpdate ()
	{
		if (isCursor && Input.GetMouseButtonUp(0)) SendMessageUpwards("OnNodeReleased", this, SendMessageOptions.DontRequireReceiver);
	}
	
	public virtual void SetChildrenSelectable (bool value)
	{
		foreach (Node node in this)
			if (node != this) node.selectable = value;
	}
	
	public virtual void SetHoverable (bool value)
	{
		foreach (Node node in this) {
			node.hoverable = value;
			if (!value) {
				// Turning hover off also clears any current hover and scale, since HoverNode and
				// ScaleNode both check hoverable.
				node.HoverNode(false);
				node.ScaleNode(false);
			}
		}
	}
	
	public virtual void SetCursorMode (bool value)
	{
		isCursor = value;
		// Zeroing the velocity keeps the spring from carrying old momentum into the new mode.
		_velocity = Vector3.zero;
	}
	
	public virtual void SetFloaterMode (bool value)
	{
		isFloater = value;
		_velocity = Vector3.zero;
	}
	
	public virtual void HoverNode (bool value)
	{
		isHovered = value && hoverable;
	}
	
	public virtual void ScaleNode (bool value)
	{
		isScaled = value && hoverable;
		// Scale is hoverScale, 1.25 by default, only while scaled and hoverable, and 1 otherwise.
		transform.localScale = Vector3.one * (isScaled ? hoverScale : 1);
	}
	
	public virtual void HighlightNode (bool value)
	{
		_highlighted = value;
	}
	
	public virtual void SetNodePosition (Vector3 position, Vector3 normal)
	{
		_targetPosition = position;
		_normal = normal;
		_hasTarget = true;
	}
	
	public virtual void UpdateOrientation (Vector3 normal, Vector3 up)
	{
		if (!isCursor) transform.rotation = Quaternion.LookRotation(normal, up);
	}
	
	public virtual void LookAtNode (Node node, Node root)
	{
		if (!isCursor) LookAtPosition(node.transform.position, root);
	}
	
	// Turns so that its subtree hangs away from the position
	public virtual void LookAtPosition (Vector3 position, Node root)
	{
		Vector3 up = position - transform.position;
		// A near-zero up vector is skipped so LookRotation gets no degenerate direction; forward
		// comes from root when given, else from the last normal set.
		if (up.magnitude > 0.01f) transform.rotation = Quaternion.LookRotation(root ? root.transform.forward : _normal, up);
	}
	
	public virtual void Update ()
	{
		// A free subtree (picked up, or floating) follows its root
		if ((isCursor || isFloater) && !_parentNode) {
			// Only a free root runs this; its children have parents, so they follow their own
			// targets in the branch below.
			NodeMap nodeMap = GetComponent<NodeMap>();
			if (nodeMap) nodeMap.UpdatePositions();
		}
		else if (_hasTarget) {
			Vector3 goal = _targetPosition;
			DisplayManager display = Splice.Display;
			// RotateTowards turns the offset from rotationCenter toward the target's offset by at
			// most currentNodeMaxRadians and changes its length by at most
			// currentNodeMaxMagnitude, so a far target is reached along an arc in bounded steps.
			if (display) goal = rotationCenter + Vector3.RotateTowards(transform.position - rotationCenter, goal - rotationCenter, display.currentNodeMaxRadians, display.currentNodeMaxMagnitude);
			// Spring step: the velocity gains the gap times springForceMultiplier times deltaTime,
			// then loses springDampingMultiplier of itself per frame, and is added to position as
			// a per-frame displacement. Example: gap 1, force 7, deltaTime 1/30 gives 0.233, which
			// damping reduces to 0.198.
			_velocity += (goal - transform.position) * springForceMultiplier * Time.deltaTime;
			_velocity -= _velocity * springDampingMultiplier;
			transform.position += _velocity;
		}
		
		if (connector) {
			// The connector shows only with a parent more than 0.01 away, and active is written
			// only when it changes.
			bool show = _parentNode && Vector3.Distance(_parentNode.transform.position, transform.position) > 0.01f;
			if (connector.gameObject.active != show) connector.gameObject.active = show;
			if (show) connector.SetPositions(_parentNode.transform.position, transform.position, _normal);
		}
		
		// Falls back to white when colors is shorter than the type value. Hover or highlight
		// blends halfway to white, so green becomes (0.5, 1, 0.5), and a floater's alpha is
		// halved.
		Color color = (int)nodeType < colors.Length ? colors[(int)nodeType] : Color.white;
		if (_highlighted || isHovered) color = Color.Lerp(color, Color.white, 0.5f);
		if (isFloater) color.a *= 0.5f;
		if (renderer) renderer.material.color = color;
		if (icon) {
			icon.SetType(nodeType);
			icon.color = color;
		}
	}
}
