using UnityEngine;

/// <summary>
/// What the engine's editor would hold: scene 0 is the launcher, scene 1 the game.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// The stand-in screen's display modes, smallest first (the launcher takes the last as the
	/// largest). 1280x720 and 1920x1080 come twice, as repeats the launcher skips.
	/// </summary>
	public static Resolution[] Modes = {
		Mode(800, 600), Mode(1024, 768), Mode(1280, 720), Mode(1280, 720), Mode(1280, 800),
		Mode(1366, 768), Mode(1600, 900), Mode(1920, 1080), Mode(1920, 1080)
	};

	static Resolution Mode(int w, int h) {
		Resolution r = new Resolution();
		r.width = w;
		r.height = h;
		return r;
	}

	/// <summary>
	/// Hands the engine this scene builder and the display modes, then loads scene n.
	/// </summary>
	public static void Load(int n) {
		Engine.SceneBuilder = Build;
		Engine.SetResolutions(Modes);
		Engine.LoadScene(n);
	}

	public static void Build(int n) {
		if(n == 0) {
			UnityLoadingScreen launcher = new GameObject("Launcher").AddComponent<UnityLoadingScreen>();
			launcher.gui_skin = new GUISkin();
			launcher.bg_texture = new Texture2D(400, 331);
			return;
		}

		UnityAudioLayer audio = new GameObject("AudioLayer").AddComponent<UnityAudioLayer>();
		for(int i = 0; i < 20; i++) {
			audio.sound_effects[i] = AudioClip.Create(((SoundEffect)i).ToString(), 44100, 1, 44100, false);
		}
		for(int i = 0; i < 5; i++) {
			audio.music_clips[i] = AudioClip.Create("music " + i, 44100 * 120, 2, 44100, false);
		}

		GameObject main_camera = new GameObject("Main Camera");
		main_camera.AddComponent<Camera>();
		main_camera.AddComponent<UnityCamera>();
		main_camera.transform.position = new Vector3(0, 0, -600);

		// Looks at the UI plane, whose centre is SCREEN_CENTER with y negated; UnityCamera.Init
		// sets its size.
		GameObject overlay = new GameObject("Overlay Camera");
		overlay.AddComponent<Camera>().orthographic = true;
		overlay.AddComponent<BloomFlares>();
		overlay.transform.position = new Vector3(640, -360, -100);

		GameObject manager = new GameObject("Game");
		UnityManager game = manager.AddComponent<UnityManager>();
		// Twice the 1280x720 UI plane, so the mouse lands on it at any aspect.
		BoxCollider box = manager.AddComponent<BoxCollider>();
		box.center = new Vector3(640, -360, 0);
		box.size = new Vector3(2560, 1440, 1);
		game.render_layer = new GameObject[6];
		game.render_layer_script = new UnityRenderLayer[6];
		for(int k = 0; k < 6; k++) {
			game.render_layer[k] = new GameObject("Layer " + Commands.LAYERS[k]);
			game.render_layer[k].AddComponent<UnityRenderLayer>().material = new Material(Shader.Find("Unlit"));
		}
	}
}
