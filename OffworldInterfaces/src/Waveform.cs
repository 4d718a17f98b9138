/*
 * Sums iterations octaves of Perlin noise mapped to about -1 to 1. Each octave multiplies the x
 * frequency by iterationXScale and the amplitude by iterationYScale, and shifts the second noise
 * coordinate by iterationPhaseOffset. cNUM_PUBLIC_FIELDS matches the seven public instance fields.
 */
using System;
using UnityEngine;

[Serializable]
public class Waveform
{
	public static readonly int cNUM_PUBLIC_FIELDS = 7;

	public float iterationPhaseOffset = 0.0f;
	public float phase = 0.5f;
	public float xScale = 1.0f;
	public float yScale = 1.0f;
	[Range(1, 4)]
	public int iterations = 1;
	public float iterationXScale = 2.0f;
	public float iterationYScale = 0.5f;

	public float Evaluate(float x)
	{
		float xScl = xScale;
		float yScl = yScale;
		float _phase = phase;
		float res = 0.0f;
		for(int i = 0; i < this.iterations; i++)
		{
			res += Noise(x * xScl, _phase)*yScl;
			xScl *= iterationXScale;
			yScl *= iterationYScale;
			_phase += iterationPhaseOffset;

		}
		return res;
	}
	private static float Noise(float x, float phase)
	{
		return 2.0f * Mathf.PerlinNoise(x, phase) - 1.0f;
	}
}
