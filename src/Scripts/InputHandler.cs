/*
 * Base handler for node input on a slide; here the node callbacks do nothing. Activation,
 * deactivation and AcceptInput all set the enabled flag, and simulation caches the slide's working
 * simulation on first read.
 */
using UnityEngine;

[RequireComponent(typeof(SimulationSlide))]
public class InputHandler : MonoBehaviour
{
    private Simulation _simulation;

    virtual public void OnNodeClicked(Node node)
    {
    }

    virtual public void OnNodeDragged(Node node)
    {
    }

    virtual public void OnNodeReleased(Node node)
    {
    }
    
    virtual public void OnSlideActivate()
    {
        enabled = true;
    }

    virtual public void OnSlideDeactivate()
    {
        enabled = false;
    }
    
    virtual public Simulation simulation
    {
        get
        {
            // Unity's object null check, so a missing simulation is fetched again on the next
            // read.
            if (!_simulation)
            {
                _simulation = GetComponent<SimulationSlide>().workingSimulation;
            }
            
            return _simulation;
        }
    }
    
    virtual public void AcceptInput(bool value)
    {
        enabled = value;
    }
}
