using System;
using System.IO;
using UnityEngine;

/// <summary>
/// The game's log file. Init opens it (keeping the previous runs' files as output.1.txt …) and
/// copies every engine log message into it; MAssert writes its own entries with LogError while
/// IgnoreUnityOutput keeps the engine's copy of the same message out.
/// </summary>
public static class MLog
{
    public static bool IgnoreUnityOutput;

    static StreamWriter sWriter;
    static readonly object sLock = new object();

    // numOldLogsKept: how many earlier log files are kept beside the new one.
    public static void Init(string path, int numOldLogsKept)
    {
        Close();
        string directory = Path.GetDirectoryName(path);
        if (!string.IsNullOrEmpty(directory))
        {
            Directory.CreateDirectory(directory);
        }
        string stem = Path.Combine(directory ?? "", Path.GetFileNameWithoutExtension(path));
        string extension = Path.GetExtension(path);
        for (int i = numOldLogsKept; i >= 1; i--)
        {
            string older = stem + "." + i + extension;
            string newer = (i == 1) ? path : stem + "." + (i - 1) + extension;
            if (File.Exists(newer))
            {
                File.Copy(newer, older, true);
            }
        }
        sWriter = new StreamWriter(path, false);
        sWriter.AutoFlush = true;
        Application.logMessageReceived += OnUnityLog;
    }

    public static void Close()
    {
        lock (sLock)
        {
            if (sWriter == null)
            {
                return;
            }
            Application.logMessageReceived -= OnUnityLog;
            sWriter.Flush();
            sWriter.Dispose();
            sWriter = null;
        }
    }

    public static void LogError(string message, string stackTrace)
    {
        Write("Error", message, stackTrace);
    }

    static void OnUnityLog(string condition, string stackTrace, LogType type)
    {
        if (IgnoreUnityOutput)
        {
            return;
        }
        Write(type.ToString(), condition, (type == LogType.Error || type == LogType.Exception || type == LogType.Assert) ? stackTrace : null);
    }

    static void Write(string kind, string message, string stackTrace)
    {
        lock (sLock)
        {
            if (sWriter == null)
            {
                return;
            }
            sWriter.WriteLine(DateTime.Now.ToString("HH:mm:ss.fff") + " [" + kind + "] " + message);
            if (!string.IsNullOrEmpty(stackTrace))
            {
                sWriter.WriteLine(stackTrace);
            }
        }
    }
}
