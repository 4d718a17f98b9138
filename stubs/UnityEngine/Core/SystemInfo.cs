// Stand-in for the Unity engine's UnityEngine.SystemInfo: this machine's OS, processor and memory; no graphics
// device (as a player in batch mode).
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace UnityEngine
{
	public static class SystemInfo
	{
		public static string graphicsDeviceName { get { return "Null Device"; } }
		public static string graphicsDeviceVersion { get { return "NULL 1.0 [1.0]"; } }
		public static int graphicsMemorySize { get { return 0; } }
		public static string operatingSystem { get { return RuntimeInformation.OSDescription; } }
		public static int processorCount { get { return Environment.ProcessorCount; } }
		public static int systemMemorySize { get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024)); } }

		public static string processorType
		{
			get
			{
				if (File.Exists("/proc/cpuinfo"))
					foreach (string line in File.ReadLines("/proc/cpuinfo"))
						if (line.StartsWith("model name")) return line.Substring(line.IndexOf(':') + 1).Trim();
				return RuntimeInformation.ProcessArchitecture.ToString();
			}
		}
	}
}
