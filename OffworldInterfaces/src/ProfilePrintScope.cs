using System;
using System.Diagnostics;

/// <summary>
/// Logs how long a using block took, under its name.
/// </summary>
public sealed class ProfilePrintScope : IDisposable
{
	private readonly string mzName;
	private readonly Stopwatch mStopwatch = Stopwatch.StartNew();

	public ProfilePrintScope(string zName)
	{
		mzName = zName;
	}

	public void Dispose()
	{
		mStopwatch.Stop();
		UnityEngine.Debug.Log(mzName + ": " + mStopwatch.Elapsed.TotalMilliseconds.ToString("0.000") + " ms");
	}
}
