// Part of the stand-in for the Unity engine (not the engine): keys, axes and the pointer, fed by Engine.
using System.Collections.Generic;

namespace UnityEngine {
	public enum KeyCode {
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32, Minus = 45, Equals = 61,
		A = 97, D = 100, S = 115, W = 119,
		UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, LeftControl = 306,
		Mouse0 = 323, Mouse1 = 324,
		JoystickButton0 = 330, JoystickButton1, JoystickButton2, JoystickButton3, JoystickButton4,
		JoystickButton5, JoystickButton6, JoystickButton7, JoystickButton8, JoystickButton9,
		JoystickButton10, JoystickButton11, JoystickButton12, JoystickButton13, JoystickButton14,
		JoystickButton15, JoystickButton16, JoystickButton17,
	}

	/// <summary>mousePosition is in pixels from the bottom-left; "Mouse X"/"Mouse Y" are this frame's pointer movement in those axes, 0.1 per pixel.</summary>
	public static class Input {
		internal static readonly Dictionary<KeyCode, int> held = new Dictionary<KeyCode, int>();
		internal static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
		internal static readonly HashSet<KeyCode> up = new HashSet<KeyCode>();
		internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		internal static Vector2 mouseDelta;
		internal static Vector2? guiClick;

		public static Vector3 mousePosition { get; internal set; }
		public static string inputString { get; internal set; } = "";

		public static bool GetKey(KeyCode key) { return held.ContainsKey(key); }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
		public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }

		public static float GetAxis(string axisName) {
			if (axisName == "Mouse X") return mouseDelta.x * 0.1f;
			if (axisName == "Mouse Y") return mouseDelta.y * 0.1f;
			float v;
			return axes.TryGetValue(axisName, out v) ? v : 0f;
		}

		/// <summary>Ends a frame: pressed keys stop being new, held counts run down, released keys report up next frame.</summary>
		internal static void EndFrame() {
			up.Clear();
			down.Clear();
			foreach (var k in new List<KeyCode>(held.Keys)) {
				if (--held[k] <= 0) { held.Remove(k); up.Add(k); }
			}
			inputString = "";
			mouseDelta = Vector2.zero;
			guiClick = null;
		}

		internal static void Reset() {
			held.Clear(); down.Clear(); up.Clear(); axes.Clear();
			mouseDelta = Vector2.zero;
			guiClick = null;
			mousePosition = Vector3.zero;
			inputString = "";
		}
	}
}
