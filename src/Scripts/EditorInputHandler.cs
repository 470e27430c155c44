/*
 * Moves a node into the working simulation by click, drag and release. A click reparents it under
 * the scene object named Nodes, puts it and its direct children on the Default layer, and starts a
 * splice; release completes that splice.
 */
using UnityEngine;

public class EditorInputHandler : MonoBehaviour
{
    public SimulationSlide simulationSlide;
    Simulation simulation;
    Node cursor = null;

    virtual public void OnNodeClicked(Node node)
    {
        simulation = simulationSlide.workingSimulation;
        node.transform.parent = GameObject.Find("Nodes").transform;
        node.gameObject.layer = LayerMask.NameToLayer("Default");
        foreach (Transform childTransform in node.transform)
        {
            childTransform.gameObject.layer = LayerMask.NameToLayer("Default");
        }
        simulation.SpliceStart(node);
    }

    virtual public void OnNodeDragged(Node node)
    {
        // Depth is the camera-to-simulation distance minus 2, so the node rides just in front of
        // the simulation; it relies on simulation being set by a prior click.
        node.transform.position = Camera.main.ScreenToWorldPoint(
            new Vector3(Input.mousePosition.x,
                        Input.mousePosition.y,
                        Vector3.Distance(Camera.main.transform.position, simulation.transform.position) - 2));
    }

    virtual public void OnNodeReleased(Node node)
    {
        simulation.SpliceComplete(node);
    }

    virtual public void Update()
    {
        
    }
}
