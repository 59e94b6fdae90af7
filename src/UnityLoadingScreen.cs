/*
 * Runs a launcher scene that chooses the display settings before the game loads. Awake loads the
 * saved choices, picks a default resolution when none is stored or the stored one is out of range,
 * and works out how many custom sizes fit the display. OnGUI draws an immediate-mode panel for
 * standard or custom resolution, windowed or fullscreen, and bloom. Its start button applies the
 * resolution, saves every setting, and arms a 0.25 s timer, after which Update loads scene 1. The
 * settings are static fields, so they outlive this scene; UnityCamera, for example, reads bloom.
 */
using UnityEngine;

public class UnityLoadingScreen : MonoBehaviour {
    
    public static int res_w = 1280;
    public static int res_h = 720;

    public static bool fullscreen = false;
	
	/// <summary>
	/// -1 means no choice is stored; Awake replaces any out-of-range value.
	/// </summary>
	public static int res_index = -1;
    
    public static bool bloom = true;
    
    public static bool custom = false;
    public static int custom_index = 3;
    /// <summary>
    /// Highest custom index that fits the largest reported resolution, set in Awake.
    /// </summary>
    public static int CUSTOM_MAX = 0;
    
    /// <summary>
    /// Paired with custom_h by index, each pair at 5:3; index 3 is 1050x630.
    /// </summary>
    public static int[] custom_w = {
        600, 750, 900, 1050, 1200 ,1350, 1500 ,1800
    };
    
    public static int[] custom_h = {
        360, 450, 540, 630, 720, 810, 900 ,1080
    };

    public GUISkin gui_skin;
    public Texture2D bg_texture;

    private const int LAUNCHER_W = 400;
    private const int LAUNCHER_H = 331;

    
    private const int GUI_GAP = 10;
	private const int GUI_BUTTON_HEIGHT = 28;
	private const int GUI_BUTTON_WIDTH = 82;
	private const int GUI_MIDDLE_BUTTON = 200;
	private const int GUI_LEFT_BUTTON = 28;
	private const int GUI_RIGHT_BUTTON = 372;

    void Awake() {
        QualitySettings.vSyncCount = 1;
        // The window shrinks to the launcher background's size while settings are chosen.
        Screen.SetResolution(LAUNCHER_W, LAUNCHER_H,false);
        
        // Each saved value overrides the default shown in its field.
        res_index = PreviewLabs.PlayerPrefs.GetInt("LAUNCHER_RESOLUTION", res_index);
        fullscreen = PreviewLabs.PlayerPrefs.GetBool("LAUNCHER_FULLSCREEN", fullscreen);
        custom = PreviewLabs.PlayerPrefs.GetBool("LAUNCHER_CUSTOM", custom);
        custom_index = PreviewLabs.PlayerPrefs.GetInt("LAUNCHER_CUSTOM_INDEX", custom_index);
        bloom = PreviewLabs.PlayerPrefs.GetBool("LAUNCHER_BLOOM", bloom);
		
		// Prefers an exact 1280x720 entry and otherwise the widest ratio under 1.8; for 1024x768,
		// 1920x1080 and 2560x1080 it picks 1920x1080, and if no ratio exceeds 1.0 it picks entry
		// 0.
		if(res_index < 0 || res_index >= Screen.resolutions.Length) {
			int best = -1;
			int best_fallback = 0;
			float ratio_fallback = 1.0f;
			for(int i = 0; i < Screen.resolutions.Length; i++) {
				if(Screen.resolutions[i].width == 1280 && Screen.resolutions[i].height == 720) {
					best = i;
				}
				else {
					float ratio = (float)Screen.resolutions[i].width / Screen.resolutions[i].height;
					if(ratio < 1.8f && ratio > ratio_fallback) {
						ratio_fallback = ratio;
						best_fallback = i;
					}
				}
			}
			if(best > -1) {
				res_index = best;
			}
			else {
				res_index = best_fallback;
			}
		}
        
        // The last entry of Screen.resolutions is taken as the largest.
        int max_w = Screen.resolutions[Screen.resolutions.Length-1].width;
        int max_h = Screen.resolutions[Screen.resolutions.Length-1].height;
        
        // Starts at 1, so CUSTOM_MAX stays 0 (600x360) when no larger size fits.
        for(int i = 1; i < custom_w.Length; i++) {
            if(custom_w[i] <= max_w && custom_h[i] <= max_h) {
                CUSTOM_MAX = i;
            }
        }
        
        // Keeps a saved custom index within the sizes that fit.
        if(custom_index > CUSTOM_MAX) {
            custom_index = CUSTOM_MAX;
        }
        
    }

    private float timer = 0;
    private bool start = false;

    void Update() {
		if(start) {
            timer -= Time.deltaTime;
            if(timer <= 0) {
                // Loads the scene at build index 1.
                Application.LoadLevel(1);
            }
        }
    }

    void OnGUI() {
        GUI.skin = gui_skin;

        if(start) {
            // Centered with res_w and res_h, which now hold the chosen resolution.
            GUI.Box(new Rect(res_w / 2 - 164, res_h / 2 - 14, 328, 28), "STARTING GAME...");
        }
        else {

            GUI.DrawTexture(new Rect(0,0,LAUNCHER_W,LAUNCHER_H), bg_texture);
            int y = 84;
            
            
            GUI.Box (new Rect (20, y, 360, 170), string.Empty);
            
            y += GUI_GAP;
            // GUI.Toggle returns its displayed state, so setting the flag when it returns true
            // makes each pair act like radio buttons; choosing custom also forces windowed mode.
            if(GUI.Toggle(new Rect(GUI_LEFT_BUTTON, y, GUI_BUTTON_WIDTH * 2, GUI_BUTTON_HEIGHT), custom, "CUSTOM")) {
                custom = true;
                fullscreen = false;
            }
            
            if(GUI.Toggle(new Rect(208, y, GUI_BUTTON_WIDTH * 2, GUI_BUTTON_HEIGHT), !custom, "STANDARD ")) {
                custom = false;
            }
            
            y+= 38;
            
            if(custom) {
                GUI.Box (new Rect(118, y, GUI_BUTTON_WIDTH*2, GUI_BUTTON_HEIGHT), custom_w[custom_index].ToString() + "x" + custom_h[custom_index].ToString() + " ");
                if(GUI.Button(new Rect(290, y ,GUI_BUTTON_WIDTH, GUI_BUTTON_HEIGHT), ">>")) {
                    // Steps forward with wrap-around; with CUSTOM_MAX 4, index 4 goes to 0.
                    custom_index = (custom_index + 1) % (CUSTOM_MAX + 1);
                }
                
                if(GUI.Button(new Rect(GUI_LEFT_BUTTON, y ,GUI_BUTTON_WIDTH, GUI_BUTTON_HEIGHT), "<<")) {
                    // Adding CUSTOM_MAX modulo CUSTOM_MAX + 1 steps back by one; with max 4, index
                    // 0 goes to 4.
                    custom_index = (custom_index + CUSTOM_MAX) % (CUSTOM_MAX+1);
                }
            }
            else {
                GUI.Box (new Rect(118, y, GUI_BUTTON_WIDTH*2, GUI_BUTTON_HEIGHT), Screen.resolutions[res_index].width.ToString() + "x" + Screen.resolutions[res_index].height.ToString() );
                if(GUI.Button(new Rect(290, y ,GUI_BUTTON_WIDTH, GUI_BUTTON_HEIGHT), ">>")) {
                    res_index = (res_index + 1) % Screen.resolutions.Length;
                    // Skips entries whose size equals the previous one, so each size appears once;
                    // the loop stops at index 0.
                    while(res_index > 0 && (Screen.resolutions[res_index].height == Screen.resolutions[res_index-1].height && Screen.resolutions[res_index].width == Screen.resolutions[res_index-1].width)) {
                        res_index = (res_index + 1) % Screen.resolutions.Length;
                    }
                }
                
                if(GUI.Button(new Rect(GUI_LEFT_BUTTON, y ,GUI_BUTTON_WIDTH, GUI_BUTTON_HEIGHT), "<<")) {
                    // Adding Length - 1 steps back by one with wrap-around.
                    res_index = (res_index + (Screen.resolutions.Length - 1)) % Screen.resolutions.Length;
                    // Skips entries equal in size to the next one, landing on the last of each run
                    // of equal sizes.
                    while(res_index < (Screen.resolutions.Length-1) && (Screen.resolutions[res_index].height == Screen.resolutions[res_index+1].height && Screen.resolutions[res_index].width == Screen.resolutions[res_index+1].width)) {
                        res_index = (res_index + (Screen.resolutions.Length - 1)) % Screen.resolutions.Length;
                    }
                }
            }
            
            
            
            y += 38;
            
            if(GUI.Toggle(new Rect(GUI_LEFT_BUTTON, y, GUI_BUTTON_WIDTH * 2, GUI_BUTTON_HEIGHT), !fullscreen, "WINDOWED ")) {
                fullscreen = false;
            }
            if(custom) {
                // Custom sizes are windowed only, so a label takes the place of the fullscreen
                // toggle.
                GUI.Box(new Rect(208, y, GUI_BUTTON_WIDTH * 2, GUI_BUTTON_HEIGHT), "NOT IN CUSTOM ");
            }
            else if(GUI.Toggle(new Rect(208, y, GUI_BUTTON_WIDTH * 2, GUI_BUTTON_HEIGHT), fullscreen, "FULL SCREEN ")) {
                fullscreen = true;
            }
            
            y += 48;
            if(GUI.Toggle(new Rect(GUI_LEFT_BUTTON, y, GUI_BUTTON_WIDTH * 2, GUI_BUTTON_HEIGHT), !bloom, "BLOOM OFF")) {
                bloom = false;
            }
            if(GUI.Toggle(new Rect(208, y, GUI_BUTTON_WIDTH * 2, GUI_BUTTON_HEIGHT), bloom, "BLOOM ON ")) {
                bloom = true;
            }
            
            y += 68;
            
            if(GUI.Button(new Rect(GUI_LEFT_BUTTON, y, 344, GUI_BUTTON_HEIGHT), "START GAME   ")) {
                if(custom) {
                    res_w = custom_w[custom_index];
                    res_h = custom_h[custom_index];
                }
                else {
                    res_w = Screen.resolutions[res_index].width;
                    res_h = Screen.resolutions[res_index].height;
                }
                
                Screen.SetResolution(res_w, res_h, fullscreen);
                // res_index is saved even in custom mode, so switching back restores it.
                PreviewLabs.PlayerPrefs.SetInt("LAUNCHER_RESOLUTION", res_index);
                PreviewLabs.PlayerPrefs.SetBool("LAUNCHER_FULLSCREEN", fullscreen);
                PreviewLabs.PlayerPrefs.SetBool("LAUNCHER_CUSTOM", custom);
                PreviewLabs.PlayerPrefs.SetInt("LAUNCHER_CUSTOM_INDEX", custom_index);
                PreviewLabs.PlayerPrefs.SetBool("LAUNCHER_BLOOM", bloom);
                PreviewLabs.PlayerPrefs.Flush();
				
                
                // During this delay OnGUI shows the starting message; then Update loads the game.
                timer = 0.25f;
                start = true;
            }
        }
    }
}
