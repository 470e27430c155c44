/*
 * Lays slides out along a helix and keeps one of them in focus. Slides are built from named
 * prefabs and inserted into a list, usually Splice.slidesList. PositionSlides then renumbers each
 * slide by its index and places it at index * slideDistance along the spiral, facing back along
 * the curve. ViewSlide focuses one slide, moves the camera to it and records its index. Helpers
 * add help, exit, pause and level-select slides, or clear slides above or below an index; most of
 * them reposition afterwards so ids keep matching list indices.
 */
using System;using System.Collections;using System.Collections.Generic;using Boo.Lang.Runtime;using UnityScript.Lang;using UnityEngine;

[System.Serializable]
public class SlideManager : Manager
{
	[System.NonSerialized]
	public static int END_POSITION = -1;
	public List<SlideType> slideTypes = new List<SlideType>();
	public CursorController cursor;
	public DynamicCamera mainCamera;
	public SimulationSlide simulationSlide;
	public List<Slide> slides;
	public GameObject slideParent;
	public List<Slide> epilogueSlides;
	public Hashtable slidesHash;
	[SerializeField]
	private Slide _currentSlide;
	/// <summary>
	/// Index of the slide last shown by ViewSlide, used to decide whether the transition sound
	/// plays.
	/// </summary>
	private int _currentId;
	private PauseSlide _pauseSlide;
	/// <summary>
	/// Starts false and flips on every HideSlide call.
	/// </summary>
	private bool _slidesShown;
	private bool _allowExit = true;
	public float helixWidth;
	public float helixHeight;
	public float slideDistance;
	public bool doIntro;
	public bool editorMode;
	public bool showEpilogue;
	public bool showEditor;
	public float ambientTime = 2f;
	/// <summary>
	/// New slides are parented to slideParent in NewSlide, so it falls back to this object when
	/// none is assigned.
	/// </summary>
	public virtual void Start()
	{
		if (slideParent)
		{
			slideParent.transform.parent = transform;
		}
		else
		{
			slideParent = gameObject;
		}
	}
	
	public virtual void ShowLogoSlide(bool value)
	{
		// GetSlidesOfType matches the exact runtime type, so subclasses of LogoSlide are not
		// included.
		List<Slide> logoSlides = GetSlidesOfType(typeof(LogoSlide));
		foreach (LogoSlide logoSlide in logoSlides)
		{
			logoSlide.gameObject.SetActiveRecursively(value);
			logoSlide.OnSlideActivate();
		}
	}
	
	public virtual IEnumerator LoadSlides()
	{
		// With slides present, the first is focused and framed, the rest and the epilogue slides
		// are switched on, and then the first epilogue slide is switched off again.
		if (slides.Count != 0)
		{
			_currentSlide = slides[0];
			FocusSlide(_currentSlide);
			mainCamera.MoveToSlide(_currentSlide);
			for (int i = 1; i < slides.Count; i++)
			{
				slides[i].gameObject.SetActiveRecursively(true);
			}
			for (int i = 0; i < epilogueSlides.Count; i++)
			{
				epilogueSlides[i].gameObject.SetActiveRecursively(true);
			}
			epilogueSlides[0].gameObject.SetActiveRecursively(false);
		}
		if (!editorMode)
		{
			if (Splice.Levels)
			{
				foreach (Sequence sequence in Splice.Levels.sequences)
				{
					// The position comes from this component's slides field, but the slide goes
					// into Splice.slidesList; if slides.Count-1 is out of range there, the slide
					// is appended.
					LevelSelectSlide levelSlide = NewSlide("LevelSelect", slides.Count-1) as LevelSelectSlide;
					levelSlide.Init(sequence, true, false);
				}
			}
			PositionSlides();
			// Shows slide 0 without sound once all slides are positioned, then waits one frame.
			ViewSlide(0, false);
			yield return null;
		}
		else
		{
			PositionSlides();
		}
	}
	
	/// <summary>
	/// Deactivates every slide in both lists except focus, then activates focus, which need not
	/// belong to either list.
	/// </summary>
	public virtual void FocusSlide(Slide focus)
	{
		foreach (Slide slide in slides)
		{
			if (slide != focus)
			{
				slide.SetActive(false);
			}
		}
		foreach (Slide slide in epilogueSlides)
		{
			if (slide != focus)
			{
				slide.SetActive(false);
			}
		}
		focus.SetActive(true);
	}
	
	public virtual void HideSlide(Slide focus)
	{
		// Because the flag flips first, the first call hides the other slides and the next call
		// shows them again; focus stays active either way.
		_slidesShown = !_slidesShown;
		foreach (Slide slide in slides)
		{
			if (slide != focus)
			{
				slide.gameObject.SetActiveRecursively(_slidesShown);
			}
		}
		foreach (Slide slide in epilogueSlides)
		{
			if (slide != focus)
			{
				slide.gameObject.SetActiveRecursively(_slidesShown);
			}
		}
		focus.SetActive(true);
	}
	
	public virtual void UpdateSlideIds()
	{
		for (int i = 0; i < slides.Count; i++)
		{
			Slide slide = slides[i];
			slide.id = i;
		}
	}
	
	public virtual void PositionSlides()
	{
		PositionSlides(Splice.slidesList);
	}
	
	/// <summary>
	/// Index i becomes the slide's id, its helixPosition and its place on the spiral, so ids match
	/// list indices after any insert or removal that is followed by this call.
	/// </summary>
	public virtual void PositionSlides (List<Slide> slides)
	{
		for (int i=0; i<slides.Count; i++)
		{
			Slide slide = slides[i];
			SetSlidePosition(slide, i);
			slide.id = i;
			slide.helixPosition = i;
		}
	}
	
	public virtual Slide ViewSlide(int id, bool playSound)
	{
		return ViewSlide(id, playSound, Splice.slidesList);
	}
	
	public virtual Slide ViewSlide(Slide slide, bool playSound)
	{
		return ViewSlide(slide.id, playSound, Splice.slidesList);
	}
	
	public virtual Slide ViewSlide(Slide slide, bool playSound, List<Slide> slides)
	{
		return ViewSlide(slide.id, playSound, Splice.slidesList);
	}
	
	/// <summary>
	/// An id at or past the end returns null and leaves the current slide as it was. The sound
	/// plays only when id differs from the previous one. For example, with _currentId 2,
	/// ViewSlide(3, true) plays it and stores 3, while calling ViewSlide(3, true) again only
	/// refocuses and moves the camera.
	/// </summary>
	public virtual Slide ViewSlide(int id, bool playSound, List<Slide> slides)
	{
		if (id < slides.Count)
		{
			_currentSlide = slides[id];
			FocusSlide(_currentSlide);
			mainCamera.MoveToSlide(_currentSlide);
			if (id != _currentId)
			{
				if (playSound)
				{
					Splice.Sfx.PlaySound("WhooshIn", mainCamera.transform.position).ApplyEffect(new RandomPitchEffect(0.8f, 1.0f));
				}
			}
			_currentId = id;
			return _currentSlide;
		}
		else
		{
			return null;
		}
	}
	
	public virtual Slide InsertSlide(Slide slide, int position)
	{
		return InsertSlide(slide, position, Splice.slidesList);
	}
	
	/// <summary>
	/// Removing first turns this into a move, and position is then read against the shortened list.
	/// Example: [A,B,C] with InsertSlide(A,2) leaves [B,C]; 2 is not below 2, so A is appended,
	/// giving [B,C,A]. Negative positions also append. Neither ids nor positions are updated here.
	/// </summary>
	public virtual Slide InsertSlide(Slide slide, int position, List<Slide> slides)
	{
		if (slides.Contains(slide))
		{
			slides.Remove(slide);
		}
		if (position >= 0 && position < slides.Count)
		{
			slides.Insert(position, slide);
		}
		else
		{
			slides.Add(slide);
		}
		return slide;
	}
	
	public virtual List<Slide> GetSlidesOfType(Type type)
	{
		List<Slide> typedSlides = new List<Slide>();
		foreach (Slide slide in Splice.slidesList)
		{
			if (UnityRuntimeServices.GetTypeOf(slide).Equals(type))
			{
				typedSlides.Add(slide);
			}
		}
		return typedSlides;
	}
	
	public virtual Slide NewSlide(string type)
	{
		return NewSlide(type, END_POSITION, Splice.slidesList);
	}
	
	public virtual Slide NewSlide(string type, List<Slide> slides)
	{
		return NewSlide(type, END_POSITION, Splice.slidesList);
	}
	
	public virtual Slide NewSlide(string type, int position)
	{
		return NewSlide(type, position, Splice.slidesList);
	}
	
	/// <summary>
	/// Returns null when no SlideType has this name; otherwise the new slide is parented, inserted
	/// and every slide repositioned, so its id equals its index.
	/// </summary>
	public virtual Slide NewSlide(string type, int position, List<Slide> slides)
	{
		GameObject prefab = GetSlidePrefab(type);
		if (prefab)
		{
			GameObject newSlide = (GameObject)GameObject.Instantiate(prefab);
			newSlide.transform.parent = slideParent.transform;
			Slide slideRef = newSlide.GetComponent<Slide>();
			InsertSlide(slideRef, position, slides);
			PositionSlides();
			return slideRef;
		}
		else
		{
			return null;
		}
	}
	
	public virtual LevelSelectSlide NewLevelSelectSlide(Sequence sequence)
	{
		LevelSelectSlide levelSlide = NewSlide("LevelSelect") as LevelSelectSlide;
		levelSlide.Init(sequence, true, !Splice.isNormal);
		return levelSlide;
	}
	
	public virtual TutorialSlide NewTutorialSlide(Level level)
	{
		TutorialSlide tutSlide = NewSlide("Tutorial") as TutorialSlide;
		tutSlide.Init(level);
		return tutSlide;
	}
	
	public virtual PauseSlide CreatePauseSlide()
	{
		// A pause slide that already exists is reused, and a pending delayed deletion is
		// cancelled, so pausing again within a second keeps the same slide.
		if (!_pauseSlide)
		{
			_pauseSlide = NewSlide("Pause") as PauseSlide;
			// After NewSlide, helixPosition equals the appended index, e.g. 5; moving it to 4.5
			// places it halfway between two slides without changing its id.
			_pauseSlide.helixPosition -= 0.5f;
			SetSlidePosition(_pauseSlide, _pauseSlide.helixPosition);
		}
		else
		{
			// Stopping by name only works because DestroyPauseSlide starts the coroutine by the
			// same name.
			StopCoroutine("DeletingPauseSlide");
		}
		return _pauseSlide;
	}
	
	public virtual void DestroyPauseSlide()
	{
		StartCoroutine("DeletingPauseSlide");
	}
	
	/// <summary>
	/// After one second the slide is removed from the slides field and destroyed; Unity's null
	/// check then treats _pauseSlide as missing, so CreatePauseSlide builds a new one.
	/// </summary>
	public virtual IEnumerator DeletingPauseSlide()
	{
		yield return new WaitForSeconds(1);
		if (_pauseSlide)
		{
			slides.Remove(_pauseSlide);
			Destroy(_pauseSlide.gameObject);
		}
	}
	
	public virtual void CreateHelpSlide(Hud hud)
	{
		// Every slide above the simulation slide is cleared first, so the help slide lands
		// directly after it when it moves to the end.
		ClearSlidesAbove(simulationSlide.id);
		HelpSlide helpSlide = (HelpSlide)NewSlide("Help");
		helpSlide.Init(hud);
		InsertSlide(helpSlide, Splice.slidesList.Count);
		PositionSlides();
		ViewSlide(helpSlide, true);
		hud.Deactivate();
	}
	
	public virtual ExitSlide CreateExitSlide(Hud hud)
	{
		// Clears slides above the current one. The exit slide stores the id it was opened from;
		// with 6 slides after the append, position 4 is computed, the slide is removed (5 left)
		// and inserted at 4, making it second to last.
		ClearSlidesAbove(_currentSlide.id);
		ExitSlide exitSlide = (ExitSlide)NewSlide("Exit");
		exitSlide.Init(hud, _currentSlide.id);
		InsertSlide(exitSlide, Splice.slidesList.Count-2);
		PositionSlides();
		ViewSlide(exitSlide, true);
		return exitSlide;
	}
	
	public virtual Slide GetSlide(int id)
	{
		// Indexes the slides field, not Splice.slidesList.
		return slides[id];
	}
	
	public virtual void ClearSlidesAbove(int id)
	{
		ClearSlidesAbove(id, Splice.slidesList);
	}
	
	public virtual void ClearSlidesAbove(int id, List<Slide> slides)
	{
		// Walks downward from the last index to id+1, e.g. Count 6 and id 3 visits 5 then 4, so
		// removals never shift indices still to be visited. Destroyable slides are removed and
		// destroyed; others stay and are cleared.
		int k = slides.Count;
		while (--k > id)
		{
			Slide slide = slides[k];
			if (slide.destroyable)
			{
				slides.RemoveAt(k);
				Destroy(slide.gameObject);
			}
			else
			{
				slide.Clear();
			}
		}
		PositionSlides();
	}
	
	public virtual void ClearSlidesBelow(int id)
	{
		ClearSlidesBelow(id, Splice.slidesList);
	}
	
	public virtual void ClearSlidesBelow(int id, List<Slide> slides)
	{
		// Visits id-1 down to 2, e.g. id 5 visits 4, 3, 2; indices 0, 1 and id itself are never
		// touched.
		while (--id > 1)
		{
			Slide slide = slides[id];
			if (slide.destroyable)
			{
				slides.RemoveAt(id);
				Destroy(slide.gameObject);
			}
			else
			{
				slide.Clear();
			}
		}
		PositionSlides();
	}
	
	public virtual IEnumerator DupeSlide()
	{
		// Copies the working simulation into a plain "Slide" inserted at the simulation slide's
		// index, which moves the simulation slide up by one. centerOffset is changed only while
		// cloning and restored afterwards.
		Simulation simulation = simulationSlide.workingSimulation;
		simulation.winnableHack = false;
		Vector3 oldOffset = simulationSlide.centerOffset;
		simulationSlide.centerOffset = new Vector3(-6, -0.5f, 0);
		GameObject copy = (GameObject)Instantiate(simulation.gameObject, simulationSlide.transform.position, simulationSlide.transform.rotation);
		Slide newSlide = Splice.Slides.NewSlide("Slide", simulationSlide.id);
		copy.transform.parent = newSlide.transform;
		// The copy's references still point at the original, so its main node, slide and node map
		// are rewired to the copy.
		Node mNode = (Node)copy.transform.Find("Nodes/M").GetComponent(typeof(Node));
		((Simulation)copy.GetComponent(typeof(Simulation))).mainNode = mNode;
		((Simulation)copy.GetComponent(typeof(Simulation))).slide = newSlide;
		((NodeMap)mNode.GetComponent(typeof(NodeMap))).SetSimulation((Simulation)copy.GetComponent(typeof(Simulation)));
		Destroy(GameObject.Find("Nodes/Node(Clone)"));
		Destroy(GameObject.Find("Nodes/MutateEffect(Clone)"));
		Destroy(GameObject.Find("Nodes/MutateEffect(Clone)"));
		((NodeMap)mNode.GetComponent(typeof(NodeMap))).radius = 1.2f;
		((NodeMap)mNode.GetComponent(typeof(NodeMap))).UpdatePositions();
		newSlide.SetActive(true);
		simulationSlide.SetActive(false);
		simulationSlide.centerOffset = oldOffset;
		// The original simulation is reset and its slide moved to the end of the list; InsertSlide
		// does not reposition.
		simulation.Reset();
		simulation.mainNode.Activate(true);
		InsertSlide(simulationSlide, END_POSITION);
		yield return null;
	}
	
	/// <summary>
	/// Removes the slide from both field lists, destroys it if Unity still considers it alive, then
	/// repositions Splice.slidesList.
	/// </summary>
	public virtual void DeleteSlide(Slide slide)
	{
		slides.Remove(slide);
		epilogueSlides.Remove(slide);
		if (slide) Destroy(slide.gameObject);
		PositionSlides();
	}
	
	/// <summary>
	/// Interpolates over time seconds, then snaps exactly to the target; with time at or below zero
	/// the loop is skipped and the slide jumps at once.
	/// </summary>
	public virtual IEnumerator AnimateSlide(Slide slide, float from, float to, float time)
	{
		float t = 0;
		while (t < time)
		{
			float pos = Mathf.Lerp(from, to, t / time);
			SetSlidePosition(slide, pos);
			t += Time.deltaTime;
			yield return null;
		}
		SetSlidePosition(slide, to);
	}
	
	public virtual void SetSlidePosition(Slide slide, float position)
	{
		slide.transform.position = GetSlidePosition(position);
		slide.normal = GetSlideNormal(position);
		slide.transform.LookAt(slide.transform.position + slide.normal);
	}
	
	public virtual Vector3 GetSlidePosition(float position)
	{
		return GetPositionAlongSpiral(GetSlideDistanceAlongSpiral(position));
	}
	
	public virtual float GetSlideDistanceAlongSpiral(float position)
	{
		// The result is used both as an angle in radians and as a height factor: slideDistance 0.5
		// at position 4 gives 2 radians around and height 2 * helixHeight.
		return position * slideDistance;
	}
	
	public virtual Vector3 GetPositionAlongSpiral(float distance)
	{
		// The main helix starts at the origin (sin 0 = 0, cos 0 * w - w = 0). The epilogue helix
		// swaps sine and cosine, so it starts at (helixWidth, 0, -helixWidth) and turns the other
		// way.
		if (Splice.slidesList != epilogueSlides)
		{
			return new Vector3(Mathf.Sin(distance) * helixWidth, helixHeight * distance, Mathf.Cos(distance) * helixWidth - helixWidth);
		}
		else
		{
			return new Vector3(Mathf.Cos(distance) * helixWidth, helixHeight * distance, Mathf.Sin(distance) * helixWidth - helixWidth);
		}
	}
	
	public virtual Vector3 GetSlideNormal(float position)
	{
		// Points from the slide toward the spot 0.1 slides earlier, so LookAt in SetSlidePosition
		// turns each slide back along the helix.
		Vector3 normal = GetSlidePosition(position - 0.1f) - GetSlidePosition(position);
		normal.Normalize();
		return normal;
	}
	
	public virtual GameObject GetSlidePrefab(string type)
	{
		// The first matching type name wins; an unknown name returns null.
		foreach (SlideType slideType in slideTypes)
		{
			if (slideType.type == type)
			{
				return slideType.prefab;
			}
		}
		return null;
	}
	
	public virtual LevelSelectSlide GetLevelSlideBySequenceId(int id)
	{
		return GetLevelSlideBySequenceId(id, slides);
	}
	
	public virtual LevelSelectSlide GetLevelSlideBySequenceId(int id, List<Slide> slides)
	{
		foreach (Slide slide in slides)
		{
			// Needs an exact LevelSelectSlide type before comparing the sequence id; the first
			// match is returned.
			if (UnityRuntimeServices.GetTypeOf(slide).Equals(typeof(LevelSelectSlide)))
			{
				LevelSelectSlide levelSlide = slide as LevelSelectSlide;
				if (levelSlide != null && levelSlide.sequence.id == id)
				{
					return levelSlide;
				}
			}
		}
		return null;
	}
	
	public virtual FileBrowserSlide GetLevelSlideByFileBrowserSlide(List<Slide> slides)
	{
		// Returns the first slide whose exact type is FileBrowserSlide.
		foreach (Slide slide in slides)
		{
			if (UnityRuntimeServices.GetTypeOf(slide).Equals(typeof(FileBrowserSlide)))
			{
				FileBrowserSlide fileBrowserSlide = slide as FileBrowserSlide;
				if (fileBrowserSlide != null)
				{
					return fileBrowserSlide;
				}
			}
		}
		return null;
	}
	
	public virtual void OnDrawGizmos()
	{
		Vector3 origin = transform.position;
		Vector3 lastPos = transform.position;
		Vector3 nextPos = transform.position;
		// Both curves are drawn relative to this transform over parameter 0 to 10; the first uses
		// the current gizmo color. The spheres and normals below use GetSlidePosition, which adds
		// no transform offset.
		for (float i=0; i<10; i+=0.1f)
		{
			nextPos = origin + new Vector3(Mathf.Sin(i) * helixWidth, helixHeight * i, Mathf.Cos(i) * helixWidth - helixWidth);
			Gizmos.DrawLine(lastPos, nextPos);
			lastPos = nextPos;
		}
		lastPos = transform.position;
		for (float i=0; i<10; i+=0.1f)
		{
			nextPos = origin + new Vector3(Mathf.Cos(i) * helixWidth, helixHeight * i, Mathf.Sin(i) * helixWidth - helixWidth);
			Gizmos.color = Color.yellow;
			Gizmos.DrawLine(lastPos, nextPos);
			lastPos = nextPos;
		}
		for (int i=0; i<10; i++)
		{
			Gizmos.color = Color.white;
			Gizmos.DrawWireSphere(GetSlidePosition(i), 1.0f);
			Gizmos.color = Color.red;
			Gizmos.DrawRay(GetSlidePosition(i), GetSlideNormal(i) * 10);
		}
	}
	
	public virtual Slide currentSlide
	{
		get { return _currentSlide; }
	}
	
	public virtual int currentId
	{
		get { return _currentId; }
	}
	
	public virtual int simulationSlideId
	{
		get { return simulationSlide.id; }
	}
	
	public virtual void PrintCurrentSlide()
	{
		print(currentSlide);
		print(currentId);
		// currentId was taken from Splice.slidesList, but here it indexes the slides field.
		print(slides[currentId]);
	}
	
	public virtual void AllowExit(bool b)
	{
		// Only stored here and read back through allowExit.
		_allowExit = b;
	}
	
	public virtual bool allowExit
	{
		get { return _allowExit; }
	}
}
