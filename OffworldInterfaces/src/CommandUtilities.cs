/*
 * Starts a command line in the platform shell and, by mode, returns at once or waits for it; a
 * failed start is logged as a warning and gives null.
 */
using System;
using System.Diagnostics;

/// <summary>
/// Runs a shell command line. The result is the command's output (CAPTURE_OUTPUT) or empty, and
/// null when the command could not be run or failed.
/// </summary>
public static class CommandUtilities
{
    public static string RunCommand(string commandLine, string workingDirectory, RunCommandMode mode)
    {
        bool windows = Environment.OSVersion.Platform == PlatformID.Win32NT;
        ProcessStartInfo info = new ProcessStartInfo(windows ? "cmd.exe" : "/bin/sh");
        // The whole line goes as one argument after /c or -c, so the shell splits and quotes it by
        // its own rules.
        info.ArgumentList.Add(windows ? "/c" : "-c");
        info.ArgumentList.Add(commandLine);
        info.UseShellExecute = false;
        info.RedirectStandardOutput = (mode == RunCommandMode.CAPTURE_OUTPUT);
        if (!string.IsNullOrEmpty(workingDirectory))
        {
            info.WorkingDirectory = workingDirectory;
        }
        try
        {
            using (Process process = Process.Start(info))
            {
                if (mode == RunCommandMode.DO_NOT_WAIT)
                {
                    return string.Empty;
                }
                // Reading all output before WaitForExit keeps the child from stalling on a full
                // pipe.
                string output = (mode == RunCommandMode.CAPTURE_OUTPUT) ? process.StandardOutput.ReadToEnd() : string.Empty;
                process.WaitForExit();
                // A nonzero exit code discards any captured output.
                return (process.ExitCode == 0) ? output : null;
            }
        }
        catch (Exception e)
        {
            UnityEngine.Debug.LogWarning("Could not run \"" + commandLine + "\": " + e.Message);
            return null;
        }
    }
}
