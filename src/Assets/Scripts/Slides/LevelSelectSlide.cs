/*
 * Shows a sequence's level selector and numbered title, and decides whether the mutate button or
 * its blank counterpart is visible. Init and SetActive both run NextSequenceTest, which hides the
 * mutate button when the following sequence is locked or excluded, or is missing while the
 * matching finished flag in cloud storage is zero. SequenceComplete chains these steps: it hides
 * the mutate button, waits, glitches the screen and the title, then re-initialises with the next
 * sequence and re-enables the child box colliders.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang.Runtime;
using UnityScript.Lang;
[Serializable]
public class LevelSelectSlide : Slide
{
	public SequenceSelectorController selector;
	public TextMesh title;
	public LevelSelectButton devolveButton;
	public LevelSelectButton mutateButton;
	public LevelSelectButton mutateButtonBlank;
	public Sequence sequence;
	public string sequenceString;
	public string completeString;
	public string epilogueString;
	public string numberFormat;
	public int paletteOffset;
	public float glitchFrequency;
	public float glitchDuration;
	public List<string> glitchWords;
	private bool _glitching;
	private Component[] _boxColliders;
	public virtual void Start()
	{
		Splice.Colors.Register(mutateButton);
		Splice.Colors.Register(mutateButtonBlank);
		Splice.Colors.Register(devolveButton);
		mutateButton.enabled = true;
		mutateButtonBlank.enabled = false;
	}
	public override void SetActive(bool value)
	{
		base.SetActive(value);
		if (value)
		{
			if (sequence != null)
			{
				// Entering fades to the sequence's palette and schedules its music after a delay;
				// leaving stops that pending coroutine by name.
				Splice.Colors.FadeToPalette(sequence.paletteId);
				StartCoroutine("MusicTimeout");
				// Epilogue mode comes from Splice.isNormal here, while Init receives it as a
				// parameter.
				Sequence nextSequence = Splice.Levels.GetSequence(sequence.id + 1);
				NextSequenceTest(nextSequence, !Splice.isNormal);
			}
		}
		else
		{
			StopCoroutine("MusicTimeout");
		}
	}
	public virtual IEnumerator MusicTimeout()
	{
		yield return new WaitForSeconds(2f);
		Splice.Music.SelectTrack(sequence.trackId);
	}
	private void NextSequenceTest(Sequence nextSequence, bool isEpilogue)
	{
		// Starts out available; each blocking case below switches to the blank button.
		MakeAvailable(true);
		if (nextSequence != null)
		{
			// Blocked when the next sequence is unavailable, is the epilogue start or id 0, or is
			// id 2 in a Demo build.
			if (!nextSequence.GetAvailable() || nextSequence.id == Splice.Levels.epilogueStartSequence || nextSequence.id == 0 || (Splice.Platform.buildType == BuildType.Demo && nextSequence.id == 2))
			{
				MakeAvailable(false);
				return;
			}
		}
		// On the last sequence the mutate button only stays if the matching GameFinished or
		// EpilogueFinished cloud integer is nonzero.
		if (nextSequence == null)
		{
			if (!isEpilogue && PlatformManager.Cloud.GetInt("GameFinished") == 0)
			{
				MakeAvailable(false);
			}
			if (isEpilogue && PlatformManager.Cloud.GetInt("EpilogueFinished") == 0)
			{
				MakeAvailable(false);
			}
		}
		else
		{
			MakeAvailable(true);
		}
	}
	private void MakeAvailable(bool b)
	{
		if (b)
		{
			mutateButton.gameObject.active = true;
			// OnSlideActivate restores isActive on the button, which OnSlideDeactivate clears.
			mutateButton.SendMessage("OnSlideActivate");
			mutateButtonBlank.gameObject.active = false;
		}
		else
		{
			mutateButton.gameObject.active = false;
			mutateButtonBlank.gameObject.active = true;
		}
	}
	public virtual void Init(Sequence sequence)
	{
		Init(sequence, true, false);
	}
	public virtual void Init(Sequence sequence, bool setColors, bool isEpilogue)
	{
		this.sequence = sequence;
		string prefix;
		prefix = ((!isEpilogue ? sequenceString : epilogueString));
		// The title number cycles from 1 to 7: sequence id 9 gives 9 % 7 + 1 = 3.
		title.text = string.Format(prefix + numberFormat, sequence.id % 7 + 1);
		selector.Populate(sequence);
		Sequence nextSequence = Splice.Levels.GetSequence(sequence.id + 1);
		NextSequenceTest(nextSequence, isEpilogue);
		if (setColors)
		{
			Splice.Colors.FadeToPalette(sequence.paletteId);
		}
	}
	public virtual IEnumerator SequenceComplete(Sequence nextSequence, float wait)
	{
		mutateButton.gameObject.active = false;
		mutateButtonBlank.gameObject.active = true;
		// Children with OnSlideDeactivate, such as the level buttons, drop their active and hover
		// state during the transition.
		this.BroadcastMessage("OnSlideDeactivate", null, SendMessageOptions.DontRequireReceiver);
		title.text = string.Format(completeString + numberFormat, sequence.id % 7 + 1);
		yield return new WaitForSeconds(wait);
		Splice.Sfx.PlaySound("Static");
		Splice.Display.StartCoroutine_Auto(Splice.Display.GlitchScreen(0.4f));
		yield return StartCoroutine_Auto(GlitchText(sequenceString, glitchFrequency, glitchDuration));
		sequence = nextSequence;
		Init(sequence, true, !Splice.isNormal);
		SetActive(true);
		TurnCollidersOn();
	}
	public virtual IEnumerator GlitchText(string destination, float frequency, float duration)
	{
		// A second call returns at once while a glitch is running, leaving the title to the first
		// one.
		if (_glitching)
		{
			yield break;
		}
		_glitching = true;
		float initialTime = Time.time;
		while (Time.time - initialTime < duration)
		{
			// The random value is scaled by the word count and truncated to an index; with 4
			// words, 0.8 picks index 3.
			string glitchWord = glitchWords[UnityBuiltins.parseInt(UnityEngine.Random.value * glitchWords.Count)];
			glitchWord = Scramble(glitchWord);
			title.text = string.Format(glitchWord + numberFormat, sequence.id % 7 + 1);
			yield return new WaitForSeconds(frequency);
		}
		title.text = string.Format(destination + numberFormat, sequence.id % 7 + 1);
		_glitching = false;
	}
	/// <summary>
	/// Builds a random permutation by moving one randomly chosen character at a time from word to
	/// the result; "abc" might give "cab".
	/// </summary>
	private string Scramble(string word)
	{
		string newString = string.Empty;
		int index = word.Length;
		while ((index = index - 1) >= 0)
		{
			int random = UnityBuiltins.parseInt(UnityEngine.Random.value * word.Length);
			newString = newString + word.Substring(random, 1);
			word = word.Remove(random, 1);
		}
		return newString;
	}
	public virtual void TurnCollidersOn()
	{
		// The colliders are fetched again on each call, so children added since the last call are
		// covered.
		_boxColliders = this.GetComponentsInChildren(typeof(BoxCollider));
		for (int i = 0; i < _boxColliders.Length; i++)
		{
			BoxCollider collider = (BoxCollider)_boxColliders[i];
			collider.enabled = true;
		}
	}
	public virtual void TurnCollidersOff()
	{
		_boxColliders = this.GetComponentsInChildren(typeof(BoxCollider));
		for (int i = 0; i < _boxColliders.Length; i++)
		{
			BoxCollider collider = (BoxCollider)_boxColliders[i];
			collider.enabled = false;
		}
	}
}
