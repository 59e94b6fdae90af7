/*
 * Sets up and runs enemy spawning for one level: a level or challenge method writes spawn
 * intervals, group sizes, move speeds and arena size into the shared RGame, and SetLevelSize then
 * builds the arena, seeds the spawn timers and applies practice scaling. SpawnLevel picks that
 * method from game.challenge or game.wave_num, then resets the accelerator and the swarm group
 * size. Each gameplay frame, Update counts the five timers down, faster while spawn_acc is above
 * 1, and fires the matching Spawn method when a timer runs out. The ...SZ methods and
 * SetNextLevelSize only record previous and next arena sizes in game; they do not resize anything.
 */
using UnityEngine;

namespace Ralvelia{
public class SpawnManager
{
	public RGame game;
	/// <summary>
	/// Countdown timers, one per spawn kind. Each is drawn from its d_spawn_* interval and reduced
	/// each frame by FRAMETIME times spawn_acc. A timer at or below zero fires only if its interval
	/// is positive.
	/// </summary>
	public float enemy_timer;
	public float shell_timer;
	public float hunter_timer;
	public float blackhole_timer;
	public float bomb_timer;
	/// <summary>
	/// Multiplier on how fast every timer runs. Update decays it toward 1, IncreaseSpawnAccelerator
	/// caps it at 3, and SpawnLevel resets it to 1.
	/// </summary>
	public float spawn_acc = 1.0f;
	/// <summary>
	/// Number of swarm enemies in the next group. SpawnLevel starts it at d_swarm_min_spawn, and
	/// each swarm spawn adds one up to d_swarm_max_spawn.
	/// </summary>
	public int group_size;
	
	public SpawnManager (RGame g) {
		game = g;
	}
	
	/// <summary>
	/// Challenge and survival presets fill min/max pairs instead of single values. SetLevelSize
	/// then runs ScaleChallenge(0f) to derive the live d_spawn_*, move and player values from those
	/// pairs. A pair of -1 makes the derived interval non-positive, so Update never fires that
	/// spawn kind.
	/// </summary>
	public void ChallengeProximity() {
		game.d_spawn_swarm_min = 1.75f;
		game.d_spawn_swarm_max = 0.85f;
		game.d_spawn_bomb_min = 4.5f;
		game.d_spawn_bomb_max = 4.5f;
		game.d_spawn_hunter_min = -1.0f;
		game.d_spawn_hunter_max = -1.0f;
		game.d_spawn_shell_min = -1.0f;
		game.d_spawn_shell_max = -1.0f;
		game.d_spawn_blackhole_min = 100f; 
		game.d_spawn_blackhole_max = 60f;
		game.d_max_non_bombs = 295;
		game.d_swarm_min_spawn = 15;
		game.d_swarm_max_spawn = 30;
		game.d_shell_spawns = 6;
		game.d_swarm_move_min = 1.25f;
		game.d_swarm_move_max = 2.2f;
		game.d_hunter_move_min = 1f;
		game.d_hunter_move_max = 1f;
		game.d_shell_move_min = 1f;
		game.d_shell_move_max = 1f;
		game.d_player_move_min = 1.15f;
		game.d_player_move_max = 1.7f;
		game.d_player_acc_min = 1.15f;
		game.d_player_acc_max = 1.75f;
		game.d_kill_goal = 999999;
		// The first two arguments are half-extents; SetLevelSize doubles them, so this arena is
		// 1800 wide and 1320 high. The last argument is the camera zoom.
		SetLevelSize(900, 660, 150, 0.715f);
	}
	
	public void ChallengeSurvivor() {
		game.d_spawn_swarm_min = 4.5f;
		game.d_spawn_swarm_max = 3.5f;
		game.d_spawn_bomb_min = 6f;
		game.d_spawn_bomb_max = 6f;
		game.d_spawn_hunter_min = 0.4f;
		game.d_spawn_hunter_max = 0.35f;
		game.d_spawn_shell_min = -1.0f;
		game.d_spawn_shell_max = -1.0f;
		game.d_spawn_blackhole_min = -1.0f; 
		game.d_spawn_blackhole_max = -1.0f;
		game.d_max_non_bombs = 280;
		game.d_swarm_min_spawn = 5;
		game.d_swarm_max_spawn = 10;
		game.d_shell_spawns = 6;
		game.d_swarm_move_min = 0.5f;
		game.d_swarm_move_max = 0.7f;
		game.d_hunter_move_min = 0.6f;
		game.d_hunter_move_max = 0.9f;
		game.d_shell_move_min = 1f;
		game.d_shell_move_max = 1f;
		game.d_player_move_min = 0.95f;
		game.d_player_move_max = 1.15f;
		game.d_player_acc_min = 0.95f;
		game.d_player_acc_max = 1.15f;
		game.d_kill_goal = 999999; 
		SetLevelSize(1050, 800, 150, 0.71f);
	}
	
	public void ChallengeFlurry() {
		game.d_spawn_swarm_min = 0.75f;
		game.d_spawn_swarm_max = 0.25f;
		game.d_spawn_bomb_min = 3f;
		game.d_spawn_bomb_max = 3f;
		game.d_spawn_hunter_min = -1f;
		game.d_spawn_hunter_max = -1f;
		game.d_spawn_shell_min = -1.0f;
		game.d_spawn_shell_max = -1.0f;
		game.d_spawn_blackhole_min = -1.0f; 
		game.d_spawn_blackhole_max = -1.0f;
		game.d_max_non_bombs = 290;
		game.d_swarm_min_spawn = 5;
		game.d_swarm_max_spawn = 10;
		game.d_shell_spawns = 6;
		game.d_swarm_move_min = 1.7f;
		game.d_swarm_move_max = 2.5f;
		game.d_hunter_move_min = 1f;
		game.d_hunter_move_max = 1f;
		game.d_shell_move_min = 1f;
		game.d_shell_move_max = 1f;
		game.d_player_move_min = 1.4f;
		game.d_player_move_max = 1.7f;
		game.d_player_acc_min = 1.45f;
		game.d_player_acc_max = 1.8f;
		game.d_kill_goal = 999999;
		SetLevelSize(1600, 1000, 150, 0.50f);
	}
	
	public void ChallengeOverload() {
		game.d_spawn_swarm_min = 2f;
		game.d_spawn_swarm_max = 1.2f;
		game.d_spawn_bomb_min = 1.2f;
		game.d_spawn_bomb_max = 1f;
		game.d_spawn_hunter_min = 0.7f;
		game.d_spawn_hunter_max = 0.5f;
		game.d_spawn_shell_min = 2.0f;
		game.d_spawn_shell_max = 1.0f;
		game.d_spawn_blackhole_min = -1f;
		game.d_spawn_blackhole_max = -1f;
		game.d_max_non_bombs = 280;
		game.d_swarm_min_spawn = 10;
		game.d_swarm_max_spawn = 25;
		game.d_shell_spawns = 6;
		game.d_swarm_move_min = 1.5f;
		game.d_swarm_move_max = 2f;
		game.d_hunter_move_min = 0.8f;
		game.d_hunter_move_max = 1f;
		game.d_shell_move_min = 1f;
		game.d_shell_move_max = 1.5f;
		game.d_player_move_min = 1.35f;
		game.d_player_move_max = 1.7f;
		game.d_player_acc_min = 1.35f;
		game.d_player_acc_max = 1.7f;
		game.d_kill_goal = 999999; 
		SetLevelSize(1250, 800, 150, 0.61f);
	}
	
	public void ChallengePinnacle() {
		game.d_spawn_swarm_min = 3f;
		game.d_spawn_swarm_max = 1.25f;
		game.d_spawn_bomb_min = 3f;
		game.d_spawn_bomb_max = 2.75f;
		game.d_spawn_hunter_min = -0.9f;
		game.d_spawn_hunter_max = -0.4f;
		game.d_spawn_shell_min = 1.5f;
		game.d_spawn_shell_max = 0.5f;
		game.d_spawn_blackhole_min = 60f;
		game.d_spawn_blackhole_max = 30f;
		game.d_max_non_bombs = 290;
		game.d_swarm_min_spawn = 10;
		game.d_swarm_max_spawn = 20;
		game.d_shell_spawns = 6;
		game.d_swarm_move_min = 1.7f;
		game.d_swarm_move_max = 3.2f;
		game.d_hunter_move_min = 1.5f;
		game.d_hunter_move_max = 3f;
		game.d_shell_move_min = 1.8f;
		game.d_shell_move_max = 3.8f;
		game.d_player_move_min = 1.2f;
		game.d_player_move_max = 1.9f;
		game.d_player_acc_min = 1.2f;
		game.d_player_acc_max = 2f;
		game.d_kill_goal = 999999;
		SetLevelSize(1300, 900, 150, 0.55f);
	}

	/// <summary>
	/// Same layout as the challenge presets. Higher spawn numbers here mean longer waits between
	/// spawns, because they become timer intervals in seconds of FRAMETIME.
	/// </summary>
	public void Survival1() {
		game.d_spawn_swarm_min = 3f;
		game.d_spawn_swarm_max = 2f;
		game.d_spawn_bomb_min = 2.5f;
		game.d_spawn_bomb_max = 2.5f;
		game.d_spawn_hunter_min = 1f;
		game.d_spawn_hunter_max = 0.7f;
		game.d_spawn_shell_min = 1.8f;
		game.d_spawn_shell_max = 1.2f;
		game.d_spawn_blackhole_min = -1f;
		game.d_spawn_blackhole_max = -1f;
		game.d_max_non_bombs = 270;
		game.d_swarm_min_spawn = 20;
		game.d_swarm_max_spawn = 30;
		game.d_shell_spawns = 6;
		game.d_swarm_move_min = 1.9f;
		game.d_swarm_move_max = 2.7f;
		game.d_hunter_move_min = 1f;
		game.d_hunter_move_max = 1.6f;
		game.d_shell_move_min = 1.3f;
		game.d_shell_move_max = 2f;
		game.d_player_move_min = 1.45f;
		game.d_player_move_max = 1.75f;
		game.d_player_acc_min = 1.35f;
		game.d_player_acc_max = 1.55f;
		game.d_kill_goal = 999999; 
		SetLevelSize(1400, 1000, 150, 0.57f);
	}
	
	public void Survival2() {
		game.d_spawn_swarm_min = 6f;
		game.d_spawn_swarm_max = 4f;
		game.d_spawn_bomb_min = 2f;
		game.d_spawn_bomb_max = 1.5f;
		game.d_spawn_hunter_min = -1f;
		game.d_spawn_hunter_max = -1f;
		game.d_spawn_shell_min = 0.6f;
		game.d_spawn_shell_max = 0.3f;
		game.d_spawn_blackhole_min = -1f;
		game.d_spawn_blackhole_max = -1f;
		game.d_max_non_bombs = 260;
		game.d_swarm_min_spawn = 5;
		game.d_swarm_max_spawn = 10;
		game.d_shell_spawns = 6;
		game.d_swarm_move_min = 1.2f;
		game.d_swarm_move_max = 1.6f;
		game.d_hunter_move_min = 1f;
		game.d_hunter_move_max = 1f;
		game.d_shell_move_min = 1.8f;
		game.d_shell_move_max = 2.8f;
		game.d_player_move_min = 0.9f;
		game.d_player_move_max = 1.3f;
		game.d_player_acc_min = 0.9f;
		game.d_player_acc_max = 1.3f;
		game.d_kill_goal = 999999; 
		SetLevelSize(900, 900, 150, 0.76f);
	}
	public void Survival3() {
		game.d_spawn_swarm_min = -3f;
		game.d_spawn_swarm_max = -1.5f;
		game.d_spawn_bomb_min = 2.75f;
		game.d_spawn_bomb_max = 2.75f;
		game.d_spawn_hunter_min = 0.5f;
		game.d_spawn_hunter_max = 0.3f;
		game.d_spawn_shell_min = 1.5f;
		game.d_spawn_shell_max = 0.75f;
		game.d_spawn_blackhole_min = 60f;
		game.d_spawn_blackhole_max = 40f;
		game.d_max_non_bombs = 280;
		game.d_swarm_min_spawn = 5;
		game.d_swarm_max_spawn = 10;
		game.d_shell_spawns = 6;
		game.d_swarm_move_min = 0.8f;
		game.d_swarm_move_max = 1.05f;
		game.d_hunter_move_min = 1.25f;
		game.d_hunter_move_max = 2f;
		game.d_shell_move_min = 2.2f;
		game.d_shell_move_max = 3f;
		game.d_player_move_min = 0.8f;
		game.d_player_move_max = 1.0f;
		game.d_player_acc_min = 1f;
		game.d_player_acc_max = 1.2f;
		game.d_kill_goal = 999999; 
		SetLevelSize(1650, 660, 150, 0.66f);
	}
	public void Survival4() {
		game.d_spawn_swarm_min = 1.2f;
		game.d_spawn_swarm_max = 0.8f;
		game.d_spawn_bomb_min = 3.5f;
		game.d_spawn_bomb_max = 3.5f;
		game.d_spawn_hunter_min = 0.35f;
		game.d_spawn_hunter_max = 0.225f;
		game.d_spawn_shell_min = -1f;
		game.d_spawn_shell_max = -1f;
		game.d_spawn_blackhole_min = -1f;
		game.d_spawn_blackhole_max = -1f;
		game.d_max_non_bombs = 290;
		game.d_swarm_min_spawn = 5;
		game.d_swarm_max_spawn = 5;
		game.d_shell_spawns = 6;
		game.d_swarm_move_min = 0.8f;
		game.d_swarm_move_max = 1f;
		game.d_hunter_move_min = 2.4f;
		game.d_hunter_move_max = 3f;
		game.d_shell_move_min = 1f;
		game.d_shell_move_max = 1f;
		game.d_player_move_min = 1.25f;
		game.d_player_move_max = 1.55f;
		game.d_player_acc_min = 1.3f;
		game.d_player_acc_max = 1.5f;
		game.d_kill_goal = 999999; 
		SetLevelSize(1250, 750, 150, 0.59f);
	}
	public void Survival5() {
		game.d_spawn_swarm_min = 1.5f;
		game.d_spawn_swarm_max = 0.75f;
		game.d_spawn_bomb_min = 2f;
		game.d_spawn_bomb_max = 2f;
		game.d_spawn_hunter_min = -1f;
		game.d_spawn_hunter_max = -1f;
		game.d_spawn_shell_min = -1f;
		game.d_spawn_shell_max = -1f;
		game.d_spawn_blackhole_min = 25f;
		game.d_spawn_blackhole_max = 20f;
		game.d_max_non_bombs = 280;
		game.d_swarm_min_spawn = 10;
		game.d_swarm_max_spawn = 20;
		game.d_shell_spawns = 6;
		game.d_swarm_move_min = 1.0f;
		game.d_swarm_move_max = 1.6f;
		game.d_hunter_move_min = 1f;
		game.d_hunter_move_max = 1f;
		game.d_shell_move_min = 1f;
		game.d_shell_move_max = 1f;
		game.d_player_move_min = 1f;
		game.d_player_move_max = 1.3f;
		game.d_player_acc_min = 1.1f;
		game.d_player_acc_max = 1.3f;
		game.d_kill_goal = 999999; 
		SetLevelSize(1150, 700, 150, 0.7f);
	}
	public void Survival6() {
		game.d_spawn_swarm_min = 0.6f;
		game.d_spawn_swarm_max = 0.3f;
		game.d_spawn_bomb_min = 2.5f;
		game.d_spawn_bomb_max = 2.5f;
		game.d_spawn_hunter_min = -1f;
		game.d_spawn_hunter_max = -1f;
		game.d_spawn_shell_min = -1f;
		game.d_spawn_shell_max = -1f;
		game.d_spawn_blackhole_min = 30f;
		game.d_spawn_blackhole_max = 20f;
		game.d_max_non_bombs = 290;
		game.d_swarm_min_spawn = 5;
		game.d_swarm_max_spawn = 8;
		game.d_shell_spawns = 6;
		game.d_swarm_move_min = 2.3f;
		game.d_swarm_move_max = 3.1f;
		game.d_hunter_move_min = 1f;
		game.d_hunter_move_max = 1f;
		game.d_shell_move_min = 1f;
		game.d_shell_move_max = 1f;
		game.d_player_move_min = 1.65f;
		game.d_player_move_max = 2.1f;
		game.d_player_acc_min = 1.8f;
		game.d_player_acc_max = 2.2f;
		game.d_kill_goal = 999999;
		SetLevelSize(1650, 950, 150, 0.49f);
	}
		
	/// <summary>
	/// Records the size Level01 will use as the next arena, with the same numbers Level01 passes to
	/// SetLevelSize. The same holds for each LevelNNSZ and LevelNN pair. Nothing is applied here;
	/// NewLevelSize only stores prev_ and next_ values in game.
	/// </summary>
	public void Level01SZ() {
		NewLevelSize(920, 690, 150, 0.76f);
	}
	/// <summary>
	/// Campaign levels set the single live values directly and leave the _min/_max pairs alone.
	/// challenge is -1 on this path, so SetLevelSize skips ScaleChallenge and these numbers are
	/// used as they are.
	/// </summary>
	public void Level01() {
        game.d_spawn_swarm = 2.25f;
        game.d_spawn_bomb = 1.5f;
        game.d_spawn_hunter = -1f;
        game.d_spawn_shell = -1f;
        game.d_spawn_blackhole = -1f;
        game.d_max_non_bombs = 150;
        game.d_swarm_min_spawn = 5;
        game.d_swarm_max_spawn = 15;
        game.d_shell_spawns = 10;
        game.d_swarm_move = 1.1f;
        game.d_hunter_move = 1f;
        game.d_shell_move = 1f;
        game.d_player_move = 1f;
		game.d_player_acc = 1f;
        game.d_kill_goal = 150;
		SetLevelSize(920, 690, 150, 0.76f);
	}
	public void Level02SZ() {
		NewLevelSize(1000, 750, 150, 0.7f);
	}
	public void Level02() {
        game.d_spawn_swarm = 2.25f;
        game.d_spawn_bomb = 2.5f;
        game.d_spawn_hunter = -1f;
        game.d_spawn_shell = -1f;
        game.d_spawn_blackhole = -1f;
        game.d_max_non_bombs = 170;
        game.d_swarm_min_spawn = 10;
        game.d_swarm_max_spawn = 20;
        game.d_shell_spawns = 10;
        game.d_swarm_move = 1.3f;
        game.d_hunter_move = 1f;
        game.d_shell_move = 1f;
        game.d_player_move = 1.05f;
		game.d_player_acc = 1.05f;
        game.d_kill_goal = 250;
		SetLevelSize(1000, 750, 150, 0.70f);
	}
	public void Level03SZ() {
		NewLevelSize(1040, 780, 150, 0.66f);
	}
	public void Level03() {
        game.d_spawn_swarm = 1f;
        game.d_spawn_bomb = 2.25f;
        game.d_spawn_hunter = 1f;
        game.d_spawn_shell = -1f;
        game.d_spawn_blackhole =-1f;
        game.d_max_non_bombs = 200;
        game.d_swarm_min_spawn = 5;
        game.d_swarm_max_spawn = 10;
        game.d_swarm_move = 1.3f;
        game.d_hunter_move = 1.2f;
        game.d_shell_spawns = 6;
        game.d_shell_move = 1f;
        game.d_player_move = 1.15f;
		game.d_player_acc = 1.15f;
        game.d_kill_goal = 300;
		SetLevelSize(1040, 780, 150, 0.66f);
	}
	public void Level04SZ() {
		NewLevelSize(1080, 810, 150, 0.63f);
	}
	public void Level04() {
        game.d_spawn_swarm = 1.75f;
        game.d_spawn_bomb = 2.5f;
        game.d_spawn_hunter = -1f;
        game.d_spawn_shell = 1.6f;
        game.d_spawn_blackhole = -1f;
        game.d_max_non_bombs = 220;
        game.d_swarm_min_spawn = 10;
        game.d_swarm_max_spawn = 20;
        game.d_swarm_move = 1.4f;
        game.d_hunter_move = 1f;
        game.d_shell_spawns = 6;
        game.d_shell_move = 1.5f;
        game.d_player_move = 1.2f;
		game.d_player_acc = 1.2f;
        game.d_kill_goal = 400;
		SetLevelSize(1080, 810, 150, 0.63f);
	}
	public void Level05SZ() {
		NewLevelSize(1200, 820, 150, 0.6f);
	}
	public void Level05() {
        game.d_spawn_swarm = 0.75f;
        game.d_spawn_bomb = 2.5f;
        game.d_spawn_hunter = -1f;
        game.d_spawn_shell = -1f;
        game.d_spawn_blackhole = -1f;
        game.d_max_non_bombs = 240;
        game.d_swarm_min_spawn = 5;
        game.d_swarm_max_spawn = 12;
        game.d_shell_spawns = 6;
        game.d_swarm_move = 1.6f;
        game.d_hunter_move = 1f;
        game.d_shell_move = 1f;
        game.d_player_move = 1.3f;
		game.d_player_acc = 1.3f;
        game.d_kill_goal = 600;
		SetLevelSize(1200, 820, 150, 0.6f);
	}
	public void Level06SZ() {
		NewLevelSize(1200, 900, 150, 0.58f);
	}
	public void Level06() {
        game.d_spawn_swarm = 2.2f;
        game.d_spawn_bomb = 2.5f;
        game.d_spawn_hunter = 1f;
        game.d_spawn_shell = -1f;
        game.d_spawn_blackhole = 35f;
        game.d_max_non_bombs = 260;
        game.d_swarm_min_spawn = 20;
        game.d_swarm_max_spawn = 30;
        game.d_swarm_move = 1.7f;
        game.d_hunter_move = 1.8f;
        game.d_shell_spawns = 6;
        game.d_shell_move = 1.5f;
        game.d_player_move = 1.35f;
		game.d_player_acc = 1.35f;
        game.d_kill_goal = 750;
		SetLevelSize(1200, 900, 150, 0.58f);
	}
	public void Level07SZ() {
		NewLevelSize(1350, 1000, 150, 0.54f);
	}
	public void Level07() {
        game.d_spawn_swarm = 3f;
        game.d_spawn_bomb = 2.5f;
        game.d_spawn_hunter = 2.0f;
        game.d_spawn_shell = 4f;
        game.d_spawn_blackhole = -1f;
        game.d_max_non_bombs = 270;
        game.d_swarm_min_spawn = 25;
        game.d_swarm_max_spawn = 35;
        game.d_swarm_move = 1.9f;
        game.d_hunter_move = 1.5f;
        game.d_shell_spawns = 6;
        game.d_shell_move = 1.7f;
        game.d_player_move = 1.4f;
		game.d_player_acc = 1.45f;
        game.d_kill_goal = 1000;
		SetLevelSize(1350, 1000, 150, 0.54f);
	}
	public void Level08SZ() {
		NewLevelSize(1550, 1000, 150, 0.515f);
	}
	public void Level08() {
        game.d_spawn_swarm = 1.75f;
        game.d_spawn_bomb = 2.5f;
        game.d_spawn_hunter = 1.5f;
        game.d_spawn_shell = 3f;
        game.d_spawn_blackhole = 25f;
        game.d_max_non_bombs = 280;
        game.d_swarm_min_spawn = 20;
        game.d_swarm_max_spawn = 30;
        game.d_swarm_move = 2f;
        game.d_hunter_move = 1.6f;
        game.d_shell_spawns = 6;
        game.d_shell_move = 2f;
        game.d_player_move = 1.5f;
		game.d_player_acc = 1.55f;
        game.d_kill_goal = 2000;
	 	SetLevelSize(1550, 1000, 150, 0.515f);

	}

	/// <summary>
	/// Runs only in the GAMEPLAY sub-state, so the timers freeze in every other state. Each spawn
	/// kind fires at most once per frame, and the overshoot past zero is dropped because the timer
	/// is redrawn fresh.
	/// </summary>
	public void Update () {
		if (game.sub_state == (int)GameSubState.GAMEPLAY) {
			// The accelerator speeds up every timer below; it decays by 0.25 per second toward its
			// floor of 1.
			// IncreaseSpawnAccelerator lets it rise to at most 3.
			spawn_acc = Mathf.Max (1f, spawn_acc - RGame.FRAMETIME * 0.25f);

			// Timers keep counting down even when their interval is disabled. They just go further
			// negative, and the d_spawn check below stops them from firing. With spawn_acc 3, a 2
			// s interval runs out after about 0.67 s.
			enemy_timer -= RGame.FRAMETIME * spawn_acc;
			// The new interval is drawn before the spawn, and the group grows only after it. The
			// group just spawned therefore uses the old group_size.
			if (game.d_spawn_swarm > 0 && enemy_timer <= 0) {
				SetNewEnemyTime ();
				SpawnEnemyGroup ();
				// For example, with min 5 and max 15, successive groups have 5, 6, 7 … 15 members
				// and then stay at 15.
				group_size = Mathf.Min (group_size + 1, game.d_swarm_max_spawn);
			}

			shell_timer -= RGame.FRAMETIME * spawn_acc;
			// Shell, hunter, blackhole and bomb follow the same pattern as the swarm: redraw the
			// timer, then spawn one entity.
			if (game.d_spawn_shell > 0 && shell_timer <= 0) {
				SetNewShellTime ();
				SpawnShell ();
			}

			hunter_timer -= RGame.FRAMETIME * spawn_acc;
			if (game.d_spawn_hunter > 0 && hunter_timer <= 0) {
				SetNewHunterTime ();
				SpawnHunter ();
			}

			blackhole_timer -= RGame.FRAMETIME * spawn_acc;
			if (game.d_spawn_blackhole > 0 && blackhole_timer <= 0) {
				SetNewBlackholeTime ();
				SpawnBlackhole ();
			}

			bomb_timer -= RGame.FRAMETIME * spawn_acc;
			if (game.d_spawn_bomb > 0 && bomb_timer <= 0) {
				SetNewBombTime ();
				SpawnBomb ();
			}
		}
	}
	/// <summary>
	/// Values above 3 are capped. A negative inc can push spawn_acc below 1, but the next Update
	/// raises it back to 1 through its Max.
	/// </summary>
	public void IncreaseSpawnAccelerator(float inc) {
		spawn_acc = Mathf.Min (3f, spawn_acc + inc);
	}

	/// <summary>
	/// Places the whole group around one point from game.RandomCorner(500). Every member gets
	/// rotation 0. A background effect sized by group_size marks the spot.
	/// </summary>
	public void SpawnEnemyGroup() {
		Vector2 spot = game.RandomCorner (500);
		Vector2 offset = Vector2.zero;
		for (int i = 0; i < group_size; i++) {
			// Each member sits at a random direction, at a distance between 2 and 5 times
			// group_size. For group_size 10 that is 20 to 50 units from the spot.
			offset = game.RandomUnitVector () * Random.Range (group_size*2f, group_size*5f);
			game.enemy_manager.CreateEnemy (spot + offset, 0, EnemyType.SWARM);
		}
		// The effect grows with the group. For group_size 10, size is 0.5 + 10 × 0.025 = 0.75, and
		// the upper size passed is 0.85.
		float size = 0.5f + group_size * 0.025f;
		game.particle_manager[0].CreateBGExplosion(spot, game.C_blue3, game.C_blue4, size, size + 0.1f, 1.2f, 1.5f, 0.5f);
	}
	/// <summary>
	/// Blackholes go through item_manager rather than enemy_manager. The corner argument is 1.5
	/// times arena_corner, unlike the shell, bomb and hunter spawns.
	/// </summary>
	public void SpawnBlackhole() {
		Vector2 spot = game.RandomArenaPosition (game.arena_corner*1.5f, 500);
		game.item_manager.CreateItem (spot, ItemType.BLACKHOLE);
	}
	public void SpawnShell() {
		Vector2 spot = game.RandomArenaPosition (game.arena_corner, 400);
		game.enemy_manager.CreateEnemy (spot, Random.Range(0,RGame.DEGREES_360), EnemyType.SHELL);
	}
	/// <summary>
	/// Bombs and hunters both use the center-biased position call, with bias 0.4 for bombs and 0.15
	/// for hunters. Shells, bombs and hunters all start at a random heading in [0, DEGREES_360).
	/// </summary>
	public void SpawnBomb() {
		Vector2 spot = game.RandomArenaPositionCenterBiased (game.arena_corner, 350, 0.4f);
		game.enemy_manager.CreateEnemy (spot, Random.Range(0,RGame.DEGREES_360), EnemyType.BOMB);
	}
	public void SpawnHunter() {
		Vector2 spot = game.RandomArenaPositionCenterBiased (game.arena_corner, 400, 0.15f);
		game.enemy_manager.CreateEnemy (spot, Random.Range(0,RGame.DEGREES_360), EnemyType.HUNTER);
	}

	/// <summary>
	/// The next interval is uniform in [d, 1.25 d]. For d_spawn_swarm 2.25 that is 2.25 to 2.8125.
	/// A negative d gives a negative timer, which Update ignores because of its d_spawn check. The
	/// other SetNew…Time methods work the same way.
	/// </summary>
	public void SetNewEnemyTime() {
		enemy_timer = Random.Range (game.d_spawn_swarm, game.d_spawn_swarm*1.25f);
	}
	public void SetNewShellTime() {
		shell_timer = Random.Range (game.d_spawn_shell, game.d_spawn_shell*1.25f);
	}
	public void SetNewHunterTime() {
		hunter_timer = Random.Range (game.d_spawn_hunter, game.d_spawn_hunter*1.25f);
	}
	public void SetNewBlackholeTime() {
		blackhole_timer = Random.Range (game.d_spawn_blackhole, game.d_spawn_blackhole*1.25f);
	}
	public void SetNewBombTime() {
		bomb_timer = Random.Range (game.d_spawn_bomb, game.d_spawn_bomb*1.25f);
	}

	/// <summary>
	/// Must run after game.challenge, game.wave_num and game.survival are set. With challenge -1,
	/// waves 1 to 8 select a level and any other wave number leaves the previous settings in place.
	/// </summary>
	public void SpawnLevel () {
		if (game.challenge == -1) {
			switch (game.wave_num) {
				case 1:
				Level01 ();
				break;
				case 2:
				Level02 ();
				break;
				case 3:
				Level03 ();
				break;
				case 4:
				Level04 ();
				break;
				case 5:
				Level05 ();
				break;
				case 6:
				Level06 ();
				break;
				case 7:
				Level07 ();
				break;
				case 8:
				Level08 ();
				break;
			}
		}
		else {
			// Challenge indexes 0 to 9 map to the presets in this switch order. Any other non-(-1)
			// value, including values below -1, sets no preset but still reaches the c_timer
			// assignment below.
			switch (game.challenge) {
				case 0:
				ChallengeFlurry();
				break;
				case 1:
				ChallengeOverload();
				break;
				case 2:
				ChallengeSurvivor();
				break;
				case 3:
				ChallengePinnacle();
				break;
				case 4:
				ChallengeProximity();
				break;
				case 5:
				Survival1();
				break;
				case 6:
				Survival2();
				break;
				case 7:
				Survival6();
				break;
				case 8:
				Survival4();
				break;
				case 9:
				Survival3();
				break;
			}
			// Non-survival challenges start c_timer at CHALLENGE_TIME plus 0.9. Survival runs
			// start it at 0. Both paths zero c_speed.
			if (!game.survival) {
				game.c_timer = RGame.CHALLENGE_TIME + 0.9f;
				game.c_speed = 0f;
			}
			else {
				game.c_timer = 0f;
				game.c_speed = 0f;
			}
		}
		// Runs after the preset, so group_size picks up the d_swarm_min_spawn the preset just
		// wrote. Accelerator build-up from the previous level is discarded.
		spawn_acc = 1.0f;
		group_size = game.d_swarm_min_spawn;
	}

	/// <summary>
	/// Campaign waves record the size of the matching level as the next arena. Challenges record
	/// the current arena as both previous and next.
	/// </summary>
	public void SetNextLevelSize() {
		if (game.challenge < 0) {
			switch (game.wave_num) {
				case 1:
				Level01SZ ();
				break;
				case 2:
				Level02SZ ();
				break;
				case 3:
				Level03SZ ();
				break;
				case 4:
				Level04SZ ();
				break;
				case 5:
				Level05SZ ();
				break;
				case 6:
				Level06SZ ();
				break;
				case 7:
				Level07SZ ();
				break;
				case 8:
				Level08SZ ();
				break;
				// Wave 9 reuses the Level08 size.
				case 9:
				Level08SZ ();
				break;
			}
		}
		else {
			// Halving here cancels the doubling inside NewLevelSize, so next_arena_width equals
			// the current width. For example, 1800 becomes 900 and then 1800 again.
			NewLevelSize(game.arena_width * 0.5f, game.arena_height * 0.5f, game.arena_corner, game.camera.scale);
		}
	}
	
	/// <summary>
	/// Copies the current arena and camera into prev_ first, and only then writes next_. Swapping
	/// the two blocks would leave prev_ unchanged from the old values. x and y are half-extents,
	/// like SetLevelSize's.
	/// </summary>
	public void NewLevelSize(float x, float y, float corner, float zoom) {
		game.prev_arena_corner = game.arena_corner;
		game.prev_arena_height = game.arena_height;
		game.prev_arena_width = game.arena_width;
		game.prev_camera_scale = game.camera.scale;
			
		game.next_arena_corner = corner;
		game.next_arena_width = x * 2;
		game.next_arena_height = y * 2;
		game.next_camera_scale = zoom;
	}
		
	/// <summary>
	/// Fixed order: arena and camera first, then ScaleChallenge for challenges, so the timers below
	/// are drawn from the derived intervals. Next come the timer draws and ReduceTimes, and
	/// practice scaling last.
	/// </summary>
	public void SetLevelSize(float x, float y, float corner, float zoom) {
		SetLevelParameters (x * 2,y * 2,corner, zoom);
		// Mod 0 picks the starting point of each challenge pair. This must precede the timer
		// draws, because campaign-style single values would otherwise be stale for challenges.
		if (game.challenge > -1) {
			ScaleChallenge(0f);
		}
		// All five timers are drawn here, including disabled ones, which come out non-positive.
		SetNewEnemyTime ();
		SetNewBombTime ();
		SetNewShellTime ();
		SetNewBlackholeTime ();
		SetNewHunterTime ();
		// Shortens the first wait of each enabled kind so spawns begin soon after the level
		// starts.
		ReduceTimes();
		// Practice scaling runs after the timers are drawn. The first spawn of each kind uses the
		// unscaled interval, and every later redraw in Update uses the scaled one.
		UpdatePracticeSpeeds();
	}
	
	/// <summary>
	/// Multiplies in place, so each call compounds on the last; with practice on, two calls give a
	/// swarm interval factor of 1.44. Spawn intervals get longer (1.2 to 1.5 times) and move and
	/// player values get smaller. With practice off, every factor is 1.
	/// </summary>
	public void UpdatePracticeSpeeds() {
		game.d_spawn_swarm *= game.practice ? 1.2f : 1;
		game.d_spawn_swarm_min *= game.practice ? 1.2f : 1;
		game.d_spawn_swarm_max *= game.practice ? 1.2f : 1;
		
		// Bombs keep factor 1 in both modes, so their interval is not changed by practice.
		game.d_spawn_bomb *= game.practice ? 1f : 1;
		game.d_spawn_bomb_min *= game.practice ? 1f : 1;
		game.d_spawn_bomb_max *= game.practice ? 1f : 1;
		
		game.d_spawn_hunter *= game.practice ? 1.2f : 1;
		game.d_spawn_hunter_min *= game.practice ? 1.2f : 1;
		game.d_spawn_hunter_max *= game.practice ? 1.2f : 1;
		
		game.d_spawn_shell *= game.practice ? 1.25f : 1;
		game.d_spawn_shell_min *= game.practice ? 1.25f : 1;
		game.d_spawn_shell_max *= game.practice ? 1.25f : 1;
		
		game.d_spawn_blackhole *= game.practice ? 1.5f : 1;
		game.d_spawn_blackhole_min *= game.practice ? 1.5f : 1;
		game.d_spawn_blackhole_max *= game.practice ? 1.5f : 1;
		
		game.d_swarm_move *= game.practice ? 0.8f : 1;
		game.d_swarm_move_min *= game.practice ? 0.8f : 1;
		game.d_swarm_move_max *= game.practice ? 0.8f : 1;
		
		game.d_hunter_move *= game.practice ? 0.9f : 1;
		game.d_hunter_move_min *= game.practice ? 0.9f : 1;
		game.d_hunter_move_max *= game.practice ? 0.9f : 1;
		
		game.d_shell_move *= game.practice ? 0.9f : 1;
		game.d_shell_move_min *= game.practice ? 0.9f : 1;
		game.d_shell_move_max *= game.practice ? 0.9f : 1;
		
		game.d_player_move *= game.practice ? 0.95f : 1;
		game.d_player_move_min *= game.practice ? 0.95f : 1;
		game.d_player_move_max *= game.practice ? 0.95f : 1;
		
		game.d_player_acc *= game.practice ? 0.95f : 1;
		game.d_player_acc_min *= game.practice ? 0.95f : 1;
		game.d_player_acc_max *= game.practice ? 0.95f : 1;
	}
	
	/// <summary>
	/// Only positive timers are shortened, so disabled kinds stay negative. For an enemy timer of
	/// 2.5, the result is uniform in [0.25, 0.75]. Shells and hunters keep 15–40% of their timer,
	/// and blackholes 25–50%.
	/// </summary>
	public void ReduceTimes() {
		if (enemy_timer > 0) {
			enemy_timer = Random.Range (0.1f*enemy_timer, 0.3f*enemy_timer);
		}
		
		if (shell_timer > 0) {
			shell_timer = Random.Range (0.15f*shell_timer, 0.4f*shell_timer);
		}
		
		if (hunter_timer > 0) {
			hunter_timer = Random.Range (0.15f*hunter_timer, 0.4f*hunter_timer);
		}
		
		if (blackhole_timer > 0) {
			blackhole_timer = Random.Range (0.25f*blackhole_timer, 0.5f*blackhole_timer);
		}
		
		if (bomb_timer > 0) {
			bomb_timer = Random.Range (0.1f*bomb_timer, 0.3f*bomb_timer);
		}
	}
	/// <summary>
	/// The live interval never falls below the _max value of its pair, which is the shorter
	/// interval in most presets. For example, Proximity swarm never goes below 0.85. The blend
	/// itself comes from game.WeightedAverage with weight mod.
	/// </summary>
	public void ScaleChallenge(float mod) {
		//Scale spawn rates
		game.d_spawn_swarm = Mathf.Max(game.d_spawn_swarm_max, game.WeightedAverage(game.d_spawn_swarm_min,game.d_spawn_swarm_max,mod));
		game.d_spawn_bomb = Mathf.Max(game.d_spawn_bomb_max, game.WeightedAverage(game.d_spawn_bomb_min,game.d_spawn_bomb_max,mod));
		game.d_spawn_hunter = Mathf.Max(game.d_spawn_hunter_max, game.WeightedAverage(game.d_spawn_hunter_min,game.d_spawn_hunter_max,mod));
		game.d_spawn_shell =Mathf.Max(game.d_spawn_shell_max, game.WeightedAverage(game.d_spawn_shell_min,game.d_spawn_shell_max,mod));
		game.d_spawn_blackhole = Mathf.Max(game.d_spawn_blackhole_max, game.WeightedAverage(game.d_spawn_blackhole_min,game.d_spawn_blackhole_max,mod));
		//Scale move speeds
		game.d_swarm_move = game.WeightedAverage(game.d_swarm_move_min, game.d_swarm_move_max,mod);
		game.d_hunter_move = game.WeightedAverage(game.d_hunter_move_min, game.d_hunter_move_max,mod);
		game.d_shell_move = game.WeightedAverage(game.d_shell_move_min, game.d_shell_move_max,mod);
		//Scale player stats
		game.d_player_move = game.WeightedAverage(game.d_player_move_min,game.d_player_move_max,mod);
		game.d_player_acc = game.WeightedAverage(game.d_player_acc_min,game.d_player_acc_max,mod);
	}
	
	/// <summary>
	/// Takes full width and height, already doubled, and centers the arena on ARENA_CENTER. For
	/// Level01, width 1840 gives arena_left = ARENA_CENTER.x − 920.
	/// </summary>
	public void SetLevelParameters(float x, float y, float corner, float zoom) 
	{
		game.arena_width = x;
		game.arena_height = y;
		game.arena_left = RGame.ARENA_CENTER.x - x / 2;
		game.arena_right = RGame.ARENA_CENTER.x + x / 2;
		// Top is center minus half the height, so top has the smaller y. The min corner below is
		// therefore (left, top) and the max corner is (right, bottom).
		game.arena_top = RGame.ARENA_CENTER.y - y / 2;
		game.arena_bottom = RGame.ARENA_CENTER.y + y /2;
		game.arena_corner = corner;
		Vector2 min = Vector2.right * game.arena_left + Vector2.up * game.arena_top;
		Vector2 max = Vector2.right * game.arena_right + Vector2.up * game.arena_bottom;
		// Passes the arena bounds and zoom to the camera, along with an offset built from 45% of
		// SCREEN_CENTER.x and 30% of SCREEN_CENTER.y.
		game.camera.InitializeCamera(RGame.ARENA_CENTER, Vector2.right * (RGame.SCREEN_CENTER.x * 0.45f) + Vector2.up * (RGame.SCREEN_CENTER.y * 0.3f), min, max, RGame.SCREEN_CENTER, zoom);
	}

	/// <summary>
	/// Position is relative to ARENA_CENTER. r counts 45-degree steps and is converted to radians,
	/// so r = 2 gives 90° ≈ 1.571 rad.
	/// </summary>
	public void PlayerStart(float x, float y, int r) {
		game.player_manager.CreatePlayers (RGame.ARENA_CENTER + Vector2.right * x + Vector2.up * y, 45f * r * Mathf.Deg2Rad);
	}
	
	/// <summary>
	/// Position is relative to ARENA_CENTER, as in PlayerStart.
	/// </summary>
	public void AddItem(float x, float y, ItemType it, bool extra) {
		game.item_manager.CreateItem (RGame.ARENA_CENTER + Vector2.right * x + Vector2.up * y, it);
	}

	/// <summary>
	/// Same placement and 45-degree rotation steps as PlayerStart. The enemy goes straight to
	/// enemy_manager, outside the timer system.
	/// </summary>
	public void AddEnemy(float x, float y, int r, EnemyType et) {
		game.enemy_manager.CreateEnemy (RGame.ARENA_CENTER + Vector2.right * x + Vector2.up * y, 45f * r * Mathf.Deg2Rad, et);
	}


}
}
