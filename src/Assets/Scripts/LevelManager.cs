/*
 * Loads level progress into id-keyed lookups and applies unlock rules as levels complete.
 * LoadLevels must run first, since GetSequence and GetLevel read only the dictionaries it fills.
 * CompleteLevel unlocks the next level and its sequence, records that sequence through
 * PlatformManager.Cloud, and marks a sequence complete when every one of its levels is. Level ids
 * are treated as consecutive, so the next level is always id + 1.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class LevelManager : Manager {
	public List<Sequence> sequences = new List<Sequence>();
	
	public int currentSequenceId;
	public int currentLevelId;
	
	public int epilogueStartSequence;
	public List<Sequence> epilogueSequences = new List<Sequence>();
	
	public bool loadCompleteDataFromUser = true;
	
	private Dictionary<int, Level> _levelIdToLevel = new Dictionary<int, Level>();
	private Dictionary<int, Sequence> _sequenceIdToSequence = new Dictionary<int, Sequence>();
	
	public int epilogueStart = 0;
	
	public bool isTestingMode = false;
	
	public virtual void LoadLevels (List<Sequence> sequences, bool setAllTrue)
	{
		// Testing mode wipes all cloud-saved progress, but only in a release build running outside
		// the editor.
		if (isTestingMode && !Application.isEditor && Splice.Platform.buildType == BuildType.Release)
			PlatformManager.Cloud.DeleteAll();
		foreach (Sequence sequence in sequences)
		{
			//add sequences to hash indexed by sequence id
			if(sequence.id>=epilogueStartSequence)
			{
				sequence.SetAvailable(true);
			}
			sequence.GetAvailable();
			// A duplicate sequence or level id replaces the earlier entry.
			_sequenceIdToSequence[sequence.id] = sequence;
			
			var sequenceFirstLevelAvailable = true;
			
			foreach (Level level in sequence.levels)
			{
				level.Load();
				
				if (sequenceFirstLevelAvailable)
				{
					level.SetAvailable(true);
					// Only each sequence's first level is unlocked unless `setAllTrue` keeps the
					// flag set for every level.
					if (!setAllTrue) sequenceFirstLevelAvailable = false;
				}
				
				//add levels to hash indexed by level id
				_levelIdToLevel[level.id] = level;
			}			
		}
		
		GetSequence(0).SetAvailable(true);
		GetLevel(0).SetAvailable(true);
	}
	
	public virtual Sequence GetSequence (int id)
	{
		Sequence sequence = null;
		if (_sequenceIdToSequence.TryGetValue(id, out sequence))
		{
			return sequence;
		}
		else
		{
			// Unknown ids fall back to the first entry of the `sequences` field, not of the list
			// passed to LoadLevels.
			return sequences[0];
		}
	}
	
	public virtual Level GetLevel(int id)
	{
		Level level = null;
		if (_levelIdToLevel.TryGetValue(id, out level))
		{
			return level;
		}
		else
		{
			return null;
		}
	}
	
	public virtual Level NextLevel()
	{
		// The id advances even when null is returned, e.g. going from 9 with `epilogueStart` 10
		// leaves `currentLevelId` at 10.
		currentLevelId++;
		
		if (currentLevelId == epilogueStart)
		{
			return null;
		}
		else
		{
			return GetLevel(currentLevelId);
		}
	}
	
	public virtual Level GetNextLevel()
	{
		// This peeks at the following level without changing `currentLevelId`.
		if ((currentLevelId + 1) != epilogueStart)
		{
			return GetLevel(currentLevelId + 1);
		}
		else
		{
			return null;
		}
	}
	
	public virtual void SetLastSequenceLoaded(int id)
	{
		PlatformManager.Cloud.SetInt("LastSequenceLoaded", id);		
	}
	
	public virtual int GetLastSequenceLoaded()
	{
		var sequenceId = PlatformManager.Cloud.GetInt("LastSequenceLoaded");
		Sequence sequence = GetSequence(sequenceId);
		
		// An unknown saved id falls back to the first sequence, and an unavailable sequence yields
		// 0.
		return sequence.GetAvailable() ? sequenceId : 0;		
	}

	public virtual Level currentLevel {
		get {
			return GetLevel(currentLevelId);
		}
	}
	
	public virtual Sequence currentSequence {
		get {
			return this.GetSequence(currentSequenceId);
		}
	}
	
	public virtual void CompleteLevel (Level level, int spliceCount)
	{
		level.SetComplete(true);
		level.SetSplices(spliceCount);

		//update next level
		Level nextLevel = this.GetLevel(level.id + 1);
		if (nextLevel != null)
		{
			// Empty levels stay locked, yet their sequence is still unlocked and recorded as the
			// last one loaded.
			if (!nextLevel.empty) nextLevel.SetAvailable(true);
			
			//update next sequence
			var nextSequence = this.GetSequence(nextLevel.sequenceId);
			nextSequence.SetAvailable(true);
			
			//update last sequence loaded
			SetLastSequenceLoaded(nextLevel.sequenceId);
		}
		
		//update sequence
		var sequence = GetSequence(level.sequenceId);
		
		//check if all levels are complete
		var allLevelsComplete = true;
		foreach (Level levelInSequence in sequence.levels)
		{
			allLevelsComplete = allLevelsComplete && levelInSequence.GetComplete();	
		}
		
		//if so, mark sequence as complete
		if (allLevelsComplete)
		{
			sequence.SetComplete(true);
		}
		
		// The message goes to this GameObject and its children; objects without an UpdateDisplay
		// method are ignored.
		this.BroadcastMessage("UpdateDisplay",null,SendMessageOptions.DontRequireReceiver);
	}
}
