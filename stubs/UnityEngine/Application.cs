// Part of the stand-in for the Unity engine (not the engine): time, screen, application, logging.
using System;

namespace UnityEngine {
	public static class Time {
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
	}

	public struct Resolution {
		public int width, height;
	}

	/// <summary>The window the game would have: SetResolution changes width, height and fullScreen at once.</summary>
	public static class Screen {
		public static int width { get; internal set; } = 1280;
		public static int height { get; internal set; } = 720;
		public static bool fullScreen { get; internal set; }
		public static bool lockCursor { get; set; }

		/// <summary>The display modes on offer, smallest first; the start program may replace them through Engine.SetResolutions.</summary>
		public static Resolution[] resolutions { get; internal set; } = { new Resolution { width = 1280, height = 720 } };

		public static void SetResolution(int width, int height, bool fullscreen) {
			Screen.width = width;
			Screen.height = height;
			fullScreen = fullscreen;
		}
	}

	public enum RuntimePlatform {
		OSXEditor = 0, OSXPlayer = 1, OSXWebPlayer = 3, OSXDashboardPlayer = 4, LinuxPlayer = 13,
	}

	public static class Application {
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
		public static int loadedLevel { get; internal set; }

		/// <summary>Loads scene n through Engine.LoadScene; during a frame it happens at the frame's end.</summary>
		public static void LoadLevel(int index) { Engine.RequestScene(index); }

		public static void Quit() { Engine.quitting = true; }
	}

	public static class QualitySettings {
		public static int vSyncCount { get; set; }
	}

	public static class Debug {
		public static void Log(object message) { Console.WriteLine(message); }
	}
}
