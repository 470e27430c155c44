/// <summary>
/// A Manager with no members of its own, which Managers assigns to Splice.Textures.
/// </summary>
[System.Serializable]
public class TextureManager : Manager {
}
