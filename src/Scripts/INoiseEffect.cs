/// <summary>
/// Exposes maximum and minimum grain intensity as read-write object-typed properties.
/// </summary>
public interface INoiseEffect {
	object grainIntensityMax {
		get;
		set;
	}
	object grainIntensityMin {
		get;
		set;
	}
}
