/*
 * Keeps a row of marker objects, one per splice the current level allows, under a text label that
 * counts the splices left, and fades that label in and out. Each frame, Update reads the level's
 * par plus perfectOverride and the working simulation's splice count, then compares them with the
 * previous frame's values. A change in the allowed count rebuilds the row; a change in the
 * remaining count re-dims the markers and shows the label again. The palette registration made in
 * Start is undone in OnDestroy.
 */
using UnityEngine;

public class IOSCounter : MonoBehaviour, IColorizable
{
	
	public GameObject  counterPrefab;
	public TextMesh counterText;
	public float	textAlphaTarget;
	public CounterPrefabFader[] _counterArray = new CounterPrefabFader[0];
	float _counterPrefabLength;
	
	int _splicesAvailable = 0;
	int _splicesRemaining = 0;
	int _lastSplicesAvailable = 0;
	int _lastSplicesRemaining = 0;
	
	Color _usedColor;
	
	virtual public void Start() 
	{
		// The quad's width is used as the spacing between markers when the row is built.
		_counterPrefabLength = ((Quad)counterPrefab.GetComponent(typeof(Quad))).size.x;
		_counterArray = new CounterPrefabFader[0];
		
		Splice.Colors.Register(this);
	}
	
	virtual public void Update() 
	{
		if (Input.GetKeyDown(KeyCode.L))
			{
				PopulateSplices();
			}

		_splicesAvailable = Splice.Levels.currentLevel.par + Splice.Levels.currentLevel.perfectOverride;
		
		// With par 3, override 1 and one splice made, this gives 4 available and 3 remaining.
		_splicesRemaining = _splicesAvailable - Splice.Slides.simulationSlide.workingSimulation.spliceCount;

		// The row is rebuilt before ChangeColors runs further down, so ChangeColors indexes an
		// array whose length matches the new allowed count.
		if (_splicesAvailable != _lastSplicesAvailable)
		{
			PopulateSplices();
			// The suffix gives "1 Splice Remaining" but "0 Splices Remaining".
			counterText.text = string.Format("{0} Splice{1} Remaining", _splicesRemaining, (_splicesRemaining != 1 ? "s" : string.Empty));
		}
		
		if (_splicesRemaining != _lastSplicesRemaining)
		{
			textAlphaTarget = 1.0f;
			
			ChangeColors();
			
			counterText.text = string.Format("{0} Splice{1} Remaining", _splicesRemaining, (_splicesRemaining != 1 ? "s" : string.Empty));
	
		}
		
		// Once the alpha comes within 0.05 of the target, the target drops to 0, so every fade-in
		// turns into a fade-out.
		if (counterText.renderer.material.color.a < textAlphaTarget - 0.05f)
		{
		
		}
		else
			{
				textAlphaTarget = 0;
			}
			
		// Fading in moves 10% of the gap per frame and fading out moves 5%: from alpha 0 toward 1,
		// the alpha goes 0.1, then 0.19, and so on.
		float lerpSpeed = (textAlphaTarget != 1.0f) ? 0.05f : 0.1f;
		Color textColor = counterText.renderer.material.color;
		textColor.a = Mathf.Lerp(counterText.renderer.material.color.a, textAlphaTarget, lerpSpeed);
		counterText.renderer.material.color = textColor;
		
		// Hiding the renderer below 0.015 removes text that the lerp would otherwise leave barely
		// visible.
		if (counterText.renderer.material.color.a < 0.015f)
			{
				counterText.renderer.enabled = false;
			}
		else
			{
				counterText.renderer.enabled = true;
			}
		
		// These values are what the change checks compare against on the next frame.
		_lastSplicesAvailable = _splicesAvailable;
		_lastSplicesRemaining = _splicesRemaining;
	}

	virtual public void OnDestroy()
	{
		Splice.Colors.Unregister(this);
	}

	virtual public void OnMouseDown()
	{
		textAlphaTarget = 1.0f;
		counterText.text = string.Format("{0} Splice{1} Remaining", _splicesRemaining, (_splicesRemaining != 1 ? "s" : string.Empty));
	}
	
	virtual public void UpdateAngelicText()
	{
		textAlphaTarget = 1.0f;
		// This text stays until the remaining count changes or the label is clicked.
		counterText.text = "Potential Angelic";
	}

	
	virtual public void OnPaletteChanged(Palette colors)
	{
		_usedColor = colors.uiSecondary;
	}
	
	private void ChangeColors()
	{
				
		// With 4 available and 3 remaining, markers 0 to 2 get alpha 1.0 and marker 3 gets 0.2.
		for (int i=0; i<_splicesAvailable; i++)
		{
			if (i < (_splicesRemaining))
				{
					_counterArray[i].alphaTarget=1.0f;
				}
			else
				{
					_counterArray[i].alphaTarget=0.2f;
				}
		}
		
	}
	
	private void PopulateSplices()
	{
		// Destroy the current Spice Markers
		foreach(CounterPrefabFader prefader in _counterArray) 
		{
			Object.Destroy(prefader.gameObject);
		}
		
		//clear array
		System.Array.Clear(_counterArray, 0, _counterArray.Length);
		
		_counterArray = new CounterPrefabFader[_splicesAvailable];

		// For 4 markers of width 2 this is 3, so offsets 0, 2, 4 and 6 become -3, -1, 1 and 3,
		// which centres the row on this object.
		float halfRowLength = (_splicesAvailable - 1) * _counterPrefabLength / 2;

		// Instantiate objects from Splices Count
		for (int i=0; i < _splicesAvailable; i++)
		{
			Vector3 spliceCountPosition = new Vector3(this.transform.position.x + (i * _counterPrefabLength), this.transform.position.y, this.transform.position.z);
			GameObject instanceHolder = (GameObject)Instantiate(counterPrefab, spliceCountPosition, Quaternion.identity);
			// Parenting makes the markers move with the counter and puts them in the child loop in
			// ReworkBounds.
			instanceHolder.transform.parent = this.transform;
			
			Vector3 instancePosition = instanceHolder.transform.position;
			instancePosition.x = instanceHolder.transform.position.x - halfRowLength;
			instanceHolder.transform.position = instancePosition;
			
			_counterArray[i] = (CounterPrefabFader)instanceHolder.GetComponent(typeof(CounterPrefabFader));
		}
		
		textAlphaTarget = 1.0f;
		ReworkBounds();
	}
	
	void ReworkBounds()
	{
		// The collider is sized to cover every child's position, then held to at least 10 wide and
		// 1 tall, so a short row can still be clicked.
		Bounds newBounds = new Bounds(this.transform.position, this.transform.localScale);
        foreach (Transform childTransform in this.transform){
            newBounds.Encapsulate(childTransform.position);
        }

        BoxCollider boxCollider = (BoxCollider)this.GetComponent(typeof(BoxCollider));
        boxCollider.size = newBounds.size;
		Vector3 center = boxCollider.center;
		center.y = 0.5f;
		boxCollider.center = center;
        if (boxCollider.size.x < 10) 
        	{
    			Vector3 colliderSize = boxCollider.size;
    			colliderSize.x = 10;
    			boxCollider.size = colliderSize;
        	}
        	
        if (boxCollider.size.y < 1) 
        	{
    			Vector3 colliderSize = boxCollider.size;
    			colliderSize.y = 1;
    			boxCollider.size = colliderSize;
        	}
        
	}
}
