using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class NodeTree<T> : IEnumerable
{
	public T value;
	public List<NodeTree<T>> children = new List<NodeTree<T>>();
	
	public NodeTree (T value)
	{
		this.value = value;
	}
	
	public virtual void Append (NodeTree<T> tree)
	{
		children.Add(tree);
	}
	
	// The values, this one first, then each child's tree in order
	public virtual IEnumerator GetEnumerator ()
	{
		yield return value;
		foreach (NodeTree<T> child in children)
			foreach (T childValue in child)
				yield return childValue;
	}
}
