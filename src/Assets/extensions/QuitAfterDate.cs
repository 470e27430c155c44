/*
 * In preview builds, parses the two date strings and quits when today falls outside that window;
 * other build types only log a notice.
 */
using UnityEngine;

[System.Serializable]
public class QuitAfterDate : MonoBehaviour {
	
	public string startDate;
	public string quitDate;

	// Use this for initialization
	public virtual void Start() {
		PlatformHelper platformHelper = gameObject.GetComponent("PlatformHelper") as PlatformHelper;
		if (platformHelper.buildType == BuildType.PREVIEW) {
			System.DateTime start = System.DateTime.Parse(startDate);
			System.DateTime quit = System.DateTime.Parse(quitDate);
			print("Expiration Window: " + start + " to " + quit);
			// Today is midnight, so a quit date without a time still counts as inside the window.
			if ((start > System.DateTime.Today) || (System.DateTime.Today > quit)) {
				print("Build Expired");
				Application.Quit();
			}
		} else {
			print("QuitAfterDate is enabled, but only works when the build type is set to PREVIEW.");
		}
	}
}
