/*
 * Hosts two simulations on one slide: a working one the player edits and a target that shows the
 * solution, along with a tooltip and a hud. CreateSimulations instantiates both from prefabs as
 * children and links them to this slide and to the hud through SetHud. The load methods call it
 * when the simulations are missing and then feed sequence data into them. LoadLevel also remembers
 * the level so Restart can reload it, switches the music track, records the last sequence and
 * toggles the angelic hud marker. GetBounds merges both simulations' bounds to size the camera
 * attractor.
 */
using UnityEngine;
using System.Collections;
using System.Xml;

[System.Serializable]
public class SimulationSlide : Slide {
	// Prefab containing the sequence being modified
	public GameObject workingSimulationPrefab;
	
	// Prefab containing the target sequence
	public GameObject targetSimulationPrefab;
	
	// Simulation of the current representation of the sequence being modified
	public Simulation workingSimulation;
	
	// Simulation of the target sequence that should be created
	public Simulation targetSimulation;
	
	// Hud of this simulation slide
	public Hud hud;
	
	// Center offset for simulations
	public Vector3 centerOffset = new Vector3(0, 0.42f, 0);
	
	// Punchthrough camera that prevents overcrowding.
	public Camera punchthroughCamera;
	
	// Flag used to determine whether both simulations are automatically created on awake
	public bool autoCreateSimulations;
	
	// If this flag is activated, there are some editor specific behaviors that
	// sim slide should do.
	public bool editorMode;
	
	// Default attractor
	public Attractor attractor;
	
	// Tooltip Prefab that is instantiated
	public Tooltip tooltipPrefab;
	
	public Tooltip tooltip;
	
	private Level currentLevel;
	
	public override Bounds GetBounds() 
	{
		// Once winState is set, the base collider bounds are used instead of the simulations.
		if(workingSimulation && !winState)
		{
			// We have to move the slide back when doing this because of problems with particle systems.
			// It would be better to compute the bounding volume ignoring particles.
			Vector3 oldPosition = transform.position;
			Quaternion oldRotation = transform.rotation;
			// The slide is measured at the origin with no rotation, so the bounds come out in
			// slide-relative coordinates; the attractor centre is converted back to world space
			// with TransformPoint.
			transform.position = Vector3.zero;
			transform.rotation = Quaternion.identity;
			
			var bounds = workingSimulation.GetBounds();
			bounds.Encapsulate(targetSimulation.GetBounds());
			
			// Off set center for visual appeal
			bounds.center += centerOffset;
			
			transform.position = oldPosition;
			transform.rotation = oldRotation;
			
			// Finally Set the attractors center and radius for camera efficiency. 
			attractor.center = transform.TransformPoint(bounds.center);
			// The radius ignores depth; for example, extents of (3, 2, 5) give a radius of 3.
			attractor.radius = Mathf.Max(bounds.extents.x, bounds.extents.y); 
			
			return bounds;
		} else {
			return base.GetBounds();
		}
	}
		
	#region Destroy Stuff
	public override void Clear()
	{
		// Destroying the children removes the simulations and the tooltip created by
		// CreateSimulations.
		foreach(Transform child in transform)
		{
			Destroy(child.gameObject);
		}
		
		// Destroy is deferred to the end of the frame, so the references are nulled now so that
		// the next CreateSimulations check sees them as missing.
		winSlide = null;
		workingSimulation = null;
		targetSimulation = null;
		tooltip = null;
		currentLevel = null;
	}
	
	public virtual void ClearWinSlide(bool destroySlide)
	{
		// With destroySlide false the win slide object is kept, but this slide forgets it.
		if(destroySlide) Destroy(winSlide);
		winState = false;
		winSlide = null;
	}
	
	public virtual void Restart()
	{
		// Reloads the remembered level without commands; because the level is unchanged, the
		// potential-angelic sound is not replayed.
		LoadLevel(currentLevel);
	}
	#endregion
	
	#region Hud funcitnos
	public virtual void ShowHud(bool value)
	{
		if (hud)
		{
			if(value)
			{
				hud.Activate();
			} else {
				hud.Deactivate();
			}
		}
	}
	
	public virtual void EnableHud(bool value){
		if(hud) hud.hudActive = value;
	}
	
	public virtual void SimulationUpdate()
	{
		hud.SimulationUpdate();
	}		
	#endregion
	
	#region Level End
	
	public GameObject winSlide;
	public bool winState = false;
	
	private GameObject levelEnd;
	
	public virtual IEnumerator HideLevelEnd()
	{
		// The yield waits for the display's closing animation to finish before levelEnd is
		// destroyed.
		var tutorialDisplay = levelEnd.GetComponent<TutorialDisplay>();
		
		yield return tutorialDisplay.StartCoroutine(tutorialDisplay.Animate(false));
		
		Destroy(levelEnd);
	}
	#endregion
	
	#region Interaction
	public virtual void DeselectCursor(){
		if(workingSimulation) workingSimulation.DeselectCursor();
	}
	#endregion
	
	public virtual void Awake()
	{
		if(autoCreateSimulations) CreateSimulations();
	}
	
	#region New Level Load
	public virtual void NewSequence()
	{
		// Does nothing when the simulations already exist, so existing ones are reused.
		CreateSimulations();
		
		workingSimulation.NewSequence();		
		targetSimulation.NewSequence();
	}
	
	public virtual void CreateSimulations()
	{
		// Creation happens only when both simulations are missing.
		if(!workingSimulation && !targetSimulation)
		{
			// Add simulations
			GameObject workingGameObject = (GameObject)Instantiate(
				workingSimulationPrefab,
				transform.position,
				transform.rotation);
			
			workingGameObject.transform.parent = transform;
			
			workingSimulation = workingGameObject.GetComponent<Simulation>();
			
			GameObject targetGameObject = (GameObject)Instantiate(
				targetSimulationPrefab,
				transform.position,
				transform.rotation);
				
			targetGameObject.transform.parent = transform;
			
			targetSimulation = targetGameObject.GetComponent<Simulation>();
			
			workingSimulation.slide = this;
			
			targetSimulation.slide = this;
			
			workingSimulation.editorMode = editorMode;
			
			// The working simulation's main node gets no hover cursor.
			workingSimulation.mainNode.GetComponent<CursorHoverCallback>().CursorType = CursorHoverType.None;
			
			tooltip = (Tooltip)Instantiate(
				tooltipPrefab,
				transform.position,
				transform.rotation);
			
			tooltip.transform.parent = transform;
		
			// SetHud dereferences hud, so a hud must be assigned before this point.
			SetHud(hud);
		}
	}
	
	public virtual void SetHud(Hud hud)
	{
		this.hud = hud;
		hud.simulation = workingSimulation;
		hud.tooltip = tooltip;
		hud.targetSimulation = targetSimulation;
	}
	
	public virtual void LoadLevel(Level level)
	{
		LoadLevel(level, false);
	}
	
	public virtual void LoadLevel(Level level, bool loadCommands)
	{
		if(!workingSimulation) CreateSimulations();
		
		// The sound plays only when switching to a different level.
		if(currentLevel != level){
			PlayPotentialAngelic(level);
		}
		
		currentLevel = level;
		
		// Levels opened in the editor are loaded from their data rather than through Load.
		if(Splice.Mode.editorLevelLoaded)
			currentLevel.LoadFromData();
		else
			currentLevel.Load();
		
		// The working simulation starts from the level's start sequence, and the target shows the
		// solution.
		workingSimulation.LoadSequence(currentLevel.id, currentLevel.start);
		
		if(currentLevel.hasFloaters)
			workingSimulation.LoadFloaters((XmlElement)currentLevel.floaters);
		
		targetSimulation.LoadSequence(currentLevel.id, currentLevel.solution);
		
		// Commands are loaded only when requested and when the level has them.
		if(loadCommands && currentLevel.commands != null)
			workingSimulation.LoadCommands(currentLevel.commands);
		
		Sequence sequence = Splice.Levels.GetSequence(currentLevel.sequenceId);
		
		// Switch to the correct music track
		Splice.Music.SelectTrack(sequence.trackId);
		
		Splice.Levels.SetLastSequenceLoaded(sequence.id);
		
		CheckAngelicIcon(currentLevel);
	}
	
	public virtual void LoadFinishedLevel(Level level)
	{
		if(!workingSimulation) CreateSimulations();
		
		currentLevel = level;
		currentLevel.Load();
		// Only the working simulation is loaded, with the solution; the music, the last sequence
		// and the angelic marker are left alone.
		workingSimulation.LoadSequence(currentLevel.id, currentLevel.solution);		
	}
	
	private void PlayPotentialAngelic(Level level){
		if(level.isAngelic){
			Splice.Sfx.PlaySound("PotentialAngelic");
		}
	}
	
	public virtual void CheckAngelicIcon(Level level){
		// In editor mode the marker keeps its current state.
		if(Splice.Mode.editorLevelLoaded) return;
		if(level.isAngelic){
			hud.angelicMarker.gameObject.SetActiveRecursively(true);
		} else {
			hud.angelicMarker.gameObject.SetActiveRecursively(false);
		}
	}
	
	private IEnumerator AngelicAnimation(){
		hud.angelicMarker.gameObject.SetActiveRecursively(true);
		var time = 0.3f;
		
		// The fade time doubles each pass (0.3, 0.6, 1.2 s), and each pass fades in and out, so
		// the marker blinks for about 4.2 s in total.
		for(int x = 0; x < 3; x++){
			iTween.FadeTo(hud.angelicMarker, 1f, time);
			
			yield return new WaitForSeconds(time);
			
			iTween.FadeTo(hud.angelicMarker, 0f, time);
			
			yield return new WaitForSeconds(time);
			
			time *= 2;
		}
		
		hud.angelicMarker.gameObject.SetActiveRecursively(false);
	}
	
	public virtual void LoadSequenceFromFile(string file)
	{
		if(!workingSimulation) CreateSimulations();
		
		var document = new XmlDocument();
		// With no resolver, external DTDs or entities referenced by the file are not fetched.
		document.XmlResolver = null;
		
		// The file name is resolved against the Resources/Sequences folder under the application's
		// data path.
		document.Load(Application.dataPath + "/Resources/Sequences/" + file);
		
		LoadSequence(document);
	}
	#endregion
	
	#region Serialization
	private void LoadSequence(XmlDocument document)
	{
		// Reads the id attribute of the root element and passes its start and solution child nodes
		// to the working and target simulations respectively.
		int id = UnityScript.Lang.UnityBuiltins.parseInt(document.DocumentElement.GetAttribute("id"));
		
		workingSimulation.LoadSequence(id, document.DocumentElement.SelectSingleNode("start"));
		targetSimulation.LoadSequence(id, document.DocumentElement.SelectSingleNode("solution"));
	}
	#endregion
	
	public virtual void EnablePunchthrough(bool value)
	{
		// The punchthrough camera is optional.
		if(punchthroughCamera) punchthroughCamera.enabled = value;
	}
	
	public virtual Level GetCurrentLevel(){
		return currentLevel;
	}
	
	
}
