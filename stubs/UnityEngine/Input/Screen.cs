// Part of the headless stand-in of the Unity engine: Screen (size and dpi set by the host) and SystemInfo.
using System;
using System.Runtime.InteropServices;

namespace UnityEngine
{
	public static class Screen
	{
		public static int width { get; private set; } = 1280;
		public static int height { get; private set; } = 720;
		public static float dpi { get; private set; } = 160f;
		public static int sleepTimeout { get; set; } = -2;

		public static Resolution currentResolution { get { return new Resolution { width = width, height = height }; } }

		internal static void Set(int w, int h, float d) { width = w; height = h; dpi = d; }
		internal static void ResetDefaults() { Set(1280, 720, 160f); sleepTimeout = -2; }
	}

	/// <summary>
	/// deviceModel and deviceType are fixed values in this stub, where Unity reports those of the
	/// device it runs on.
	/// </summary>
	public static class SystemInfo
	{
		public static string operatingSystem { get { return RuntimeInformation.OSDescription; } }
		public static string deviceModel { get { return "Headless PC"; } }
		public static string deviceName { get { return Environment.MachineName; } }
		public static DeviceType deviceType { get { return DeviceType.Desktop; } }
	}
}
