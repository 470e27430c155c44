/*
 * Keeps one spare node each of the NORMAL, GROW and SPLIT types in the working simulation,
 * parented under nodeParent at fixed slots at height 10 and turned half round. Start fetches the
 * simulation and spawns the first three. Each frame Update respawns any slot whose node is gone or
 * has been given a parentNode. After spawning, it moves the whole nodeParent subtree onto the Hud
 * layer.
 */
using UnityEngine;

[System.Serializable]
public class NodeCreator : MonoBehaviour 
{
	public SimulationSlide simulationSlide;
	public GameObject nodeParent;
	private Node normalNode;
	private Node growNode;
	private Node splitNode;
	private Simulation simulation;
	
	public virtual void Start(){
		// Update reads this reference, so Start must run first; until then Update returns early.
		simulation = simulationSlide.workingSimulation;
		normalNode = simulation.SpawnAddNode(NodeType.NORMAL);
		normalNode.transform.parent = nodeParent.transform;
		normalNode.transform.position = new Vector3(0, 10, 0);
		normalNode.transform.Rotate(Vector3.up, 180);
		growNode = simulation.SpawnAddNode(NodeType.GROW);
		growNode.transform.parent = nodeParent.transform;
		growNode.transform.position = new Vector3(1.5f, 10, 0);
		growNode.transform.Rotate(Vector3.up, 180);
		splitNode = simulation.SpawnAddNode(NodeType.SPLIT);
		splitNode.transform.parent = nodeParent.transform;
		splitNode.transform.position = new Vector3(3, 10, 0);
		splitNode.transform.Rotate(Vector3.up, 180);
		SetLayers(nodeParent.transform);
	} //end start
	
	public virtual void Update(){
		// The Unity object test is false when the simulation is missing or destroyed.
		if(!simulation)
			return;
		
		// A node that is null or now has a parentNode no longer counts as this slot's spare, so a
		// fresh one is spawned at the same x (0, 1.5 or 3).
		if(normalNode == null || normalNode.parentNode != null){
			normalNode = simulation.SpawnAddNode(NodeType.NORMAL);
			normalNode.transform.parent = nodeParent.transform;
			normalNode.transform.position = new Vector3(0, 10, 0);
			normalNode.transform.Rotate(Vector3.up, 180);
		}
		if(growNode == null || growNode.parentNode != null){
			growNode = simulation.SpawnAddNode(NodeType.GROW);
			growNode.transform.parent = nodeParent.transform;
			growNode.transform.position = new Vector3(1.5f, 10, 0);
			growNode.transform.Rotate(Vector3.up, 180);
		}
		if(splitNode == null || splitNode.parentNode != null){
			splitNode = simulation.SpawnAddNode(NodeType.SPLIT);
			splitNode.transform.parent = nodeParent.transform;
			splitNode.transform.position = new Vector3(3, 10, 0);
			splitNode.transform.Rotate(Vector3.up, 180);
		}
		// This runs every frame so nodes spawned above, and anything added under them, land on the
		// Hud layer too.
		SetLayers(nodeParent.transform);
	} //end update
	
	/// <summary>
	/// Recurses depth first through every descendant; the passed transform itself keeps its own
	/// layer.
	/// </summary>
	public virtual void SetLayers(Transform trans){
		foreach(Transform child in trans){
			child.gameObject.layer = LayerMask.NameToLayer("Hud");
			SetLayers(child);
		}
	} //end SetLayers
}
