// Part of the stand-in for the Unity engine (not the engine): keys, axes and the pointer, fed by Engine.
using System.Collections.Generic;

namespace UnityEngine {
	public enum KeyCode {
		Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32, Minus = 45, Equals = 61,
		A = 97, D = 100, S = 115, W = 119,
		UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, LeftControl = 306,
		Mouse0 = 323, Mouse1 = 324,
		JoystickButton0 = 330, JoystickButton1 = 331, JoystickButton2 = 332, JoystickButton4 = 334,
		JoystickButton5 = 335, JoystickButton7 = 337, JoystickButton9 = 339, JoystickButton13 = 343,
		JoystickButton14 = 344, JoystickButton16 = 346, JoystickButton17 = 347,
	}

	/// <summary>mousePosition is in pixels from the bottom-left; "Mouse X"/"Mouse Y" are this frame's pointer movement in those axes, 0.1 per pixel; any other axis is 0.</summary>
	public static class Input {
		internal static readonly Dictionary<KeyCode, int> held = new Dictionary<KeyCode, int>();
		internal static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
		internal static Vector2 mouseDelta;
		internal static Vector2? guiClick;

		public static Vector3 mousePosition { get; internal set; }
		public static string inputString { get; internal set; } = "";

		public static bool GetKey(KeyCode key) { return held.ContainsKey(key); }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }

		public static float GetAxis(string axisName) {
			if (axisName == "Mouse X") return mouseDelta.x * 0.1f;
			if (axisName == "Mouse Y") return mouseDelta.y * 0.1f;
			return 0f;
		}

		/// <summary>Ends a frame: pressed keys stop being new and held counts run down.</summary>
		internal static void EndFrame() {
			down.Clear();
			foreach (var k in new List<KeyCode>(held.Keys)) {
				if (--held[k] <= 0) held.Remove(k);
			}
			inputString = "";
			mouseDelta = Vector2.zero;
			guiClick = null;
		}

		internal static void Reset() {
			held.Clear(); down.Clear();
			mouseDelta = Vector2.zero;
			guiClick = null;
			mousePosition = Vector3.zero;
			inputString = "";
		}
	}
}
