/*
 * Holds int and string values in memory and moves them to and from a named file in Steam remote
 * storage. LoadFile reads the file as UTF-8 and replaces every held value with its lines, while
 * SaveFile writes every held value back. SetInt, SetString and DeleteAll change memory only, so a
 * change is lost unless SaveFile follows. The remaining file calls pass straight through to remote
 * storage for the editor's files.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;

// Steam Cloud: the save file's key/values and the editor's named files, in Steam remote storage.
// Key/values live here and are written by SaveFile(): one line each, "key<TAB>int|string<TAB>value",
// with backslash, tab, newline and return escaped as \\, \t, \n, \r.
[System.Serializable]
public class SteamCloud : MonoBehaviour, IPlatformCloud {
	private const string SaveFileName = "splice.sav";

	private Dictionary<string, object> _values = new Dictionary<string, object>();

	private ManagedSteam.RemoteStorage Storage {
		get { return Steamworks.SteamInterface.RemoteStorage; }
	}

	public virtual bool Initialize() {
		return Steamworks.SteamInterface != null;
	}

	public virtual bool LoadFile() {
		return LoadFile(SaveFileName);
	}

	public virtual bool LoadFile(string fileName) {
		string text = LoadFileForEditor(fileName);
		if (text == null) return false;

		// Cleared only after a read succeeds, so a missing file keeps the values already held.
		_values.Clear();
		foreach (string line in text.Split('\n')) {
			string[] fields = line.Split('\t');
			// Lines without exactly three fields, such as the empty one after the last newline,
			// are skipped; escaping keeps raw tabs out of the fields.
			if (fields.Length != 3) continue;
			string val = Unescape(fields[2]);
			// Any type other than "int" loads as a string, and int.Parse throws on an int field
			// that isn't a number.
			_values[Unescape(fields[0])] = fields[1] == "int" ? (object)int.Parse(val) : val;
		}
		return true;
	}

	public virtual string LoadFileForEditor(string fileName) {
		byte[] data = Storage.FileRead(fileName);
		return data == null ? null : Encoding.UTF8.GetString(data);
	}

	public virtual bool SaveFile() {
		return SaveFile(SaveFileName);
	}

	public virtual bool SaveFile(string fileName) {
		StringBuilder text = new StringBuilder();
		foreach (KeyValuePair<string, object> pair in _values)
			text.Append(Escape(pair.Key)).Append(pair.Value is int ? "\tint\t" : "\tstring\t").Append(Escape(pair.Value.ToString())).Append('\n');
		return SaveFile(fileName, text.ToString());
	}

	public virtual bool SaveFile(string fileName, string xmlData) {
		return Storage.FileWrite(fileName, Encoding.UTF8.GetBytes(xmlData));
	}

	public virtual void ShareFile(string fileName) {
		Storage.FileShare(fileName);
	}

	public virtual bool DeleteFile(string fileName) {
		return Storage.FileDelete(fileName);
	}

	public virtual long Timestamp(string fileName) {
		return Storage.GetFileTimestamp(fileName);
	}

	public virtual int GetFileCount() {
		return Storage.GetFileCount();
	}

	public virtual string[] GetFileNameAndSize(int fileID) {
		int size;
		string name = Storage.GetFileNameAndSize(fileID, out size);
		return new string[] { name, size.ToString() };
	}

	public virtual void SetInt(string key, int val) {
		_values[key] = val;
	}

	public virtual int GetInt(string key) {
		object val;
		// A missing key, or a key holding a string, reads as 0.
		return _values.TryGetValue(key, out val) && val is int ? (int)val : 0;
	}

	public virtual void SetString(string key, string val) {
		_values[key] = val;
	}

	public virtual string GetString(string key) {
		object val;
		return _values.TryGetValue(key, out val) && val is string ? (string)val : "";
	}

	public virtual bool HasKey(string key) {
		return _values.ContainsKey(key);
	}

	public virtual void DeleteAll() {
		_values.Clear();
	}

	private static string Escape(string s) {
		return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
	}

	private static string Unescape(string s) {
		// Each backslash is read together with the character after it, left to right, so the saved
		// text \\t gives a backslash and a t rather than a tab.
		return Regex.Replace(s, @"\\(.)", m => {
			switch (m.Groups[1].Value) {
				case "t": return "\t";
				case "n": return "\n";
				case "r": return "\r";
				default: return m.Groups[1].Value;
			}
		});
	}
}
