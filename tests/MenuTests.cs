/*
 * Drives name entry, the main menu, options and the profiles screen with typed key and frame
 * commands through Harness, then checks RGame's fields, the UI element types on show and the
 * prefs.json file in the data folder. Each test starts on its own fresh data folder, except that
 * the save test restarts on that same folder so the next start has to read the file back. Menu
 * rows are reached by counting arrow presses from a known cursor row, so a change to a menu's row
 * order or wrapping shifts every such key sequence.
 */
using System;
using System.IO;
using System.Linq;
using Ralvelia;
using UnityEngine;
using Xunit;

/// <summary>Name entry, the main menu, options, profiles and the saved data.</summary>
public class MenuTests
{
	/// <summary>
	/// True when any of the game's UI managers reports an element of type t through TypeExists;
	/// unlike Harness.Showing, it adds no alive or fade filter of its own.
	/// </summary>
	static bool Shows(RGame g, UIElementType t) {
		return g.ui_manager.Any(m => m.TypeExists(t));
	}

	/// <summary>
	/// Harness.Manager looks up the object named Game on each read, so after a restart this follows
	/// the new scene's audio layer.
	/// </summary>
	static bool MusicPlaying => Harness.Manager.audio_layer.GetComponent<AudioSource>().isPlaying;

	/// <summary>Main menu row 4 (Options), then options row 3 (profiles).</summary>
	static RGame AtProfiles() {
		RGame g = Harness.AtMainMenu("Ada");
		// One UpArrow from the top row wraps to row 5 (see the exit test), so two land on row 4;
		// the 30 frames let each menu change finish before the next key.
		Harness.Do("press UpArrow", "press UpArrow", "press Return", "frames 30");
		// Three DownArrows from the options' top row reach row 3, which the options test also
		// shows to be the profiles row.
		Harness.Do("press DownArrow", "press DownArrow", "press DownArrow", "press Return", "frames 30");
		Assert.Equal(GameState.GS_PROFILES, g.game_state);
		return g;
	}

	[Fact]
	public void FirstStartAsksForANameThenShowsTheMainMenu() {
		Harness.Fresh();
		// Two frames give the start state time to raise its name panel before it is checked.
		Harness.Do("frames 2");
		RGame g = Harness.Game;
		Assert.Equal(GameState.GS_START, g.game_state);
		Assert.True(Shows(g, UIElementType.PROFILE_SIMPLE));
		Harness.Do("type Ada", "press Return", "frames 30");
		Assert.Equal(GameState.GS_MAIN_MENU, g.game_state);
		Assert.Equal("Ada", g.player_name);
		Assert.True(Shows(g, UIElementType.MAIN_MENU));
		Assert.False(Shows(g, UIElementType.PROFILE_SIMPLE));
	}

	[Fact]
	public void NameEntryTakesLettersDigitsAndDashUnderscoreDotUpTo12AndRefusesEmpty() {
		Harness.Fresh();
		// Backspace on an empty name followed by Return must be refused: the state stays GS_START,
		// sub-state 1, with no player name.
		Harness.Do("frames 2", "press Backspace", "press Return", "frames 30");
		RGame g = Harness.Game;
		Assert.Equal((GameState.GS_START, 1, ""), (g.game_state, g.sub_state, g.player_name));
		// Only letters, digits and -_. are kept: the !, both spaces, the ? and the accented e are
		// dropped, leaving the 8 characters Abcd-_.9 in slot 0.
		Harness.Do("type Ab!c d?\u00e9-_.9");
		Assert.Equal("Abcd-_.9", g.player_profiles[0]);
		// Worked limit: 8 characters plus X, Y, Z and 1 reach 12, so 2 and 3 are refused;
		// Backspace removes the 1 and Q refills the twelfth place.
		Harness.Do("type XYZ123", "press Backspace", "type Q");
		Assert.Equal("Abcd-_.9XYZQ", g.player_profiles[0]);
		// Space confirms the name as Return does.
		Harness.Do("press Space", "frames 30");
		Assert.Equal((GameState.GS_MAIN_MENU, "Abcd-_.9XYZQ"), (g.game_state, g.player_name));
	}

	[Fact]
	public void ExitQuitsAfterHalfASecondWithTheDataSaved() {
		RGame g = Harness.AtMainMenu("Ada");
		Harness.Do("press UpArrow");
		Assert.Equal(5, g.menu_selection);
		// The folder comes from the variable Harness sets, with or without a trailing slash;
		// Path.Combine gives the same file either way.
		string saved = Path.Combine(Environment.GetEnvironmentVariable("RALVELIA_DATA"), "prefs.json");
		Harness.Do("press Return", "frames 20");
		Assert.False(Shows(g, UIElementType.MAIN_MENU));
		// At 20 frames the menu is gone but neither the quit nor the save has happened; both are
		// seen after 15 more frames.
		Assert.False(Engine.quitting);
		Assert.False(File.Exists(saved));
		Harness.Do("frames 15");
		Assert.True(Engine.quitting);
		Assert.Contains("Ada", File.ReadAllText(saved));
	}

	[Fact]
	public void OptionsToggleSoundMusicSpeedVsyncCameraGamepadAndLeadToProfiles() {
		RGame g = Harness.AtMainMenu();
		UnityAudioLayer audio = Harness.Manager.audio_layer_script;
		Harness.Do("press UpArrow", "press UpArrow", "press Return", "frames 30");
		Assert.Equal(GameState.GS_OPTIONS, g.game_state);
		Assert.True(Shows(g, UIElementType.OPTIONS_MENU));
		Assert.True(MusicPlaying);
		// The starting values are kept so each toggle can be checked whatever the fresh data
		// begins with.
		bool cycle = audio.music_cycle, vsync = g.option_vsync, xcam = g.option_xcam, pad = g.gamepad_360;

		// the mouse speed row three times from the starting 2: 3, 4, then back to 1
		Harness.Do("press Return", "press DownArrow", "press Return", "press DownArrow", "press Return",
			"press DownArrow", "press DownArrow", "press Return", "press Return", "press Return", "press DownArrow", "press Return",
			"press DownArrow", "press Return", "press DownArrow", "press Return");
		// Row map followed by the keys: 0 sound, 1 music, 2 music cycle, 3 profiles (passed over),
		// 4 mouse speed, 5 vsync, 6 xcam, 7 gamepad; each Return acts on the row under the cursor.
		Assert.Equal(0f, audio.volume_fx);
		// The newest object named One shot audio also has volume 0, so a sound made after the
		// toggle is silent.
		Assert.Equal(0f, Engine.Objects.Last(o => o.name == "One shot audio").GetComponent<AudioSource>().volume);
		Assert.False(MusicPlaying);
		Assert.Equal(!cycle, audio.music_cycle);
		Assert.Equal(1, g.aim_sensitivity);
		// vSyncCount follows the flipped option: 1 when vsync ends on, 0 when it ends off.
		Assert.Equal(vsync ? 0 : 1, QualitySettings.vSyncCount);
		Assert.Equal(!xcam, g.option_xcam);
		// After the flip, gamepad_360 true selects with JoystickButton0 and false with
		// JoystickButton1; the save test checks the same mapping after a load.
		Assert.Equal(pad ? KeyCode.JoystickButton1 : KeyCode.JoystickButton0, g.input.kc_gp_select1);

		// Eight rows off Mac: down from the gamepad row wraps to the top.
		Harness.Do("press DownArrow");
		Assert.Equal(0, g.menu_selection);
		Harness.Do("press DownArrow", "press DownArrow", "press DownArrow", "press Return", "frames 30");
		Assert.Equal(GameState.GS_PROFILES, g.game_state);
		Assert.True(Shows(g, UIElementType.PROFILE_MENU));
	}

	[Fact]
	public void ProfilesNameAnEmptySlotChooseAFilledOneAndGoBack() {
		RGame g = AtProfiles();
		Assert.Equal(0, g.menu_selection);
		// Row 1 is an empty slot: Return opens name entry there, and the typed name both fills the
		// slot and becomes the current player.
		Harness.Do("press DownArrow", "press Return", "type Bob", "press Return");
		Assert.Equal(("Bob", "Bob"), (g.player_profiles[1], g.player_name));
		// Back on row 0, Return on a filled slot chooses it without renaming.
		Harness.Do("press UpArrow", "press Return");
		Assert.Equal("Ada", g.player_name);
		Harness.Do("press Escape", "frames 30");
		Assert.Equal(GameState.GS_OPTIONS, g.game_state);
		Assert.Equal(new[] { "Ada", "Bob", "", "", "" }, g.player_profiles);
	}

	[Fact]
	public void ClearingTheCurrentProfileLeavesNoPlayerAndRefusesLeavingUntilOneIsChosen() {
		RGame g = AtProfiles();
		Harness.Do("press DownArrow", "press Return", "type Bob", "press Return");
		// The cursor on the clear row, the chosen slot is Bob's.
		Harness.Do("press DownArrow", "press DownArrow", "press DownArrow", "press DownArrow", "press Return");
		// Only Bob's slot is emptied, and no current player is left.
		Assert.Equal(new[] { "Ada", "", "", "", "" }, g.player_profiles);
		Assert.Equal("", g.player_name);
		Harness.Do("press Escape", "frames 30");
		// With no player chosen, Escape is refused and the profiles screen stays.
		Assert.Equal(GameState.GS_PROFILES, g.game_state);
		// Done (row 6) is skipped both ways.
		Harness.Do("press DownArrow");
		Assert.Equal(0, g.menu_selection);
		Harness.Do("press UpArrow");
		Assert.Equal(5, g.menu_selection);
		// DownArrow wraps from row 5 to row 0, Ada's slot; choosing it lets Escape go back to
		// options.
		Harness.Do("press DownArrow", "press Return", "press Escape", "frames 30");
		Assert.Equal((GameState.GS_OPTIONS, "Ada"), (g.game_state, g.player_name));
	}

	[Fact]
	public void SavedDataComesBackAtTheNextStart() {
		RGame g = Harness.AtMainMenu("Ada");
		g.player_profiles[3] = "Cy";
		g.option_sfx = g.option_music = g.audio.music_cycle = false;
		g.aim_sensitivity = 4;
		g.option_vsync = !g.option_vsync;
		g.option_xcam = !g.option_xcam;
		g.gamepad_360 = !g.gamepad_360;
		g.stats.high_wave_unlocked = 6;
		// Several values here are past the 32-bit range, so the file has to keep them as 64-bit
		// numbers.
		g.stats.lifetime_score = 5000000000L;
		// The last index of the last board, so the far end of the stored score array is written
		// and read too.
		int last = RGame.SCOREBOARDS * Stats.MAX_LOCALS - 1;
		g.stats.local_scores[0] = 123;
		g.stats.local_scores[last] = 4000000000L;
		g.stats.local_extras[last] = 77;
		g.stats.local_names[last] = "Cy";
		g.recent_scores[g.recent_scores.Length - 1] = 6000000000L;
		g.achievements.achieve_value[16] = 7000000000L;
		g.achievements.achieve_complete[16] = true;

		// Quitting saves; the next start reads the file afresh.
		Harness.Restart();
		// The name is known now, so 30 frames bring the new game to the main menu without name
		// entry.
		Harness.Do("frames 30");
		RGame h = Harness.Game;
		// A new RGame, so each equal value below came through the file.
		Assert.NotSame(g, h);
		Assert.Equal((GameState.GS_MAIN_MENU, "Ada"), (h.game_state, h.player_name));
		Assert.Equal(g.player_profiles, h.player_profiles);
		Assert.Equal((false, false, false, 4, g.option_vsync, g.option_xcam, g.gamepad_360),
			(h.option_sfx, h.option_music, h.audio.music_cycle, h.aim_sensitivity, h.option_vsync, h.option_xcam, h.gamepad_360));
		// The loaded options are applied, not just stored: effects volume 0, no music, and
		// vSyncCount set from option_vsync.
		Assert.Equal((0f, false, g.option_vsync ? 1 : 0), (h.audio.volume_fx, MusicPlaying, QualitySettings.vSyncCount));
		Assert.Equal(g.gamepad_360 ? KeyCode.JoystickButton0 : KeyCode.JoystickButton1, h.input.kc_gp_select1);
		Assert.Equal((6, 5000000000L), (h.stats.high_wave_unlocked, h.stats.lifetime_score));
		Assert.Equal(g.stats.local_scores, h.stats.local_scores);
		Assert.Equal(g.stats.local_extras, h.stats.local_extras);
		Assert.Equal(g.stats.local_names, h.stats.local_names);
		Assert.Equal(g.recent_scores, h.recent_scores);
		Assert.Equal(g.achievements.achieve_value, h.achievements.achieve_value);
		Assert.Equal(g.achievements.achieve_complete, h.achievements.achieve_complete);
	}
}
