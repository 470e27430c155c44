/*
 * Drives a custom on-screen cursor: each frame it projects the mouse into the HUD camera's world
 * space, sphere-casts against HUD colliders and then world colliders, and snaps a ring onto
 * whatever hover target it finds. The ring's position and target size come from the hovered
 * CursorHoverCallback, and a spring in UpdateRingsAndFill eases the actual size toward it. When
 * the working simulation's nodes aren't lifted, the same hit also switches which Node the
 * simulation marks as hovered. Update runs in a fixed order: hit test, then hover state, then the
 * center dot and ring, then the ring fade.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class CursorController : MonoBehaviour
{
	public Color availableColor = Color.white;
	public Color unavailableColor = Color.white;
	public Color usedColor = Color.white;
	public Color flashColor = Color.white;
	public float flashFadeTime;
	public float flashWaitTime;
	public float secondFlashTime;
	public float noSpliceTime;
	
	public Camera refCamera;
    public Camera gameCamera;
    
	public Ring ring;
    public Ring highlightRing;
	public GameObject center;
	
	Renderer _ringRenderer;
	
	public Transform spliceMarkerObject;
	
	public List<Wedge> spliceMarkers;
    [SerializeField]
    private int _splicesRemaining;
	
	[SerializeField]
	int _splicesAvailable;
	
	[SerializeField]
	float _spliceThickness;
	
	[SerializeField]
	float _ringSpacing;
	
	[SerializeField]
	float _spliceSpacing;
	
    public float hoverSphereCastWidth = 0.05f;
    public LayerMask hoverSphereCastLayerMask = -1;
	public float colorFadeTime = 0.0f;

    float ringCurrentDestinationSize;
    float ringCurrentSize;
    float ringSizeVelocity;
	Vector3 cursorPosition = new Vector3();
	bool isHovering;
	CursorHoverType hoverType;
	Vector3 ringSnapPosition = new Vector3();

    CursorHoverCallback previousHoverObject;
    public float hoverSwitchTimeEpsilon = 0.25f;
    float endedHoverTime;
    public float hoverSwitchPulseAmount = 5.0f;
    public float ringOriginalSize = 1.0f, ringWidth = 0.1f, highLightRingToRingSizeMultiplier = 0.4f;
	
	Node hoverNode;
	
	public float ringSpring = 0.05f;
	public float ringDamping = 0.2f;
	public float ringMovementSpeed = 0.4f;
    Simulation simulation;
	
	/*INTERNAL WORKINGS*/
	int _lastSplicesRemaining;
	int _lastSplicesAvailable;
	
	private float _lastRingRadius;
	
	private bool _controlColor;
	private bool _lastShouldShow;
	
	
	
	
	/// <summary>
	/// Hides the system cursor and starts the ring fully transparent, so Update fades it in rather
	/// than flashing it on.
	/// </summary>
	public virtual void Start()
	{		
        Screen.showCursor = false;
        cursorPosition = refCamera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 5));
        ringSnapPosition = cursorPosition;
		
		isHovering = false;
		ringSizeVelocity = 0.0f;
		Color ringColor = ring.color;
		ringColor.a = 0;
		ring.color = ringColor;
		highlightRing.renderer.enabled = false;
		center.renderer.enabled = false;
		_ringRenderer = ring.renderer;
	}

    /// <summary>
    /// Hover handling only runs while a touch is active, so with no touches the ring returns to the
    /// free cursor at its original size.
    /// </summary>
    public virtual void Update()
    {
        simulation = Splice.Slides.simulationSlide.workingSimulation ? Splice.Slides.simulationSlide.workingSimulation : null;
        cursorPosition = refCamera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 5));
		RaycastHitInfo result = GetHit();
		RaycastHit hit = new RaycastHit();
		if(result.hasHit)
		{
			hit = result.hit;
			isHovering = true;
		}
		else isHovering = false;
		if(isHovering && Input.touchCount > 0)
        {
			CursorHoverCallback hoverObject = hit.collider.GetComponent<CursorHoverCallback>();
			if(hoverObject != null && hoverObject.enabled && hoverObject.CursorType != CursorHoverType.None)
			{
				Vector3 cursorPos = new Vector3();
				
				if(result.camType == RaycastHitInfo.CameraType.Hud)
					cursorPos = refCamera.WorldToScreenPoint(hit.collider.bounds.center);
				else if(result.camType == RaycastHitInfo.CameraType.World)
					cursorPos = gameCamera.WorldToScreenPoint(hit.collider.bounds.center);
				
				// The collider center is projected to the screen with whichever camera produced
				// the hit, then back through refCamera at depth 5, so the ring lands on the target
				// in HUD space.
				ringSnapPosition = refCamera.ScreenToWorldPoint(new Vector3(cursorPos.x, cursorPos.y, 5));
				
				ringCurrentDestinationSize = hoverObject.CursorSize;
				hoverType = hoverObject.CursorType;

                    // Moving straight between two targets whose sizes differ by less than 0.1
                    // wouldn't change the ring visibly, so the destination is multiplied by
                    // hoverSwitchPulseAmount to give a pulse the spring then settles from.
                    if (previousHoverObject != null && 
                        previousHoverObject != hoverObject &&
                        Mathf.Abs(previousHoverObject.CursorSize - hoverObject.CursorSize) < 0.1f )
                        ringCurrentDestinationSize *= hoverSwitchPulseAmount;

					
                    previousHoverObject = hoverObject;
			}
			else
			{
				isHovering = false;
				ringSnapPosition = cursorPosition;
				ringCurrentDestinationSize = ringOriginalSize;
			}

			if(simulation && !simulation.nodesLifted)
			{
				if(simulation.winnableHack)
				{
                    // The old node is unhovered before any new one is chosen, and the hover sound
                    // plays only if that old node wasn't already hovered, so staying on one node
                    // doesn't replay it.
                    Node formerHover = hoverNode;
					bool firstHover = formerHover == null || !formerHover.isHovered;
					simulation.HoverNode(hoverNode, false);
					if(hit.transform.tag == "Node" && hit.transform.name != "M")
					{
						Node res = ((Node)hit.transform.GetComponent(typeof(Node)));
						if(res.nodeType != NodeType.SPLICE)
						{
							hoverNode = ((Node)hit.transform.GetComponent(typeof(Node)));						
							if(hoverNode.selectable)
							{
								if(firstHover)
									Splice.Sfx.PlaySound("NodeHover", hoverNode.transform.position).ApplyEffect(new RandomPitchEffect(0.8f, 1.2f));
								simulation.HoverNode(hoverNode, true);
							}
						}
					}
				}				
			}
		}
		else
		{
			ringSnapPosition = cursorPosition;
			ringCurrentDestinationSize = ringOriginalSize;
			if(simulation && !simulation.nodesLifted)
				simulation.HoverNode(hoverNode, false);
		}
		
		UpdateCenter();
        UpdateRingsAndFill();

        float targetAlpha = 0.0f;
        if (Input.touchCount > 0)
        {
            targetAlpha = 1.0f;
        }
        else targetAlpha = 0.0f;
        if (Application.isEditor) targetAlpha = 1.0f;
        Color ringColor = ring.color;
        // Each frame closes a quarter of the remaining alpha gap, and the renderer is switched off
        // below 0.05 so a nearly invisible ring isn't drawn; in the editor the target is always 1.
        ringColor.a = Mathf.Lerp(ringColor.a, targetAlpha, 0.25f);
        ring.color = ringColor;
        if (!(ring.color.a >= 0.05f)) _ringRenderer.enabled = false; else _ringRenderer.enabled = true;
    }

    void UpdateCenter()
	{
		center.transform.position = cursorPosition;
	}
	
	/// <summary>
	/// Damped spring on the ring size. With current 1, destination 2, spring 0.05 and damping 0.2,
	/// velocity becomes -0.05 then -0.04, and the size grows to 1.04 on that frame.
	/// </summary>
	void UpdateRingsAndFill()
	{
		
		ring.transform.position = ringSnapPosition;
		//Update Ring Size Maths
		ringSizeVelocity += (ringCurrentSize - ringCurrentDestinationSize) * ringSpring;
		ringSizeVelocity -= ringSizeVelocity * ringDamping;
		ringCurrentSize -= ringSizeVelocity;
		
		// Overshoot can drive the size below zero, so it is clamped and the velocity cleared.
		if(ringCurrentSize < 0)
		{
			ringCurrentSize = 0;
			ringSizeVelocity = 0;
		}
		
		//Set the size of the ring outside and highlight inside
		ring.radius = ringCurrentSize + ringWidth / 2;
		highlightRing.transform.position = center.transform.position;
	}

    /// <summary>
    /// HUD colliders under refCamera take priority; the game camera is tried only when the HUD cast
    /// misses, and an empty RaycastHitInfo is returned when neither hits.
    /// </summary>
    RaycastHitInfo GetHit()
    {
        Ray ray = refCamera.ScreenPointToRay(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 5));
        RaycastHit hit = new RaycastHit();
        if (Physics.SphereCast(ray, hoverSphereCastWidth, out hit, 99999, hoverSphereCastLayerMask))
            return new RaycastHitInfo(hit, RaycastHitInfo.CameraType.Hud);
        else
        {
            ray = gameCamera.ScreenPointToRay(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 5));
            if (Physics.SphereCast(ray, hoverSphereCastWidth, out hit, 99999, hoverSphereCastLayerMask))
                return new RaycastHitInfo(hit, RaycastHitInfo.CameraType.World);
            else return new RaycastHitInfo();
        }
    }
}
