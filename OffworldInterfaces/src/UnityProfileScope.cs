using System;
using UnityEngine;

/// <summary>
/// Marks a named sample in the engine's profiler for the length of a using block.
/// </summary>
public struct UnityProfileScope : IDisposable
{
	public UnityProfileScope(string zName)
	{
		Profiler.BeginSample(zName);
	}

	public void Dispose()
	{
		Profiler.EndSample();
	}
}
