/*
 * Builds small Node trees on bare GameObjects after Engine.Reset, with no host or slides, and
 * checks the tree rules directly. The rules covered are appending and detaching, coordinates and
 * names, equality and hashing, and the mutation depth.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The strand's tree rules that splicing, mutating and winning rest on.
public class NodeTreeTests {

	/// <summary>
	/// xUnit makes a new instance for each test, so the reset runs before every one.
	/// </summary>
	public NodeTreeTests() { Engine.Reset(); }

	/// <summary>
	/// Both nodeType and birthType are set, so RestoreType has a type to go back to.
	/// </summary>
	static Node New(NodeType type) {
		Node node = new GameObject(type.ToString()).AddComponent<Node>();
		node.nodeType = node.birthType = type;
		return node;
	}

	[Fact]
	public void AppendTakesTheFirstFreeSideAndMovesALoneOccupantOver() {
		Node root = New(NodeType.NORMAL), a = New(NodeType.GROW), b = New(NodeType.KILL), c = New(NodeType.SPLIT);
		root.Append(a);
		Assert.Same(a, root.leftNode);
		Assert.Equal(NodeOrientation.LEFT, a.orientation);
		// Appending b onto the occupied left side moves a, the lone child, to the right, and a
		// becomes b's neighbor.
		root.Append(b, NodeOrientation.LEFT);
		Assert.Same(b, root.leftNode);
		Assert.Same(a, root.rightNode);
		Assert.Same(a, b.neighbor);
		// Appending b to c takes it off root first, which leaves root's left side empty.
		c.Append(b);
		Assert.Null(root.leftNode);
		Assert.Same(c, b.parentNode);
		b.Detach();
		Assert.Null(c.leftNode);
		Assert.Equal(NodeOrientation.NONE, b.orientation);
	}

	[Fact]
	public void CoordinatesAreTheSidesFromTheRoot() {
		Node root = New(NodeType.NORMAL), left = New(NodeType.NORMAL), right = New(NodeType.GROW), leaf = New(NodeType.KILL);
		root.AppendLeft(left);
		root.AppendRight(right);
		right.AppendRight(leaf);
		// Coordinates are one digit per side: root is "", its right child is "2", and that child's
		// right is "22".
		Assert.Equal("22", leaf.coordinate.value);
		Assert.Same(leaf, root.GetNodeByCoordinate(new NodeCoordinate("22")));
		Assert.Same(root, root.GetNodeByCoordinate(new NodeCoordinate("")));
		// A coordinate with no node on its path, and a null coordinate, both give null rather than
		// throwing.
		Assert.Null(root.GetNodeByCoordinate(new NodeCoordinate("11")));
		Assert.Null(root.GetNodeByCoordinate(null));
		root.SetNames();
		// SetNames puts M before each coordinate, so the root is plain M.
		Assert.Equal(new[] { "M", "M1", "M2", "M22" }, root.Cast<Node>().Select(n => n.name).OrderBy(n => n).ToArray());
	}

	[Fact]
	public void TreesAreEqualWithTheSameTypesAndShapeAndSideOrder() {
		Node one = New(NodeType.NORMAL), two = New(NodeType.NORMAL);
		one.AppendLeft(New(NodeType.GROW));
		one.AppendRight(New(NodeType.KILL));
		two.AppendLeft(New(NodeType.KILL));
		two.AppendRight(New(NodeType.GROW));
		Assert.False(one.equals(two));
		// Moving two's left child to the right side pushes the other child across, giving GROW
		// left and KILL right as in one.
		two.Append(two.leftNode, NodeOrientation.RIGHT);
		Assert.Equal(one.hash(), two.hash());
		Assert.True(one.equals(two));
		one.leftNode.Append(New(NodeType.NORMAL));
		Assert.False(one.equals(two));
	}

	[Fact]
	public void TheShallowestMutatingDepthIsMinusOneWithoutMutations() {
		Node root = New(NodeType.NORMAL), child = New(NodeType.NORMAL), grow = New(NodeType.GROW);
		root.Append(child);
		child.Append(grow);
		// Depth counts from the root at 0, so the GROW two levels down gives 2; with no
		// unactivated node left the result is -1.
		Assert.Equal(2, root.GetShallowestUnactivatedDepth());
		Assert.Same(grow, Assert.Single(root.GetNodesAtRelativeDepth(2)));
		grow.nodeType = NodeType.NORMAL;
		Assert.Equal(-1, root.GetShallowestUnactivatedDepth());
		grow.RestoreType();
		Assert.Equal(NodeType.GROW, grow.nodeType);
	}
}
