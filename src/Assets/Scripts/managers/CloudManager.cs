/*
 * Routes cloud file storage and key-value settings through a platform component that is chosen by
 * name at runtime. Initialize must run first: it adds that component and sets the flag that every
 * other public method checks. While the flag is false, file operations log a warning and return
 * false, null or 0, and key-value calls use Unity's PlayerPrefs instead.
 */
using UnityEngine;
using System;

[Serializable]
public class CloudManager : MonoBehaviour {
  /// <summary>
  /// Added to the "PlatformManager" object in Initialize; it is only called once _isInitialized is
  /// true.
  /// </summary>
  private IPlatformCloud _cloud ;
  /// <summary>
  /// Set only from the result of _cloud.Initialize(), so a component that was added but failed to
  /// start still leaves every call on the fallback path.
  /// </summary>
  private bool _isInitialized  = false;
  /// <summary>
  /// Prefix joined to every not-initialized warning below.
  /// </summary>
  private string _stdError  = @"Cloud support is not initialized. ";
  private bool _allowQuitting  = false;
  private float saveOnQuitTimeDelay  = 2;
  /// <summary>
  /// Added only after the cloud starts, so it stays null if Initialize fails or is never called.
  /// </summary>
  public SteamUGC UGC ;
  public virtual bool isInitialized {
    get {
      return _isInitialized;
    }
  }

  /// <summary>
  /// scriptName is a component type name. The scene needs a GameObject named "PlatformManager", and
  /// each call adds another component to it.
  /// </summary>
  public virtual void Initialize (string scriptName ) {
    Debug.Log("Attempting to initialize Cloud support");
    // The `as` cast yields null when the added component doesn't implement IPlatformCloud, and the
    // else branch below handles that case.
    _cloud = GameObject.Find("PlatformManager").AddComponent(scriptName) as IPlatformCloud;
    if (_cloud != null) {
      _isInitialized = _cloud.Initialize();
      if (_isInitialized) {
        UGC = gameObject.AddComponent("SteamUGC") as SteamUGC;
        Debug.Log((scriptName + " is initialized and ready for use."));
      } else {
        Debug.LogWarning((("Failed to initialize " + scriptName) + ". Stats will remain disabled."));
      }
    } else {
      Debug.LogWarning((("Failed to add componenet " + scriptName) + ". Stats will remain disabled."));
    }
  }

  /// <summary>
  /// File operations have no local fallback: before initialization, each one only warns and returns
  /// false, null or 0 through the matching helper below.
  /// </summary>
  public virtual bool LoadFile () {
    return _isInitialized ? _cloud.LoadFile() : LoadFileNotInitialized();
  }
  
  public virtual bool LoadFile (string fileName ) {
    return _isInitialized ? _cloud.LoadFile(fileName) : LoadNamedFileNotInitialized();
  }
  
  public virtual string LoadFileForEditor (string fileName ) {
    return _isInitialized ? _cloud.LoadFileForEditor(fileName) : LoadFileForEditorNotInitialized();
  }
  
  public virtual bool SaveFile () {
    return _isInitialized ? _cloud.SaveFile() : SaveFileNotInitialized();
  }
  
  public virtual bool SaveFile (string fileName ) {
    return _isInitialized ? _cloud.SaveFile(fileName) : SaveNamedFileNotInitialized();
  }

  public virtual bool SaveFile(string fileName, string xmlData) {
    return _isInitialized ? _cloud.SaveFile(fileName, xmlData) : SaveXmlFileNotInitialized();
  }
  
  public virtual void ShareFile (string fileName ) {
    if (_isInitialized) _cloud.ShareFile(fileName); else ShareFileNotInitialized();
  }
  
  public virtual bool DeleteFile (string fileName ) {
    return _isInitialized ? _cloud.DeleteFile(fileName) : DeleteFileNotInitialized();
  }
  
  public virtual long Timestamp (string filename ) {
    return _isInitialized ? _cloud.Timestamp(filename) : TimestampNotInitialized();
  }
  
  public virtual int GetFileCount () {
    return _isInitialized ? _cloud.GetFileCount() : GetFileCountNotInitialized();
  }
  
  public virtual string[] GetFileNameAndSize (int fileID ) {
    return _isInitialized ? _cloud.GetFileNameAndSize(fileID) : GetFileNameAndSizeNotInitialized();
  }
  
  /// <summary>
  /// Before initialization, values go to PlayerPrefs and are not copied to the cloud later, so a
  /// key written then is not seen by GetInt once the cloud is up.
  /// </summary>
  public virtual void SetInt (string key, int val ) {
    if (_isInitialized) _cloud.SetInt(key, val); else PlayerPrefs.SetInt(key, val);
  }
  
  public virtual int GetInt (string key ) {
    return !_isInitialized ? PlayerPrefs.GetInt(key) : _cloud.GetInt(key);
  }
  
  public virtual void SetString (string key, string val ) {
    if (_isInitialized) _cloud.SetString(key, val); else PlayerPrefs.SetString(key, val);
  }
  
  public virtual string GetString (string key ) {
    return !_isInitialized ? PlayerPrefs.GetString(key) : _cloud.GetString(key);
  }
  
  public virtual bool HasKey (string key ) {
    return !_isInitialized ? PlayerPrefs.HasKey(key) : _cloud.HasKey(key);
  }
  
  /// <summary>
  /// PlayerPrefs is cleared in both states, and the cloud store is also cleared when it is
  /// initialized.
  /// </summary>
  public virtual void DeleteAll () {
    if (_isInitialized) _cloud.DeleteAll();
    PlayerPrefs.DeleteAll();
  }
  
  private bool LoadFileNotInitialized() {
    Debug.LogWarning((_stdError + "Unable to read file."));
    return false;
  }
  
  private bool LoadNamedFileNotInitialized() {
    Debug.LogWarning((_stdError + "Unable to read file."));
    return false;
  }
  
  private string LoadFileForEditorNotInitialized() {
    Debug.LogWarning((_stdError + "Unable to read file."));
    return null;
  }
  
  private bool SaveFileNotInitialized() {
    Debug.LogWarning((_stdError + "Unable to write file."));
    return false;
  }
  private bool SaveNamedFileNotInitialized() {
    Debug.LogWarning((_stdError + "Unable to write file."));
    return false;
  }

  private bool SaveXmlFileNotInitialized() {
    Debug.LogWarning((_stdError + "Unable to write file."));
    return false;
  }
  
  private void ShareFileNotInitialized() {
    Debug.LogWarning((_stdError + "Unable to share file."));
  }
  
  private bool DeleteFileNotInitialized() {
    Debug.LogWarning((_stdError + "Unable to share file."));
    return false;
  }
  
  /// <summary>
  /// A timestamp of 0 is what callers get when no cloud is available.
  /// </summary>
  private long TimestampNotInitialized() {
    Debug.LogWarning((_stdError + "Unable to share file."));
    return 0;
  }

  private int GetFileCountNotInitialized() {
    Debug.LogWarning((_stdError + "Cloud support is not initialized. Unable to get amount of files."));
    return 0;
  }
  
  /// <summary>
  /// Callers must handle a null array here, not an empty one.
  /// </summary>
  private string[] GetFileNameAndSizeNotInitialized() {
    Debug.LogWarning((_stdError + "Cloud support is not initialized. Unable to get file name and size."));
    return null;
  }
}
