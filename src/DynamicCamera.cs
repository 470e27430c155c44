/*
 * Moves the camera along the slide spiral toward the slide that MoveToSlide last chose, zooming to
 * fit its bounds and shifting the view with device tilt. FixedUpdate smooths every quantity by
 * lerping it toward its target each step, so changes settle over several steps instead of
 * snapping. MoveToSlide sets both the followed slide and its cached transform, which tracking
 * relies on. Start forces landscape autorotation and resets the smoothed state.
 */
using UnityEngine; using System.Collections; using System.Collections.Generic; using System; using Boo.Lang; using UnityScript.Lang;
[System.Serializable]
[RequireComponent(typeof(Camera))]

public class DynamicCamera : MonoBehaviour
{
	public SlideManager slideManager = null;

	public float minimumZoom = 8;

	public float horizontalZoomMultiplier = 1.2f;

	public float verticalZoomMultiplier = 1.5f;

	public float movementSmoothing = 0.05f;

	public float cameraOffsetSmoothing = 0.1f;

	public DepthOfField dof = null;

	public float motionTiltCalibrationRate = 40;

	public Vector2 mouseMoveToCameraMoveMultiplier = new Vector2(0.0001f, 1e-05f);

	public Slide slideToFollow = null;

	private float lerpPosition = 0;

	private float position = 0;

	private Vector3 lookAt = new Vector3();

	private Vector3 lookAtOffset = new Vector3();

	private Vector3 cameraOffset = new Vector3();

	private Vector3 mouseOffset = new Vector3();

	private float currentZoom = 0;

	private Transform _transform = null;

	private Transform _slideToFollowTransform = null;

	private MovingAverage _accelerometerAverage = null;

	private float _AccelerometerUpdateInterval = 1.0f / 60.0f;

	private float _LowPassKernelWidthInSeconds = 0.5f;

	private float _multiplier = 1.7f;

	private float _LowPassFilterFactor;

	private Vector3 _lowPassValue;

	public DynamicCamera()
	{
		// This is 1/60 divided by 0.5, about 0.033, the weight each new accelerometer sample gets
		// in LowPassFilterAccelerometer.
		_LowPassFilterFactor = _AccelerometerUpdateInterval / _LowPassKernelWidthInSeconds;
		_lowPassValue = Vector3.zero;
	}

	public virtual void  Start()
	{
		Screen.autorotateToLandscapeLeft = true;
		Screen.autorotateToLandscapeRight = true;
		Screen.autorotateToPortrait = false;
		Screen.autorotateToPortraitUpsideDown = false;
		_lowPassValue = Input.acceleration;
		_accelerometerAverage = new MovingAverage(110);
		lerpPosition = 0;
		position = 0;
		lookAt = Vector3.zero;
		cameraOffset = Vector3.zero;
		mouseOffset = Vector3.zero;
		slideManager = Splice.Slides;
		_transform = transform;
	}

	public virtual Vector3 LowPassFilterAccelerometer()
	{
		_lowPassValue = Vector3.Lerp(_lowPassValue, Input.acceleration, _LowPassFilterFactor);
		return _lowPassValue;
	}

	public virtual void  FixedUpdate()
	{
		if (!(slideToFollow == null))
		{
			Vector3 accelValue = new Vector3();
			accelValue = Input.mousePosition - new Vector3(Screen.width / 2, Screen.height / 2, 0);
			// The sign is +1 only in LandscapeRight, which mirrors the tilt in every other
			// orientation.
			int orientationMod = Screen.orientation != ScreenOrientation.LandscapeRight ? -1 : 1;
			Vector3 accelerationvalue = LowPassFilterAccelerometer();
			_accelerometerAverage.AddValue(accelerationvalue);
			// Subtracting the 110-sample average removes the resting tilt, so only departures from
			// how the device is usually held move the camera.
			accelerationvalue -= _accelerometerAverage.Value;
			accelValue.x = accelerationvalue.x * Screen.width * _multiplier * orientationMod;
			accelValue.y = accelerationvalue.y * Screen.height * _multiplier * orientationMod * -1;
			accelValue.x = accelValue.x * mouseMoveToCameraMoveMultiplier.x;
			accelValue.y = accelValue.y * mouseMoveToCameraMoveMultiplier.y;
			mouseOffset = Vector3.Lerp(mouseOffset, accelValue, movementSmoothing);
			Bounds slideBounds = slideToFollow.GetBounds();
			lookAtOffset = Vector3.Lerp(lookAtOffset, slideBounds.center, movementSmoothing * 0.7f);
			float height = slideBounds.size.y;
			float width = slideBounds.size.x;
			float multiplier = new float();
			// Zoom fits the longer side. With the defaults, bounds 4 wide and 3 tall give 4 × 1.2
			// + 8 = 12.8.
			if (height > width)
			{
				multiplier = height * verticalZoomMultiplier;
			}
			else
			{
				multiplier = width * horizontalZoomMultiplier;
			}
			currentZoom = Mathf.Lerp(currentZoom, minimumZoom + multiplier, cameraOffsetSmoothing);
			cameraOffset = Vector3.Lerp(cameraOffset, - Splice.Slides.GetSlideNormal(position) * currentZoom, cameraOffsetSmoothing);
			lerpPosition = Mathf.Lerp(lerpPosition, slideToFollow.helixPosition, movementSmoothing);
			// position is lerped toward lerpPosition, which is itself lerped toward the slide's
			// helixPosition, so travel along the spiral eases in and out instead of starting
			// abruptly.
			position = Mathf.Lerp(position, lerpPosition, movementSmoothing);
			float distanceAlongSpiral = slideManager.GetSlideDistanceAlongSpiral(position);
			// The spiral point is taken into the slide's local space so that lookAtOffset is added
			// in that frame, then converted back to world space.
			lookAt = _slideToFollowTransform.InverseTransformPoint(slideManager.GetPositionAlongSpiral(distanceAlongSpiral)) + lookAtOffset;
			lookAt = _slideToFollowTransform.TransformPoint(lookAt);
			Vector3 newPosition = lookAt + cameraOffset;
			// Subtracting the slide's position turns mouseOffset into a direction within the
			// slide's rotated and scaled frame rather than a point.
			_transform.position = newPosition + (_slideToFollowTransform.TransformPoint(mouseOffset) - _slideToFollowTransform.position);
			_transform.LookAt(lookAt);
		}
	}

	public virtual void  MoveToSlide(Slide newSlide)
	{
		slideToFollow = newSlide;
		_slideToFollowTransform = slideToFollow.transform;
	}

	public virtual void  OnDrawGizmos()
	{
		Gizmos.color = Color.cyan;
		Gizmos.DrawWireCube(lookAt, Vector3.one * 0.25f);
	}
}
