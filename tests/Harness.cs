using System;
using System.IO;
using System.Reflection;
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

	public static RGame Game => (RGame)typeof(UnityManager).GetField("game", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Manager);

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
}
