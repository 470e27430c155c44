// Stand-in for Unity's Pro image effects (Vignetting, DepthOfField, NoiseEffect): plain components holding the settings the game sets.
using UnityEngine;

public class Vignetting : MonoBehaviour
{
	public float chromaticAberrationIntensity;
}

public class DepthOfField : MonoBehaviour
{
	public int divider = 4;
}

public class NoiseEffect : MonoBehaviour
{
	public float grainIntensityMin = 0.1f;
	public float grainIntensityMax = 0.2f;
}
