// Part of the stand-in for the Unity engine (not the engine): immediate-mode GUI that records, not draws.
namespace UnityEngine {
	public class GUISkin : Object { }

	/// <summary>Rects are in pixels from the top-left. Box, Button and Toggle add their text to Engine.GuiLabels; Button and Toggle see this frame's click.</summary>
	public static class GUI {
		public static GUISkin skin;

		static void Record(Rect r, string label) {
			Engine.GuiLabels.Add(label);
			Engine.GuiRects.Add(r);
		}

		static bool Clicked(Rect r) { return Input.guiClick.HasValue && r.Contains(Input.guiClick.Value); }

		public static void Box(Rect position, string text) { Record(position, text); }

		public static bool Button(Rect position, string text) {
			Record(position, "<" + text + ">");
			return Clicked(position);
		}

		/// <summary>Returns the flipped value when clicked.</summary>
		public static bool Toggle(Rect position, bool value, string text) {
			Record(position, (value ? "[x] " : "[ ] ") + text);
			return Clicked(position) ? !value : value;
		}

		public static void DrawTexture(Rect position, Texture image) { }
	}
}
