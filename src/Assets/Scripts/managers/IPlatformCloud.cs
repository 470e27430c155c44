// A platform's cloud storage: the save file's key/values and named files.
public interface IPlatformCloud {
	bool Initialize();
	bool LoadFile();
	bool LoadFile(string fileName);
	string LoadFileForEditor(string fileName);
	bool SaveFile();
	bool SaveFile(string fileName);
	bool SaveFile(string fileName, string xmlData);
	void ShareFile(string fileName);
	bool DeleteFile(string fileName);
	long Timestamp(string fileName);
	int GetFileCount();
	/// <summary>
	/// Returns an array rather than out parameters, so the name and size for the file at index
	/// fileID come back together.
	/// </summary>
	string[] GetFileNameAndSize(int fileID);
	void SetInt(string key, int val);
	int GetInt(string key);
	void SetString(string key, string val);
	string GetString(string key);
	bool HasKey(string key);
	void DeleteAll();
}
