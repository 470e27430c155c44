/*
 * Builds a NodeTree<string> when the scene starts, with one root and two appended children, then
 * prints each value the tree enumerates.
 */
using UnityEngine;

// Test stub that illustrates usage of NodeTree
[System.Serializable]
public class TestBed : MonoBehaviour {
	
	public NodeTree<string> tree = null;
	
	public virtual void Start() {
		tree = new NodeTree<string>("WHAT");
		tree.Append(new NodeTree<string>("THE"));
		tree.Append(new NodeTree<string>("FUCK"));
		
		foreach(string node in tree) {
			print(node);
		}
	}
}
