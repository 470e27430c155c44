using UnityEngine;

// The path from the root to a node: one digit per step, the NodeOrientation of that step (1 = left, 2 = right).
[System.Serializable]
public class NodeCoordinate
{
	public string value = string.Empty;
	
	private NodeCoordinate ()
	{
	}
	
	public NodeCoordinate (string value)
	{
		this.value = value;
	}
	
	public override string ToString ()
	{
		return value;
	}
}
