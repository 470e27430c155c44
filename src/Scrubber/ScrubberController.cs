/*
 * Keeps one ScrubberFrame for each simulation step from 0 to currentStep, laid out along
 * selectedLine. Each Update creates missing frames, writes each frame's destination, segment
 * length and index, and destroys frames past the current step. It also shows the prev and next
 * arrows only when a step exists in that direction. Start must run first, because it creates the
 * list and measures the line.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class ScrubberController : MonoBehaviour 
{
	public Simulation simulation;
	public ScrubberFrame initialPrefab, splicePrefab, oversplicePrefab, mutatePrefab;
	public GameObject prevArrow, nextArrow;
	public float margin = 0.0f;
	
	public Line selectedLine;
	float selectedLineUvTotal;
	
	List<ScrubberFrame> currentScrubberFrames;
	float timelineLength;
	
	bool _isSpliceStep;
	
	public ScrubberController()
	{
		_isSpliceStep = true;
	}
	
	public virtual void Start () 
	{
		currentScrubberFrames = new List<ScrubberFrame>();
		timelineLength = Mathf.Abs(Vector3.Distance(selectedLine.end, selectedLine.start));
		selectedLineUvTotal = selectedLine.uvTiling.x;
	}
	
	public virtual void Update () 
	{
		int total = simulation.commandSets.Count+1;
		// This is the splice budget. A new frame with player actions becomes OVERSPLICE once
		// spliceCount exceeds it. A frame's type is fixed when the frame is created.
		int defaultSplices = Splice.Levels.currentLevel.par + Splice.Levels.currentLevel.perfectOverride;
		
		int current = simulation.currentStep;
	
		//Ensure we have an appropriate number of scrubber frames
		for(int i = 0; i <= current; ++i)
		{
			if(i >= currentScrubberFrames.Count)
			{
				ScrubberFrameType type = ScrubberFrameType.SPLICE;
				if(i == 0) //we are an initial step
					type = ScrubberFrameType.INITIAL;
				else if (!simulation.commandSets[i].hasPlayerActions)
					type = ScrubberFrameType.MUTATE;
				else if(simulation.spliceCount > defaultSplices)
					type = ScrubberFrameType.OVERSPLICE;
				
				currentScrubberFrames.Add(GetNewFrame(type));
			}

			//Set the desired destination to the same destination as the selected line, but on its division points
			Vector3 destination = transform.TransformPoint(Vector3.Lerp(selectedLine.start, selectedLine.end, current == 0 ? 1f : (float)i/current));
			ScrubberFrame scrubberFrame = currentScrubberFrames[i];
			scrubberFrame.desiredPosition = destination;
			
			// Each frame spans one segment: a timelineLength of 8 with current 4 gives 2. Once
			// later steps exist, frame 0 gets 0 because it marks the start point.
			scrubberFrame.targetLength = (current == 0 ? timelineLength : timelineLength/(float)current);
			if(i == 0 && current != 0)
				scrubberFrame.targetLength = 0;
				
			scrubberFrame.margin = margin;
			
			scrubberFrame.line.transform.rotation = selectedLine.transform.rotation;
			scrubberFrame.frameNumber = i;
		}
		
		//Clear off extra scrubber frames
		for(int i = currentScrubberFrames.Count - 1; i > current; --i)
		{
			// The loop walks backward, so each RemoveAt takes the last element.
			ScrubberFrame scrubberFrame = currentScrubberFrames[i];
			currentScrubberFrames.RemoveAt(i);
			Destroy(scrubberFrame.gameObject);
		}
		// && binds before ||. The next arrow hides at step 0 with no command sets, or when the
		// current step is the last command set. It is reset to white so it doesn't reappear
		// highlighted.
		if(current == 0 && simulation.commandSets.Count == 0 || current + 1 == simulation.commandSets.Count)
		{
			nextArrow.GetComponent<Quad>().color = Color.white;
			nextArrow.SetActiveRecursively(false);
		}
		else
		{
			nextArrow.SetActiveRecursively(true);
		}
		
		if(current == 0)
		{
			prevArrow.GetComponent<Quad>().color = Color.white;
			prevArrow.SetActiveRecursively(false);
		}
		else
		{
			prevArrow.SetActiveRecursively(true);
		}
	}
	
	
	
	public virtual void StepForward () 
	{
	}
	
	public virtual void StepBackward () 
	{
	}
	
	public virtual ScrubberFrame GetNewFrame(ScrubberFrameType type)
	{
		ScrubberFrame prefab = splicePrefab;
		switch(type)
		{
			case ScrubberFrameType.INITIAL: prefab = initialPrefab; break;
			case ScrubberFrameType.MUTATE: prefab = mutatePrefab; break;
			case ScrubberFrameType.SPLICE: prefab = splicePrefab; break;
			case ScrubberFrameType.OVERSPLICE: prefab = oversplicePrefab; break;
			default: prefab = splicePrefab; break;
		}
		// New frames spawn at the line's end and glide into place. They are parented to this
		// controller, so they are destroyed along with it.
		ScrubberFrame ret = (ScrubberFrame)Instantiate(prefab, transform.TransformPoint(selectedLine.end), prefab.transform.rotation);
		ret.transform.parent = transform;
		return ret;
	}
	
	public virtual bool isSpliceStep
	{
		get
		{
			return _isSpliceStep;
		}
		set
		{
			_isSpliceStep = value;
		}
	}
}
