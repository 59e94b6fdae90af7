/*
 * Holds the game-wide state: fixed screen, arena and angle constants, texture atlas rectangles,
 * palette colors, difficulty and scoring fields, and the manager objects that run play. The
 * constructor fills defaults first, then builds the input, particle, player, enemy, item, spawn,
 * cell, camera and UI objects, passing this instance to each so they all read and write the same
 * fields. InitAtlas, InitAtlasN and InitDrawing are separate steps, not called by the constructor:
 * they fill sprite rectangles and bind render layers from the UnityManager given to the
 * constructor, so they must run after construction and before drawing uses those fields. Draw then
 * sends each frame to the menu or gameplay renderer according to game_state.
 */
using System;
using UnityEngine;

namespace Ralvelia
{
    public partial class RGame
    {
        private const float LINE_THICKNESS = 8f;

        /// <summary>
        /// Half of VIEWPORT_WIDTH by VIEWPORT_HEIGHT (1280 / 2 = 640, 720 / 2 = 360). It is static
        /// and not readonly, so it is one shared value any code can reassign, and it does not
        /// follow the viewport constants if they change.
        /// </summary>
        public static UnityEngine.Vector2 SCREEN_CENTER = new UnityEngine.Vector2(640f, 360f);

        /// <summary>
        /// One sixtieth of a second (1 / 60 ≈ 0.016666668). Like the other FRAMETIME_ statics it is
        /// mutable and shared by every RGame instance.
        /// </summary>
        public static float FRAMETIME_IDEAL = 0.016666668f;

        /// <summary>
        /// 0.05 s is 1/20 of a second, three times FRAMETIME_IDEAL.
        /// </summary>
        public static float FRAMETIME_MINIMUM = 0.05f;

        /// <summary>
        /// One thirtieth of a second, twice FRAMETIME_IDEAL.
        /// </summary>
        public static float FRAMETIME_TOO_SLOW = 0.033333335f;

        /// <summary>
        /// Starts at 1 while FRAMETIME starts equal to FRAMETIME_IDEAL.
        /// </summary>
        public static float FRAMETIME_RATIO = 1f;

        public static float FRAMETIME = 0.016666668f;

        /// <summary>
        /// Sizes char_infos in the constructor, so character codes 0 through 255 each get one slot.
        /// </summary>
        public const int NUM_TEXT_CHARS = 256;

        private const float STRING_OFFSET = 0.41f;

        public const int VIEWPORT_WIDTH = 1280;

        public const int VIEWPORT_HEIGHT = 720;

        public const float TOP_BORDER = 50f;

        public const float SIDE_BORDER = 100f;

        /// <summary>
        /// ARENA_CENTER below is exactly half of these maxima (4080 / 2 = 2040, 3080 / 2 = 1540);
        /// the constructor places the starting arena edges around that center.
        /// </summary>
        public const float ARENA_MAX_WIDTH = 4080f;

        public const float ARENA_MAX_HEIGHT = 3080f;

        public static UnityEngine.Vector2 ARENA_CENTER = new UnityEngine.Vector2(2040f, 1540f);

        /// <summary>
        /// The values are radians despite the DEGREES names: DEGREES_360 is 2π, DEGREES_90 is π/2
        /// and DEGREES_1 is π/180. A degree count times DEGREES_1 gives radians, e.g. 45 ×
        /// 0.017453292 ≈ 0.7853982, which is DEGREES_45.
        /// </summary>
        public const float DEGREES_360 = 6.2831855f;

        public const float DEGREES_270 = 4.712389f;

        public const float DEGREES_180 = 3.1415927f;

        public const float DEGREES_120 = 2.0943952f;

        public const float DEGREES_90 = 1.5707964f;

        public const float DEGREES_60 = 1.0471976f;

        public const float DEGREES_45 = 0.7853982f;

        public const float DEGREES_30 = 0.5235988f;

        public const float DEGREES_15 = 0.2617994f;

        public const float DEGREES_1 = 0.017453292f;

        public const float DEGREES_0 = 0f;

        /// <summary>
        /// 180 seconds, which is three minutes.
        /// </summary>
        public static float CHALLENGE_TIME = 180f;

        /// <summary>
        /// CHALLENGES and SURVIVALS must stay declared above SCOREBOARDS: static field initializers
        /// in one file run in textual order, so moved below it they would still read 0 and
        /// SCOREBOARDS would come out as 1.
        /// </summary>
        public static int CHALLENGES = 5;

        public static int SURVIVALS = 5;

        /// <summary>
        /// 5 + 5 + 1 = 11. It is computed once at type initialization, so later changes to
        /// CHALLENGES or SURVIVALS leave it and the arrays sized from it unchanged.
        /// </summary>
        public static int SCOREBOARDS = RGame.CHALLENGES + RGame.SURVIVALS + 1;

        /// <summary>
        /// Set to 2048 in the constructor; every rectangle written by InitAtlas is a pixel position
        /// inside this size.
        /// </summary>
        public int atlas_width;

        public int atlas_height;

        /// <summary>
        /// Allocated with 53 entries in the constructor and filled, index 0 through 52, only by
        /// InitAtlas.
        /// </summary>
        public RGame.AtlasCoord[] atlas_coordinates;

        /// <summary>
        /// The companion atlas: 512 by 512, with the nine-entry atlas_coordinates_n filled by
        /// InitAtlasN.
        /// </summary>
        public int atlas_width_n;

        public int atlas_height_n;

        public RGame.AtlasCoordN[] atlas_coordinates_n;

        /// <summary>
        /// The six url_ layers are taken by InitDrawing from game_manager.render_layer_script at
        /// indices 0 to 5 in this declaration order, and are null until InitDrawing runs.
        /// </summary>
        public UnityRenderLayer url_bg;

        public UnityRenderLayer url_base;

        public UnityRenderLayer url_add;

        public UnityRenderLayer url_base2;

        public UnityRenderLayer url_rr;

        public UnityRenderLayer url_top;

        public UnityEngine.Vector2[] atlas_left_top_b;

        public UnityEngine.Vector2[] atlas_right_bottom_b;

        public UnityEngine.Vector2[] atlas_sprite_size_b;

        public UnityEngine.Vector2[] atlas_left_top_n;

        public UnityEngine.Vector2[] atlas_right_bottom_n;

        public UnityEngine.Vector2[] atlas_sprite_size_n;

        public UnityEngine.Vector2[] atlas_left_top;

        public UnityEngine.Vector2[] atlas_right_bottom;

        public UnityEngine.Vector2[] atlas_sprite_size;

        public UnityEngine.Vector2[] text_left_top;

        public UnityEngine.Vector2[] text_right_bottom;

        public UnityEngine.Vector2[] text_width_height;

        public UnityEngine.Vector2[] text_offset;

        public float[] text_advance;

        public UnityEngine.Vector3[] vertices;

        public UnityEngine.Vector2[] UVs;

        public UnityEngine.Color[] colors;

        public int numTotalQuads;

        public int quadIndex;

        public float z_offset;

        private int fade_vertex_count;

        public CharacterInfo[] char_infos;

        public int char_res_w;

        public int char_res_h;

        public int char_height;

        public int char_base;

        public bool slow_frametime;

        public bool slowdown;

        /// <summary>
        /// Current arena size and edges; the constructor sets width and height to 1500 and places
        /// the four edges around ARENA_CENTER.
        /// </summary>
        public float arena_width;

        public float arena_height;

        public float arena_corner;

        public float arena_left;

        public float arena_right;

        public float arena_top;

        public float arena_bottom;

        /// <summary>
        /// The next_ and prev_ sets start equal to the current arena (1500, 1500, corner 200) with
        /// camera scale 1, so all three sets agree until code changes one of them.
        /// </summary>
        public float next_arena_width;

        public float next_arena_height;

        public float next_arena_corner;

        public float next_camera_scale;

        public float prev_arena_width;

        public float prev_arena_height;

        public float prev_arena_corner;

        public float prev_camera_scale;

        public Stats stats;

        public Achievements achievements;

        /// <summary>
        /// Palette set in the constructor. Within each hue the plain numbered steps grow brighter,
        /// e.g. the blue channel of C_blue0 to C_blue6 goes 30, 50, 95, 145, 220, 240, 255;
        /// lettered variants such as C_blue2h, C_blue4s and C_aqua3s sit beside those steps.
        /// </summary>
        public UnityEngine.Color C_blue0;

        public UnityEngine.Color C_blue1;

        public UnityEngine.Color C_blue2;

        public UnityEngine.Color C_blue2h;

        public UnityEngine.Color C_blue3;

        public UnityEngine.Color C_blue4;

        public UnityEngine.Color C_blue4s;

        public UnityEngine.Color C_blue5;

        public UnityEngine.Color C_blue5h;

        public UnityEngine.Color C_blue6;

        public UnityEngine.Color C_orange1;

        public UnityEngine.Color C_orange2;

        public UnityEngine.Color C_orange3;

        public UnityEngine.Color C_orange4;

        public UnityEngine.Color C_orange5;

        public UnityEngine.Color C_orange6;

        public UnityEngine.Color C_orange7;

        public UnityEngine.Color C_yellow3;

        public UnityEngine.Color C_yellow4;

        public UnityEngine.Color C_yellow5;

        public UnityEngine.Color C_yellow6;

        public UnityEngine.Color C_yellow7;

        public UnityEngine.Color C_red1;

        public UnityEngine.Color C_red2;

        public UnityEngine.Color C_red3;

        public UnityEngine.Color C_red4;

        public UnityEngine.Color C_pink1;

        public UnityEngine.Color C_pink2;

        public UnityEngine.Color C_pink3;

        public UnityEngine.Color C_pink4;

        public UnityEngine.Color C_pink5;

        public UnityEngine.Color C_pink6;

        public UnityEngine.Color C_white4;

        public UnityEngine.Color C_white5;

        public UnityEngine.Color C_white6;

        public UnityEngine.Color C_white7;

        public UnityEngine.Color C_aqua2;

        public UnityEngine.Color C_aqua3;

        public UnityEngine.Color C_aqua3s;

        public UnityEngine.Color C_aqua4;

        public UnityEngine.Color C_aqua5;

        public UnityEngine.Color C_aqua6;

        public UnityEngine.Color C_black;

        /// <summary>
        /// The constructor fills this and practice_recent_word side by side with 12 entries each;
        /// the cutoffs rise from 0 to 2,500,000, so an entry added to one array needs a matching
        /// entry in the other.
        /// </summary>
        public int[] practice_recent_cutoff;

        public string[] practice_recent_word;

        public float fade_fill;

        public UnityEngine.Random random;

        public int bloom_settings;

        public float pulse;

        public float pulse_out;

        public float boost_up;

        public bool practice;

        public int wave_num;

        public int challenge;

        public bool survival;

        public float c_timer;

        public float c_speed;

        public int enemies_killed;

        public bool save_scoreboard;

        public int sparks;

        public int combo_biggest;

        public int combos_10plus;

        public int combos_50plus;

        /// <summary>
        /// recent_scores gets SCOREBOARDS × 5 = 55 slots in the constructor and
        /// recent_combos_10plus gets 10.
        /// </summary>
        public long[] recent_scores;

        public int[] recent_combos_10plus;

        public string friend_name;

        public long friend_score;

        public string player_name;

        public long player_score;

        public int player_combo;

        /// <summary>
        /// challenge_scores and challenge_combo each hold one slot per challenge, CHALLENGES = 5.
        /// </summary>
        public long[] challenge_scores;

        public int[] challenge_combo;

        /// <summary>
        /// Five profile slots that start as empty strings rather than null, so comparisons and
        /// length checks on an unused slot do not meet null.
        /// </summary>
        public string[] player_profiles;

        public string old_name;

        public bool cheats;

        public bool paused;

        public bool half_speed;

        public bool option_sfx;

        public bool option_music;

        public bool option_vsync;

        public bool option_xcam;

        public bool pause_hide;

        public float timer1;

        public float timer2;

        public bool running_slow;

        public int frame_counter_2;

        public int frame_counter_3;

        public int frame_counter_4;

        public bool reduced_effects;

        /// <summary>
        /// Starts at -1 rather than the default 0, a value that is not a valid array index.
        /// </summary>
        public int blackhole_num;

        public bool mouse_locked;

        public bool mouse_moved;

        public UnityEngine.Vector2 mouse_position;

        public UnityEngine.RaycastHit raycast_hit;

        public UnityEngine.Vector2 aim_pos;

        /// <summary>
        /// Constructor defaults: sensitivity 2, and the three distances ordered aim_dead 20 &lt;
        /// aim_full 100 &lt; aim_max 250.
        /// </summary>
        public int aim_sensitivity;

        public float aim_max;

        public float aim_full;

        public float aim_dead;

        public bool gamepad_360;

        public bool using_game_pad;

        public bool using_mouse;

        public bool[] alternating;

        /// <summary>
        /// Each d_ spawn, move and player value here has matching _max and _min fields declared
        /// below it.
        /// </summary>
        public float d_spawn_swarm;

        public float d_spawn_bomb;

        public float d_spawn_hunter;

        public float d_spawn_shell;

        public float d_spawn_blackhole;

        public int d_max_non_bombs;

        public int d_swarm_min_spawn;

        public int d_swarm_max_spawn;

        public int d_shell_spawns;

        public float d_swarm_move;

        public float d_hunter_move;

        public float d_shell_move;

        public int d_kill_goal;

        public float d_player_move;

        public float d_player_acc;

        public float d_spawn_swarm_max;

        public float d_spawn_bomb_max;

        public float d_spawn_hunter_max;

        public float d_spawn_shell_max;

        public float d_spawn_blackhole_max;

        public float d_swarm_move_max;

        public float d_hunter_move_max;

        public float d_shell_move_max;

        public float d_player_move_max;

        public float d_player_acc_max;

        public float d_spawn_swarm_min;

        public float d_spawn_bomb_min;

        public float d_spawn_hunter_min;

        public float d_spawn_shell_min;

        public float d_spawn_blackhole_min;

        public float d_swarm_move_min;

        public float d_hunter_move_min;

        public float d_shell_move_min;

        public float d_player_move_min;

        public float d_player_acc_min;

        public int sound_spawn;

        public int sound_hit;

        public int sound_shield;

        public int sound_small_die;

        public int sound_large_die;

        public int sound_bomb_die;

        public int sound_drone_spawn;

        public int sound_player_shield;

        public float music_fade;

        public float music_volume;

        public float achieve_timer;

        public string desc_challenge1;

        public string desc_challenge2;

        public string desc_waves1;

        public string desc_waves2;

        public string[] challenge_desc1;

        public string[] challenge_desc2;

        public long score_total;

        public long score_recent;

        public float score_recent_fade;

        public float wave_change_fade;

        public float scoreboard_change_fade;

        /// <summary>
        /// One manager per ParticleType, indexed by the enum's integer value.
        /// </summary>
        public ParticleManager[] particle_manager;

        public PlayerManager player_manager;

        public EnemyManager enemy_manager;

        public ItemManager item_manager;

        public SpawnManager spawn_manager;

        public CellManager cell_manager;

        /// <summary>
        /// One UIManager per UILayerTypes value; the slot index is also the layer number passed to
        /// its Initialize.
        /// </summary>
        public UIManager[] ui_manager;

        public InputManager input;

        public UnityAudioLayer audio;

        public Camera camera;

        /// <summary>
        /// Draw reads only game_state; next_game_state has no effect on which renderer runs.
        /// </summary>
        public GameState game_state;

        public GameState next_game_state;

        public int sub_state;

        public float state_timer;

        public UnityManager game_manager;

        public int start_ui;

        public int profile_selection;

        public int menu_ui;

        public int menu_state;

        public string sb_status;

        public int sb_last_page;

        public int sb_page;

        public int sb_state;

        /// <summary>
        /// sb_rank, sb_scores, sb_extras and sb_names are 10-slot arrays filled together in the
        /// constructor: ranks 1 to 10, scores and extras 0, names empty strings.
        /// </summary>
        public int[] sb_rank;

        public long[] sb_scores;

        public int[] sb_extras;

        public string[] sb_names;

        public bool show_challenge_info;

        public float ending_fade;

        public float credit_timer;

        public float wave_timer;

        public bool finished;

        public bool how_to_play;

        public bool showed_how_to_play;

        public int how_to_play_stage;

        public float bg_rot;

        public int next_c_time;

        public bool pause_menu;

        public int mouse_menu_selection;

        public int menu_selection;

        public int pause_state;

        public float pause_timer;

        public int pause_ui;

        public int temp_wave;

        public int bg_color;

        public float bg_flash;

        public float death_filter;

        public float brightness_overload;

        /// <summary>
        /// 20 values: 0 to 0.9 in steps of 0.1, written out twice.
        /// </summary>
        public float[] rand_blend;

        /// <summary>
        /// Field defaults come first, then the objects. game_manager is stored before audio is read
        /// through it, and InitializeGlobals runs after InputManager but before any other manager
        /// is built, so those managers are constructed with its values already in place.
        /// </summary>
        public RGame(UnityManager gm)
        {
            this.atlas_width_n = 512;
            this.atlas_height_n = 512;
            // Nine entries, exactly the indices 0 to 8 that InitAtlasN writes.
            this.atlas_coordinates_n = new RGame.AtlasCoordN[9];
            // One entry per character.
            this.char_infos = new CharacterInfo[RGame.NUM_TEXT_CHARS];
            this.char_res_w = 288;
            this.char_res_h = 288;
            this.char_height = 50;
            this.char_base = 40;
            this.arena_width = 1500f;
            this.arena_height = 1500f;
            this.arena_corner = 200f;
            // Edges are ARENA_CENTER ± 750, half of the 1500 width and height: left 2040 − 750 =
            // 1290, right 2040 + 750 = 2790, top 1540 − 750 = 790, bottom 1540 + 750 = 2290. The
            // 750 is a literal, so changing arena_width or arena_height here does not move these
            // edges.
            this.arena_left = RGame.ARENA_CENTER.x - 750f;
            this.arena_right = RGame.ARENA_CENTER.x + 750f;
            this.arena_top = RGame.ARENA_CENTER.y - 750f;
            this.arena_bottom = RGame.ARENA_CENTER.y + 750f;
            this.next_arena_width = 1500f;
            this.next_arena_height = 1500f;
            this.next_arena_corner = 200f;
            this.next_camera_scale = 1f;
            this.prev_arena_width = 1500f;
            this.prev_arena_height = 1500f;
            this.prev_arena_corner = 200f;
            this.prev_camera_scale = 1f;
            // Channels are written as 0–255 values divided by 255 because UnityEngine.Color takes
            // floats from 0 to 1; 30f / 255f ≈ 0.118. Every color in this list has alpha 1.
            this.C_blue0 = new UnityEngine.Color(0f, 0f, 30f / 255f, 1f);
            this.C_blue1 = new UnityEngine.Color(0f, 0f, 50f / 255f, 1f);
            this.C_blue2 = new UnityEngine.Color(5f / 255f, 5f / 255f, 95f / 255f, 1f);
            this.C_blue2h = new UnityEngine.Color(10f / 255f, 10f / 255f, 120f / 255f, 1f);
            this.C_blue3 = new UnityEngine.Color(15f / 255f, 15f / 255f, 145f / 255f, 1f);
            this.C_blue4 = new UnityEngine.Color(25f / 255f, 25f / 255f, 220f / 255f, 1f);
            this.C_blue4s = new UnityEngine.Color(90f / 255f, 40f / 255f, 200f / 255f, 1f);
            this.C_blue5 = new UnityEngine.Color(80f / 255f, 80f / 255f, 240f / 255f, 1f);
            this.C_blue5h = new UnityEngine.Color(120f / 255f, 80f / 255f, 250f / 255f, 1f);
            this.C_blue6 = new UnityEngine.Color(120f / 255f, 120f / 255f, 1f, 1f);
            this.C_orange1 = new UnityEngine.Color(45f / 255f, 20f / 255f, 0f, 1f);
            this.C_orange2 = new UnityEngine.Color(80f / 255f, 40f / 255f, 0f, 1f);
            this.C_orange3 = new UnityEngine.Color(120f / 255f, 60f / 255f, 0f, 1f);
            this.C_orange4 = new UnityEngine.Color(170f / 255f, 90f / 255f, 10f / 255f, 1f);
            this.C_orange5 = new UnityEngine.Color(185f / 255f, 100f / 255f, 20f / 255f, 1f);
            this.C_orange6 = new UnityEngine.Color(225f / 255f, 190f / 255f, 60f / 255f, 1f);
            this.C_orange7 = new UnityEngine.Color(245f / 255f, 210f / 255f, 130f / 255f, 1f);
            this.C_yellow3 = new UnityEngine.Color(155f / 255f, 160f / 255f, 0f, 1f);
            this.C_yellow4 = new UnityEngine.Color(190f / 255f, 195f / 255f, 15f / 255f, 1f);
            this.C_yellow5 = new UnityEngine.Color(225f / 255f, 230f / 255f, 40f / 255f, 1f);
            this.C_yellow6 = new UnityEngine.Color(250f / 255f, 1f, 70f / 255f, 1f);
            this.C_yellow7 = new UnityEngine.Color(1f, 1f, 150f / 255f, 1f);
            this.C_red1 = new UnityEngine.Color(45f / 255f, 0f, 0f, 1f);
            this.C_red2 = new UnityEngine.Color(80f / 255f, 5f / 255f, 0f, 1f);
            this.C_red3 = new UnityEngine.Color(130f / 255f, 15f / 255f, 0f, 1f);
            this.C_red4 = new UnityEngine.Color(185f / 255f, 25f / 255f, 0f, 1f);
            this.C_pink1 = new UnityEngine.Color(60f / 255f, 0f, 50f / 255f, 1f);
            this.C_pink2 = new UnityEngine.Color(105f / 255f, 0f, 95f / 255f, 1f);
            this.C_pink3 = new UnityEngine.Color(150f / 255f, 0f, 140f / 255f, 1f);
            this.C_pink4 = new UnityEngine.Color(195f / 255f, 10f / 255f, 185f / 255f, 1f);
            this.C_pink5 = new UnityEngine.Color(225f / 255f, 90f / 255f, 215f / 255f, 1f);
            this.C_pink6 = new UnityEngine.Color(245f / 255f, 170f / 255f, 235f / 255f, 1f);
            this.C_white4 = new UnityEngine.Color(215f / 255f, 215f / 255f, 215f / 255f, 1f);
            this.C_white5 = new UnityEngine.Color(235f / 255f, 235f / 255f, 235f / 255f, 1f);
            this.C_white6 = new UnityEngine.Color(250f / 255f, 250f / 255f, 250f / 255f, 1f);
            this.C_white7 = new UnityEngine.Color(1f, 1f, 1f, 1f);
            this.C_aqua2 = new UnityEngine.Color(10f / 255f, 100f / 255f, 120f / 255f, 1f);
            this.C_aqua3 = new UnityEngine.Color(40f / 255f, 140f / 255f, 160f / 255f, 1f);
            this.C_aqua3s = new UnityEngine.Color(0f, 150f / 255f, 170f / 255f, 1f);
            this.C_aqua4 = new UnityEngine.Color(80f / 255f, 180f / 255f, 200f / 255f, 1f);
            this.C_aqua5 = new UnityEngine.Color(120f / 255f, 210f / 255f, 230f / 255f, 1f);
            this.C_aqua6 = new UnityEngine.Color(180f / 255f, 240f / 255f, 1f, 1f);
            this.C_black = new UnityEngine.Color(0f, 0f, 0f, 1f);
            // 12 ascending cutoffs, one for each word in practice_recent_word at the same index.
            this.practice_recent_cutoff = new int[]
            {
                0,
                1000,
                2500,
                5000,
                10000,
                25000,
                50000,
                100000,
                250000,
                500000,
                1000000,
                2500000
            };
            // 12 words, the same count as practice_recent_cutoff.
            this.practice_recent_word = new string[]
            {
                "Nice",
                "Great",
                "Superb",
                "Excellent",
                "Awesome",
                "Fantastic",
                "Wonderful",
                "Astonishing",
                "Incredible",
                "Amazing",
                "Spectacular",
                "Unbelieavable"
            };
            // 11 scoreboards × 5 = 55 slots.
            this.recent_scores = new long[RGame.SCOREBOARDS * 5];
            this.recent_combos_10plus = new int[10];
            // Names start as empty strings, not null, so string operations on them work before any
            // name is set.
            this.friend_name = string.Empty;
            this.player_name = string.Empty;
            this.challenge_scores = new long[RGame.CHALLENGES];
            this.challenge_combo = new int[RGame.CHALLENGES];
            this.player_profiles = new string[]
            {
                string.Empty,
                string.Empty,
                string.Empty,
                string.Empty,
                string.Empty
            };
            this.old_name = string.Empty;
            // -1 for the same reason as start_ui, menu_ui, pause_ui and mouse_menu_selection
            // below: each starts below the lowest valid index 0.
            this.blackhole_num = -1;
            this.aim_pos = UnityEngine.Vector2.zero;
            this.aim_sensitivity = 2;
            this.aim_max = 250f;
            this.aim_full = 100f;
            this.aim_dead = 20f;
            this.gamepad_360 = true;
            this.music_fade = 1f;
            this.music_volume = 1f;
            this.desc_challenge1 = "5 unique settings and scoreboards";
            this.desc_challenge2 = "3 minutes of increasing speed/difficulty";
            this.desc_waves1 = "8 sequential waves with 1 total score";
            this.desc_waves2 = "Each wave has a kill goal";
            this.challenge_desc1 = new string[]
            {
                "Snowballs Only",
                "Snowballs, Icecubes, and Shells",
                "Snowballs and Icecubes",
                "Snowballs, Shells, and Blackholes",
                "Snowballs and Blackholes"
            };
            this.challenge_desc2 = new string[]
            {
                "Very fast speeds in a massive arena",
                "Abundant bombs and enemies",
                "Precision movement with few bombs",
                "Dramatic speed increase over time",
                "Tight arena with overwhelming enemies"
            };
            this.start_ui = -1;
            this.menu_ui = -1;
            this.sb_status = string.Empty;
            // The page count starts at 1 rather than 0.
            this.sb_last_page = 1;
            this.sb_rank = new int[]
            {
                1,
                2,
                3,
                4,
                5,
                6,
                7,
                8,
                9,
                10
            };
            this.sb_scores = new long[10];
            this.sb_extras = new int[10];
            this.sb_names = new string[]
            {
                string.Empty,
                string.Empty,
                string.Empty,
                string.Empty,
                string.Empty,
                string.Empty,
                string.Empty,
                string.Empty,
                string.Empty,
                string.Empty
            };
            this.pause_menu = true;
            this.mouse_menu_selection = -1;
            this.pause_ui = -1;
            // Ten blend steps, 0 to 0.9, repeated once to give 20 entries.
            this.rand_blend = new float[]
            {
                0f,
                0.1f,
                0.2f,
                0.3f,
                0.4f,
                0.5f,
                0.6f,
                0.7f,
                0.8f,
                0.9f,
                0f,
                0.1f,
                0.2f,
                0.3f,
                0.4f,
                0.5f,
                0.6f,
                0.7f,
                0.8f,
                0.9f
            };
            this.atlas_width = 2048;
            this.atlas_height = 2048;
            // The 53 entries stay unset until InitAtlas fills indices 0 through 52; anything
            // reading them before that call gets no usable rectangle.
            this.atlas_coordinates = new RGame.AtlasCoord[53];
            // Stored first because the next statement reads audio_layer_script through it; a null
            // gm throws a NullReferenceException on that read.
            this.game_manager = gm;
            this.audio = this.game_manager.audio_layer_script;
            // InputManager receives this instance while it is only partly built: the particle,
            // player, enemy, item, spawn, cell, camera and UI fields are all still null during its
            // constructor.
            this.input = new InputManager(this);
            // Runs before any of the managers below exists, so those manager fields are null
            // during it, and anything it sets is already in place when their constructors run.
            this.InitializeGlobals();
            // The array length is the NUM_PARTICLE_TYPES enum member cast to int, so each
            // ParticleType value below it gets one slot; ParticleManager.max_pt needs at least
            // that many entries or the indexing in the loop throws.
            this.particle_manager = new ParticleManager[(int)ParticleType.NUM_PARTICLE_TYPES];
            for (int i = 0; i < (int)ParticleType.NUM_PARTICLE_TYPES; i++)
            {
                // Casting i back to ParticleType makes slot i manage type i, with its capacity
                // taken from max_pt at the same index.
                this.particle_manager[i] = new ParticleManager((ParticleType)i, this, ParticleManager.max_pt[i]);
            }
            this.player_manager = new PlayerManager(this);
            this.enemy_manager = new EnemyManager(this);
            this.item_manager = new ItemManager(this);
            this.spawn_manager = new SpawnManager(this);
            this.cell_manager = new CellManager(this);
            this.camera = new Camera(this);
            // The UI managers are built in two passes: all objects first, then Initialize(i) on
            // each. Because of that split, every slot of ui_manager is already non-null when any
            // Initialize call runs; merged into one loop, later slots would still be null during
            // earlier calls.
            this.ui_manager = new UIManager[(int)UILayerTypes.NUM_LAYER_TYPES];
            for (int i = 0; i < (int)UILayerTypes.NUM_LAYER_TYPES; i++)
            {
                this.ui_manager[i] = new UIManager(this);
            }
            for (int i = 0; i < (int)UILayerTypes.NUM_LAYER_TYPES; i++)
            {
                // Each manager gets its own slot index as its layer number.
                this.ui_manager[i].Initialize(i);
            }
            this.paused = false;
        }

        /// <summary>
        /// Fills all 53 rectangles in pixels of the 2048 × 2048 atlas: left and top give the
        /// corner, width and height the size. The layout keeps a 1-pixel margin and 2-pixel gaps:
        /// entry 17 spans x 1 to 768 and entry 18 starts at 771, and entry 31 starts at y 771 below
        /// entry 17, whose last row is 768.
        /// </summary>
        public void InitAtlas()
        {
            this.atlas_coordinates[0].left = 1291;
            this.atlas_coordinates[0].top = 1091;
            this.atlas_coordinates[0].width = 256;
            this.atlas_coordinates[0].height = 256;
            this.atlas_coordinates[1].left = 1987;
            this.atlas_coordinates[1].top = 1;
            this.atlas_coordinates[1].width = 16;
            this.atlas_coordinates[1].height = 16;
            this.atlas_coordinates[2].left = 1675;
            this.atlas_coordinates[2].top = 1479;
            this.atlas_coordinates[2].width = 128;
            this.atlas_coordinates[2].height = 128;
            this.atlas_coordinates[3].left = 1831;
            this.atlas_coordinates[3].top = 411;
            this.atlas_coordinates[3].width = 128;
            this.atlas_coordinates[3].height = 128;
            this.atlas_coordinates[4].left = 1799;
            this.atlas_coordinates[4].top = 151;
            this.atlas_coordinates[4].width = 128;
            this.atlas_coordinates[4].height = 128;
            this.atlas_coordinates[5].left = 391;
            this.atlas_coordinates[5].top = 1573;
            this.atlas_coordinates[5].width = 128;
            this.atlas_coordinates[5].height = 128;
            this.atlas_coordinates[6].left = 1549;
            this.atlas_coordinates[6].top = 1609;
            this.atlas_coordinates[6].width = 128;
            this.atlas_coordinates[6].height = 128;
            this.atlas_coordinates[7].left = 1419;
            this.atlas_coordinates[7].top = 1609;
            this.atlas_coordinates[7].width = 128;
            this.atlas_coordinates[7].height = 128;
            this.atlas_coordinates[8].left = 1289;
            this.atlas_coordinates[8].top = 1494;
            this.atlas_coordinates[8].width = 128;
            this.atlas_coordinates[8].height = 128;
            this.atlas_coordinates[9].left = 261;
            this.atlas_coordinates[9].top = 1573;
            this.atlas_coordinates[9].width = 128;
            this.atlas_coordinates[9].height = 128;
            this.atlas_coordinates[10].left = 775;
            this.atlas_coordinates[10].top = 1349;
            this.atlas_coordinates[10].width = 768;
            this.atlas_coordinates[10].height = 143;
            this.atlas_coordinates[11].left = 1;
            this.atlas_coordinates[11].top = 1752;
            this.atlas_coordinates[11].width = 736;
            this.atlas_coordinates[11].height = 107;
            this.atlas_coordinates[12].left = 651;
            this.atlas_coordinates[12].top = 1624;
            this.atlas_coordinates[12].width = 754;
            this.atlas_coordinates[12].height = 126;
            this.atlas_coordinates[13].left = 739;
            this.atlas_coordinates[13].top = 1752;
            this.atlas_coordinates[13].width = 736;
            this.atlas_coordinates[13].height = 107;
            this.atlas_coordinates[14].left = 1541;
            this.atlas_coordinates[14].top = 1;
            this.atlas_coordinates[14].width = 256;
            this.atlas_coordinates[14].height = 512;
            this.atlas_coordinates[15].left = 775;
            this.atlas_coordinates[15].top = 1091;
            this.atlas_coordinates[15].width = 256;
            this.atlas_coordinates[15].height = 256;
            this.atlas_coordinates[16].left = 1033;
            this.atlas_coordinates[16].top = 1091;
            this.atlas_coordinates[16].width = 256;
            this.atlas_coordinates[16].height = 256;
            this.atlas_coordinates[17].left = 1;
            this.atlas_coordinates[17].top = 1;
            this.atlas_coordinates[17].width = 768;
            this.atlas_coordinates[17].height = 768;
            this.atlas_coordinates[18].left = 771;
            this.atlas_coordinates[18].top = 1;
            this.atlas_coordinates[18].width = 768;
            this.atlas_coordinates[18].height = 768;
            this.atlas_coordinates[19].left = 1;
            this.atlas_coordinates[19].top = 1573;
            this.atlas_coordinates[19].width = 128;
            this.atlas_coordinates[19].height = 128;
            this.atlas_coordinates[20].left = 517;
            this.atlas_coordinates[20].top = 1315;
            this.atlas_coordinates[20].width = 256;
            this.atlas_coordinates[20].height = 256;
            this.atlas_coordinates[21].left = 517;
            this.atlas_coordinates[21].top = 1057;
            this.atlas_coordinates[21].width = 256;
            this.atlas_coordinates[21].height = 256;
            this.atlas_coordinates[22].left = 1;
            this.atlas_coordinates[22].top = 1057;
            this.atlas_coordinates[22].width = 256;
            this.atlas_coordinates[22].height = 256;
            this.atlas_coordinates[23].left = 259;
            this.atlas_coordinates[23].top = 1057;
            this.atlas_coordinates[23].width = 256;
            this.atlas_coordinates[23].height = 256;
            this.atlas_coordinates[24].left = 131;
            this.atlas_coordinates[24].top = 1573;
            this.atlas_coordinates[24].width = 128;
            this.atlas_coordinates[24].height = 128;
            this.atlas_coordinates[25].left = 1951;
            this.atlas_coordinates[25].top = 1;
            this.atlas_coordinates[25].width = 16;
            this.atlas_coordinates[25].height = 128;
            this.atlas_coordinates[26].left = 1913;
            this.atlas_coordinates[26].top = 1;
            this.atlas_coordinates[26].width = 36;
            this.atlas_coordinates[26].height = 148;
            this.atlas_coordinates[27].left = 1799;
            this.atlas_coordinates[27].top = 1;
            this.atlas_coordinates[27].width = 36;
            this.atlas_coordinates[27].height = 148;
            this.atlas_coordinates[28].left = 1837;
            this.atlas_coordinates[28].top = 1;
            this.atlas_coordinates[28].width = 36;
            this.atlas_coordinates[28].height = 148;
            this.atlas_coordinates[29].left = 1969;
            this.atlas_coordinates[29].top = 1;
            this.atlas_coordinates[29].width = 16;
            this.atlas_coordinates[29].height = 128;
            this.atlas_coordinates[30].left = 1875;
            this.atlas_coordinates[30].top = 1;
            this.atlas_coordinates[30].width = 36;
            this.atlas_coordinates[30].height = 148;
            this.atlas_coordinates[31].left = 1;
            this.atlas_coordinates[31].top = 771;
            this.atlas_coordinates[31].width = 1020;
            this.atlas_coordinates[31].height = 284;
            // The widest reach in the table: 1023 + 1020 = 2043, still inside the 2048-pixel
            // width.
            this.atlas_coordinates[32].left = 1023;
            this.atlas_coordinates[32].top = 805;
            this.atlas_coordinates[32].width = 1020;
            this.atlas_coordinates[32].height = 284;
            this.atlas_coordinates[33].left = 521;
            this.atlas_coordinates[33].top = 1573;
            this.atlas_coordinates[33].width = 128;
            this.atlas_coordinates[33].height = 128;
            this.atlas_coordinates[34].left = 1805;
            this.atlas_coordinates[34].top = 1481;
            this.atlas_coordinates[34].width = 128;
            this.atlas_coordinates[34].height = 128;
            this.atlas_coordinates[35].left = 1831;
            this.atlas_coordinates[35].top = 541;
            this.atlas_coordinates[35].width = 128;
            this.atlas_coordinates[35].height = 128;
            this.atlas_coordinates[36].left = 1831;
            this.atlas_coordinates[36].top = 671;
            this.atlas_coordinates[36].width = 128;
            this.atlas_coordinates[36].height = 128;
            this.atlas_coordinates[37].left = 1807;
            this.atlas_coordinates[37].top = 1091;
            this.atlas_coordinates[37].width = 128;
            this.atlas_coordinates[37].height = 128;
            this.atlas_coordinates[38].left = 259;
            this.atlas_coordinates[38].top = 1315;
            this.atlas_coordinates[38].width = 256;
            this.atlas_coordinates[38].height = 256;
            this.atlas_coordinates[39].left = 1799;
            this.atlas_coordinates[39].top = 281;
            this.atlas_coordinates[39].width = 128;
            this.atlas_coordinates[39].height = 128;
            this.atlas_coordinates[40].left = 1;
            this.atlas_coordinates[40].top = 1315;
            this.atlas_coordinates[40].width = 256;
            this.atlas_coordinates[40].height = 256;
            this.atlas_coordinates[41].left = 1805;
            this.atlas_coordinates[41].top = 1351;
            this.atlas_coordinates[41].width = 128;
            this.atlas_coordinates[41].height = 128;
            this.atlas_coordinates[42].left = 1549;
            this.atlas_coordinates[42].top = 1091;
            this.atlas_coordinates[42].width = 256;
            this.atlas_coordinates[42].height = 256;
            this.atlas_coordinates[43].left = 1541;
            this.atlas_coordinates[43].top = 515;
            this.atlas_coordinates[43].width = 288;
            this.atlas_coordinates[43].height = 288;
            this.atlas_coordinates[44].left = 1807;
            this.atlas_coordinates[44].top = 1221;
            this.atlas_coordinates[44].width = 128;
            this.atlas_coordinates[44].height = 128;
            this.atlas_coordinates[45].left = 1545;
            this.atlas_coordinates[45].top = 1349;
            this.atlas_coordinates[45].width = 128;
            this.atlas_coordinates[45].height = 128;
            this.atlas_coordinates[46].left = 1675;
            this.atlas_coordinates[46].top = 1349;
            this.atlas_coordinates[46].width = 128;
            this.atlas_coordinates[46].height = 128;
            this.atlas_coordinates[47].left = 1545;
            this.atlas_coordinates[47].top = 1479;
            this.atlas_coordinates[47].width = 128;
            this.atlas_coordinates[47].height = 128;
            this.atlas_coordinates[48].left = 775;
            this.atlas_coordinates[48].top = 1494;
            this.atlas_coordinates[48].width = 512;
            this.atlas_coordinates[48].height = 128;
            // Index order does not follow position: in the column at x 1929, entries 51, 52 and 49
            // stack at tops 197, 263 and 329, stepping 66 = 64 + 2, while entry 50 sits at x 1951.
            this.atlas_coordinates[49].left = 1929;
            this.atlas_coordinates[49].top = 329;
            this.atlas_coordinates[49].width = 64;
            this.atlas_coordinates[49].height = 64;
            this.atlas_coordinates[50].left = 1951;
            this.atlas_coordinates[50].top = 131;
            this.atlas_coordinates[50].width = 64;
            this.atlas_coordinates[50].height = 64;
            this.atlas_coordinates[51].left = 1929;
            this.atlas_coordinates[51].top = 197;
            this.atlas_coordinates[51].width = 64;
            this.atlas_coordinates[51].height = 64;
            this.atlas_coordinates[52].left = 1929;
            this.atlas_coordinates[52].top = 263;
            this.atlas_coordinates[52].width = 64;
            this.atlas_coordinates[52].height = 64;
        }

        /// <summary>
        /// Fills the nine rectangles, indices 0 through 8, of the 512 × 512 companion atlas with
        /// the same margin and gap rule. Entry 4 covers x 1 to 256 and entry 0 starts at 259; entry
        /// 3 ends at y 128 and entry 0 starts at 131. Like InitAtlas, it must run before anything
        /// reads atlas_coordinates_n.
        /// </summary>
        public void InitAtlasN()
        {
            this.atlas_coordinates_n[0].left = 259;
            this.atlas_coordinates_n[0].top = 131;
            this.atlas_coordinates_n[0].width = 128;
            this.atlas_coordinates_n[0].height = 128;
            this.atlas_coordinates_n[1].left = 1;
            this.atlas_coordinates_n[1].top = 259;
            this.atlas_coordinates_n[1].width = 128;
            this.atlas_coordinates_n[1].height = 128;
            this.atlas_coordinates_n[2].left = 131;
            this.atlas_coordinates_n[2].top = 261;
            this.atlas_coordinates_n[2].width = 128;
            this.atlas_coordinates_n[2].height = 128;
            this.atlas_coordinates_n[3].left = 259;
            this.atlas_coordinates_n[3].top = 1;
            this.atlas_coordinates_n[3].width = 128;
            this.atlas_coordinates_n[3].height = 128;
            this.atlas_coordinates_n[4].left = 1;
            this.atlas_coordinates_n[4].top = 1;
            this.atlas_coordinates_n[4].width = 256;
            this.atlas_coordinates_n[4].height = 256;
            this.atlas_coordinates_n[5].left = 389;
            this.atlas_coordinates_n[5].top = 133;
            this.atlas_coordinates_n[5].width = 64;
            this.atlas_coordinates_n[5].height = 64;
            this.atlas_coordinates_n[6].left = 389;
            this.atlas_coordinates_n[6].top = 199;
            this.atlas_coordinates_n[6].width = 64;
            this.atlas_coordinates_n[6].height = 64;
            // Entries 7, 8, 5 and 6 stack in the column at x 389 with tops 1, 67, 133 and 199,
            // each 66 = 64 + 2 pixels below the one before.
            this.atlas_coordinates_n[7].left = 389;
            this.atlas_coordinates_n[7].top = 1;
            this.atlas_coordinates_n[7].width = 64;
            this.atlas_coordinates_n[7].height = 64;
            this.atlas_coordinates_n[8].left = 389;
            this.atlas_coordinates_n[8].top = 67;
            this.atlas_coordinates_n[8].width = 64;
            this.atlas_coordinates_n[8].height = 64;
        }

        /// <summary>
        /// Binds the six url_ layers by fixed index, so game_manager.render_layer_script needs at
        /// least six entries or the indexing throws. It also sets the Unity camera reached through
        /// game_manager.camera_script to clear to C_blue0 (0, 0, 30/255), which the constructor has
        /// already set.
        /// </summary>
        public void InitDrawing()
        {
            this.url_bg = this.game_manager.render_layer_script[0];
            this.url_base = this.game_manager.render_layer_script[1];
            this.url_add = this.game_manager.render_layer_script[2];
            this.url_base2 = this.game_manager.render_layer_script[3];
            this.url_rr = this.game_manager.render_layer_script[4];
            this.url_top = this.game_manager.render_layer_script[5];
            this.game_manager.camera_script.camera.backgroundColor = this.C_blue0;
        }

        /// <summary>
        /// Only GS_GAMEPLAY goes to GameplayDraw; every other GameState value, including any added
        /// to the enum later, falls through to MenuDraw. The check reads game_state rather than
        /// next_game_state, so a pending switch is still drawn with the current state.
        /// </summary>
        public void Draw()
        {
            if (this.game_state != GameState.GS_GAMEPLAY)
            {
                this.MenuDraw();
                return;
            }
            this.GameplayDraw();
        }
    }
}
