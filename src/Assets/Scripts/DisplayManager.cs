/*
 * Drives the camera and HUD post-effects, plus music pitch during seeking, from one component.
 * Start caches the effect components, then always takes the iOS vignette, iOS noise and Android
 * depth-of-field setup paths; the Desktop and iOS DOF methods are alternatives callers may invoke
 * instead. Update runs the seek timer set by Seek, bending the background music pitch and noise
 * grain while it runs. The GlitchScreen and Aberrate coroutines raise `_isShowingGlitch` so
 * Update's per-frame reset does not overwrite their values. The node properties let other code
 * widen movement limits while a seek is active.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class DisplayManager : Manager {

	public Camera mainCamera;
    public Camera hudCamera;

    public GameObject iOSVignette;
    public IOSNoise iOSNoise;
    public Camera iOSDOFCameraPrefab;
    public Material iOSBlitMaterial;

    public GameObject iPad1Vignette;
	
	public float hudHitTime = 0.2f;
	public float hudHitIntensity = -15.0f;
	
	public float rewindPitch = -0.84f;
	public float forwardPitch = 1.5f;
	public float seekTime = 0.4f;
	public float seekIntensity = 1.43f;
	public float seekResetAccel = -0.05f;
	
	public float nodeMaxRadians = 0.1f;
	public float nodeMaxMagnitude = 0.8f;
	public float nodeSpeedFactor = 3.0f;
	
	private INoiseEffect _noiseEffect;
	private Vignetting _vignette;
	private DynamicCamera _cameraMovement;
	private DepthOfField _dofEffect;
	private SlideManager _slideManager;
	private Vignetting _hudVignette;
	private float _aberrationStart;
	private float _movementSmoothingStart;
	private bool _isShowingGlitch = false;
	
	private float _seekTime = 0.0f;
	private bool _seekForward = false;
	
	public float frameRate = 30;
	
	public virtual void Start () {
		// These lookups assume both cameras carry Vignetting and the main camera carries
		// DynamicCamera; the starting aberration and smoothing are captured here so later effects
		// can restore them.
		_vignette = mainCamera.GetComponent(typeof(Vignetting)) as Vignetting;
		_cameraMovement = mainCamera.GetComponent(typeof(DynamicCamera)) as DynamicCamera;
		_hudVignette = hudCamera.GetComponent(typeof(Vignetting)) as Vignetting;
		
		_hudVignette.enabled = false;
		
		// The DOF camera is optional; when it is absent `_dofEffect` stays null.
		var dofMainCamera = GameObject.Find("DOF Camera");
		if (dofMainCamera)
			_dofEffect = dofMainCamera.GetComponent(typeof(DepthOfField)) as DepthOfField;
		
		_aberrationStart = _vignette.chromaticAberrationIntensity;
		_movementSmoothingStart = _cameraMovement.movementSmoothing;
		
		_slideManager = Splice.Slides;
		
		DisableDesktopVignette();
		InitIOSVignette();
		InitIOSNoise();
        
		InitAndroidDof();
		
        // This replaces whatever rewind pitch was set in the inspector, so rewinding plays at half
        // speed rather than reversed.
        rewindPitch = 0.5f;
		
		UpdateFrameRate();
	}
	
	public virtual void InitIpad1Vignette()
    {
        var go = Instantiate(iPad1Vignette) as GameObject;
        go.transform.parent = hudCamera.transform;
        go.transform.localPosition = new Vector3(0f, 0f, 1f);
    }
	
	public virtual void InitIOSNoise() {
		NoiseEffect noiseEffect = mainCamera.GetComponent(typeof(NoiseEffect)) as NoiseEffect;
        noiseEffect.enabled = false;
		
		iOSNoise.enabled = true;
        iOSNoise.gameObject.SetActiveRecursively(true);
		
		// Later code talks to noise only through `_noiseEffect`, so whichever Init*Noise method
		// runs last decides which effect is driven.
		_noiseEffect = new IOSNoiseEffectHelper(iOSNoise);
    }
    
    public virtual void InitAndroidDof() {
        mainCamera.clearFlags = CameraClearFlags.Depth;
        Destroy(_dofEffect);
    }
	
    public virtual void InitIOSDof()
    {
        mainCamera.clearFlags = CameraClearFlags.Depth;
        
        // The depth camera renders at quarter resolution, e.g. a 1024x768 screen gives a 256x192
        // texture with a 24-bit depth buffer.
        RenderTexture rt = new RenderTexture((int)(Screen.width*0.25f), (int)(Screen.height*0.25f), 24);
        
		var depthCamera = _dofEffect.gameObject;
        
        depthCamera.camera.targetTexture = rt;
        depthCamera.camera.enabled = true;
        
        depthCamera.AddComponent<IOSDOFEffect>();
        depthCamera.GetComponent<IOSDOFEffect>().blitMaterial = iOSBlitMaterial;
        
        Camera cam = Instantiate(iOSDOFCameraPrefab) as Camera;
            
        Quad quad = cam.transform.Find("DOFQuad").GetComponent<Quad>();
        // The prefab's quad displays the depth camera's output by sharing the render texture as
        // its main texture.
        quad.renderer.sharedMaterial.mainTexture = rt;
        
        // Only the DepthOfField component is removed; the camera on its GameObject keeps rendering
        // into the texture.
        Destroy(_dofEffect);
    }
	
	public virtual void InitIOSVignette()
	{
		iOSVignette.active = true;
    }
	
	public virtual void DisableIOSVignette()
	{
		Destroy(iOSVignette);
    }
	
	public virtual void DisableIOSDof()
	{
		mainCamera.clearFlags = CameraClearFlags.Skybox;
		
		var depthCamera = _dofEffect.gameObject;
        depthCamera.camera.enabled = false;
    }
	
	public virtual void InitDesktopVignette ()
	{
		_vignette.enabled = true;
		Destroy(iOSVignette);
	}
	
	public virtual void InitDesktopDof ()
	{
		mainCamera.clearFlags = CameraClearFlags.Depth;
		_dofEffect.enabled = true;
		_dofEffect.divider = 4;
	}
	
	public virtual void InitDesktopNoise ()
	{
		NoiseEffect noiseEffect = mainCamera.GetComponent(typeof(NoiseEffect)) as NoiseEffect;
		noiseEffect.enabled = true;
		
		Destroy(iOSNoise.gameObject);
		
		_noiseEffect = new NoiseEffectHelper(noiseEffect);
	}
	
	public virtual void DisableDesktopVignette ()
	{
		_vignette.enabled = false;
	}
	
	public virtual void Update ()
	{
		// Without this guard, the glitch coroutines' grain and aberration values would be reset
		// every frame.
		if (!_isShowingGlitch)
		{
			_noiseEffect.grainIntensityMax = 0.2f;
			_vignette.chromaticAberrationIntensity = _aberrationStart;
			_isShowingGlitch = false;
		}
		
		var bgm = Splice.Music.GetBgm();
		
		// `_seekTime` starts at 0, so this branch also runs once on the first frame. After Seek
		// sets 0.4 at 30 fps, it runs for about 12 to 13 frames.
		if (_seekTime >= 0.0)
		{
			_seekTime -= Time.deltaTime;
			_noiseEffect.grainIntensityMin = seekIntensity;
			
			if (bgm != null)
			{
				if (!_seekForward)
					bgm.SetPitch(rewindPitch);
				else
					bgm.SetPitch(forwardPitch);			
			}
		}
		else
		{
			if (bgm != null)
				bgm.SetPitch(Mathf.MoveTowards(bgm.pitch, 1.0f, Mathf.Abs(seekResetAccel)));
			
			_noiseEffect.grainIntensityMin = 0.1f;
		}
	}
	
	public virtual IEnumerator GlitchScreen (float glitchTime)
	{
		var t = 0.0f;
		
		while (t < glitchTime)
		{
			_isShowingGlitch = true;
			// Grain peaks at 3.5 and aberration at 40 on the first frame, then both fall linearly
			// to their resting values over `glitchTime`.
			_noiseEffect.grainIntensityMax = Mathf.Lerp(3.5f, 0.2f, t/glitchTime);
			
			_vignette.chromaticAberrationIntensity = Mathf.Lerp(40, _aberrationStart, t/glitchTime);
				
			t += Time.deltaTime;
			
			yield return null;
		}
		
		_vignette.chromaticAberrationIntensity = _aberrationStart;
		_isShowingGlitch = false;
	}
	
	public virtual void HitHud()
	{
		// Restarting by name cancels a running hit so the flash begins again at full intensity;
		// Unity's string StopCoroutine only stops coroutines started by string, which is why both
		// calls use the name.
		this.StopCoroutine("HitHudAnimation");
		this.StartCoroutine("HitHudAnimation");
	}
	
	public virtual void Seek (bool forward)
	{
		_seekTime = seekTime;
		_seekForward = forward;
	}
	
	public virtual void UpdateFrameRate ()
	{
		Application.targetFrameRate = (int)frameRate;
	}
	
	public virtual IEnumerator HitHudAnimation()
	{
		if (Splice.Platform.distribution == Distribution.MobileAppStore)
			yield break;

		_hudVignette.enabled = true;
		var t = 0.0f;
		
		_hudVignette.chromaticAberrationIntensity = hudHitIntensity;
		
		while (t < hudHitTime)
		{
			// The target blends from the already-reduced value, so the fade compounds. With a 0.2
			// s hit at 30 fps, the second frame keeps about 83% of -15, and later frames drop
			// faster.
			_hudVignette.chromaticAberrationIntensity = Mathf.Lerp(_hudVignette.chromaticAberrationIntensity, 0, t/hudHitTime);
		
			t += Time.deltaTime;
			
			yield return null;
		}
		
		_hudVignette.enabled = false;
	}
	
	public virtual IEnumerator Aberrate(float aberrationTime)
	{
		if (Splice.Platform.distribution == Distribution.MobileAppStore)
			yield break;

		_hudVignette.enabled = true;
		
		// This also freezes Update's reset of the main camera's grain and aberration until the
		// wait ends.
		_isShowingGlitch = true;
		
		_hudVignette.chromaticAberrationIntensity = 5.0f;
		
		var t = 0.0f;
		
		while (t < aberrationTime)
		{		
			yield return null;
			
			t += Time.deltaTime;
		}
		
		_hudVignette.enabled = false;
		_isShowingGlitch = false;
	}
	
	public virtual IEnumerator SetCameraSpeed (float speed, float duration)
	{
		// Waiting one frame lets this value land after anything else that sets smoothing in the
		// current frame; the default is restored after `duration` seconds.
		yield return null;
		
		_cameraMovement.movementSmoothing = speed;
		yield return new WaitForSeconds(duration);
		_cameraMovement.movementSmoothing = _movementSmoothingStart;
	}
	
	public virtual float currentNodeMaxRadians {
		get {
			// The limits scale up while `_seekTime` is zero or above, e.g. 0.1 * 3 = 0.3 radians
			// during a seek.
			return _seekTime < 0 ? nodeMaxRadians : nodeMaxRadians * nodeSpeedFactor;
		}
	}

	public virtual float currentNodeMaxMagnitude {
		get {
			return _seekTime < 0 ? nodeMaxMagnitude : nodeMaxMagnitude * nodeSpeedFactor;
		}
	}

	public virtual bool isSeeking {
		get {
			// Unlike the node limits, this excludes `_seekTime` equal to 0.
			return _seekTime > 0;
		}
	}
}
