/*
 * Drives the heads-up display for a simulation slide and the keyboard navigation on the menu
 * slides. While simulation is set, Update keeps a ring around the main node sized, placed and
 * faded by the current depth. When simulation is null, Update maps the Quit and ToNextLevel
 * buttons onto on-screen buttons of the current slide, chosen by the slide's type. Button and
 * scrubber presses arrive through ButtonClicked and ScrubberButtonClicked. Activate and Deactivate
 * switch all child objects and a repeating UpdateHud coroutine on or off together.
 */
using UnityEngine;
using System.Collections;
[System.Serializable()]
public class Hud : MonoBehaviour
{
    public Simulation simulation;
    public Simulation targetSimulation;
    public ScrubberController scrubber;
    public HudButton copyright;
    public GameObject copyrightText;
    public Ring depthIndicator;
    public Tooltip tooltip;
    private Renderer _depthIndicatorRenderer;
    public GameObject oldSimulationPrefab;
    public int currentPar;
    public bool hudActive;
    public bool selectivelyActivateScrubberButtons;
    public GameObject angelicMarker;
    private NodeMap _mainNodeMap;
    public bool haloReady;

    public virtual void Awake ()
    {
        // The ring starts fully transparent; UpdateDepthIndicator fades it in later.
        Splice.FadePrimitives(depthIndicator.gameObject, 0, 0);
        _depthIndicatorRenderer = depthIndicator.renderer;
        // The HUD stays hidden until Activate is called.
        Deactivate();
    }
    /// <summary>
    /// The last positive depth, used to place the ring while currentDepth is negative.
    /// </summary>
    private int lastDepth = 1;

    public virtual void Update ()
    {
        if (simulation)
        {
            UpdateDepthIndicator();
        }
        else
        {
            var type = Splice.Slides.currentSlide.GetType();
            if (Input.GetButtonDown("Quit"))
            {
                // Quit opens the exit slide only from the logo slide and only when exiting is
                // allowed; on level select it presses the Devolve button instead.
                if (Splice.Slides.allowExit && type == typeof(LogoSlide))
                {
                    Splice.Slides.CreateExitSlide(this);
                }
                else if (type == typeof(LevelSelectSlide))
                {
                    ((LevelSelectButton)(Splice.Slides.currentSlide.transform.Find("Devolve").GetComponent(typeof(LevelSelectButton)))).OnMouseDown();
                }
            }
            if (Input.GetButtonDown("ToNextLevel"))
            {
                if (type == typeof(LogoSlide))
                {
                    ((HudButton)(Splice.Slides.currentSlide.transform.Find("Logo").GetComponent(typeof(HudButton)))).OnMouseDown();
                }
                else if (type == typeof(LevelSelectSlide))
                {
                    var mutate = Splice.Slides.currentSlide.transform.Find("Mutate/MutateButton");
                    // The Mutate button is pressed only while it is active.
                    if (mutate.active)
                    {
                        ((LevelSelectButton)(mutate.GetComponent(typeof(LevelSelectButton)))).OnMouseDown();
                    }
                }
                else if (type == typeof(GameOverSlide) || type == typeof(EpilogueOverSlide))
                {
                    ((HudButton)(Splice.Slides.currentSlide.transform.Find("Bottom/Button/Next").GetComponent(typeof(HudButton)))).OnMouseDown();
                }
            }
        }
    }

    public virtual void SimulationUpdate ()
    {
    }

    /// <summary>
    /// Dispatches on the button's type string; unknown types do nothing else but still play the
    /// select sound.
    /// </summary>
    public virtual void ButtonClicked (HudButton button)
    {
        switch (button.type)
        {
            case "Reset":
                Splice.Slides.simulationSlide.Restart();
                break;
            case "Help":
                Splice.Slides.CreateHelpSlide(this);
                break;
            case "Pause":
                Splice.BackToSlideSwitch();
                // Clearing simulation makes Update switch from the depth ring to menu input.
                simulation = null;
                break;
            case "Copyright":
                Splice.Platform.OpenURL("http://game.example");
                break;
        }
        Splice.Sfx.PlaySound("UISelect");
    }

    public virtual void ScrubberButtonClicked (ScrubberButtonHitInfo buttonInfo)
    {
        // Presses are ignored unless the HUD is active or selected scrubber buttons are enabled.
        // Additive buttons step relative to currentStep, e.g. step 4 with value -1 goes to 3; the
        // others jump straight to step value.
        if (hudActive || selectivelyActivateScrubberButtons)
        {
            if (buttonInfo.isAdditive == true)
            {
                simulation.StopCoroutinesThenStep(simulation.currentStep + buttonInfo.value, true);
            }
            else
            {
                simulation.StartCoroutine(simulation.StepToStep(buttonInfo.value, true));
            }
        }
    }

    public virtual void Activate ()
    {
        SetChildrenActiveRecursively(gameObject, true);
        if (copyright)
        {
            copyright.gameObject.SetActiveRecursively(false);
        }
        if (copyrightText)
        {
            copyrightText.SetActiveRecursively(false);
        }
        scrubber.simulation = simulation;
        // Started by name so that StopCoroutine("UpdateHud") in Deactivate can stop it.
        StartCoroutine("UpdateHud");
    }

    public virtual void Deactivate ()
    {
        StopCoroutine("UpdateHud");
        SetChildrenActiveRecursively(gameObject, false);
    }

    public virtual void UpdateDepthIndicator ()
    {
        // The NodeMap is looked up once and then cached.
        if (!_mainNodeMap)
        {
            _mainNodeMap = simulation.mainNode.GetComponent(typeof(NodeMap)) as NodeMap;
        }
        var position = _mainNodeMap.GetPositionRadial(simulation.currentDepth, 0);
        var distance = Vector3.Distance(_mainNodeMap.transform.position, position);
        if (simulation.currentDepth > 0)
        {
            lastDepth = simulation.currentDepth;
        }
        var targetOpacity = default(float);
        // A zero distance from the map centre at this depth, or a negative depth, fades the ring
        // out and hides the Mutate control.
        if (distance <= 0 || simulation.currentDepth < 0)
        {
            simulation.HideMutate();
            targetOpacity = 0;
        }
        else
        {
            simulation.ShowMutate();
            targetOpacity = 1;
        }
        var color = depthIndicator.color;
        // Alpha moves at most 0.1 per frame, so a full fade takes ten frames; below 0.01 the
        // renderer is switched off.
        color.a = Mathf.MoveTowards(depthIndicator.color.a, targetOpacity, 0.1f);
        depthIndicator.color = color;
        if (!(depthIndicator.color.a >= 0.01f))
        {
            _depthIndicatorRenderer.enabled = false;
        }
        else
        {
            _depthIndicatorRenderer.enabled = true;
        }
        depthIndicator.transform.position = simulation.mainNode.transform.position;
        depthIndicator.transform.rotation = Quaternion.LookRotation(simulation.slide.normal);
        // Negative depths fall back to lastDepth for the offset along the slide normal, e.g. a
        // depth of 2 lifts the ring 1.5 units.
        var correctedDepth = simulation.currentDepth >= 0 ? simulation.currentDepth : lastDepth;
        // The radius eases toward depth times the map radius, by up to half of
        // currentNodeMaxMagnitude per frame.
        depthIndicator.radius = Mathf.MoveTowards(depthIndicator.radius, simulation.currentDepth * _mainNodeMap.radius, Splice.Display.currentNodeMaxMagnitude / 2);
        depthIndicator.transform.position += 0.75f * correctedDepth * simulation.slide.normal;
        // Thickness oscillates between 2 and 4, completing one cycle every 4 seconds.
        depthIndicator.thickness = 2 + Mathf.PingPong(Time.time, 2);
    }

    public virtual bool Validate (Node node)
    {
        return true;
    }

    /// <summary>
    /// Logs, waits 0.1 s, then starts a fresh copy of itself by name, forming a loop that runs
    /// until Deactivate stops it.
    /// </summary>
    public virtual IEnumerator UpdateHud ()
    {
        Debug.Log("super.UpdateHud()");
        yield return new WaitForSeconds(0.1f);
        StartCoroutine("UpdateHud");
    }

    public virtual void ShowCopyright (bool value)
    {
        copyright.gameObject.SetActiveRecursively(value);
        copyright.transform.parent.gameObject.active = value;
        copyrightText.SetActiveRecursively(value);
        // When hiding on a simulation slide, the text's parent is left active.
        if (Splice.Slides.currentSlide.GetType() == typeof(SimulationSlide) && !value)
        {
            return;
        }
        copyrightText.transform.parent.gameObject.active = value;
    }

    public virtual void StepForward ()
    {
        // The scrubber is looked up by name on each call and the step is forwarded by message;
        // nothing happens if it is absent.
        var scrubber = GameObject.Find("Scrubber");
        if (scrubber)
        {
            GameObject.Find("Scrubber").SendMessage("StepForward");
        }
    }

    /// <summary>
    /// Depth-first: each child's descendants are set before the child itself; go itself is left
    /// unchanged.
    /// </summary>
    private void SetChildrenActiveRecursively (GameObject go, bool active)
    {
        foreach (Transform child in go.transform)
        {
            SetChildrenActiveRecursively(child.gameObject, active);
            child.gameObject.active = active;
        }
    }

    public virtual void StepBackward ()
    {
        var scrubber = GameObject.Find("Scrubber");
        if (scrubber)
        {
            GameObject.Find("Scrubber").SendMessage("StepBackward");
        }
    }
}
