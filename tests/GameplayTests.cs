/*
 * Plays whole games through Harness command strings such as press, hold, frames, mouse, click and
 * type, and then checks fields of the live RGame. Each test begins at Harness.AtMainMenu or
 * Harness.Fresh and reaches play through the menus. The Place helper puts an enemy of a given type
 * at a point. Kill forces a death so that later frame counts are measured from it. Several tests
 * set game fields directly, such as enemies_killed, c_timer, score_total or high_wave_unlocked, to
 * reach an ending without playing it out.
 */
using System.Collections.Generic;
using System.Linq;
using Ralvelia;
using UnityEngine;
using Xunit;

/// <summary>
/// Play: waves, countdown, survival, death, pause, camera and mouse, driven by the start
/// program's commands.
/// </summary>
public class GameplayTests
{
	/// <summary>
	/// sub_state is cast to GameSubState so the asserts can compare enum values.
	/// </summary>
	static GameSubState Sub(RGame g) => (GameSubState)g.sub_state;

	/// <summary>
	/// The camera object is looked up by name on each access, so it reflects a reloaded scene.
	/// </summary>
	static Transform Cam => GameObject.Find("Main Camera").transform;

	static UnityEngine.Camera View(string name) => GameObject.Find(name).GetComponent<UnityEngine.Camera>();

	/// <summary>
	/// With s null, any showing element of type t counts; otherwise one whose display string equals
	/// s must be showing.
	/// </summary>
	static bool Shows(RGame g, UIElementType t, string s = null) {
		return Harness.Showing(t).Any(e => s == null || e.display_string == s);
	}

	/// <summary>A fully faded-in swarm on the player, whose grace time is cut short.</summary>
	static void Kill(RGame g) {
		Player p = g.player_manager.player[0];
		p.damage_timer = 0f;
		Enemy e = Harness.Place(g, p.position, EnemyType.SWARM);
		e.alpha = 1f;
		e.fade_in = false;
		// Three frames are expected to be enough for the swarm to kill the player.
		Harness.Do("frames 3");
		Assert.Equal(GameSubState.PLAYER_DEAD, Sub(g));
	}

	[Fact]
	public void WavesAreChosenPlayedAndClearedByTheKillGoal() {
		RGame g = Harness.AtMainMenu();
		// After Return at the main menu, DownArrow is expected to leave wave select on entry 0.
		Harness.Do("press Return", "frames 20", "press DownArrow");
		Assert.Equal(GameState.GS_WAVES_SELECT, g.game_state);
		Assert.Equal(0, g.menu_selection);
		// Confirming the wave and then a second choice is expected to start practice on the
		// how-to-play panel, with d_spawn_swarm at 2.7.
		Harness.Do("press Return", "frames 20", "press DownArrow", "press Return", "frames 20");
		Assert.True(g.practice);
		Assert.Equal(GameSubState.HOW_TO_PLAY, Sub(g));
		Assert.True(Shows(g, UIElementType.HOW_TO_PLAY));
		Assert.Equal(2.7f, g.d_spawn_swarm, 3);

		Harness.Do("press Return", "frames 40");
		Assert.Equal(GameSubState.GAMEPLAY, Sub(g));
		Assert.True(Shows(g, UIElementType.LEVEL_UP, "WAVE 1"));
		Assert.Contains(g.enemy_manager.enemy, e => e.alive);
		Player p = g.player_manager.player[0];
		Vector2 start = p.position;
		// Twenty frames to the right move the player more than 50 units, and ten frames of Space
		// draw the boost meter below 1.
		Harness.Do("hold RightArrow 20", "hold Space 10");
		Assert.True(p.position.x > start.x + 50f);
		Assert.True(p.boost_meter < 1f);

		Harness.Calm(g);
		// A visible swarm 300 units to the left, a bomb 150 units above and a spark item on the
		// player. After 40 frames the swarm is within 270, the bomb is lit, one spark is taken and
		// the score has grown.
		Enemy swarm = Harness.Place(g, p.position + new Vector2(-300f, 0f), EnemyType.SWARM);
		swarm.alpha = swarm.recover = 1f;
		swarm.fade_in = false;
		Enemy bomb = Harness.Place(g, p.position + new Vector2(0f, 150f), EnemyType.BOMB);
		g.item_manager.CreateItem(p.position, ItemType.SPARK);
		long score = g.score_total;
		Harness.Do("frames 40");
		Assert.True((swarm.position - p.position).magnitude < 270f);
		Assert.True(bomb.ignite > 0);
		Assert.Equal(1, g.sparks);
		Assert.True(g.score_total > score);

		// Reaching the kill goal ends the wave on the next frame.
		g.enemies_killed = g.d_kill_goal;
		Harness.Do("frames 1");
		Assert.Equal(GameSubState.WAVE_DONE, Sub(g));
		Assert.True(Shows(g, UIElementType.LEVEL_UP, "WAVE 2"));
		Harness.Do("frames 60");
		// After 60 frames the arena width is expected to be partway to wave 2's size, and after
		// 130 frames it is exactly 2000 by 1500.
		Assert.InRange(g.arena_width, 1850f, 1990f);
		Harness.Do("frames 70");
		Assert.Equal(GameSubState.GAMEPLAY, Sub(g));
		Assert.Equal(2, g.wave_num);
		Assert.Equal(new[] { 2000f, 1500f }, new[] { g.arena_width, g.arena_height });

		// wave 1 cleared stays unlocked at the next start: up wraps past the locked 8..3 to wave 2
		Harness.Restart();
		Harness.Do("frames 30", "press Return", "frames 20", "press UpArrow");
		Assert.Equal(GameState.GS_WAVES_SELECT, Harness.Game.game_state);
		Assert.Equal(1, Harness.Game.menu_selection);
	}

	[Fact]
	public void LastWaveClearedRollsTheCreditsThenReturnsToWaveSelect() {
		RGame g = Harness.AtMainMenu();
		// Unlocking up to 7 lets UpArrow at wave select wrap to wave 8, the last.
		g.stats.high_wave_unlocked = 7;
		Harness.Do("press Return", "frames 20", "press UpArrow", "press Return", "frames 20", "press Return", "frames 20");
		Assert.Equal(8, g.wave_num);
		Assert.Equal(GameSubState.GAMEPLAY, Sub(g));
		g.enemies_killed = g.d_kill_goal;
		Harness.Do("frames 1");
		Assert.True(Shows(g, UIElementType.LEVEL_UP, "COMPLETE!"));
		// 140 frames after COMPLETE! the game waits for Return, and the credits start after it.
		Harness.Do("frames 140");
		Assert.Equal(GameSubState.RESPAWN_WAIT, Sub(g));
		Harness.Do("press Return", "frames 30");
		Assert.Equal(GameState.GS_ENDING, g.game_state);
		Assert.True(Shows(g, UIElementType.CREDIT, "Thanks for Playing!"));
		// Another Return in the credits leads back to wave select within 70 frames.
		Harness.Do("press Return", "frames 70");
		Assert.Equal(GameState.GS_WAVES_SELECT, g.game_state);
	}

	[Fact]
	public void CountdownRunsThreeMinutesThenPaysTheBonusAndRollsTheCredits() {
		RGame g = Harness.AtMainMenu();
		Harness.Do("press DownArrow", "press Return", "frames 20");
		Assert.Equal(GameState.GS_CHALLENGE_SELECT, g.game_state);
		for(int i = 0; i < 6; i++) {
			Harness.Do("press DownArrow");
		}
		Assert.Equal(1, g.menu_selection);
		Harness.Do("press Return", "frames 20", "press Return", "frames 20", "press Return", "frames 20");
		Assert.Equal(GameSubState.GAMEPLAY, Sub(g));
		Assert.True(Shows(g, UIElementType.LEVEL_UP, "OVERLOAD"));
		// The countdown is expected to start near 180 seconds, three minutes, and to count down.
		Assert.InRange(g.c_timer, 179f, 180.9f);

		g.score_total = 123456;
		g.c_timer = 0.01f;
		Harness.Do("frames 1");
		Assert.Equal(GameSubState.FINISHED, Sub(g));
		// Running the timer out at a score of 123456 is expected to add a bonus of 24690.
		Assert.Equal(123456 + 24690, g.score_total);
		Assert.True(Shows(g, UIElementType.LEVEL_UP, "COMPLETE!"));
		Harness.Do("frames 140", "press Return", "frames 30");
		Assert.Equal(GameState.GS_ENDING, g.game_state);
		Assert.True(Shows(g, UIElementType.CREDIT));
	}

	[Fact]
	public void SurvivalPaysTenThousandASecondUntilDeath() {
		RGame g = Harness.AtMainMenu();
		Harness.Do("press DownArrow", "press DownArrow", "press Return", "frames 20");
		Assert.Equal(GameState.GS_SURVIVAL_SELECT, g.game_state);
		for(int i = 0; i < 5; i++) {
			Harness.Do("press DownArrow");
		}
		Assert.Equal(0, g.menu_selection);
		Harness.Do("press Return", "frames 20", "press Return", "frames 20", "press Return");
		Assert.True(g.survival);
		// Frames run until two seconds have passed; the score is then exactly 20000, 10000 a
		// second.
		while(g.c_timer < 2f) {
			Harness.Do("frames 1");
		}
		Assert.Equal(20000, g.score_total);
		Kill(g);
		// After the death the score stops growing.
		Harness.Do("frames 130");
		Assert.Equal(GameSubState.RESPAWN_WAIT, Sub(g));
		Assert.Equal(20000, g.score_total);
	}

	[Fact]
	public void DeathOffersARetryOrTheWayBackToSelect() {
		RGame g = Harness.AtMainMenu();
		Harness.ToWave();
		Kill(g);
		Harness.Do("frames 135");
		Assert.Equal(GameSubState.RESPAWN_WAIT, Sub(g));
		Assert.True(Shows(g, UIElementType.PAUSE_MENU));
		// Return with the first entry chosen retries: the player is alive again on the same wave.
		Harness.Do("press Return", "frames 5", "press Return", "frames 40");
		Assert.Equal(GameSubState.GAMEPLAY, Sub(g));
		Assert.True(g.player_manager.player[0].alive);
		Assert.Equal(1, g.wave_num);

		Kill(g);
		// DownArrow then Return takes the second entry, back to wave select.
		Harness.Do("frames 135", "press DownArrow", "press Return", "frames 1");
		Assert.Equal(GameState.GS_WAVES_SELECT, g.game_state);
	}

	[Fact]
	public void PauseFreezesThePlayAndSurrenderAsksFirst() {
		RGame g = Harness.AtMainMenu();
		Harness.ToWave();
		// While paused, the cursor is unlocked and wave_timer stays the same for 30 frames; Return
		// resumes play and the timer moves again.
		Harness.Do("press Escape", "frames 10");
		Assert.True(g.paused);
		Assert.True(Shows(g, UIElementType.PAUSE_MENU));
		Assert.False(Screen.lockCursor);
		float t = g.wave_timer;
		Harness.Do("frames 30");
		Assert.Equal(t, g.wave_timer);
		Harness.Do("press Return", "frames 5");
		Assert.False(g.paused);
		Assert.True(g.wave_timer > t);

		// The second pause entry goes to pause_state 3. Return there goes to pause_state 2 with
		// play still paused, and the last choices reach wave select.
		Harness.Do("press Escape", "frames 10", "press DownArrow", "press Return");
		Assert.Equal(3, g.pause_state);
		Harness.Do("press Return");
		Assert.True(g.paused);
		Assert.Equal(2, g.pause_state);
		Harness.Do("press DownArrow", "press Return", "press UpArrow", "press Return", "frames 1");
		Assert.Equal(GameState.GS_WAVES_SELECT, g.game_state);
	}

	[Fact]
	public void CameraKeepsTheAspectFollowsZoomsAndShakes() {
		Harness.Fresh();
		// At the default resolution the main view is 60 degrees wide and the overlay size is 370;
		// at 1024 by 768 they become 64.47 and 493.
		Assert.Equal(60f, View("Main Camera").fieldOfView, 3);
		Assert.Equal(370f, View("Overlay Camera").orthographicSize);
		Screen.SetResolution(1024, 768, false);
		// The views are checked after the scene is loaded again at the new resolution.
		Scenes.Load(1);
		Assert.Equal(64.47f, View("Main Camera").fieldOfView, 2);
		Assert.Equal(493f, View("Overlay Camera").orthographicSize);

		Harness.Do("frames 2", "type Ada", "press Return", "frames 30");
		RGame g = Harness.ToWave();
		Harness.Calm(g);
		Player p = g.player_manager.player[0];
		Harness.Do("hold RightArrow 20");
		// The camera's x follows the player's x, and its y is the player's y negated.
		Assert.Equal(p.position.x, Cam.position.x, 2);
		Assert.Equal(-p.position.y, Cam.position.y, 2);
		Harness.Do("hold RightArrow 100");
		// Past a point the camera stops while the player goes on, and the stopping point is over
		// 300 units behind the player.
		float edge = Cam.position.x;
		Harness.Do("hold RightArrow 10");
		Assert.Equal(edge, Cam.position.x);
		Assert.True(edge < p.position.x - 300f);
		// where a 4:3 view, 4/3 of its half-height wide, just fits past the wall's border
		float half_h = RGame.SCREEN_CENTER.y / g.camera.scale;
		Assert.Equal(g.arena_right + Ralvelia.Camera.BORDER - half_h * 4f / 3f, edge, 1);

		// Clearing the wave moves the camera more than 50 units to lower z within 130 frames.
		float z = Cam.position.z;
		g.enemies_killed = g.d_kill_goal;
		Harness.Do("frames 130");
		Assert.True(Cam.position.z < z - 50f);

		Harness.Calm(g);
		Vector3 still = Cam.position;
		// With the enemies calmed the camera holds still for a frame, so the movement after Kill
		// comes from the death.
		Harness.Do("frames 1");
		Assert.Equal(still.x, Cam.position.x);
		Kill(g);
		// Shake shows as at least two different camera x values over the five frames after the
		// death.
		List<float> xs = new List<float>();
		for(int i = 0; i < 5; i++) {
			Harness.Do("frames 1");
			xs.Add(Cam.position.x);
		}
		Assert.True(xs.Distinct().Count() > 1);
	}

	[Fact]
	public void MouseHoverSelectsClickChoosesAndTheLockedMouseAims() {
		RGame g = Harness.AtMainMenu();
		// Hovering at (640, 555) on the main menu selects entry 4, with the cursor free.
		Harness.Do("mouse 640 555");
		Assert.Equal(4, g.menu_selection);
		Assert.False(Screen.lockCursor);
		Harness.Do("click 640 468", "frames 20");
		Assert.Equal(GameState.GS_SURVIVAL_SELECT, g.game_state);

		// a difficulty chosen with the button held: the how-to-play panel waits for a new click
		Harness.Do("press Return", "frames 20", "mouse 640 468", "hold Mouse0 30");
		Assert.True(Shows(g, UIElementType.HOW_TO_PLAY));
		Harness.Do("click 640 468", "frames 40");
		Assert.Equal(GameSubState.GAMEPLAY, Sub(g));
		Assert.True(Screen.lockCursor);
		// With the cursor locked, moving the pointer 500 pixels to the right aims more than 100 to
		// the right with no vertical part.
		Harness.Do("mouse 1140 468");
		Assert.True(g.aim_pos.x > 100f);
		Assert.Equal(0f, g.aim_pos.y);
		Player p = g.player_manager.player[0];
		Vector2 start = p.position;
		// Holding Mouse0 for 30 frames moves the player along the aim: more than 100 in x, with y
		// drift under a fifth of that.
		Harness.Do("hold Mouse0 30");
		Vector2 moved = p.position - start;
		Assert.True(moved.x > 100f && Mathf.Abs(moved.y) < moved.x * 0.2f);
	}
}
