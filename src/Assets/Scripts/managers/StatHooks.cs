using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class StatHooks : MonoBehaviour
{
	private HudPlayer _hudplayer;
	private Sequence _currentSequence;
	private Level _currentLevel;
	private Level _nextLevel;
	private int _numOfAngelics;
	private int _unsolvedAngelics;
	
	/// <summary>
	/// Counting must finish before CheckLockedAchievements, which compares _numOfAngelics with
	/// _unsolvedAngelics.
	/// </summary>
	public virtual void  Start (){
		_hudplayer = (HudPlayer)GameObject.Find("Hud Player").GetComponent("HudPlayer");
		UpdateLevelValues();
		List<Sequence> sequences = Splice.Levels.sequences;
		List<Sequence> epilogueSequences = Splice.Levels.epilogueSequences;
		
		// For editor testing of achievement hooks.
		bool debugMode = false;
		bool testLastStrand = false;  // Only set this to true if you want the last strands to be assumed solved.
		bool testAngelic = true;
		bool testLastSeqStr = true; // Only set this to true if you want the last [non epilogue, i.e. Sequence 7] strands to be assumed solved.
		bool testLastEpStr = true; // Only set this to true if you want the last epilogue strands to be assumed solved.
		// The test block wipes cloud values and all stats first, so the checks below see only the
		// faked progress.
		if (debugMode) 
		{
			PlatformManager.Cloud.DeleteAll();
			PlatformManager.Stats.ResetAllStats();
			TestCaseForLevelCompletion(sequences, testAngelic, testLastStrand, testLastSeqStr, testLastEpStr);
			TestCaseForLevelCompletion(epilogueSequences, testAngelic, testLastStrand, testLastSeqStr, testLastEpStr);
			if (testLastStrand)
			{
				if (testLastSeqStr)
					PlatformManager.Cloud.SetInt("GameFinished", 1);
				if (testLastEpStr)
					PlatformManager.Cloud.SetInt("EpilogueFinished", 1);
			}
		}
		// End Test cases.
		
		// Capture all Angelic levels from the two main sequence sets. 
		// Used for solving the field "Angelic".
		Debug.Log("Attempting to find all Angelic strands");
		// Get the number of Angelics. 
		int numOfMainAngelics = CountAngelics(sequences);
		// CountAngelics adds to _unsolvedAngelics as it goes, so each set must be counted once per
		// launch. A second call would double the unsolved count.
		int numOfEpAngelics = CountAngelics(epilogueSequences);
		// Push this to a variable accessible by standard methods.
		_numOfAngelics = numOfMainAngelics + numOfEpAngelics; 
		
		// If the version changed, clear the Angelic stuff.
		string curVersion = "1.0.0.4744";
		// Clearing comes before CheckLockedAchievements, so both achievements are granted again at
		// once if the saved progress still earns them.
		if (PlatformManager.Cloud.GetString("Version") != curVersion)
		{
			PlatformManager.Stats.ClearAchievement("ACH_ALL_ANGELIC");
			PlatformManager.Stats.ClearAchievement("ACH_ALL_EPILOGUE_SEQ_COMPLETE");
			PlatformManager.Cloud.SetString("Version", curVersion);
		}
		
		CheckLockedAchievements();
	}
	
	// This will check every achievement to see where we should unlock
	// them, if they're not unlocked already.
	// This is called every time we launch the game. You shouldn't need
	// to check this manually.
	public virtual void  CheckLockedAchievements (){
		Debug.Log("Running CheckLockedAchievements Function.");
		// With no current level, IsSequenceComplete requires every level's own complete flag.
		_currentLevel = null; // at launch no level has just been completed
		List<Sequence> sequences = Splice.Levels.sequences;
		List<Sequence> epilogueSequences = Splice.Levels.epilogueSequences;
		
		// First splice (Applies to game.)
		// Check to see if we've saved.
		if (sequences[0].levels[0].GetSplices() != 0)
			PlatformManager.Stats.UnlockAchievement("ACH_FIRST_SPLICE");
		
		// First Angelic and Every Angelic.
		// Unlocks even if the player got the solution somewhere other than an Angelic level.
		if (_numOfAngelics > _unsolvedAngelics) 
			PlatformManager.Stats.UnlockAchievement("ACH_FIRST_ANGELIC");
		// This is also true when there are no Angelic levels at all.
		if (_unsolvedAngelics == 0)
			PlatformManager.Stats.UnlockAchievement("ACH_ALL_ANGELIC");
		
		// Test all Sequences.
		// Note: the "+1" is to offset the change in number notation.
		// In achievements we use "1..7" while in-game I use "0..6".
		foreach (Sequence seq in sequences)
		{
			if (IsSequenceComplete(seq))
			{
				PlatformManager.Stats.UnlockAchievement("ACH_SEQ"+(seq.id+1)+"_COMPLETE");
			}
		}
		
		// Test all Epilogue Sequences.
		foreach (Sequence seq in epilogueSequences)
		{
			// Epilogue names wrap with %7, so id 7 gives ACH_EPILOGUE_SEQ1_COMPLETE.
			if (IsSequenceComplete(seq))
			{
				// We're unlocking the Epilogue Sequence Complete here.
				PlatformManager.Stats.UnlockAchievement("ACH_EPILOGUE_SEQ"+((seq.id+1)%7)+"_COMPLETE");
			}
		}
		
		// Check for All Sequences being complete.
		TestAndUnlockSequenceSetCompleteAchievement();
	}
	
	/// <summary>
	/// This fakes completion for every level. The level with (id+1)%7 == 0 is completed only when
	/// tLastStrand is set, and in sequence 6 or 10 only if the matching flag is also set.
	/// </summary>
	public virtual void TestCaseForLevelCompletion (List<Sequence> sequences, bool tAngelic, bool tLastStrand, bool tLastSeqStr, bool tLastEpStr) {
		foreach (Sequence seq in sequences)
		{
			seq.SetAvailable(true);
			foreach (Level lvl in seq.levels)
			{
				lvl.SetAvailable(true);
				int lastStrandTest = (lvl.id+1)%7;
				if (lastStrandTest > 0 || (lastStrandTest == 0 && tLastStrand && (tLastSeqStr || seq.id != 6) && (tLastEpStr || seq.id != 10)))
				{	
					lvl.SetComplete(true);
					// par counts as an Angelic solution, while par + perfectOverride is what
					// CountAngelics treats as unsolved.
					if (tAngelic) 
					{
						lvl.SetSplices(lvl.par);
					} else {
						lvl.SetSplices(lvl.par + lvl.perfectOverride);
					}
				}
			}
			if (tLastStrand)
			{
				seq.SetComplete(true);
			}
		}
	}
	
	/// <summary>
	/// Returns the number of Angelic levels and adds the unsolved ones to _unsolvedAngelics. A
	/// saved count of 0 (never saved) or exactly par + perfectOverride counts as unsolved, and any
	/// other count as solved.
	/// </summary>
	private int CountAngelics(List<Sequence> sequences)
	{
		int count = 0;
		int par = 0;
		foreach (Sequence seq in sequences)
		{
			foreach (Level lvl in seq.levels)
			{
				if (lvl.isAngelic)
				{
					count++;
					par = lvl.par + lvl.perfectOverride;
					int usedSplices = lvl.GetSplices();
					if (usedSplices == 0 || usedSplices == par)
						_unsolvedAngelics++;
				}
			}
		}
		return count;
	}
	
	private void UpdateLevelValues()
	{
		_currentSequence = Splice.Levels.currentSequence;
		_currentLevel = Splice.Levels.currentLevel;
		_nextLevel = Splice.Levels.GetLevel(_currentLevel.id + 1);
	}
	
	public virtual void GameplayStart() { }
	
	public virtual void LevelStart() {}
	
	public virtual void NodeOperation() {}
	
	public virtual void Timer() {}
	
	/// <summary>
	/// Beating par + perfectOverride is an Angelic result, and beating par itself also earns the
	/// bonus. With par 5 and perfectOverride 1, 5 splices earns the first and 4 earns both.
	/// </summary>
	public virtual void LevelComplete() 
	{
		UpdateLevelValues();
		
		// First splice.
		if (Splice.Levels.currentLevelId == 0)
				PlatformManager.Stats.UnlockAchievement("ACH_FIRST_SPLICE");
		
		// First Angelic and Strand Complete.
		// Unlocks even if the player got the solution somewhere other than an Angelic level.
		if (_hudplayer.simulation.spliceCount < _currentLevel.par + _currentLevel.perfectOverride) 
		{
			// First Angelic
			PlatformManager.Stats.UnlockAchievement("ACH_FIRST_ANGELIC");
			// Bonus Angelic Achievement
			if (_hudplayer.simulation.spliceCount < _currentLevel.par)
				PlatformManager.Stats.UnlockAchievement("ACH_BONUS_ANGELIC");
			// All Angelics Achivement
			if (_currentLevel.isAngelic)
			{
				int usedSplices = _currentLevel.GetSplices();
				// This is the same unsolved test as CountAngelics, so only a strand not yet
				// counted as solved lowers the counter.
				if (usedSplices == 0 || usedSplices == _currentLevel.par + _currentLevel.perfectOverride)
				{
					_unsolvedAngelics--;
				} else {
					Debug.Log("An Angelic Solution has already been found for this strand.");
				}
				// The test is <= rather than ==, so the unlock still fires if the counter goes
				// below zero.
				if (_unsolvedAngelics <= 0)
					PlatformManager.Stats.UnlockAchievement("ACH_ALL_ANGELIC");
				Debug.Log((_unsolvedAngelics) + " of " + _numOfAngelics + " Potential Angelic strands remain to be solved.");
			}
		}
		
		// Check if the Sequence of the level just completed is complete.
		// To test if we should display the Sequence Complete achievement.
		if ((_currentLevel.id+1)%7 != 0 && IsSequenceComplete(_currentSequence))
		{
			// The level with (id+1)%7 == 0 (ids 6, 13, ...) is excluded by the test above.
			// SequenceComplete runs the same two unlocks.
			UnlockSequenceCompleteAchievement();
			TestAndUnlockSequenceSetCompleteAchievement();
		}
	}
	
	public virtual void SequenceComplete() 
	{
		UpdateLevelValues();
		if (IsSequenceComplete(_currentSequence))
		{
			UnlockSequenceCompleteAchievement();
			TestAndUnlockSequenceSetCompleteAchievement();
		}
	}
	
	/// <summary>
	/// The level matching _currentLevel by id counts as complete whatever its flag. With
	/// _currentLevel null, every flag must be set. An empty sequence is complete.
	/// </summary>
	private bool IsSequenceComplete(Sequence sequence) 
	{
		foreach (Level level in sequence.levels) // iterate all the levels in the sequence
		{
			if (_currentLevel != null)
			{
				// if level is NOT complete AND the id of the level is NOT the same 
				//	as the id of the level just completed. Then the sequence is not done.
				if (!level.complete && level.id != _currentLevel.id) return false;
			}
			else if (!level.complete) return false;
		}
		return true;
	}
	
	/// <summary>
	/// An empty list counts as complete.
	/// </summary>
	private bool IsSequenceSetComplete(List<Sequence> sequences) 
	{
		foreach (Sequence sequence in sequences)
			if (!IsSequenceComplete(sequence)) return false;
		return true;
	}
	
	private void UnlockSequenceCompleteAchievement() 
	{
		// Main sequences are named by sequenceId + 1, and from epilogueStartSequence on by
		// (sequenceId + 1) % 7.
		if (_currentLevel.sequenceId < Splice.Levels.epilogueStartSequence)
			PlatformManager.Stats.UnlockAchievement("ACH_SEQ"+(_currentLevel.sequenceId + 1)+"_COMPLETE");
		else if (_currentLevel.sequenceId >= Splice.Levels.epilogueStartSequence)
			PlatformManager.Stats.UnlockAchievement("ACH_EPILOGUE_SEQ"+((_currentLevel.sequenceId+1)%7)+"_COMPLETE");
	}
	
	private void TestAndUnlockSequenceSetCompleteAchievement() 
	{
		if (IsSequenceSetComplete(Splice.Levels.sequences))
			PlatformManager.Stats.UnlockAchievement("ACH_ALL_SEQ_COMPLETE");
		if (IsSequenceSetComplete(Splice.Levels.epilogueSequences))
			PlatformManager.Stats.UnlockAchievement("ACH_ALL_EPILOGUE_SEQ_COMPLETE");
	}
}
