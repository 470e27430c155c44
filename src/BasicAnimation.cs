/*
 * Plays a sprite sheet on the required Quad by moving its UV window one frame per Update and then
 * holding the last frame, which can be replaced by a separate full texture.
 */
using UnityEngine; using System.Collections; using System.Collections.Generic; using System; using Boo.Lang; using UnityScript.Lang;
[System.Serializable]
[RequireComponent(typeof(Quad))]

public class BasicAnimation : MonoBehaviour
{
	public float frameWidth = 0;

	public float frameHeight = 0;

	public int numFrames = 0;

	public int frameDelay = 0;

	public Texture finalFrameOverride = null;

	private Quad _quad = null;

	private bool _isPlaying = true;

	[SerializeField]
	private int _currentFrame = 0;
	public virtual void  Start()
	{
		_quad = GetComponent<Quad>();
		_quad.uvTiling = new Vector2(frameWidth, frameHeight);
		UpdateFrame();
	}

	public virtual void  Update()
	{
		if (_isPlaying)
		{
			int previousDelay = frameDelay;
			frameDelay = previousDelay - 1;
			// While frameDelay was still positive, the frame is held at index 1. Once it runs out,
			// the index advances by one each frame and clamps at the last frame.
			if (previousDelay <= 0)
			{
				_currentFrame = Mathf.Clamp(_currentFrame + 1, 0, numFrames - 1);
			}
			else
			{
				_currentFrame = 1;
			}
			UpdateFrame();
		}
	}

	public virtual void  Play()
	{
		_isPlaying = true;
	}

	public virtual void  Stop()
	{
		_isPlaying = false;
		_currentFrame = 0;
		UpdateFrame();
	}

	public virtual void  UpdateFrame()
	{
		if (((finalFrameOverride != null) && (_currentFrame == numFrames - 1)))
		{
			if ((_quad != null))
			{
				_quad.uvOffset = Vector2.zero;
				_quad.uvTiling = Vector2.one;
				renderer.material.mainTexture = finalFrameOverride;
			}
			return;
		}
		// Frames are read row by row from the top. With frameWidth and frameHeight of 0.25 there
		// are 4 frames per row, so frame 5 is at column 1, row 2, which gives an offset of (0.25,
		// 0.5).
		int framesPerRow = (int)(1 / frameWidth);
		int frameX = _currentFrame % framesPerRow;
		int frameY = _currentFrame / framesPerRow + 1;
		if ((_quad != null))
		{
			_quad.uvTiling = new Vector2(frameWidth, frameHeight);
			_quad.uvOffset = new Vector2(frameX * frameWidth, 1 - frameY * frameHeight);
		}
	}
}
