using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using Ralvelia;

/// <summary>
/// The typed commands. Each input command runs the frames it lasts, plus a release frame for keys
/// and clicks; Run returns the text to print.
/// </summary>
public static class Commands
{
	public static readonly string[] LAYERS = { "bg", "base", "add", "base2", "rr", "top" };

	public static string Run(string line) {
		string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if(w.Length == 0) {
			return "";
		}
		KeyCode key;
		int n;
		float x, y;
		if(w[0] == "press" && w.Length == 2 && Key(w[1], out key)) {
			Engine.PressKey(key);
			Frames(2);
		}
		else if(w[0] == "hold" && w.Length == 3 && Key(w[1], out key) && int.TryParse(w[2], out n) && n > 0) {
			Engine.HoldKey(key, n);
			Frames(n + 1);
		}
		else if(w[0] == "type" && w.Length > 1) {
			Engine.TypeText(line.Trim().Substring(5));
			Frames(1);
		}
		else if((w[0] == "mouse" || w[0] == "click") && w.Length == 3 && Num(w[1], out x) && Num(w[2], out y)) {
			// Ends a move as a hand does, one pixel beside the spot and then on it: the game selects
			// the row it drew under the pointer the frame before, when the pointer moves again.
			Engine.MoveMouse(x + 1, y);
			Frames(1);
			Engine.MoveMouse(x, y);
			Frames(1);
			if(w[0] == "click") {
				Engine.Click(x, y);
				Frames(2);
			}
		}
		else if(w[0] == "frames" && w.Length == 2 && int.TryParse(w[1], out n) && n >= 0) {
			Frames(n);
		}
		else if(w[0] == "status" && w.Length == 1) {
			return Status();
		}
		else if(w[0] == "quit" && w.Length == 1) {
			Application.Quit();
		}
		else {
			return "error: unknown command '" + line.Trim() + "' (press KEY, hold KEY N, type TEXT, mouse X Y, click X Y, frames N, status, quit)";
		}
		if(Engine.quitting) {
			Engine.Quit();
		}
		return "";
	}

	static bool Key(string s, out KeyCode key) {
		return Enum.TryParse(s, true, out key) && Enum.IsDefined(key) && !char.IsDigit(s[0]);
	}

	static bool Num(string s, out float v) {
		return float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out v);
	}

	static void Frames(int n) {
		for(int i = 0; i < n && !Engine.quitting; i++) {
			Engine.RunFrame();
		}
	}

	static string F(float v) {
		return v.ToString("0.#", CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// The game the scene's UnityManager built (its private field, read as the engine reads messages).
	/// </summary>
	public static RGame Game => (RGame)typeof(UnityManager).GetField("game", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(GameObject.Find("Game").GetComponent<UnityManager>());

	/// <summary>
	/// One line of what the screen shows, read from the live objects.
	/// </summary>
	public static string Status() {
		StringBuilder s = new StringBuilder("scene " + Application.loadedLevel + " " + Screen.width + "x" + Screen.height);
		if(Application.loadedLevel == 0) {
			for(int i = 0; i < Engine.GuiLabels.Count; i++) {
				Rect r = Engine.GuiRects[i];
				if(Engine.GuiLabels[i].Length > 0) s.Append(" | " + Engine.GuiLabels[i].Trim() + " @" + F(r.x + r.width / 2) + "," + F(r.y + r.height / 2));
			}
			return s.ToString();
		}
		UnityManager um = GameObject.Find("Game").GetComponent<UnityManager>();
		RGame game = Game;
		s.Append(" | state " + game.game_state + " " + (game.game_state == GameState.GS_GAMEPLAY ? ((GameSubState)game.sub_state).ToString() : game.sub_state.ToString()));
		s.Append(" | menu " + game.menu_selection + " | name \"" + game.player_name + "\" | profile \"" + game.player_profiles[game.profile_selection] + "\" | ui ");
		List<string> ui = new List<string>();
		foreach(UIManager m in game.ui_manager) {
			foreach(UIElement e in m.ui_element.Where(e => e.alive && !e.fade_die)) {
				ui.Add(string.Join(" ", new[] { e.type.ToString(), e.display_string, e.display_string2, e.display_string3 }.Where(t => !string.IsNullOrEmpty(t))));
			}
		}
		s.Append(string.Join(", ", ui) + " | score " + game.score_total);
		if(game.game_state == GameState.GS_GAMEPLAY) {
			s.Append(" | " + (game.challenge < 0 ? "wave " + game.wave_num : game.GetChallengeName(game.challenge)));
		}
		s.Append(" | enemies " + game.enemy_manager.enemy.Count(e => e.alive) + " | items " + game.item_manager.item.Count(i => i.alive));
		Vector2 p = game.player_manager.player[0].position;
		s.Append(" | player " + F(p.x) + "," + F(p.y));
		s.Append(" | music " + um.audio_layer_script.current_track + (um.audio_layer.GetComponent<AudioSource>().isPlaying ? " playing" : " stopped"));
		s.Append(" | quads");
		for(int k = 0; k < 6; k++) {
			s.Append(" " + LAYERS[k] + " " + um.render_layer_script[k].quadIndex);
		}
		return s.ToString();
	}
}
