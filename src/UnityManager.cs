/*
 * Drives the game from Unity. Awake sets up analytics, audio, the camera, the RGame instance and
 * its render layers in that order. Each Update handles the sound and music hotkeys and then calls
 * game.Update; each LateUpdate has game.Draw fill the layers and then finalizes every layer's
 * mesh. Leaderboard requests run as Playtomic coroutines that copy the results into the game's
 * ten-row scoreboard arrays, and game state is saved on quit.
 */
using UnityEngine;
using System.Collections;

public class UnityManager : MonoBehaviour {
	private Ralvelia.RGame 			game;
	
	public GameObject[]				render_layer;
	public UnityRenderLayer[]		render_layer_script;
	
	private int						num_render_layers;
	
	public GameObject				audio_layer;
	public UnityAudioLayer			audio_layer_script;

	public Camera					overlay_camera;
	
	public GameObject				main_camera;
	public UnityCamera 				camera_script;
	public BoxCollider				box;

	public bool 					mac;
	public string					resolution;
	public float 					ratio;

	void Awake() {
		StartGame ();
	}
	
	void StartGame () {
		// Taken from the window at start, such as 1280 / 720 ≈ 1.78, and passed to the camera's
		// Init.
		ratio = (float)Screen.width/Screen.height;
		
		Playtomic.Initialise(0, "YOUR_PLAYTOMIC_GUID", "YOUR_PLAYTOMIC_API_KEY");
		Playtomic.Log.View();

		if(Application.platform == RuntimePlatform.OSXDashboardPlayer || 
			Application.platform == RuntimePlatform.OSXPlayer || 
			Application.platform == RuntimePlatform.OSXEditor || 
			Application.platform == RuntimePlatform.OSXWebPlayer)  {
				mac = true;
		}
		else {
			mac = false;
		}

		box = GetComponent<BoxCollider>();
		
		// Initialize Unity audio layer
		audio_layer = GameObject.Find ("AudioLayer");
		audio_layer_script = audio_layer.GetComponent<UnityAudioLayer> ();
		// Audio and the camera are ready before RGame is constructed with this manager.
		audio_layer_script.InitAudio ();
		
		main_camera = GameObject.Find ("Main Camera");
		camera_script = main_camera.GetComponent<UnityCamera>();
		camera_script.Init (ratio);
		
		overlay_camera = GameObject.Find("Overlay Camera").GetComponent<Camera>();
		
		
		// Initialize Game Object
		game = new Ralvelia.RGame (this);
		game.Initialize ();
		game.InitAtlasUVs ();
		// Initialize Unity RENDER layers
		num_render_layers = render_layer.Length;
		// Each layer gets its index as its material's render queue; render_layer_script must be at
		// least as long as render_layer.
		for(int k=0;k<num_render_layers;k++) {
			render_layer_script[k] = render_layer[k].GetComponent<UnityRenderLayer>();
			render_layer_script[k].InitRenderLayer(k);
		}
		// Initialize the game engine's arrays for drawing, etc.
		game.InitDrawing ();
		

		
		Debug.Log("Finished Loading Unity Manager");
	}
	
	/// <summary>
	/// Indexed by lb_id in LeaderboardRetrive and LeaderboardSend.
	/// </summary>
	public string[] lb_names = {
		"WAVES", "BLIZZARD", "OVERLOAD", "PATIENCE", "ESCALATION", "PROXIMITY",
		"HORDES", "SHELLSHOCKED", "VELOCITY", "HESITATION", "CORRIDOR"
	};
	
	/// <summary>
	/// filter 0 is all-time and 1 is the last seven days.
	/// </summary>
	string[] lb_filter = {
		"alltime", "last7days"
	};
	
	void Update () {
		
		if (Input.GetKeyDown(KeyCode.Minus)) {
			// Flips between 1 and 0.
			audio_layer_script.volume_fx = 1.0f - audio_layer_script.volume_fx;
		}
		
		if(Input.GetKeyDown(KeyCode.Equals)) {
			audio_layer_script.music_enabled = !audio_layer_script.music_enabled;
			if(!audio_layer_script.music_enabled) {
				audio_layer_script.PauseMusic();
			}
			else {
				audio_layer_script.UnPauseMusic();
			}
		}
		
		game.Update ();
	}

	public void LeaderboardRetrive(int lb_id, int filter, int page) {
		game.sb_status = "RETRIEVING SCORES...";
		// page is 0-based here; ListScores requests page + 1.
		StartCoroutine(ListScores(lb_names[lb_id], lb_filter[filter], page));
	}
	
	IEnumerator ListScores(string leaderboard, string filter, int page) {
		
		// List scores in this level's leaderboard
		yield return StartCoroutine(Playtomic.Leaderboards.List(leaderboard, true, filter, page+1, 10, false));
		
		// Check if the scores were retrieved successfully
		Playtomic_Response response = Playtomic.Leaderboards.GetResponse("List");
		// Results are applied only on success and while game.sb_state is nonzero; otherwise the
		// status text stays as set.
		if(response.Success && game.sb_state != 0) {
			
			// A short page is the last page; otherwise, for example, 25 items give last page (25 -
			// 1) / 10 = 2.
			if(response.Scores.Count < 10) {
				game.sb_last_page = page;
			}
			else {
				game.sb_last_page = (response.NumItems-1) / 10;
			}
			
			game.scoreboard_change_fade = 1.0f;
			if(response.Scores.Count > 0) {
				for (int i = 0; i < response.Scores.Count; i++) {
					game.sb_scores[i] = response.Scores[i].Points;
					game.sb_names[i] = response.Scores[i].Name;
					if(response.Scores[i].CustomData.ContainsKey("XTRA")) {
						float extra;
						// A CustomData value that does not parse leaves extra at 0.
						float.TryParse(response.Scores[i].CustomData["XTRA"], out extra);
						// The extra value is truncated, so "12.7" becomes 12.
						game.sb_extras[i] = (int)extra;
					}
					else {
						game.sb_extras[i] = 0;
					}
				}
				// Rows past the returned scores are cleared, so an earlier page's entries do not
				// linger.
				for(int i = response.Scores.Count; i < 10; i++) {
					game.sb_scores[i] = 0;
					game.sb_names[i] = "";
					game.sb_extras[i] = 0;
				}
				
				game.sb_status = "";
			}
			else {
				for (int i = 0; i < 10; i++)  {
					game.sb_scores[i] = 0;
					game.sb_names[i] = "";
					game.sb_extras[i] = 0;
				}
				// An empty page steps back one page, but not below 0, and marks that page as the
				// last.
				game.sb_page = Mathf.Max(0, game.sb_page-1);
				game.sb_last_page = game.sb_page;
				
				game.sb_status = "";
			}
			
		}
	}
	
	public void LeaderboardSend(string player, int lb_id, long new_score, string new_extra) {
		// Scores of 0 or less are not sent.
		if(new_score > 0) {
			StartCoroutine(SaveScore(player,lb_names[lb_id], new_score, new_extra));
		}
	}
	IEnumerator SaveScore(string player, string leaderboard, long new_score, string new_extra) {
		
		// Create a score
		Playtomic_PlayerScore score = new Playtomic_PlayerScore();
		score.Name   = player;
		score.Points = new_score;
		// Stored under XTRA, the key ListScores reads back.
		score.CustomData["XTRA"] = new_extra;
		
		// Save the score in unique mode, each player can only have one score per level
		yield return StartCoroutine(Playtomic.Leaderboards.Save(leaderboard, score, true, false));
		
		Playtomic_Response response = Playtomic.PlayerLevels.GetResponse("Save");
	}
	
	void LateUpdate () { 
		
		// GAME LOGIC
		game.Draw();
		
		// BETTER WAY TO DO FRUSTUM CULLING
		for(int k=0;k<num_render_layers-1;k++) {
			// Every layer except the last gets large bounds centered on the camera, so Unity's
			// culling does not hide its quads.
			render_layer_script[k].mesh.bounds = new Bounds(camera_script.cam_position, Vector3.one*10000);
		}
		
		// FINALIZE DRAWING
		for(int k=0;k<num_render_layers;k++) {
			// Pushes the arrays filled during game.Draw into each layer's mesh.
			render_layer_script[k].DrawFinal();
		}
	}
	
	public void OnApplicationQuit() {
		game.SaveToDevice ();
	}
}
