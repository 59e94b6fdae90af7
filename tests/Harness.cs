using System;
using System.IO;
using System.Linq;
using Ralvelia;
using UnityEngine;
using Xunit;

// The engine stand-in is one static world: the tests take turns in it.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Builds scenes with the start program's own code, in a fresh data folder, and drives them with
/// its typed commands.
/// </summary>
public static class Harness
{
	static string data;
	static int runs;

	/// <summary>A first start: an empty data folder, then scene n.</summary>
	public static void Fresh(int n = 1) {
		data = Path.Combine(Path.GetTempPath(), "ralvelia-test-" + Guid.NewGuid().ToString("N"));
		Start(n);
	}

	/// <summary>The next start on the same data: the saved file is read again as by a new process.</summary>
	public static void Restart(int n = 1) {
		Engine.Quit();
		Start(n);
	}

	static void Start(int n) {
		// Another spelling of the same folder makes the store read its file afresh.
		Environment.SetEnvironmentVariable("RALVELIA_DATA", data + new string('/', ++runs % 2));
		Engine.Reset();
		Scenes.Load(n);
		if(n == 0) {
			Engine.RunFrame();
		}
	}

	public static UnityManager Manager => GameObject.Find("Game").GetComponent<UnityManager>();

	public static RGame Game => Commands.Game;

	/// <summary>Runs the typed commands, failing on one the start program refuses.</summary>
	public static void Do(params string[] lines) {
		foreach(string line in lines) {
			Assert.DoesNotContain("error", Commands.Run(line));
		}
	}

	/// <summary>A first start that names the player and reaches the main menu.</summary>
	public static RGame AtMainMenu(string name = "Ada") {
		Fresh();
		Do("frames 2", "type " + name, "press Return", "frames 30");
		Assert.Equal(GameState.GS_MAIN_MENU, Game.game_state);
		return Game;
	}

	/// <summary>From the main menu into wave 1 (how-to-play dismissed), the player faded in.</summary>
	public static RGame ToWave() {
		Do("press Return", "frames 20", "press Return", "frames 20", "press Return", "frames 20", "press Return", "frames 40");
		Assert.Equal(GameSubState.GAMEPLAY, (GameSubState)Game.sub_state);
		return Game;
	}

	/// <summary>No enemies, and no more spawns of wave 1's kinds.</summary>
	public static void Calm(RGame g) {
		g.d_spawn_swarm = g.d_spawn_bomb = -1f;
		g.enemy_manager.DestroyAll();
	}

	public static Enemy Place(RGame g, Vector2 pos, EnemyType t) {
		g.enemy_manager.CreateEnemy(pos, 0f, t);
		return g.enemy_manager.enemy.First(e => e.alive && e.spawn_position == pos);
	}

	/// <summary>The live UI elements of type t that are not fading out.</summary>
	public static UIElement[] Showing(UIElementType t) {
		return Game.ui_manager.SelectMany(m => m.ui_element).Where(e => e.alive && !e.fade_die && e.type == t).ToArray();
	}
}
