/*
 * Draws one level tile in a sequence menu: its label, its colour state and a completion bar. Init
 * stores the level and its two indices. Slide activation and mouse hover then set the isActive and
 * isHovered flags, and each change redraws through UpdateDisplay. UpdateDisplay reads the
 * availability and completion flags from the level again on every call. ShowDivider and
 * AlignFirstSelector are used for the last and first tiles, and both widen and shift the bar to
 * fixed values.
 */
using UnityEngine;

[System.Serializable]
public class SequenceSelector : MonoBehaviour 
{
	public TextMesh display;	//the text display of the selector
	public GameObject divider;	//the divider
	public string hoverText;
	public GameObject completedBar; //shows completion percentage
	public Quad angelicCompletion;
	
	public Level level;	//the Level shown by this selector
	public int sequenceNumber;
	public int levelNumber;
	
	public Material completedMaterial;
	public Material hoverMaterial;
	public Material notCompletedMaterial;
	
	public Material completedBarLight;
	public Material completedBarDark;
	public Material completedBarWhite;
	
	public HudButton button;
	public CursorHoverCallback cursorCallback;
	
	private bool isActive;
	private bool isHovered;
	private bool isAvailable;
	private bool isCompleted;
	private bool isAngelicCompletion;
	
	public virtual void Start () 
	{
	}
	
	/// <summary>
	/// Must be called before any event handler, since UpdateDisplay reads level.
	/// </summary>
	public virtual void Init(Level level, int levelNumber, int sequenceNumber){
		this.level = level;
		this.sequenceNumber = sequenceNumber;
		this.levelNumber = levelNumber;
		UpdateDisplay();
	}
	
	/// <summary>
	/// Whatever value is passed, the completion bar is still set to this fixed width and x offset.
	/// </summary>
	public virtual void ShowDivider(bool value){
		//set true/false
		divider.renderer.enabled = value;
		//elasticize
		float GAMESPACE = 5.19f;
		Quad completedQuad = completedBar.GetComponent(typeof(Quad)) as Quad;
		Vector2 size = completedQuad.size;
		size.x = GAMESPACE;
		completedQuad.size = size;
		float DISPLAYPOS = -0.2647247f;
		Vector3 position = completedBar.transform.localPosition;
		position.x = DISPLAYPOS;
		completedBar.transform.localPosition = position;
	}
	
	/// <summary>
	/// Gives the first tile its own fixed bar width and offset in place of the prefab's.
	/// </summary>
	public virtual void AlignFirstSelector(){
		//update display
		float GAMESPACE = 5.28f;
		Quad completedQuad = completedBar.GetComponent(typeof(Quad)) as Quad;
		Vector2 size = completedQuad.size;
		size.x = GAMESPACE;
		completedQuad.size = size;
		float DISPLAYPOS = 0.02803421f;
		Vector3 position = completedBar.transform.localPosition;
		position.x = DISPLAYPOS;
		completedBar.transform.localPosition = position;
	}
	
	public virtual void UpdateDisplay(){
		DisplayText();
		//set the availability of the selector
		if(level.file){
			this.isAvailable = level.GetAvailable();
			this.isCompleted = level.GetComplete(); 
			this.isAngelicCompletion = level.GetAngelicCompletion();
		}
		//if we have just beaten the previous level, we can play this level!
		if(Splice.Platform.buildType!=BuildType.MAIN && level.id>0 && Splice.Levels.GetLevel(level.id-1).GetComplete())
			this.isAvailable = true;
		//set interactability of the selector
		cursorCallback.enabled = button.enabled = (isActive && isAvailable);
		//set the display material of the selector
		if(isAvailable){
			if(isActive && isHovered)
				renderer.sharedMaterial = hoverMaterial;
			else
				renderer.sharedMaterial = completedMaterial;
		}else
			renderer.sharedMaterial = notCompletedMaterial;
		//update the bar graph
		if(isCompleted)
			if(isActive && isHovered){
				if(isCompleted)
					completedBar.renderer.sharedMaterial = completedBarLight;
				// The angelic quad replaces the tile's own renderer only while a completed,
				// angelic level is hovered on an active slide.
				if(isAngelicCompletion){
					renderer.enabled = false;
					angelicCompletion.gameObject.active = true;
				}
			} else {
				// A completed tile that is not hovered goes back to its normal renderer with a
				// white bar.
				renderer.enabled = true;
				angelicCompletion.gameObject.active = false;
				completedBar.renderer.sharedMaterial = completedBarWhite;
			}
		else {
			// An incomplete level always gets the dark bar and never shows the angelic quad.
			angelicCompletion.gameObject.active = false;
			renderer.enabled = true;
			completedBar.renderer.sharedMaterial = completedBarDark;
		}
	}
	
	/// <summary>
	/// Both indices wrap at 7 and become 1-based; sequenceNumber 2 and levelNumber 8 give
	/// "STR.302".
	/// </summary>
	public virtual void DisplayText() 
	{
		//display string
		display.text = string.Format("STR.{0}0{1}", (sequenceNumber % 7) + 1, (levelNumber % 7) + 1);
	}
	
	public virtual void OnSlideActivate() 
	{
		// The slide events and mouse events below each set one flag and then redraw the whole
		// tile.
		isActive = true;
		UpdateDisplay();
	}
	
	public virtual void OnSlideDeactivate() 
	{
		isActive = false;
		UpdateDisplay();
	}
	
	public virtual void OnMouseEnter() 
	{
		isHovered = true;
		UpdateDisplay();
	}
	
	public virtual void OnMouseExit() 
	{
		isHovered = false;
		UpdateDisplay();
	}
}
