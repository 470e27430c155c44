/*
 * Persists per-item progress flags through PlatformManager.Cloud as 0/1 integers under keys built
 * from each item's id, with Sequence and Level replacing the key formats that Completable sets.
 * Level also parses an XML level description, from its TextAsset, a file path or the fileData
 * string, into par, a perfect override and the start, solution, commandSets and floaters nodes. It
 * keeps a best splice count in cloud storage. PlatformManager.Initialize must have run first,
 * because every read and write goes through the static Cloud field.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

[System.Serializable]
public class Sequence : Completable {
	public string title;
	public List<Level> levels = new List<Level>();
	
	public int paletteId;
	public int trackId;
	
	public Sequence ()
	{
		// The base constructor runs first, so these formats replace the Completable defaults; for
		// id 7 the complete key becomes "Sequence0007Complete".
		_completeKeyFormat = "Sequence{0:0000}Complete";
		_availableKeyFormat = "Sequence{0:0000}Available";
	}
	
	public virtual System.String hash()
	{
		// Two sequences count as equal exactly when their ids match.
		return "SEQUENCE" + id.ToString();
	}
	
	public virtual bool equals (Sequence other)
	{
		return hash() == other.hash();
	}
}

[System.Serializable]
public class Level : Completable {
	public TextAsset file;
	public int sequenceId;
	public GameObject tutorial;
	public bool allowFloaters;
	public bool empty = false;
	public string fileData;
	
	private int _par;
	private int _splices;
	private int _perfectOverride = 0;
	private XmlNode _start;
	private XmlNode _solution;
	private XmlNode _commands;
	private string _notes = string.Empty;
	private XmlNode _floaters;
	
	private string _spliceKeyFormat;
	
	private string _name;
	private int _countlvl;
	
	public Level()
	{
		_completeKeyFormat = "Level{0:0000}Complete";
		_availableKeyFormat = "Level{0:0000}Available";
		// Best-splice key for id 12: "Level0012BestSplices".
		_spliceKeyFormat = "Level{0:0000}BestSplices";
	}
	
	public virtual void OverrideName(string newName)
	{
		_name = newName;
	}
	
	public virtual void LoadFromFile(string filePath)
	{
		var document = new XmlDocument();
		// With no resolver, the parser does not fetch external DTDs or entities referenced by the
		// XML.
		document.XmlResolver = null;
		document.Load(filePath);
		LoadFromDocument(document);
		document.RemoveAll();
		document = null;
		System.GC.Collect();
	}
	
	public virtual void Load()
	{
		// Unity objects convert to false when unassigned, so a level with no TextAsset is flagged
		// empty instead of parsed.
		if (file)
		{
			var document = new XmlDocument();
			document.XmlResolver = null;
			document.LoadXml(file.text);
			LoadFromDocument(document);
			document.RemoveAll();
			document = null;
			System.GC.Collect();
		}		
		else
		{
			empty = true;
			Debug.LogWarning("File does not exist");
		}
	}
	
	public virtual void LoadFromData()
	{
		var document = new XmlDocument();
		document.XmlResolver = null;
		Debug.Log("fileData: " + fileData);
		document.LoadXml(fileData);
		LoadFromDocument(document);
		document.RemoveAll();
		document = null;
		System.GC.Collect();
	}
	
	private void LoadFromDocument(XmlDocument document)
	{
		// The root's "splices" attribute becomes par; if it is missing or not numeric, Int32.Parse
		// throws and no later field is set.
		_par = System.Int32.Parse(document.DocumentElement.GetAttribute("splices"));
		// An absent perfect_override leaves 0, which makes isAngelic false.
		_perfectOverride = String.IsNullOrEmpty(document.DocumentElement.GetAttribute("perfect_override")) ? 0 : System.Int32.Parse(document.DocumentElement.GetAttribute("perfect_override"));
		
		_start = document.DocumentElement.SelectSingleNode("start");
		_solution = document.DocumentElement.SelectSingleNode("solution");
		_commands = document.DocumentElement.SelectSingleNode("commandSets");
		_floaters = document.DocumentElement.SelectSingleNode("floaters");
		// The comparison is exact and case-sensitive, so "true" gives false.
		allowFloaters = document.DocumentElement.GetAttribute("allow_floaters") == "True";
		var notesNode = document.DocumentElement.SelectSingleNode("notes");
		// Empty or missing notes leave the earlier value, so notes from a previous load can carry
		// over.
		if (notesNode != null && notesNode.InnerText != string.Empty) _notes = notesNode.InnerText;
	}
	
	public virtual void SetSplices (int value)
	{
		var currentBest = GetSplices();
		// A stored 0 means no best yet, so any value is taken; otherwise only a smaller count
		// replaces it (best 9, then 11, keeps 9).
		if (currentBest == 0 || value < currentBest) {
			_splices = value;
			PlatformManager.Cloud.SetInt(spliceKey, value);
		}
	}
	
	public virtual int GetSplices ()
	{
		// Reads through to cloud storage on each call and refreshes the cached field.
		_splices = PlatformManager.Cloud.GetInt(spliceKey);
		return _splices;
	}
	
	public virtual string spliceKey {
		get {
			return string.Format(_spliceKeyFormat, id);
		}
	}

	public virtual int par {
		get {
			return _par;
		}
	}
	
	public virtual int perfectOverride {
		get {
			return _perfectOverride;
		}
	}
	
	public virtual XmlNode start {
		get {
			return _start;
		}
	}
	
	public virtual XmlNode solution {
		get {
			return _solution;
		}
	}
	
	public virtual XmlNode commands {
		get {
			return _commands;
		}
	}
	public virtual XmlNode floaters {
		get {
			return _floaters;
		}
	}

	public virtual string notes {
		get {
			return _notes;
		}
	}
	public virtual bool hasFloaters {
		get {
			// True only when the floaters node exists and has child nodes.
			return  _floaters != null ? _floaters.HasChildNodes : false;
		}
	}
	
	public virtual bool isAngelic {
		get {
			return _perfectOverride > 0;
		}
	}
	
	public virtual bool GetAngelicCompletion ()
	{
		var splices = GetSplices();
		// A best of 0 means the level was never spliced and never counts. Otherwise, with par 5
		// and override 2, a best of 6 passes (6 < 7) and a best of 7 does not.
		var isPerfect = splices > 0;
		if (splices > 0) {
			isPerfect = splices < _perfectOverride + _par;
		}
		return isPerfect;
	}
	
	public virtual string name {
		// Prefers the TextAsset's name; _name applies only when no file is assigned.
		get { return file ? file.name : _name;}
	}
}

[System.Serializable]
public class Completable {
	public int id;	
	public bool complete, available;
	
	protected string _completeKeyFormat;
	protected string _availableKeyFormat;
	
	public Completable()
	{
		// With these defaults, id 3 gives "3Complete"; subclasses replace both formats.
		_completeKeyFormat = "{0}Complete";
		_availableKeyFormat = "{0}Available";
	}
	
	public virtual bool GetComplete ()
	{
		// Anything other than a stored 1 reads as false, and the public field is refreshed as a
		// side effect.
		complete = PlatformManager.Cloud.GetInt(completeKey) == 1;
		return complete;
	}
	
	public virtual bool GetAvailable ()
	{
		available = PlatformManager.Cloud.GetInt(availableKey) == 1;
		return available;
	}
	
	public virtual void SetComplete (bool value)
	{
		complete = value;
		// Updates the in-memory flag and writes 1 or 0 under the formatted key.
		PlatformManager.Cloud.SetInt(completeKey, value ? 1 : 0);
	}
	
	public virtual void SetAvailable (bool value)
	{
		available = value;
		PlatformManager.Cloud.SetInt(availableKey, value ? 1 : 0);
	}
	
	public virtual string completeKey {
		get {
			return string.Format(_completeKeyFormat, id);
		}
	}
	
	public virtual string availableKey {
		get {
			return string.Format(_availableKeyFormat, id);
		}
	}
}
