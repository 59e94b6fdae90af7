using System;
using System.Linq;
using System.Text.RegularExpressions;
using Ralvelia;
using UnityEngine;
using Xunit;

/// <summary>The launcher (scene 0), clicked where the start program's status shows its buttons.</summary>
public class LauncherTests : IDisposable
{
	const string CUSTOM = "click 110 108", NEXT = "click 331 146", PREV = "click 69 146";
	const string FULL_SCREEN = "click 290 184", BLOOM_OFF = "click 110 232", START = "click 200 300";

	/// <summary>The launcher's static choices as a new process has them (also left so for other tests).</summary>
	static void Defaults() {
		UnityLoadingScreen.res_w = 1280;
		UnityLoadingScreen.res_h = 720;
		UnityLoadingScreen.res_index = -1;
		UnityLoadingScreen.fullscreen = false;
		UnityLoadingScreen.custom = false;
		UnityLoadingScreen.custom_index = 3;
		UnityLoadingScreen.CUSTOM_MAX = 0;
		UnityLoadingScreen.bloom = true;
	}

	public LauncherTests() {
		Defaults();
	}

	public void Dispose() {
		Defaults();
	}

	/// <summary>The size the launcher shows.</summary>
	static string Shown() {
		return Engine.GuiLabels.Single(l => Regex.IsMatch(l, @"^\d+x\d+ ?$")).Trim();
	}

	static string[] Steps(params string[] clicks) {
		return clicks.Select(c => { Harness.Do(c); return Shown(); }).ToArray();
	}

	/// <summary>A first start on a screen offering these modes (w, h pairs, smallest first).</summary>
	static void Launch(params int[] wh) {
		Resolution[] modes = Scenes.Modes;
		Scenes.Modes = Enumerable.Range(0, wh.Length / 2).Select(i => new Resolution { width = wh[2 * i], height = wh[2 * i + 1] }).ToArray();
		try {
			Harness.Fresh(0);
		}
		finally {
			Scenes.Modes = modes;
		}
	}

	[Fact]
	public void StartGameAppliesTheChoicesAndTheNextStartRemembersThem() {
		Harness.Fresh(0);
		Assert.Equal((400, 331), (Screen.width, Screen.height));
		Harness.Do(NEXT, FULL_SCREEN, BLOOM_OFF, START, "frames 30");
		Assert.Equal(1, Application.loadedLevel);
		Assert.Equal((1280, 800, true), (Screen.width, Screen.height, Screen.fullScreen));
		Assert.False(GameObject.Find("Overlay Camera").GetComponent<BloomFlares>().enabled);
		Assert.Equal(GameState.GS_START, Harness.Game.game_state);

		Defaults();
		Harness.Restart(0);
		Assert.Equal("1280x800", Shown());
		Assert.Contains("[x] FULL SCREEN ", Engine.GuiLabels);
		Assert.Contains("[x] BLOOM OFF", Engine.GuiLabels);
	}

	[Fact]
	public void FirstStartChooses1280x720ElseTheWidestBelow1_8ElseTheFirstMode() {
		Harness.Fresh(0);
		Assert.Equal("1280x720", Shown());

		Defaults();
		UnityLoadingScreen.res_index = 20;
		Launch(800, 600, 1280, 1024, 1920, 1080, 2560, 1080, 1680, 1050);
		Assert.Equal("1920x1080", Shown());

		Defaults();
		Launch(600, 800, 1024, 1024);
		Assert.Equal("600x800", Shown());
	}

	[Fact]
	public void SizeButtonsSkipRepeatedSizesBothWaysAndWrap() {
		Harness.Fresh(0);
		Assert.Equal(new[] { "1280x800", "1280x720", "1024x768", "800x600", "1920x1080", "1600x900", "1920x1080", "800x600" },
			Steps(NEXT, PREV, PREV, PREV, PREV, PREV, NEXT, NEXT));
	}

	[Fact]
	public void CustomSizesAreWindowedAndWrapWithinTheScreen() {
		Harness.Fresh(0);
		Harness.Do(FULL_SCREEN, CUSTOM);
		Assert.Contains("[x] WINDOWED ", Engine.GuiLabels);
		Assert.Contains("NOT IN CUSTOM ", Engine.GuiLabels);
		Assert.Equal("1050x630", Shown());
		Assert.Equal(new[] { "1200x720", "1350x810", "1500x900", "1800x1080", "600x360", "1800x1080" },
			Steps(NEXT, NEXT, NEXT, NEXT, NEXT, PREV));
		Harness.Do(START, "frames 30");
		Assert.Equal((1, 1800, 1080, false), (Application.loadedLevel, Screen.width, Screen.height, Screen.fullScreen));
		// the next start shows the custom size again
		Defaults();
		Harness.Restart(0);
		Assert.Equal("1800x1080", Shown());
		Assert.Contains("NOT IN CUSTOM ", Engine.GuiLabels);

		// On a 1024x768 screen the sizes stop at 900x540, and the starting index is cut down to it.
		Defaults();
		Launch(800, 600, 1024, 768);
		Harness.Do(CUSTOM);
		Assert.Equal(new[] { "900x540", "600x360", "900x540" }, new[] { Shown() }.Concat(Steps(NEXT, PREV)));
	}
}
