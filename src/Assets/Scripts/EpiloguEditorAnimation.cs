/*
 * Animates two menu buttons, a logo and a few effects in a Unity scene. EpiloguEditorMenuButton
 * forwards mouse enter and exit upwards through SendMessageUpwards, and EpiloguEditorAnimation on
 * a parent handles them. It widens the hovered button's collider, blurs the other button by layer,
 * swings both along three-point iTween paths, and sets the LogoRumble flag that suppresses the
 * logo shake. The rest are self-contained components: an FPS readout, a music fade-in, a logo
 * oscillation, palette-driven shadow colour, a shimmering tint and node-type icons.
 */
using System.Collections;
using UnityEngine;
using Boo.Lang;

[System.Serializable]
public class EpiloguEditorAnimation : MonoBehaviour
{
	public UnityEngine.GameObject epilogueButton;
	public UnityEngine.GameObject editorButton;
	public UnityEngine.GameObject rumbleObject;
	public float rotationSpeed;
	public float defaultPathTime;
	/// <summary>
	/// Resting local positions that all routes are built from. They stay at the zero vector until
	/// UpdateCurrentEpiloguEditorPosition copies the buttons' current positions, so that call must
	/// come before any hover.
	/// </summary>
	private UnityEngine.Vector3 _epilogueDefaultPosition;
	private UnityEngine.Vector3 _editorDefaultPosition;
	private UnityEngine.Vector3[] _epilogueRoute;
	private UnityEngine.Vector3[] _editorRoute;
	/// <summary>
	/// Collider widths captured in Start. Hover and exit reset to these before widening, so
	/// repeated hovers never stack the extra width.
	/// </summary>
	private float _defaultEpilogueBoxColliderSizeX;
	private float _defaultEditorBoxColliderSizeX;
	private float _defaultBoxSizeX;
	/// <summary>
	/// Which button is currently hovered. ButtonHover clears both flags and then sets at most one.
	/// </summary>
	private bool _isEpilogue;
	private bool _isEditor;
	public EpiloguEditorAnimation()
	{
		this.rotationSpeed = 6f;
		this.defaultPathTime = 0.5f;
		this._epilogueRoute = new UnityEngine.Vector3[3];
		this._editorRoute = new UnityEngine.Vector3[3];
	}
	public virtual void Start ()
	{
		this._defaultEpilogueBoxColliderSizeX = ((UnityEngine.BoxCollider)this.epilogueButton.GetComponent(typeof(UnityEngine.BoxCollider))).size.x;
		this._defaultEditorBoxColliderSizeX = ((UnityEngine.BoxCollider)this.editorButton.GetComponent(typeof(UnityEngine.BoxCollider))).size.x;
	}
	/// <summary>
	/// Receives the message sent by EpiloguEditorMenuButton.OnMouseEnter. The hovered GameObject's
	/// name ("Epilogue" or "Editor") selects every branch below.
	/// </summary>
	private void  ButtonHover ( UnityEngine.Component  buttonObject  )
	{
		System.String buttonName = buttonObject.gameObject.name;
		this._isEpilogue = this._isEditor = false;
		if ( buttonName == "Epilogue" )
		{
			this._isEpilogue = true;
		}
		else if ( buttonName == "Editor" )
		{
			this._isEditor = true;
		}
		// The epilogue label is always the one changed, whichever button is hovered. When its text
		// equals the seven-character value, an "e" is appended, and ButtonExit trims it back with
		// Substring(0, 7).
		System.String currentText = ((UnityEngine.TextMesh)this.epilogueButton.GetComponent(typeof(UnityEngine.TextMesh))).text;
		if ( currentText == "ePIL0Gu" )
		{
			((UnityEngine.TextMesh)this.epilogueButton.GetComponent(typeof(UnityEngine.TextMesh))).text = currentText + "e";
		}
		UnityEngine.BoxCollider buttonCollider = ((UnityEngine.BoxCollider)buttonObject.GetComponent(typeof(UnityEngine.BoxCollider)));
		if ( buttonName == "Epilogue" )
		{
			UnityEngine.Vector3 epilogueSize = buttonCollider.size;
			epilogueSize.x = _defaultEpilogueBoxColliderSizeX;
			buttonCollider.size = epilogueSize;
		}
		else if ( buttonName == "Editor" )
		{
			UnityEngine.Vector3 editorSize = buttonCollider.size;
			editorSize.x = _defaultEditorBoxColliderSizeX;
			buttonCollider.size = editorSize;
		}
		// The collider is reset to its stored width and then widened by 2, so a default of 4
		// becomes 6 on every hover. The wider hit area keeps the pointer inside while the button
		// moves.
		float widenedSizeX = buttonCollider.size.x + 2;
		UnityEngine.Vector3 widenedSize = buttonCollider.size;
		widenedSize.x = widenedSizeX;
		buttonCollider.size = widenedSize;
		this.MoveButtons(buttonName);
		// The button that is not hovered goes to the DepthOfField layer; ButtonExit puts both back
		// on Default.
		if ( buttonName == "Epilogue" )
		{
			this.editorButton.layer = UnityEngine.LayerMask.NameToLayer("DepthOfField");
		}
		else if ( buttonName == "Editor" )
		{
			this.epilogueButton.layer = UnityEngine.LayerMask.NameToLayer("DepthOfField");
		}
		((LogoRumble)this.rumbleObject.GetComponent(typeof(LogoRumble))).onEpiloguEditorButtons = true;
	}
	/// <summary>
	/// Rebuilds both routes for the hovered button, then starts a speed-based tween on each. The
	/// routes begin at the current local position, so a tween can start mid-way through a previous
	/// one.
	/// </summary>
	private void  MoveButtons ( System.String currentButtonName  )
	{
		this.DrawRoute(currentButtonName);
		{
			Hash epilogueArgs = new Hash();
			epilogueArgs.Add( "path", this._epilogueRoute );
			epilogueArgs.Add( "movetopath", false );
			epilogueArgs.Add( "speed", this.rotationSpeed );
			epilogueArgs.Add( "islocal", true );
			iTween.MoveTo(this.epilogueButton, epilogueArgs);
		}
		{
			Hash editorArgs = new Hash();
			editorArgs.Add( "path", this._editorRoute );
			editorArgs.Add( "movetopath", false );
			editorArgs.Add( "speed", this.rotationSpeed );
			editorArgs.Add( "islocal", true );
			iTween.MoveTo(this.editorButton, editorArgs);
		}
	}
	/// <summary>
	/// Builds three local points per button: the current position, a midpoint pushed one unit
	/// outward on x, and a final point back at the default x. The two buttons get mirrored z signs.
	/// Example: defaults (-2,0,0) and (2,0,0) with both z at 0 give middle 0.5. Hovering Epilogue
	/// gives epilogue [current, (-3,0,-0.5), (-2,0,-1)] and editor [current, (3,0,0.5), (2,0,1)].
	/// </summary>
	private void  DrawRoute ( System.String currentButtonName  )
	{
		UnityEngine.Vector3 epiloguePosition = epilogueButton.transform.localPosition;
		UnityEngine.Vector3 editorPosition = editorButton.transform.localPosition;
		System.Int32 defaultPosition = 1;
		System.Single middlePosition = default(System.Single);
		// When both buttons rest at z 0, their average would be 0, so a fixed 0.5 is used to still
		// give the midpoint some depth.
		if ( epiloguePosition.z == 0 && editorPosition.z == 0 )
		{
			middlePosition = 0.5f;
		}
		else
		{
			middlePosition = ( epiloguePosition.z + editorPosition.z ) / 2;
		}
		if ( currentButtonName == "Epilogue" )
		{
			// -middlePosition is a Single and picks the overload that shifts x outward;
			// -defaultPosition is an Int32 and picks the overload that keeps x and only sets z.
			this._epilogueRoute = (UnityEngine.Vector3[])(new UnityScript.Lang.Array(new object[] { epiloguePosition, this.DrawVector3(_epilogueDefaultPosition, -middlePosition), this.DrawVector3(_epilogueDefaultPosition, -defaultPosition) })).ToBuiltin(typeof(UnityEngine.Vector3));
			this._editorRoute = (UnityEngine.Vector3[])(new UnityScript.Lang.Array(new object[] { editorPosition, this.DrawVector3(_editorDefaultPosition, middlePosition), this.DrawVector3(_editorDefaultPosition, defaultPosition) })).ToBuiltin(typeof(UnityEngine.Vector3));
		}
		else if ( currentButtonName == "Editor" )
		{
			this._epilogueRoute = (UnityEngine.Vector3[])(new UnityScript.Lang.Array(new object[] { epiloguePosition, this.DrawVector3(_epilogueDefaultPosition, middlePosition), this.DrawVector3(_epilogueDefaultPosition, defaultPosition) })).ToBuiltin(typeof(UnityEngine.Vector3));
			this._editorRoute = (UnityEngine.Vector3[])(new UnityScript.Lang.Array(new object[] { editorPosition, this.DrawVector3(_editorDefaultPosition, -middlePosition), this.DrawVector3(_editorDefaultPosition, -defaultPosition) })).ToBuiltin(typeof(UnityEngine.Vector3));
		}
		else
		{
			UnityEngine.Debug.Log("Cannot create route due to no button being selected");
		}
	}
	/// <summary>
	/// Keeps x and y and replaces z with the integer, used for the end point of each route.
	/// </summary>
	private UnityEngine.Vector3 DrawVector3 ( UnityEngine.Vector3 startingPosition , System.Int32 zPosition )
	{
		return new UnityEngine.Vector3(startingPosition.x, startingPosition.y, (System.Single)zPosition);
	}
	private UnityEngine.Vector3 DrawVector3 ( UnityEngine.Vector3 startingPosition , System.Single zPosition )
	{
		System.Single xPosition = startingPosition.x;
		// Moves x one unit away from zero (1.5 becomes 2.5, -2 becomes -3; 0 counts as positive
		// and becomes 1), so the midpoint bulges outward on either side.
		return xPosition >= 0 ? new UnityEngine.Vector3(xPosition + 1, startingPosition.y, zPosition) : new UnityEngine.Vector3(xPosition - 1, startingPosition.y, zPosition);
	}
	/// <summary>
	/// Receives the message sent by OnMouseExit. It stops both tweens, eases both buttons back to
	/// their defaults, clears the LogoRumble flag, restores the collider width and both layers, and
	/// removes the appended label letter.
	/// </summary>
	private void  ButtonExit ( UnityEngine.Component  buttonObject  )
	{
		System.String buttonName = buttonObject.gameObject.name;
		if ( this._isEpilogue && this._isEditor )
		{
			if ( buttonName == "Epilogue" )
			{
				this._isEditor = false;
			}
			else if ( buttonName == "Editor" )
			{
				this._isEpilogue = false;
			}
		}
		else
		{
			this._isEpilogue = false;
			this._isEditor = false;
			iTween.Stop(epilogueButton);
			iTween.Stop(editorButton);
			this.UpdateMoveButtons();
			((LogoRumble)this.rumbleObject.GetComponent(typeof(LogoRumble))).onEpiloguEditorButtons = false;
		}
		UnityEngine.BoxCollider buttonCollider = ((UnityEngine.BoxCollider)buttonObject.GetComponent(typeof(UnityEngine.BoxCollider)));
		if ( buttonName == "Epilogue" )
		{
			UnityEngine.Vector3 epilogueSize = buttonCollider.size;
			epilogueSize.x = _defaultEpilogueBoxColliderSizeX;
			buttonCollider.size = epilogueSize;
		}
		else if ( buttonName == "Editor" )
		{
			UnityEngine.Vector3 editorSize = buttonCollider.size;
			editorSize.x = _defaultEditorBoxColliderSizeX;
			buttonCollider.size = editorSize;
		}
		this.editorButton.layer = UnityEngine.LayerMask.NameToLayer("Default");
		this.epilogueButton.layer = UnityEngine.LayerMask.NameToLayer("Default");
		System.String currentText = ((UnityEngine.TextMesh)this.epilogueButton.GetComponent(typeof(UnityEngine.TextMesh))).text;
		if ( currentText == "ePIL0Gue" )
		{
			((UnityEngine.TextMesh)this.epilogueButton.GetComponent(typeof(UnityEngine.TextMesh))).text = currentText.Substring(0, 7);
		}
	}
	/// <summary>
	/// Return route whose last two points are both the stored default, so each button ends exactly
	/// at rest. It is time-based (defaultPathTime, easeInOutSine) rather than speed-based like the
	/// hover route.
	/// </summary>
	private void  UpdateMoveButtons ( )
	{
		this._epilogueRoute = (UnityEngine.Vector3[])(new UnityScript.Lang.Array(new object[] { epilogueButton.transform.localPosition, this._epilogueDefaultPosition, this._epilogueDefaultPosition })).ToBuiltin(typeof(UnityEngine.Vector3));
		this._editorRoute = (UnityEngine.Vector3[])(new UnityScript.Lang.Array(new object[] { editorButton.transform.localPosition, this._editorDefaultPosition, this._editorDefaultPosition })).ToBuiltin(typeof(UnityEngine.Vector3));
		{
			Hash epilogueArgs = new Hash();
			epilogueArgs.Add( "path", this._epilogueRoute );
			epilogueArgs.Add( "movetopath", false );
			epilogueArgs.Add( "time", this.defaultPathTime );
			epilogueArgs.Add( "easetype", "easeInOutSine" );
			epilogueArgs.Add( "islocal", true );
			iTween.MoveTo(this.epilogueButton, epilogueArgs);
		}
		{
			Hash editorArgs = new Hash();
			editorArgs.Add( "path", this._editorRoute );
			editorArgs.Add( "movetopath", false );
			editorArgs.Add( "time", this.defaultPathTime );
			editorArgs.Add( "easetype", "easeInOutSine" );
			editorArgs.Add( "islocal", true );
			iTween.MoveTo(this.editorButton, editorArgs);
		}
	}
	/// <summary>
	/// Draws the last built routes in the Scene view; before any hover they are the zero-filled
	/// arrays from the constructor.
	/// </summary>
	private void  OnDrawGizmos ( )
	{
		iTween.DrawPath(this._epilogueRoute);
		iTween.DrawPath(this._editorRoute);
	}
	private System.String GetArray ( UnityEngine.Vector3[] array )
	{
		System.String result = "[";
		for ( System.Int32 i = 0 ; i < array.Length ; i++ )
		{
			result = result + (array[i] + ", ");
		}
		return result + "]";
	}
	/// <summary>
	/// Must run while the buttons are at rest, because DrawRoute and UpdateMoveButtons treat these
	/// snapshots as the home positions.
	/// </summary>
	public virtual void UpdateCurrentEpiloguEditorPosition ( )
	{
		this._epilogueDefaultPosition = epilogueButton.transform.localPosition;
		this._editorDefaultPosition = editorButton.transform.localPosition;
	}
}
[System.Serializable]
public class EpiloguEditorMenuButton : HudButton
{
	public EpiloguEditorMenuButton()
	{
	}
	/// <summary>
	/// Only in the editor view is hover routed to EpiloguEditorAnimation with a sound pitched
	/// randomly between 0.7 and 1.3. In the epilogue view the base HudButton behaviour runs
	/// instead.
	/// </summary>
	public override void OnMouseEnter ( )
	{
		if ( this.enabled && this.gameObject.active )
		{
			if ( Splice.Slides.showEditor )
			{
				this.gameObject.SendMessageUpwards("ButtonHover", this);
				Splice.Sfx.PlaySound("UIHover").ApplyEffect(new RandomPitchEffect(0.7f, 1.3f));
			}
			else if ( Splice.Slides.showEpilogue )
			{
				base.OnMouseEnter();
			}
		}
	}
	/// <summary>
	/// Sends exit only in the editor view with an active parent, matching the condition that sent
	/// ButtonHover.
	/// </summary>
	public virtual void OnMouseExit ( )
	{
		if ( this.enabled && Splice.Slides.showEditor && this.transform.parent.gameObject.active )
		{
			this.gameObject.SendMessageUpwards("ButtonExit", this);
		}
	}
	/// <summary>
	/// Asks the parent animation to snapshot the current button positions as defaults, under the
	/// same guard as exit.
	/// </summary>
	public virtual void UpdateCurrentPosition ( )
	{
		if ( this.enabled && Splice.Slides.showEditor && this.transform.parent.gameObject.active )
		{
			this.gameObject.SendMessageUpwards("UpdateCurrentEpiloguEditorPosition");
		}
	}
}
[System.Serializable]
public class EpilogueAccess : MonoBehaviour
{
	public EpilogueAccess()
	{
	}
	public virtual void Start ( )
	{
	}
}
[System.Serializable]
public class FPSCounter : MonoBehaviour
{
	public System.Single updateInterval;
	private System.Single accum;
	private System.Int32 frames;
	private System.Single timeleft;
	private System.Single currentFPS;
	private System.Single averageFPS;
	private System.Single totalFPS;
	private System.Int32 totalIntervals;
	public FPSCounter()
	{
		this.updateInterval = 0.5f;
		this.totalIntervals = 1;
	}
	public virtual void Start ( )
	{
		if ( !this.guiText )
		{
			print("FramesPerSecond needs a GUIText component!");
			this.enabled = false;
		}
		else
		{
			this.timeleft = this.updateInterval;
		}
	}
	/// <summary>
	/// Time.timeScale / Time.deltaTime gives one frame's rate, and accum sums these. Example: 30
	/// frames of 1/60 s at timeScale 1 give accum 1800 and frames 30. That yields currentFPS 60
	/// once the 0.5 s interval elapses.
	/// </summary>
	public virtual void Update ( )
	{
		this.timeleft -= Time.deltaTime;
		this.accum += Time.timeScale / Time.deltaTime;
		this.frames++;
		if ( !( this.timeleft > 0 ) )
		{
			this.currentFPS = this.accum / this.frames;
			this.totalFPS += this.currentFPS;
			// totalIntervals starts at 1 and is only incremented after use, so it equals the
			// number of intervals summed into totalFPS.
			this.averageFPS = this.totalFPS / this.totalIntervals;
			this.guiText.text = "FPS (cur./avg.): " + this.currentFPS.ToString("f2") + " / " + this.averageFPS.ToString("f2");
			this.timeleft = this.updateInterval;
			this.accum = 0;
			this.frames = 0;
			this.totalIntervals++;
		}
	}
}
[System.Serializable]
public class FadeInMusic : MonoBehaviour
{
	public System.Single fadeInTime;
	private System.Single _volume;
	private System.Single _currentTime;
	public FadeInMusic()
	{
		this.fadeInTime = 2;
	}
	/// <summary>
	/// Captures the configured volume as the fade target before muting, so the clip starts silent.
	/// </summary>
	public virtual void Awake ( )
	{
		this._volume = this.audio.volume;
		this.audio.volume = 0;
		StartCoroutine(FadeIn());
	}
	/// <summary>
	/// Each run waits one frame, advances the timer and starts a fresh copy of itself until
	/// fadeInTime is reached. Lerp clamps t, so the last step sets the exact target volume.
	/// Example: with fadeInTime 2, at 1 s the volume is half the target.
	/// </summary>
	public virtual IEnumerator FadeIn ( )
	{
		yield return null;
		this._currentTime += Time.deltaTime;
		this.audio.volume = Mathf.Lerp(0, this._volume, this._currentTime / this.fadeInTime);
		if ( !( this._currentTime >= this.fadeInTime ) )
		{
			StartCoroutine(FadeIn());
		}
	}
}
[System.Serializable]
public class LogoRumble : MonoBehaviour
{
	public UnityEngine.GameObject greenObject;
	public UnityEngine.GameObject magentaObject;
	public UnityEngine.GameObject shadowObject;
	public float movingSpeed;
	public float movingDestination;
	public float shakeDuration;
	public float shakeDistance;
	public System.Boolean onEpiloguEditorButtons;
	private System.Single _counter;
	public LogoRumble()
	{
	}
	/// <summary>
	/// These assignments overwrite any values set in the Inspector when the component starts.
	/// </summary>
	public virtual void Start ( )
	{
		this.movingSpeed = 0.001f;
		this.movingDestination = 0.09f;
		this.shakeDuration = 0.15f;
		this.shakeDistance = 0.15f;
		this.onEpiloguEditorButtons = false;
	}
	public virtual void Update ( )
	{
		// PingPong makes the counter go 0 up to 0.09 and back; at 0.001 per frame each leg takes
		// about 90 frames. The green layer gets the negated offset, so the two coloured layers
		// always move mirror-wise on x.
		System.Single mover = Mathf.PingPong(this._counter, this.movingDestination);
		System.Single invertMover = -mover;
		UnityEngine.Vector3 greenPosition = greenObject.transform.localPosition;
		greenPosition.x = invertMover;
		greenObject.transform.localPosition = greenPosition;
		UnityEngine.Vector3 magentaPosition = magentaObject.transform.localPosition;
		magentaPosition.x = mover;
		magentaObject.transform.localPosition = magentaPosition;
		this._counter += this.movingSpeed;
	}
	private void  OnMouseEnter ( )
	{
		// The flag is set by EpiloguEditorAnimation while a menu button is hovered, which keeps
		// the logo from shaking then.
		if ( !this.onEpiloguEditorButtons )
		{
			this.Shake(greenObject);
			this.Shake(magentaObject);
			this.Shake(shadowObject);
		}
	}
	private void  Shake ( UnityEngine.GameObject  logoObject  )
	{
		iTween.ShakePosition(logoObject, new UnityEngine.Vector3(this.shakeDistance, 0, 0), this.shakeDuration);
	}
}
[System.Serializable]
public class LogoShadowColor : MonoBehaviour, IColorizable
{
	public Quad quad;
	public LogoShadowColor()
	{
	}
	/// <summary>
	/// Registering in Start means OnPaletteChanged can be called from then until OnDestroy
	/// unregisters.
	/// </summary>
	public virtual void Start ( )
	{
		Splice.Colors.Register(this);
	}
	public virtual void OnPaletteChanged ( Palette  palette  )
	{
		quad.color = palette.bgTertiary;
	}
	public virtual void OnDestroy ( )
	{
		Splice.Colors.Unregister(this);
	}
}
[System.Serializable]
[ExecuteInEditMode]
public class MutateShimmer : MonoBehaviour
{
	public System.Single amplitude;
	public System.Single @base;
	public System.Single time;
	private UnityEngine.Color color;
	public MutateShimmer()
	{
		this.color = UnityEngine.Color.white;
	}
	public virtual void Start ( )
	{
	}
	public virtual void Update ( )
	{
		// A cosine wave centred on base with the given amplitude; Color.Lerp clamps it, so only 0
		// to 1 reaches the alpha. Example: amplitude 0.5 and base 0.5 fade fully in and out. The
		// colour goes on sharedMaterial, so every renderer using that material shimmers together,
		// also in edit mode.
		System.Single sinNow = amplitude * Mathf.Cos(Time.realtimeSinceStartup * this.time) + this.@base;
		UnityEngine.Color invisible = new UnityEngine.Color(1, 1, 1, 0);
		this.color = UnityEngine.Color.Lerp(invisible, UnityEngine.Color.white, sinNow);
		this.renderer.sharedMaterial.SetColor("_TintColor", this.color);
	}
	public virtual void OnMouseDown ( )
	{
		this.SendMessageUpwards("OnMutateClicked", null, SendMessageOptions.DontRequireReceiver);
	}
	public virtual void OnMouseEnter ( )
	{
		this.SendMessageUpwards("OnMutateMouseEnter", null, SendMessageOptions.DontRequireReceiver);
	}
	public virtual void OnMouseExit ( )
	{
		this.SendMessageUpwards("OnMutateMouseExit", null, SendMessageOptions.DontRequireReceiver);
	}
}
[System.Serializable]
public class NodeIcon : MonoBehaviour
{
	private NodeType _type;
	public Quad split;
	public Quad grow;
	public Quad cut;
	public NodeIcon()
	{
		this._type = NodeType.NORMAL;
	}
	/// <summary>
	/// The type is stored before the quad check, so it is kept even when the icons are not
	/// assigned. NORMAL and SPLICE hide all icons; otherwise exactly one icon shows.
	/// </summary>
	public virtual void SetType ( NodeType  type  )
	{
		this._type = type;
		if ( !this.split || !this.grow || !this.cut )
		{
			return;
		}
		switch ( this._type )
		{
			case NodeType.NORMAL:
			case NodeType.SPLICE:
				split.renderer.enabled = false;
				grow.renderer.enabled = false;
				cut.renderer.enabled = false;
				break;
			case NodeType.SPLIT:
				split.renderer.enabled = true;
				grow.renderer.enabled = false;
				cut.renderer.enabled = false;
				break;
			case NodeType.GROW:
				split.renderer.enabled = false;
				grow.renderer.enabled = true;
				cut.renderer.enabled = false;
				break;
			case NodeType.KILL:
				split.renderer.enabled = false;
				grow.renderer.enabled = false;
				cut.renderer.enabled = true;
				break;
		}
	}
	/// <summary>
	/// Takes a boxed object that is unboxed to Color for all three quads; a non-Color value throws
	/// InvalidCastException.
	/// </summary>
	public virtual System.Object color {
		set{
			if ( !this.split || !this.grow || !this.cut )
			{
				return;
			}
			split.color = ((UnityEngine.Color)value);
			grow.color = ((UnityEngine.Color)value);
			cut.color = ((UnityEngine.Color)value);
		}
	}
}
