using UnityEngine;
using System;
using System.Collections.Generic;

[System.Serializable]
public class SequenceSelectorController : MonoBehaviour 
{
	public GameObject sequenceSelectorPrefab;
	public float spacing;
	public Sequence sequence;
	
	private List<SequenceSelector> selectors;
	
	/// <summary>
	/// The list is created here so Populate and AdjustSelectors never see it null.
	/// </summary>
	public SequenceSelectorController(){
		selectors = new List<SequenceSelector>();
	}
	
	public virtual void Populate(Sequence sequence){
		//aliases
		this.sequence = sequence;
		
		//destroy existing children
		foreach(Transform child in transform)
			Destroy(child.gameObject);
		//clear current list
		selectors.Clear();
		
		//loop each level
		for(var i=0; i<sequence.levels.Count; i++){
			//instanciate a SequenceSelector
			var proxy = GameObject.Instantiate(sequenceSelectorPrefab, transform.position, transform.rotation) as GameObject;
			// The selector is spawned at the controller's pose, then parented. AdjustSelectors
			// later overwrites only its local x.
			var selector = proxy.GetComponent(typeof(SequenceSelector)) as SequenceSelector;
			selector.transform.parent = transform;
			//initialize it
			selector.Init(sequence.levels[i], i, sequence.id);
			//add it to the list
			selectors.Add(selector);
		}
		// align the first selector to move the bar marker
		if(selectors.Count>0){
			// With a single selector, ShowDivider runs after this call, and its bar width and
			// position win.
			selectors[0].AlignFirstSelector();
			//hide the last divider
			selectors[selectors.Count - 1].ShowDivider(false);
		}
		// Destroyed children stay in the hierarchy until the end of the frame. Layout uses only
		// the rebuilt list.
		AdjustSelectors();
	}

	//arrange seleclors horizontally and even spaced:
	//selector controller has set spacing and the selectors are arranged into x,0,0
	public virtual void AdjustSelectors(){
		//start at our left-most point
		float offset = -(spacing*selectors.Count)/2;
		//loop through all selectors
		foreach(var selector in selectors){
			// Y and z are kept. X starts at -(spacing*count)/2 and steps by spacing, so spacing 2
			// with 3 selectors gives -3, -1, 1.
			Vector3 position = selector.transform.localPosition;
			position.x = offset;
			selector.transform.localPosition = position;
			offset += spacing;
		}
	}
}
