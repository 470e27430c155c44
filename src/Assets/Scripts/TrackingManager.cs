/*
 * Builds an analytics tag from a prefab's name plus an optional custom suffix, logs a start page
 * view, and labels level-completion events with that tag.
 */
using UnityEngine;

[System.Serializable]
public class TrackingManager : Manager 
{
	public string trackingTag;
	public string customTag;
	public TrackingTag trackingTagPrefab;
	
	public virtual void Start(){
		GetTrackingTag();
		//names here have to be unique. 
		Google.analytics.logPageView("Start");
	}
	
	public virtual void LevelComplete(Level level) {
		// Level ids are zero-based, so id 4 is reported as "Level 005".
		Google.analytics.logEvent(trackingTag, "Levels", string.Format("Level {0:000}", level.id + 1), "Complete");
	}
	
	public virtual void GetTrackingTag() {
		trackingTag = trackingTagPrefab.trackingTagName;
		if(!string.IsNullOrEmpty(customTag))
			trackingTag += "_" + customTag;
		print("Tracking Tag name set to: " + trackingTag);
	}
}
