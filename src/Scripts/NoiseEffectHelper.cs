/*
 * Exposes a NoiseEffect's grain bounds as object properties; setters convert the value with
 * System.Convert.ToSingle, so non-numeric input throws.
 */
using UnityEngine;

[System.Serializable]
public class NoiseEffectHelper : INoiseEffect
{
	NoiseEffect _noiseEffect;

	public NoiseEffectHelper(NoiseEffect noiseEffect)
	{
		_noiseEffect = noiseEffect;
	}

	virtual public object grainIntensityMax 
	{ 
		set { _noiseEffect.grainIntensityMax = System.Convert.ToSingle(value); } 
		get { return _noiseEffect.grainIntensityMax; }
	}

	virtual public object grainIntensityMin 
	{ 
		set { _noiseEffect.grainIntensityMin = System.Convert.ToSingle(value); } 
		get { return _noiseEffect.grainIntensityMin; }
	}
}
