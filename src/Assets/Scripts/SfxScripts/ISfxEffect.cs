/// <summary>
/// Contract for effects that take an Sfx and return an Sfx.
/// </summary>
public interface ISfxEffect {
	Sfx ApplyEffect(Sfx sfx);
}
