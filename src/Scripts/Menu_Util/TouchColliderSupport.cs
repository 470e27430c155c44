using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// Enables handling of input events on simple 3D colliders using touch.
// Two-finger scrolling is exposed through GetInput with the keys
// "OnScrollUp" and "OnScrollDown".
[System.Serializable]
public class TouchColliderSupport : MonoBehaviour
{
	// the layer to process touch input on
	public LayerMask layer;
	
	// debug the ray's mouse position
	public bool debugPosition;

	// dragging distance to trigger scrolling
	public float scrollThreshold;

	// hold state of scroll events
	public bool isScrolling;

	private Ray _ray;

	/// <summary>
	/// Static, so every instance writes the same flags, and GetInput reads them without needing an
	/// instance.
	/// </summary>
	private static Dictionary<string, bool> _inputs = new Dictionary<string, bool>();
	private string _touchDownEvent = "OnMouseDown";
	private string _touchUpEvent = "OnMouseUp";
	private string _touchDragEvent = "OnMouseDrag`";
	private string _scrollUpEvent = "OnScrollUp";
	private string _scrollDownEvent = "OnScrollDown";

	public virtual void Update()
	{
		if (Input.touchCount == 1) // only handle raytraces for single touches
		{
			Touch touch = Input.touches[0];
			_ray = camera.ScreenPointToRay(touch.position);

			if (touch.phase == TouchPhase.Began)
			{
				CheckTouch(_touchDownEvent);
			}
			else if (touch.phase == TouchPhase.Ended)
			{
				CheckTouch(_touchUpEvent);
			}
		}

		if (IsScrollStart())
		{
			// Started by name so that StopCoroutine with the same string can end it.
			StartCoroutine("HandleScrolling");
		}
		// True whenever the count is not exactly two, so lifting or adding a finger ends scrolling
		// and clears both flags.
		if (IsScrollStop())
		{
			StopCoroutine("HandleScrolling");
			CleanUpInputs();
		}
	}

	// test if we should start scrolling
	private bool IsScrollStart()
	{
		// Needs exactly two touches and at least one that began this frame, so a steady two-finger
		// hold starts scrolling only once.
		if (Input.touchCount != 2) return false;
		bool anyTouchBegan = false;
		foreach (Touch touch in Input.touches)
		{
			bool isThisTouchBegan = touch.phase == TouchPhase.Began;
			anyTouchBegan = anyTouchBegan || isThisTouchBegan;
		}
		return anyTouchBegan;
	}

	// test if scrolling should stop
	private bool IsScrollStop() { return Input.touchCount != 2; }

	// start scrolling
	// this will continue to trigger scrolling events until the scroll state is terminated.
	private IEnumerator HandleScrolling()
	{
		Vector2 lastScrollPosition = GetTouchCentroid();
		Vector2 currentScrollPosition;
		while (true)
		{
			currentScrollPosition = GetTouchCentroid();

			// trigger input
			TriggerScrollInput(lastScrollPosition, currentScrollPosition);

			yield return null;

			// Assigned after the yield so each frame compares against the previous frame's
			// centroid.
			lastScrollPosition = currentScrollPosition;
		}
	}

	// calculate the centroid between two touches
	private Vector2 GetTouchCentroid()
	{
		Vector2 point = Vector2.zero;
		foreach (Touch touch in Input.touches)
		{
			point += touch.position;
		}
		// For example, touches at (100,200) and (300,400) give (200,300).
		point /= Input.touchCount;
		return point;
	}

	// trigger the required scrolling input event
	private void TriggerScrollInput(Vector2 start, Vector2 end)
	{
		float dist = Vector2.Distance(start, end);
		float dir = Mathf.Sign(end.y - start.y);
		// Distance counts horizontal movement too. With a threshold of 10, a move of (0,12) sets
		// up, and (0,-5) clears both.
		if (dist >= scrollThreshold)
		{
			if (dir > 0)
			{
				_inputs[_scrollUpEvent] = true;
				_inputs[_scrollDownEvent] = false;
			}
			else
			{
				_inputs[_scrollUpEvent] = false;
				_inputs[_scrollDownEvent] = true;
			}
		}
		else
		{
			_inputs[_scrollUpEvent] = false;
			_inputs[_scrollDownEvent] = false;
		}		
	}
	
	// reset scroll inputs
	private void CleanUpInputs()
	{
		_inputs[_scrollUpEvent] = false;
		_inputs[_scrollDownEvent] = false;
	}

	// check 3D touch collisions
	private void CheckTouch(string @event)
	{
	}
	
	// debug raytrace
	public virtual void OnDrawGizmos()
	{
		if (debugPosition)
		{
			// draw ray line from camera
			Gizmos.color = Color.red;
			Gizmos.DrawRay(_ray.origin, _ray.direction * Mathf.Infinity);
		}		
	}
	
	// get scroll input
	public static bool GetInput(string key)
	{
		// Unknown or never-set keys return false.
		return _inputs.ContainsKey(key) && _inputs[key] == true;
	}
}
