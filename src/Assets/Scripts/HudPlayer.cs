/*
 * Runs the player's HUD for a level. A coroutine polls the simulation every tenth of a second to
 * refresh the tooltip and the splices-exhausted popup, and it starts Win once SimulationUpdate has
 * found that the main node equals the target. Win locks input, records the completion, plays a
 * ripple, shows the level-complete screen and waits for Restart, Exit or Next. Buttons routed
 * through ButtonClicked while _levelEndActive is set can choose that action, and so can input
 * buttons. Next archives the solved sequence on a new slide and then loads the next level, opens a
 * level-select slide for a new sequence, or calls GameOver.
 */
using UnityEngine;
using System.Collections;

[System.Serializable()]
public class HudPlayer : Hud
{
	// public vars
	public SplicesExhausted splicesExhausted;
	
	public GameObject rippleEffectPrefab;
	
	// private vars
	private bool _levelEndActive;
	private string _levelEndAction;
	
	/// <summary>
	/// Set on every SimulationUpdate and cleared at the start of Win, so the polling loop starts
	/// Win for a single tick.
	/// </summary>
	private bool _hasWon;
	
	/// <summary>
	/// The remaining-splice count from the previous poll; the popup reacts only when this changes.
	/// </summary>
	private int _lastCount;
	
	// overriden methods
	public override void Update(){
		base.Update();
	}
	
	public override void Awake(){
		// Hides the popup before the base setup runs, so a level never opens with it showing.
		splicesExhausted.Off();
		base.Awake();
	}
	
	public override IEnumerator UpdateHud()
	{
		while(true)
		{
			if( simulation ) 
			{ 
				Level level = null;
				if(Splice.Slides.showEditor) level = Splice.Slides.simulationSlide.GetCurrentLevel();
				else level = Splice.Levels.currentLevel;
				
				// Remaining splices. For example, par 3 with perfectOverride 0 and 4 splices made
				// gives count -1.
				int par = level.par + level.perfectOverride;
				int count = par - simulation.spliceCount;
				
				// Maps sequence ids into the range 1 to 7, for example sequenceId 9 becomes 9 % 7
				// + 1 = 3.
				tooltip.SetLevel( level.sequenceId % 7 + 1, simulation.currentSequenceId % 7 + 1 );
				tooltip.SetSplices( simulation.spliceCount, par );
				
				HandleSplicesExhaustedPopup( count );
				if( _hasWon ) 
				{
					// Victory needs winnableHack and a splice count within par. Floaters block it
					// unless the Splice instance allows victory with floaters.
					if( simulation.winnableHack && simulation.spliceCount <= par ) 
					{
						if( !Splice.GetSpliceInstance().allowVictoryWithFloaters )
						{
							if( !simulation.hasFloaters )
								StartCoroutine( Win() );
						}
						else
							StartCoroutine( Win() );
					}
				}
				else 
				{
					// Bounds check before indexing commandSets with currentStep.
					if( simulation.currentStep < simulation.commandSets.Count )
					{
						CommandSet lastSet = simulation.commandSets[ simulation.currentStep ];
						// When not won, a step without splices that is over par forces the popup
						// in, whether or not the count changed.
						if( !lastSet.hasSplices && count < 0 ) 
						{
							HandleSplicesExhaustedPopupMutate();
						}
					}
				}
			} 
			yield return new WaitForSeconds(0.1f);
		}
	}
	
	/// <summary>
	/// Acts only when count differs from the last poll, but always stores the new value. When not
	/// won, a drop to exactly -1 (for example 0 to -1) plays the one-shot. When won, a negative
	/// count plays it in. Any other change while not won plays it out. The sound is muted while the
	/// display is seeking.
	/// </summary>
	public virtual void HandleSplicesExhaustedPopup( int count ) 
	{
		if( _lastCount != count ) 
		{
			splicesExhausted.shouldPlaySound = !Splice.Display.isSeeking;
			if( !_hasWon && count == -1 && count < _lastCount ) 
			{
				splicesExhausted.PlayOneShot();	
			}
			else if( _hasWon && count < 0 ) 
			{
				splicesExhausted.PlayIn();
			}
			else if( !_hasWon ) 
			{
				splicesExhausted.PlayOut();
			}
		}
		_lastCount = count;
	}
	
	public virtual void HandleSplicesExhaustedPopupMutate() {
		splicesExhausted.PlayIn();
	}
	
	public override void SimulationUpdate()
	{
		// Winning is decided solely by comparing the main node with the target simulation's main
		// node.
		_hasWon = simulation.mainNode.equals( targetSimulation.mainNode );
	}

	public override void Activate()
	{
		base.Activate();
		splicesExhausted.Off();
	}
	
	public override void ButtonClicked(HudButton button)
	{
		// While the level-end screen is up, a button only records its type;
		// ShowLevelCompleteScreen's loop picks that action up.
		if( _levelEndActive ) _levelEndAction = button.type;
		else base.ButtonClicked(button);
	}
	
	public virtual IEnumerator Win()
	{
		SimulationSlide slide = Splice.Slides.simulationSlide;
		// These flags are set before the first yield, so the next UpdateHud poll cannot start a
		// second Win.
		_levelEndActive = true;
		_hasWon = false;
		simulation.winnableHack = false;
		simulation.mainNode.SetHoverable(false);
		slide.SendMessage("AcceptInput", false);
		hudActive = false;
		
		Level level = Splice.Levels.currentLevel;
		Splice.Tracking.LevelComplete(level);
		
		yield return new WaitForSeconds(0.8f);
		
		
		Splice.FadePrimitives(targetSimulation.gameObject,0,0.5f);
		tooltip.gameObject.active = false;
		
		if (PlatformManager.Stats.isInitialized) StatsManager.Hook.LevelComplete();
		Splice.Levels.CompleteLevel(level, simulation.spliceCount);
		yield return new WaitForSeconds(1);
		
		targetSimulation.Reset();
		// The radius is shrunk to 1.2 for the celebration. Restart puts the saved radius back,
		// while Next sets it to 2.2.
		NodeMap nodeMap = (NodeMap)simulation.mainNode.GetComponent(typeof(NodeMap));
		float origRadius = nodeMap.radius;
		nodeMap.radius = 1.2f;
		nodeMap.UpdatePositions();
		
		simulation.SoftKillFloaters();
		nodeMap.SetSpring(5.0f, 0.075f);
		
		GameObject ripple = (GameObject) Object.Instantiate(
			rippleEffectPrefab, 
			simulation.transform.position, 
			simulation.transform.rotation );
			
		ripple.transform.parent = simulation.transform;
		// The ripple is parented to the simulation, and the prefab's own position is used as its
		// local offset.
		ripple.transform.localPosition = rippleEffectPrefab.transform.position;
			
		yield return new WaitForSeconds(2.5f);
		nodeMap.SetSpring(7.0f, 0.15f);
		
		Deactivate();
		

		if(PlatformManager.Cloud.isInitialized) PlatformManager.Cloud.SaveFile();
		
		Level newLevel = Splice.Levels.GetNextLevel();
		// True only when a next level exists and it is in another sequence. The stats hook below
		// also counts a missing next level.
		bool isSequenceComplete = ( newLevel != null && newLevel.sequenceId != level.sequenceId);
		
		// Started by name so that each branch can stop it by name before calling Restore.
		nodeMap.StartCoroutine("Randomize");
		
		yield return StartCoroutine( ShowLevelCompleteScreen( isSequenceComplete ) );
		if (PlatformManager.Stats.isInitialized) if ( newLevel == null || newLevel.sequenceId != level.sequenceId) StatsManager.Hook.SequenceComplete();
		if( _levelEndAction == "Restart")
		{	
			slide.ClearWinSlide(true);
			nodeMap.StopCoroutine("Randomize");
			nodeMap.Restore();
			nodeMap.radius = origRadius;
			Activate();
			Splice.FadePrimitives(targetSimulation.gameObject,1,0);
			simulation.mainNode.Activate(true);
			slide.Restart();
			Splice.Slides.ViewSlide(slide, true);
			ResetSimulationInput();
		}
		else if( _levelEndAction == "Exit" )
		{
			simulation = null;
			Splice.Slides.AllowExit(true);
			nodeMap.StopCoroutine("Randomize");
			nodeMap.Restore();
			slide.ClearWinSlide(true);
			Splice.BackToSlideSwitch();
			slide.EnableHud(false);
		} 
		else if( _levelEndAction == "Next" )
		{
			// Next branch: copies the winning tree, makes every copied node inert, and moves all
			// of them into a container that becomes part of a new slide.
			Node winningSequence = simulation.DuplicateAction(simulation.mainNode);
			foreach (Node node in winningSequence)
			{
				node.SendMessage("MakeInert");
			}
			
			GameObject oldSequenceContainer = (GameObject) Object.Instantiate(
				oldSimulationPrefab, 
				slide.transform.position, 
				slide.transform.rotation );
				
			oldSequenceContainer.transform.parent = slide.transform;
			AddNodeToParent(winningSequence,oldSequenceContainer.transform);
			
			slide.SetActive(false);
			
			// The container is detached while the new slide is created and then attached to that
			// slide.
			oldSequenceContainer.transform.parent = null;
			Slide newSlide = Splice.Slides.NewSlide("Slide", slide.id);
			oldSequenceContainer.transform.parent = newSlide.transform;
			
			slide.winSlide.transform.parent = newSlide.transform;
			slide.winSlide.transform.position = newSlide.transform.position;
			// Keeps the 2-unit downward offset that ShowLevelCompleteScreen gave the win slide.
			slide.winSlide.transform.localPosition = 
				new Vector3 ( 
					slide.winSlide.transform.localPosition.x, 
					slide.winSlide.transform.localPosition.y - 2,
					slide.winSlide.transform.localPosition.z );
			slide.winSlide.transform.rotation = newSlide.transform.rotation;
			
			slide.ClearWinSlide(false);
				
			simulation.Reset();
			simulation.mainNode.Activate(true);
			nodeMap.StopCoroutine("Randomize");
			nodeMap.Restore();
			
			nodeMap.radius = 2.2f;
			
			// The played simulation slide is moved to the end of the slide order.
			Splice.Slides.InsertSlide(slide,SlideManager.END_POSITION);
			Splice.Slides.PositionSlides();
			
			// do auto transition
			if( newLevel != null ) 
			{
				// A next level with a lower sequence id means progression has wrapped around,
				// which is treated as the end of the game.
				if( newLevel.sequenceId < level.sequenceId )
				{
					GameOver(slide);
				}
				else if( newLevel.sequenceId != level.sequenceId ) 
				{
					Sequence currentSequence = Splice.Levels.GetSequence(level.sequenceId);
					LevelSelectSlide lsSlide = Splice.Slides.NewLevelSelectSlide(currentSequence);
					
					Splice.Levels.NextLevel();
					
					// The id is captured before the level-select slide is inserted. The completion
					// animation sits halfway below it, so id 4 gives a helix position of 3.5.
					int pos = slide.id;
					Splice.Slides.InsertSlide(lsSlide, slide.id);
					Splice.Slides.PositionSlides();
					
					Sequence newSequence = Splice.Levels.GetSequence(newLevel.sequenceId);
					
					if(currentSequence.GetComplete())
					{
						lsSlide.TurnCollidersOff();
						SeqCompleteAniSlide compAni = Splice.Slides.NewSlide("SeqCompleteAni") as SeqCompleteAniSlide;
						compAni.helixPosition = pos - 0.5f;
						Splice.Slides.SetSlidePosition(compAni,compAni.helixPosition);
						Splice.Slides.ViewSlide(lsSlide, true);
						compAni.SetActive(true);
						Splice.Music.DuckBgm(5, 0.3f);
						yield return new WaitForSeconds(0.3f);
						// Each camera-speed change is awaited so that the music, the animation and
						// the level-select reveal happen in order.
						yield return Splice.Display.StartCoroutine(Splice.Display.SetCameraSpeed(0.01f,0.2f));
						Splice.Music.PlayLevelComplete(LevelCompleteSoundType.SEQUENCE);
						compAni.StartCoroutine(compAni.Animate());
						yield return Splice.Display.StartCoroutine(Splice.Display.SetCameraSpeed(0.007f,2.5f));
						yield return new WaitForSeconds(0.5f);
						Splice.Music.SelectTrack(newSequence.trackId);
						lsSlide.StartCoroutine(lsSlide.SequenceComplete(newSequence,0));
						
						lsSlide.BroadcastMessage("OnSlideDeactivate",null,SendMessageOptions.DontRequireReceiver);
						lsSlide.BroadcastMessage("OnSlideActivate",null,SendMessageOptions.DontRequireReceiver);
					}
					else 
					{
						Splice.Music.SelectTrack(newSequence.trackId);
						Splice.Slides.ViewSlide(lsSlide, true);
						lsSlide.StartCoroutine(lsSlide.SequenceComplete(newSequence,2));
						lsSlide.BroadcastMessage("OnSlideDeactivate",null,SendMessageOptions.DontRequireReceiver);
						
						yield return Splice.Display.StartCoroutine(Splice.Display.SetCameraSpeed(0.09f,0.7f));
						
						lsSlide.BroadcastMessage("OnSlideDeactivate",null,SendMessageOptions.DontRequireReceiver);
						
						yield return Splice.Display.StartCoroutine(Splice.Display.SetCameraSpeed(0.009f,1.5f));
						yield return Splice.Display.StartCoroutine(Splice.Display.SetCameraSpeed(0.01f,1.6f));
						
						lsSlide.BroadcastMessage("OnSlideActivate",null,SendMessageOptions.DontRequireReceiver);
						
					}
					
					slide.Clear();
				}
				else 
				{
					// same seq
					Splice.Levels.NextLevel();
					// After NextLevel, a current level with a null name is taken as the end of the
					// levels.
					if( Splice.Levels.currentLevel.name == null )
					{
						GameOver(slide);
					} 
					else  
					{
						if(Splice.Levels.currentLevel.tutorial)
						{
							Splice.ShowTutorialSlide(Splice.Levels.currentLevel);
						}
						else
						{
							Splice.Slides.ViewSlide(slide, true);
							yield return new WaitForSeconds(1);
							Activate();
						}
						
						Splice.FadePrimitives(targetSimulation.gameObject,1,0);
						Splice.Slides.simulationSlide.LoadLevel( newLevel );
						ResetSimulationInput();
					}
				}
			}
			else
			{
				GameOver(slide);
			}
		}
		// Cleared after every action, so ButtonClicked goes back to the base behaviour.
		_levelEndActive = false;
	}
	
	private void ResetSimulationInput() 
	{
		hudActive = true;
		Splice.Slides.simulationSlide.SendMessage("AcceptInput", true);
		tooltip.gameObject.active = true;
		simulation.mainNode.SetHoverable(true);
	}
	
	/// <summary>
	/// Records the finish in the cloud and chooses an end slide: DemoOver for demo builds, GameOver
	/// for ad builds, and otherwise GameOver with the epilogue enabled. On OSX the editor is also
	/// hidden.
	/// </summary>
	public virtual void GameOver(SimulationSlide simulationSlide) 
	{		
		PlatformManager.Cloud.SetInt("GameFinished",1);
		
		string nextid = null;
		
		if(Splice.Platform.buildType == BuildType.Demo ) nextid = "DemoOver";
		else if( Splice.Platform.buildType == BuildType.AdGame ) nextid = "GameOver";
		else 
		{ 
			if( Splice.Platform.distribution == Distribution.OSX )
			{
				Splice.Slides.showEditor = false;
			}
			
			Splice.Slides.showEpilogue = true;
			nextid = "GameOver";
		}
		
		// When not in normal mode, the epilogue check overrides the choice above. If every
		// epilogue sequence is complete, which is also the case when there are none, EpilogueOver
		// is shown. Otherwise nextid becomes null and play returns to the slide switch.
		if(!(Splice.isNormal)) 
		{
			bool epilogueComplete = true;
			foreach(Sequence sequence in Splice.Levels.epilogueSequences)
			{
				epilogueComplete = epilogueComplete && sequence.GetComplete();
			}
			
			
			if(epilogueComplete) 
			{
				PlatformManager.Cloud.SetInt("EpilogueFinished",1);
				nextid = "EpilogueOver";
			}
			else nextid = null;
		}
		
		if(nextid == null)
		{
			Splice.BackToSlideSwitch();
		}
		else
		{
			EndSlide slide = Splice.Slides.NewSlide(nextid, simulationSlide.id) as EndSlide;
			slide.StartCoroutine(slide.Init(this));
			Splice.Slides.PositionSlides();
			Splice.Slides.ViewSlide(slide,true);
		}
	}
	
	/// <summary>
	/// Clears the slides above the simulation slide, places a Win prefab 2 units below it, and
	/// records it as the slide's winSlide. It then waits one frame before starting WinSlide.Init.
	/// Finally it polls every frame until an action is chosen, either by a HUD button through
	/// ButtonClicked or by the ToNextLevel, Quit or Restart buttons.
	/// </summary>
	public virtual IEnumerator ShowLevelCompleteScreen( bool isSequenceComplete ) 
	{
		SimulationSlide slide = Splice.Slides.simulationSlide;
		Splice.Slides.ClearSlidesAbove(Splice.Slides.simulationSlide.id);
		
		GameObject prefab = Splice.Slides.GetSlidePrefab("Win");
		GameObject sGo = 
			(GameObject) Object.Instantiate( 
				prefab, 
				slide.transform.position, 
				slide.transform.rotation );
				
		sGo.transform.parent = slide.transform;
		sGo.transform.localPosition = 
			new Vector3 ( 
				sGo.transform.localPosition.x, 
				sGo.transform.localPosition.y - 2,
				sGo.transform.localPosition.z );
		
		slide.winState = true;
		slide.winSlide = sGo;
		
		yield return null;
		((WinSlide)sGo.GetComponent(typeof(WinSlide))).StartCoroutine(((WinSlide)sGo.GetComponent(typeof(WinSlide))).Init(
			Splice.Levels.currentLevel,
			simulation,
			this ));
			
		Splice.Slides.simulationSlide.SendMessage("AcceptInput", true);
		
		// Reset so that an action left over from an earlier level cannot end the wait at once.
		_levelEndAction = null;
		while(_levelEndAction == null)
		{
			yield return null;
			
			// Each frame keeps the working simulation unselectable and its mutate UI hidden while
			// the screen waits.
			if(slide.workingSimulation != null) 
			{
				slide.workingSimulation.mainNode.SetChildrenSelectable(false);
				slide.workingSimulation.HideMutate();
			}
			
			if( Input.GetButtonDown("ToNextLevel") ) 
			{
				_levelEndAction = "Next";
				break;
			}
			if( Input.GetButtonDown("Quit") ) 
			{
				_levelEndAction = "Exit";
				break;
			}
			if( Input.GetButtonDown("Restart") ) 
			{
				_levelEndAction = "Restart";
				break;
			}
		}
	}
	
	/// <summary>
	/// Reparents a node and, recursively, its left and right subtrees in preorder, and returns the
	/// number of nodes moved. A root with two leaf children returns 3.
	/// </summary>
	public virtual int AddNodeToParent(Node node, Transform parent)
	{
		node.transform.parent = parent;
		int val = 1;
		if(node.leftNode) val += AddNodeToParent(node.leftNode, parent);
		if(node.rightNode) val += AddNodeToParent(node.rightNode, parent);
		return val;
	}
}
