using UnityEngine;

// User generated content: shares the strands saved by the editor through the cloud.
[System.Serializable]
public class SteamUGC : MonoBehaviour {

	public virtual void InitializeUGC() {
		Debug.Log("UGC ready");
	}

	/// <summary>
	/// Shares a file already in remote storage by its name.
	/// </summary>
	public virtual void TestToCloud(string fileName) {
		PlatformManager.Cloud.ShareFile(fileName);
	}
}
