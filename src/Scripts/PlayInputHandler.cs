/*
 * Drives play-mode input. A click on a node starts a splice and runs UpdatePosition, which moves
 * the cursor node to the mouse each frame, enlarges any splice target under the mouse and turns
 * the cursor toward it. When the mouse button is released, OnNodeReleased stops the drag and asks
 * the HUD to validate the splice. The splice is completed if it is valid and the cursor is deleted
 * if it is not. While no cursor node exists, Update steps the simulation from buttons, touch and
 * the scroll wheel.
 */
using UnityEngine;
using System.Collections;

public class PlayInputHandler : InputHandler
{
	public GameObject selectedParticleEffect;
	
	public Node theTreeRoot;
	public Node cursorNode;
	System.Collections.Generic.List<GameObject> particleObjects;
	Vector3 lookAtPosition;
	private Node lastHoverNode;
	
	override public void OnNodeClicked(Node node)
	{	
		if (enabled) 
		{
			cursorNode = node;
			theTreeRoot = simulation.mainNode;
			simulation.SpliceStart(node);
			// The look point starts at the root so that the first frame's MoveTowards step eases
			// away from it.
			lookAtPosition = theTreeRoot.transform.position;
			StartCoroutine("UpdatePosition");
		}
	}

	virtual public void OnMutateClicked()
	{	
		if (enabled) 
		{
			simulation.MutateCurrentDepth();
		}
	}
	
	virtual public void OnMutateMouseEnter() 
	{
		simulation.HoverNode(simulation.mainNode, true);
		Splice.Sfx.PlaySound("NodeHover", simulation.mainNode.transform.position).ApplyEffect(new RandomPitchEffect(0.8f, 1.2f));
	}
	
	virtual public void OnMutateMouseExit() 
	{
		simulation.HoverNode(simulation.mainNode, false);
	}
	
	virtual public IEnumerator UpdatePosition()
	{
		if (cursorNode)
		{
			// The cursor is placed at the mouse, 0.5 units nearer the camera than the simulation,
			// so it sits just in front of it.
			cursorNode.transform.position = Camera.main.ScreenToWorldPoint(
			        new Vector3(Input.mousePosition.x,
			                    Input.mousePosition.y,
			                    Vector3.Distance(Camera.main.transform.position, simulation.transform.position) - 0.5f));
			Node hoverNode = GetSpliceNodeHover();
			
			//stop scaling the child running to its parent
			if (lastHoverNode && lastHoverNode != hoverNode) {
				lastHoverNode.ScaleNode(false);
			}
			
			Node lookAtNode = null;
			if (hoverNode)
			{
				lookAtNode = hoverNode.parentNode;
				
				//stop scaling all the cursors
				foreach (Node node in cursorNode) 
				{
					node.ScaleNode(false);
				}
				
			
				// Checking isScaled first makes the sound play only once each time the pointer
				// enters a target.
				if (!hoverNode.isScaled) Splice.Sfx.PlaySound("NodeHover", hoverNode.transform.position).ApplyEffect(new RandomPitchEffect(1.2f, 1.6f));
				hoverNode.ScaleNode(true);
				lastHoverNode = hoverNode;

			}	
			else
			{	
				foreach (Node node in cursorNode) 
				{
					node.ScaleNode(true);
				}
				
				lookAtNode = theTreeRoot;
			}
			
			// The look point moves at most 0.2 units per frame, either toward the hovered target's
			// parent or back to the root.
			lookAtPosition = Vector3.MoveTowards(lookAtPosition, lookAtNode.transform.position, 0.2f);
			cursorNode.LookAtPosition(lookAtPosition, theTreeRoot);
		}
		
		if (Input.GetMouseButtonUp(0))
		{
			OnNodeReleased(cursorNode);
		}
		else
		{
			// Unless the button was released, the coroutine waits one frame and then starts a new
			// copy of itself, which gives one update per frame.
			yield return null;
			StartCoroutine(UpdatePosition());
		}
	}

	override public void OnNodeReleased(Node node)
	{
		if (enabled)
		{
			StopCoroutine("UpdatePosition");
			cursorNode = null;
			Hud hud = GetComponent<SimulationSlide>().hud;
			// A valid release completes the splice and steps the HUD forward only if
			// SpliceComplete succeeds; an invalid one removes the cursor.
			if (hud.Validate(node))
			{
				if (simulation.SpliceComplete(node))
				{
					GetComponent<SimulationSlide>().hud.SendMessage("StepForward");
				}
			}
			else
			{
				simulation.DeleteCursor();
			}
		}
	}
	
	public virtual Node GetSpliceNodeHover()
	{
		Ray ray = Camera.main.ScreenPointToRay(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0));
		RaycastHit hit = new RaycastHit();
		// Only colliders on the SpliceTarget layer are hit; a miss returns null.
		return Physics.Raycast(ray, out hit, Mathf.Infinity, 1 << LayerMask.NameToLayer("SpliceTarget")) ?
			(Node)hit.collider.gameObject.GetComponent(typeof(Node)) : null;
	}
	
	virtual public void OnDisable() {
		StopCoroutine("UpdatePosition");
	}

	virtual public void Update()
	{
		if (!simulation) return;
		
		if (!simulation.cursorNode) {
			// Scrolling down gives a negative axis value and steps forward; scrolling up steps
			// backward. Both checks are skipped while a cursor is being dragged.
			if(TouchColliderSupport.GetInput("OnScrollDown") || Input.GetButtonDown("StepForward") || !(Input.GetAxis("Mouse ScrollWheel") >= 0)) {
				bool valid = simulation.StepForward();
				if (valid) {
					GetComponent<SimulationSlide>().hud.SendMessage("StepForward");
				}
			}
			
			if(TouchColliderSupport.GetInput("OnScrollUp") || Input.GetButtonDown("StepBackward") || !(Input.GetAxis("Mouse ScrollWheel") <= 0)) {
				bool valid = simulation.StepBackward();
				if (valid) {
					GetComponent<SimulationSlide>().hud.SendMessage("StepBackward");
				}
			}
			
			if (Input.GetButtonDown("StepToStart")) {
				simulation.StepToStart();
			}
			
			if (Input.GetButtonDown("StepToEnd")) {
				simulation.StepToEnd();
			}
			if (Input.GetButtonDown("Restart")) {
				SendMessage("Restart");
			}
				
		}
		
		if (simulation.editorMode && simulation.cursorNode && Input.GetKeyDown("d")) simulation.DeleteCursor();

		if (Input.GetButtonDown("Quit"))
		{
			// Any drag in progress is released before leaving the slide.
			if (simulation.cursorNode) OnNodeReleased(cursorNode);
			Splice.BackToSlideSwitch();
			
			// Force the Play Mode's simulation to clear -- this is so the
			// simulation's "OnDestroy" function is called, and the little spheres
			// behind the UI are removed
			Splice.Mode.player.simulation = null;
			
			// Make sure to clear any nodes from before, so Splice isn't wasting computations
			// on already loaded nodes
			Splice.Slides.simulationSlide.Clear();
		}
	}
}
