/*
 * Represents one pooled on-screen widget (HUD meter, score, combo popup, menu page, credit line or
 * message) and does both its per-frame animation and its drawing. The manager at
 * game.ui_manager[owner] activates an element through Create, which sets its identity, clears its
 * text and calls Initialize. Initialize resets the animation fields and starts a fade-in from zero
 * alpha. Each Update moves alpha toward 1 or 0 and advances the anim_state fields by type. When a
 * fade-out that FadeAndDie started reaches zero, Update clears alive and decrements the owner's
 * num_elements. Draw picks a routine by type; those routines read the anim_state fields that
 * Update wrote, plus game state, and pass the element's alpha into the text and box helpers.
 */
using UnityEngine;

namespace Ralvelia
{
	/// <summary>
	/// One reusable widget whose behaviour depends entirely on its type. The same instance can be
	/// re-created as a different type, because Create and Initialize overwrite every field that
	/// Update and Draw read by type, except anim_state5.
	/// </summary>
	public class UIElement
	{
		// Text Size
		public const float LARGE_STRING = 22f;
		/// <summary>
		/// Base font sizes for the large and small text helpers, which multiply them by the scale
		/// they are given. For example, a small string at scale 0.75 is drawn at 14 * 0.75 = 10.5.
		/// </summary>
		public const float SMALL_STRING = 14f;
		// Conversion Number
		public const float CONVERT = 1f / 255f;
		// Pixel Offset
		public const float STRING_OFFSET = 1f;
		// Box Texture Scale
		public const float BOX_SCALE = 1f / 64f;	

		/// <summary>
		/// Game reference used for every draw call, every colour and the shared counters such as
		/// ui_manager and boost_up. It is set only by the constructor.
		/// </summary>
		RGame game;
		public int element_num; // This UIElement's number in the manager array.
		public UIElementType type; // This UIElement's type.
		public int sort; // This UIElement's sort order in the UI.
		/// <summary>
		/// Starts false in the constructor and is set true by Initialize. Update clears it once a
		/// FadeAndDie fade-out has reached zero alpha.
		/// </summary>
		public bool alive; // Is this one active.

		public bool menu; // Is this a selectable menu item (in the selection loop).
		
		public Vector2 position; // UI Position.
		public float rotation; // For animation.
		/// <summary>
		/// Multiplies the alpha of everything drawn through the helpers below. Update keeps it
		/// clamped to 0..1.
		/// </summary>
		public float alpha; // For alpha fades (0 to 1).
		
		/// <summary>
		/// Index into game.ui_manager; that manager's num_elements is decremented exactly once when
		/// this element finishes dying.
		/// </summary>
		public int owner; // Manager that owns this module.
		public bool fade_in; // Should be fading ui element in.
		public bool fade_die; // Should be fading ui element out.
		public bool done_fading; // Flip-Flops for fades.

		/// <summary>
		/// Alpha change per update is fade_speed * RGame.FRAMETIME, so a full fade takes 1 /
		/// (fade_speed * FRAMETIME) updates. Initialize sets it to 4, or to 1 for LEVEL_UP.
		/// </summary>
		public float fade_speed; // Individual speed of the fade for controling fade animations on msgs.
		// Various Animation Settings (required for Special UI Element Animations).
		public float anim_state; // Main 0 to 2*PI animation state.
		/// <summary>
		/// In most types Update sets this to 0.5 + 0.5 * sin(anim_state). Draw routines use it as a
		/// 0..1 pulse for colour lerps.
		/// </summary>
		public float anim_state2; // Usually 0 to PI animation state secondary. (Normalized -> 0 to 1)
		/// <summary>
		/// Usually a flash value that Update decays toward 0 at a fixed rate per FRAMETIME, so
		/// setting it to 1 gives a flash that fades. For LEVEL_PROGRESS and BOOST_METER it holds
		/// the fill fraction instead.
		/// </summary>
		public float anim_state3; // Usually 0 to 1 animation state secondary.
		/// <summary>
		/// For most types another decaying 0..1 flash. For CREDIT and ACHIEVEMENT_ADD, Update
		/// treats a positive value as a delay that holds alpha at 0.
		/// </summary>
		public float anim_state4; // Usually 0 to 1 animation state secondary.
		public float anim_state5; // Usually 0 to 1 animation state secondary.
		public string display_string; // Display String.
		public string display_string2; // Display String.
		public string display_string3; // Display String.

		public bool unlocked;
		/// <summary>
		/// Countdown in FRAMETIME units. Initialize sets -1, which JUST_TEXT and CREDIT types treat
		/// as no timer. When it reaches 0, Update calls FadeAndDie.
		/// </summary>
		public float death_timer;
		/// <summary>
		/// Used by ACHIEVEMENT_ADD as a one-shot trigger: Update clears it and plays a sound cue
		/// the first time alpha passes 0.5.
		/// </summary>
		public bool flash;
		
		// Initial Constructor
		public UIElement(RGame g)
		{
			// The element starts inactive; nothing sets alive to true until Create runs
			// Initialize.
			game = g;
			alive = false;
		}

		// 1 RGame.DEGREES_360 circle / 48 increments = ANGLE_INC
		public static int INCREMENTS = 48;
		/// <summary>
		/// One 48th of a full turn in RGame's angle units. DrawLevelProgress centres ring segment i
		/// at ANGLE_INC * (i + 0.5).
		/// </summary>
		public static float ANGLE_INC = RGame.DEGREES_360 / INCREMENTS;
		/// <summary>
		/// Radius, measured from the element's position, at which DrawLevelProgress places the ring
		/// segments.
		/// </summary>
		public static float SEGMENT_DIST = 477.5f;

		// General Create
		public void Create(Vector2 pos, int e_num, int s, UIElementType ut, int o, string s1)
		{
			// The base Create must run first because it resets all three display strings to empty.
			// Assigning afterwards keeps the text that was passed in.
			Create(pos, e_num, s, ut, o);
			display_string = s1;
		}
		public void Create(Vector2 pos, int e_num, int s, UIElementType ut, int o, string s1, string s2)
		{
			Create(pos, e_num, s, ut, o);
			display_string = s1;
			display_string2 = s2;
		}
		public void Create(Vector2 pos, int e_num, int s, UIElementType ut, int o, string s1, string s2, string s3)
		{
			Create(pos, e_num, s, ut, o);
			display_string = s1;
			display_string2 = s2;
			display_string3 = s3;
		}
		/// <summary>
		/// Base overload that all other Create overloads call.
		/// </summary>
		public void Create(Vector2 pos, int e_num, int s, UIElementType ut, int o)
		{
			position = pos;
			// The type must be set before Initialize runs, because Initialize's switch chooses
			// fade_speed and death_timer by type.
			type = ut;
			element_num = e_num;
			sort = s;
			// Clears text left over from a previous use of this pooled instance.
			display_string = string.Empty;
			display_string2 = string.Empty;
			display_string3 = string.Empty;
			owner = o;
			
			// Activates the element and restarts its fade-in, so it appears gradually from the
			// next Update on.
			Initialize();
		}
		
		// Reset All Animations.
		public void Initialize()
		{
			// Resets alive, fade flags and animation values so a reused element does not inherit
			// its previous state.
			alive = true;
			menu = false;
			unlocked = true;
			// Starting at zero alpha with fade_in set means the element is invisible on its first
			// draw and ramps up over the following updates.
			alpha = 0f;
			fade_in = true;
			fade_die = false;
			done_fading = false;
			flash = false;
			paused = true;
			// Animations
			fade_speed = 4f;
			anim_state = 0f;
			anim_state2 = 0f;
			anim_state3 = 0f;
			anim_state4 = 0f;
			rotation = 0f;
			death_timer = -1f;
			
			// LEVEL_UP fades in at a quarter of the default speed. Combo meters get a 0.8 timer
			// here as a base that PostInitialize later extends.
			switch (type)
			{
			case UIElementType.LEVEL_UP:
				fade_speed = 1f;
				break;
			case UIElementType.COMBO_METER:
			case UIElementType.COMBO_METER2:
				death_timer = 0.8f;
				break;
			}
		}

		// Set death timer after shown data and size is known.
		public void PostInitialize()
		{
			switch (type)
			{
			case UIElementType.COMBO_METER:
			case UIElementType.COMBO_METER2:
				// total / 5 is long integer division before the float multiply. For example, total
				// 23 and tex_index 3 give 0.8 + 4 * 0.1 + 0.3 = 1.5. Other types are left
				// unchanged.
				death_timer = 0.8f + (total / 5) * 0.1f + ((tex_index > 1) ? 0.3f : 0f);
				break;
			}
		}
		
		public bool paused;

		public long total;
		public int tex_index;
		
		// Universal UI Updates
		public void Update()
		{
			// Fading
			if (fade_in)
			{
				// While fading in, alpha climbs to 1 and stays there. Otherwise it falls to 0. The
				// death branch runs only on a later update that starts with alpha already at 0, so
				// removal lags the end of the fade by one update.
				if (alpha < 1f)
					alpha = Mathf.Min(1f, alpha + fade_speed * RGame.FRAMETIME);
			}
			else if (alpha > 0f)
				alpha = Mathf.Max(0f, alpha - fade_speed * RGame.FRAMETIME);
			else if (fade_die && alive)
			{
				// The alive check keeps the owner's count from being decremented again on later
				// updates while fade_die is still set.
				alive = false;
				game.ui_manager[owner].num_elements--;
			}
			
			switch (type)
			{
			case UIElementType.LEVEL_PROGRESS:
				// The fill fraction for the ring comes from c_speed in challenge mode, or from
				// kills over the goal otherwise. The cast to float avoids integer division. For
				// example, 15 of 60 kills gives 0.25, and DrawLevelProgress then lights (int)(48 *
				// 0.25) = 12 segments.
				if (game.challenge > -1)
				{
					anim_state3 = game.c_speed;
				}
				else
				{
					anim_state3 = (float)game.enemies_killed / game.d_kill_goal;
				}
				
				// In sub_state 4, anim_state4 is forced to 1 every update, so after the decay
				// below it stays just under 1, and the pulse runs three times faster. Once that
				// state ends, anim_state4 decays to 0 over about 1 / FRAMETIME updates.
				if (game.sub_state == 4)
				{
					anim_state4 = 1f;
					// The modulo keeps the phase inside 0..DEGREES_360 so it does not grow without
					// bound.
					anim_state = (anim_state + 0.15f * RGame.FRAMETIME_RATIO) % RGame.DEGREES_360;
				}
				else
					anim_state = (anim_state + 0.05f * RGame.FRAMETIME_RATIO) % RGame.DEGREES_360;
				
				anim_state4 = Mathf.Max(0f, anim_state4 - RGame.FRAMETIME * 1.0f);
				anim_state2 = 0.5f + Mathf.Sin(anim_state) * 0.5f;
				break;
			case UIElementType.BOOST_METER:
				// While boosting, anim_state4 gains a fixed 0.1 per update, not scaled by frame
				// time, and then loses FRAMETIME below. The net rise per update is therefore 0.1 -
				// FRAMETIME, capped at 1.
				if (game.player_manager.player[0].boosting)
				{
					anim_state4 = Mathf.Min(1f, anim_state4 + 0.1f);
					anim_state = (anim_state + 0.1f * RGame.FRAMETIME_RATIO) % RGame.DEGREES_360;
				}
				else
					anim_state = (anim_state + 0.05f * RGame.FRAMETIME_RATIO) % RGame.DEGREES_360;
				
				// DrawBoostMeter uses this value directly as the fill fraction of the bar's full
				// width.
				anim_state3 = game.player_manager.player[0].boost_meter;	
				anim_state4 = Mathf.Max(0f, anim_state4 - RGame.FRAMETIME * 1.0f);
				// This decays a game-wide value, so game.boost_up only falls while a BOOST_METER
				// element is being updated.
				game.boost_up = Mathf.Max(0f, game.boost_up - RGame.FRAMETIME * 1.0f);
				anim_state2 = 0.5f + Mathf.Sin(anim_state) * 0.5f;
				break;
			case UIElementType.SCORE_TOTAL:
				anim_state = (anim_state + 0.05f * RGame.FRAMETIME_RATIO) % RGame.DEGREES_360;
				anim_state2 = 0.5f + Mathf.Sin(anim_state) * 0.5f;
				
				// A rise in the score since the last update restarts the flash at 1. total then
				// remembers the new score for the next comparison. The decay below runs in the
				// same update, so the flash starts at 1 - 3 * FRAMETIME.
				if (game.score_total > total)
					anim_state3 = 1f;
				
				total = game.score_total;
				
				anim_state3 = Mathf.Max(0f, anim_state3 - RGame.FRAMETIME * 3.0f);
				break;
			case UIElementType.COMBO_METER:
			case UIElementType.COMBO_METER2:
				// Death Timer.
				death_timer = Mathf.Max(0f, death_timer - RGame.FRAMETIME * 1.0f);
				if (death_timer == 0f)
				{
					FadeAndDie();
				}
				
				// anim_state is not wrapped here, because the combo draw routines add it to the
				// text scale. The popup therefore keeps growing slowly until it is gone.
				anim_state += 0.003f * RGame.FRAMETIME_RATIO;
				break;
			case UIElementType.PAUSE_MENU:
				anim_state = (anim_state + 0.025f * RGame.FRAMETIME_RATIO) % RGame.DEGREES_360;
				anim_state2 = 0.5f + Mathf.Sin(anim_state) * 0.5f;
				anim_state3 = Mathf.Max(0f, anim_state3 - RGame.FRAMETIME * 3.0f);
				anim_state4 = Mathf.Max(0f, anim_state4 - RGame.FRAMETIME * 3.0f);
				break;
			case UIElementType.HOW_TO_PLAY:
				anim_state = (anim_state + 0.05f * RGame.FRAMETIME_RATIO) % RGame.DEGREES_360;
				anim_state2 = 0.5f + Mathf.Sin(anim_state) * 0.5f;
				anim_state3 = Mathf.Max(0f, anim_state3 - RGame.FRAMETIME * 2.0f);
				anim_state4 = Mathf.Max(0f, anim_state4 - RGame.FRAMETIME * 2.0f);
				break;
			// Phase one grows anim_state3 by 0.0008 per FRAMETIME_RATIO until it reaches 0.07,
			// which takes 88 updates at a ratio of 1. Crossing that value starts a yellow flash
			// through anim_state4 and doubles the fade speed.
			case UIElementType.LEVEL_UP:
				if (anim_state3 < 0.07f)
				{
					anim_state3 += 0.0008f * RGame.FRAMETIME_RATIO;
					if (anim_state3 >= 0.07f)
					{
						// Begin Text Fade.
						anim_state4 = 1f;
						fade_speed = 2f;
					}
				}
				else
				{
					// Phase two keeps growing anim_state3, which DrawLevelUp adds to the text
					// scale, while the flash decays over about 1 / FRAMETIME updates. When the
					// flash ends, the fade-out starts at fade_speed 2.
					anim_state4 = Mathf.Max(0f, anim_state4 - RGame.FRAMETIME * 1.0f);
					anim_state3 += 0.0008f * RGame.FRAMETIME_RATIO;
					
					if (anim_state4 == 0f)
					{
						// Die
						FadeAndDie();
					}
				}
				break;
			case UIElementType.FIREBALL:
				anim_state = (anim_state + 0.05f * RGame.FRAMETIME_RATIO) % RGame.DEGREES_360;
				anim_state2 = 0.5f + Mathf.Sin(anim_state) * 0.5f;
				break;
			case UIElementType.RALVELIA:
				anim_state = (anim_state + 0.05f * RGame.FRAMETIME_RATIO) % RGame.DEGREES_360;
				anim_state2 = 0.5f + Mathf.Sin(anim_state) * 0.5f;
				break;
			case UIElementType.MAIN_MENU:
			case UIElementType.DIFFICULTY_SELECT:
				anim_state = (anim_state + 0.05f * RGame.FRAMETIME_RATIO) % RGame.DEGREES_360;
				anim_state2 = 0.5f + Mathf.Sin(anim_state) * 0.5f;
				anim_state3 = Mathf.Max(0f, anim_state3 - RGame.FRAMETIME * 3.0f);
				anim_state4 = Mathf.Max(0f, anim_state4 - RGame.FRAMETIME * 3.0f);
				break;
			case UIElementType.JUST_TEXT:
			case UIElementType.JUST_TEXT_MINOR:	
				anim_state = (anim_state + 0.05f * RGame.FRAMETIME_RATIO) % RGame.DEGREES_360;
				anim_state2 = 0.5f + Mathf.Sin(anim_state) * 0.5f;
				anim_state3 = Mathf.Max(0f, anim_state3 - RGame.FRAMETIME * 3.0f);
				anim_state4 = Mathf.Max(0f, anim_state4 - RGame.FRAMETIME * 3.0f);
				// -1 from Initialize means the text never expires. Any value above -1, including 0
				// or a fraction below 0, clamps to 0 within one update and starts the fade-out.
				if (death_timer > -1f)
				{		
					death_timer = Mathf.Max(0f, death_timer - RGame.FRAMETIME);
					if (death_timer == 0f)
					{
						// Die
						FadeAndDie();
					}
				}
				break;
			case UIElementType.CREDIT:	
			case UIElementType.CREDIT_TITLE:	
				anim_state = (anim_state + 0.05f * RGame.FRAMETIME_RATIO) % RGame.DEGREES_360;
				anim_state2 = 0.5f + Mathf.Sin(anim_state) * 0.5f;
				anim_state4 = Mathf.Max(0f, anim_state4 - RGame.FRAMETIME);
				
				// While the anim_state4 delay runs, alpha is forced back to 0 after the fade code
				// has raised it, so the line stays hidden and does not move. After the delay it
				// fades in and y drops by 0.75 each update, a step not scaled by frame time.
				if (anim_state4 <= 0f)
				{
					position.y -= 0.75f;
				}
				else
				{
					alpha = 0f;
				}

				// Same expiry rule as JUST_TEXT: any value above -1 counts down and then fades the
				// credit out.
				if (death_timer > -1f)
				{		
					death_timer = Mathf.Max(0f, death_timer - RGame.FRAMETIME);
					if (death_timer == 0f)
					{
						// Die
						FadeAndDie();
					}
				}
				break;
			case UIElementType.WAVE_SELECT:
			case UIElementType.CHALLENGE_SELECT:
				anim_state = (anim_state + 0.05f * RGame.FRAMETIME_RATIO) % RGame.DEGREES_360;
				anim_state2 = 0.5f + Mathf.Sin(anim_state) * 0.5f;
				// anim_state3 eases toward 1 while game.show_challenge_info is set and back toward
				// 0 otherwise, at 3 * FRAMETIME per update. The select screens fade their
				// scoreboard title by 1 - anim_state3.
				if (game.show_challenge_info)
					anim_state3 = Mathf.Min(1f, anim_state3 + RGame.FRAMETIME * 3f);
				else
					anim_state3 = Mathf.Max(0f, anim_state3 - RGame.FRAMETIME * 3f);
				
				anim_state4 = Mathf.Max(0f, anim_state4 - RGame.FRAMETIME * 2.0f);
				break;
			case UIElementType.ACHIEVEMENT_ADD:
				// A positive anim_state4 is a start delay that keeps the banner at zero alpha.
				// Neither the pulse nor the timer advances until it runs out.
				if (anim_state4 > 0f)
				{
					alpha = 0f;
					anim_state4 = Mathf.Max(0f, anim_state4 - RGame.FRAMETIME);
				}
				else
				{
					// flash is cleared before the cue plays, so the sound fires only once, partway
					// through the fade-in.
					if (flash && alpha > 0.5f && type == UIElementType.ACHIEVEMENT_ADD)
					{
						// Echo
						flash = false;
						game.audio.PlayCue(4);
					}
					anim_state = (anim_state + 0.08f * RGame.FRAMETIME_RATIO) % RGame.DEGREES_360;
					anim_state2 = 0.5f + 0.5f * Mathf.Sin(anim_state);
					
					// Unlike JUST_TEXT and CREDIT, the timer runs only when it is strictly
					// positive. The -1 from Initialize, or an exact 0, never expires here.
					if (death_timer > 0f)
					{
						death_timer = Mathf.Max(0f, death_timer - RGame.FRAMETIME);
						if (death_timer <= 0f)
						{
							// Start Fade Out.
							FadeAndDie();
						}
					}
				}
				break;
			// Covers the types without their own case, such as SURVIVAL_SELECT and the options,
			// achievement and profile menus: a slow pulse and fast decay of both flash values.
			default:
				anim_state = (anim_state + 0.025f * RGame.FRAMETIME_RATIO) % RGame.DEGREES_360;
				anim_state2 = 0.5f + Mathf.Sin(anim_state) * 0.5f;
				anim_state3 = Mathf.Max(0f, anim_state3 - RGame.FRAMETIME * 3.0f);
				anim_state4 = Mathf.Max(0f, anim_state4 - RGame.FRAMETIME * 3.0f);
				break;
			}
		}
		
		/// <summary>
		/// Only sets flags. Update then lowers alpha at the current fade_speed and deactivates the
		/// element once alpha has reached 0. Calling it again while dying changes nothing.
		/// </summary>
		public void FadeAndDie()
		{
			fade_die = true;
			fade_in = false;
		}
		
		#region Game Draw Stuff
		
		/// <summary>
		/// Chooses one routine by type. A type with no case here draws nothing.
		/// </summary>
		public void Draw()
		{
			switch (type)
			{
			case UIElementType.LEVEL_PROGRESS:
				DrawLevelProgress();
				break;
			case UIElementType.BOOST_METER:
				DrawBoostMeter();
				break;
			case UIElementType.SCORE_TOTAL:
				DrawScoreTotal();
				break;
			case UIElementType.COMBO_METER:
				DrawComboMeter();
				break;
			case UIElementType.COMBO_METER2:
				DrawComboMeter2();
				break;
			case UIElementType.LEVEL_UP:
				DrawLevelUp();
				break;
			case UIElementType.PAUSE_MENU:
				DrawPauseMenu();
				break;
			case UIElementType.FIREBALL:
				DrawFireball();
				break;
			case UIElementType.RALVELIA:
				DrawRalvelia();
				break;
			case UIElementType.DIFFICULTY_SELECT:
				DrawDifficultySelect();
				break;
			case UIElementType.MAIN_MENU:
				DrawMainMenu();
				break;
			case UIElementType.JUST_TEXT:	
				DrawJustText();
				break;
			case UIElementType.JUST_TEXT_MINOR:	
				DrawJustTextMinor();
				break;
			case UIElementType.CREDIT:	
				DrawCredit();
				break;
			case UIElementType.CREDIT_TITLE:	
				DrawCreditTitle();
				break;
			case UIElementType.WAVE_SELECT:	
				DrawWaveSelect();
				break;
			case UIElementType.CHALLENGE_SELECT:	
				DrawChallengeSelect();
				break;
			case UIElementType.HOW_TO_PLAY:	
				DrawHowToPlay();
				break;
			case UIElementType.SURVIVAL_SELECT:	
				DrawSurvivalSelect();
				break;
			case UIElementType.OPTIONS_MENU:	
				DrawOptionsMenu();
				break;
			case UIElementType.ACHIEVEMENT_MENU:	
				DrawAchievementMenu();
				break;
			case UIElementType.ACHIEVEMENT_ADD:	
				DrawAchievementAdd();
				break;
			case UIElementType.PROFILE_MENU:	
				DrawProfileMenu();
				break;
			case UIElementType.PROFILE_SIMPLE:	
				DrawProfileSimple();
				break;
			}
		}
		
		#region How To Play
		
		public void DrawHowToPlay()
		{
			Color c;
			// The panel is centred on the screen, not on position. Only the text column below is
			// placed relative to the element.
			Vector2 pos = RGame.SCREEN_CENTER;
			
			// Two overlapping translucent quads form the backdrop, and two thin pulsing lines mark
			// its edges 252 units above and below centre.
			game.DrawQuadUI(pos, 800, 250, game.C_blue2, 0.6f * alpha, 33);
			game.DrawQuadUI(pos, 600, 250, game.C_blue1, 0.6f * alpha, 34);
			
			c = Color.Lerp(game.C_orange5, game.C_yellow4, anim_state2);
			
			game.DrawQuadUI(pos - Vector2.up * 252f, 800f, 3f, c, alpha, 35);
			game.DrawQuadUI(pos + Vector2.up * 252f, 800f, 3f, c, alpha, 35);			
			
			pos = position - Vector2.up * 215f;
			
			DrawTitleBar(pos, "HOW TO PLAY");

			c = Color.Lerp(game.C_blue5, game.C_blue6, anim_state2 * 0.5f);			
			Color bc = game.C_blue1;
			Color ha = Color.Lerp(game.C_orange5, game.C_orange6, anim_state2 * 0.5f);
			Color hb = game.C_orange3;
			
			// Each entry is a heading with a description 30 units below it. The next heading
			// follows 50 units further down.
			pos.y += 75f;
			
			DrawStringSmallShadow("DODGE", pos, 1.2f, StringOffset.CENTER, ha, hb, 255f);
			pos.y += 30f;
			DrawStringSmallShadow("Enemies kill you, so don't get hit", pos, 0.9f, StringOffset.CENTER, c, bc, 255f);
			
			pos.y += 50f;
			
			DrawStringSmallShadow("TRIGGER", pos, 1.2f, StringOffset.CENTER, ha, hb, 255f);
			pos.y += 30f;
			DrawStringSmallShadow("Get close to bombs to trigger them, but don't hit them", pos, 0.9f, StringOffset.CENTER, c, bc, 255f);	

			pos.y += 50f;
						
			DrawStringSmallShadow("DESTROY", pos, 1.2f, StringOffset.CENTER, ha, hb, 255f);
			pos.y += 30f;
			DrawStringSmallShadow("Bombs detonate after 3 seconds, kill enemies (but not you)", pos, 0.9f, StringOffset.CENTER, c, bc, 255f); 			
			
			pos.y += 50f;
			
			DrawStringSmallShadow("BOOST", pos, 1.2f, StringOffset.CENTER, ha, hb, 255f);
			pos.y += 30f;
			DrawStringSmallShadow("Hold button to boost, collect sparks to add boost", pos, 0.9f, StringOffset.CENTER, c, bc, 255f);	
			
			pos.y += 50f;
			
			DrawStringSmallShadow("NOVAS", pos, 1.2f, StringOffset.CENTER, ha, hb, 255f);
			pos.y += 30f;
			DrawStringSmallShadow("50+ combo makes Nova, touch to detonate", pos, 0.9f, StringOffset.CENTER, c, bc, 255f);	
		}
		
		#endregion
		
		/// <summary>
		/// The inner bar is 0.05 smaller than the outer one, so a rim of c1 shows around c2. Both
		/// colours' alpha is replaced with the element's alpha.
		/// </summary>
		public void DrawBar(Vector2 pos, float sz, float w, Color c1, Color c2)
		{
			Color c = c1;
			c.a = alpha;
			game.DrawSpriteBarHorizontal(pos, sz, sz, w, c, 37);
			c = c2;
			c.a = alpha;
			game.DrawSpriteBarHorizontal(pos, sz - 0.05f, sz - 0.05f, w, c, 37);
		}
		
		public void DrawTitleBar(Vector2 pos, string s)
		{
			// Bar
			DrawBar(pos, 0.4f, 3.5f, game.C_orange3, game.C_orange4);
			
			// Title Text
			Color c = Color.Lerp(game.C_red2, game.C_red3, anim_state2);
			// Vector2.up adds 1 to y, so the title sits one unit below the bar's centre.
			DrawStringLarge(s, pos + Vector2.up, 1f, StringOffset.CENTER, c, 255f);	
		}

		#region Survival Select

		/// <summary>
		/// Lays out the mode title, a left column of selectable survivals with best score and time,
		/// a ten-row scoreboard on the right and rules text at the bottom.
		/// </summary>
		public void DrawSurvivalSelect()
		{
			// Logo Bar
			DrawBar(position - Vector2.up * 282f + Vector2.right * 200f, 0.4f, 3.5f, game.C_orange3, game.C_orange4);
			
			// Title Text
			Color c = Color.Lerp(game.C_red2, game.C_red3, anim_state2);
			Color bc;
			string s = "SURVIVAL";
			DrawStringLarge(s, position - Vector2.up * 280 + Vector2.right * 200f, 1f, StringOffset.CENTER, c, 255f);			
			
			#region Survivals
			
			// Survivals Title
			Vector2 p = position + Vector2.right * -420f - Vector2.up * 5f;
			Vector2 vx = Vector2.up * 50f;
			Vector2 vy = Vector2.up * 44f;
			c = Color.Lerp(game.C_blue4, game.C_blue5, anim_state2);
			bc = game.C_blue1;
			
			// Survivals
			for (int i = 0; i < RGame.SURVIVALS; i++)
			{
				// Entries sit two rows apart so that the result line drawn 44 units below each one
				// fits between them. Each entry's selection index matches its loop index.
				SelectAndDrawSmallItem(game.GetChallengeName(i + RGame.CHALLENGES), p + vy * (-4f + i * 2f), i, false);
				s = game.ConvertToScore(game.challenge_scores[i]) + " - " + game.FloatToStringTime(game.challenge_combo[i]);
				DrawStringSmallShadow(s, p + vy * (-3f + i * 2f) - Vector2.up * 4f, 0.75f, StringOffset.CENTER, c, bc, 255f);
			}
			
			DrawStringSmallShadow(game.player_name, p - vx * 5.5f, 0.75f, StringOffset.CENTER, c, bc, 255f);
			c = Color.Lerp(game.C_blue5, game.C_blue6, anim_state2);
			DrawStringSmallShadow("SURVIVAL SELECT", p - vx * 4.5f, 0.75f, StringOffset.CENTER, c, bc, 255f);
			
			#endregion
			
			#region Scoreboards
			
			p = position + Vector2.right * 200f + Vector2.up * 20f;
			vx = Vector2.up * 44f;
			float w = 150f;
			float w2 = 250f;
			
			Color dfcyan = Color.Lerp(game.C_blue4, game.C_blue5, anim_state2 * 0.5f);
			
			// Scoreboard Display
			for (int i = 0; i < 10; i++)
			{
				// Odd rows get a tinted box spanning exactly one 44-unit row, from -5 + i to -4 +
				// i rows, which produces alternating stripes behind the text centred at -4.5 + i.
				if (i % 2 == 1)
				{
					DrawBoxGradientUpDown(game.C_blue2, p + vx * (-5f + i) - Vector2.right * (w + 305f), p + vx * (-4f + i) + Vector2.right * (w + 225f), 192f);	
				}
				
				// Ranking
				DrawStringSmall((game.sb_scores[i] > 0) ? (game.sb_rank[i] + game.sb_page * 10).ToString() : string.Empty, p + vx * (-4.5f + i) - Vector2.right * (w + 260f), 0.75f, StringOffset.CENTER, c, 255f);
				
				// Player Name
				DrawStringSmallShadow(game.sb_names[i], p + vx * (-4.5f + i) - Vector2.right * (w + 215f), 0.75f, StringOffset.LEFT, c, bc, 255f);
				
				// Score
				DrawStringSmallShadow(game.ConvertToScore(game.sb_scores[i]), p + vx * (-4.5f + i) + Vector2.right * w2, 0.75f, StringOffset.RIGHT, c, bc, 255f);
				
				// Time
				DrawStringSmallShadow(game.FloatToStringTime(game.sb_extras[i]), p + vx * (-4.5f + i) + Vector2.right * (w + 170f), 0.75f, StringOffset.RIGHT, dfcyan, bc, 255f);
			}
			
			// Column Titles
			DrawStringSmallShadow("Time", p + vx * -5.5f + Vector2.right * (w + 170f), 0.75f, StringOffset.RIGHT, dfcyan, bc, 255f);
			
			// Scoreboard Title
			c = Color.Lerp(game.C_orange5, game.C_orange6, anim_state2 * 0.5f);
			bc = game.C_orange2;
			// The title disappears while anim_state3 is 1. For this type Update only decays
			// anim_state3, whereas the wave and challenge screens drive it from
			// show_challenge_info.
			DrawStringSmallShadow(game.GetScoreboardName(game.sb_state), p - vx * 5.6f, 1f, StringOffset.CENTER, c, bc, 255f * (1f - anim_state3));
			
			// Scoreboard Filter Toggle
			c = Color.Lerp(game.C_blue5, game.C_blue6, anim_state2 * 0.5f);
			bc = game.C_blue1;
			DrawStringSmallShadow("[Tab] - Filter     [Left/Right] - Page Dn/Up", p + vx * 5.6f, 0.75f, StringOffset.CENTER, c, bc, 255f);
			
			// Status Text
			DrawStringSmallShadow(game.sb_status, p, 1f, StringOffset.CENTER, c, bc, 255f);
			
			#endregion
			
			// Help Text
			DrawGeneralInfo(position - Vector2.right * 0f + Vector2.up * 290f, "SURVIVAL RULES", "Survive as long as possible, escalating speed and difficulty, enemies live 30 seconds", "SCORING: 10,000 per second, plus 500 per enemy killed and spark collected");
		}
		
		#endregion
		
		#region Wave Select
		
		/// <summary>
		/// Same layout as DrawSurvivalSelect, but with eight fixed waves on the left and a combo
		/// column in the scoreboard.
		/// </summary>
		public void DrawWaveSelect()
		{
			// Logo Bar
			DrawBar(position - Vector2.up * 282f + Vector2.right * 200f, 0.4f, 3.5f, game.C_orange3, game.C_orange4);
			
			// Title Text
			Color c = Color.Lerp(game.C_red2, game.C_red3, anim_state2);
			Color bc;
			string s = "WAVES";
			DrawStringLarge(s, position - Vector2.up * 280 + Vector2.right * 200f, 1f, StringOffset.CENTER, c, 255f);			
			
			#region Waves
			
			// Waves Title
			Vector2 p = position + Vector2.right * -420f - Vector2.up * 5f;
			Vector2 vx = Vector2.up * 50f;
			Vector2 vy = Vector2.up * 44f;
			
			// Waves
			for (int i = 0; i < 8; i++)
				SelectAndDrawSmallItem("Wave " + (i + 1).ToString(), p + vy * (-4f + i), i, (i > game.stats.high_wave_unlocked));
			
			// Name
			c = Color.Lerp(game.C_blue4, game.C_blue5, anim_state2);
			bc = game.C_blue1;
			DrawStringSmallShadow(game.player_name, p - vx * 5.5f, 0.75f, StringOffset.CENTER, c, bc, 255f);
			
			// Waves
			c = Color.Lerp(game.C_blue5, game.C_blue6, anim_state2 * 0.5f);
			bc = game.C_blue1;
			DrawStringSmallShadow("STARTING WAVE", p - vx * 4.5f, 0.75f, StringOffset.CENTER, c, bc, 255f);
			
			#endregion
			
			#region Scoreboards
			
			p = position + Vector2.right * 200f + Vector2.up * 20f;
			vx = Vector2.up * 44f;
			float w = 150f;
			float w2 = 300f;
			
			Color dfcyan = Color.Lerp(game.C_blue4, game.C_blue5, anim_state2 * 0.5f);

			// Scoreboard Display
			for (int i = 0; i < 10; i++)
			{
				if (i % 2 == 1)
				{
					DrawBoxGradientUpDown(game.C_blue2, p + vx * (-5f + i) - Vector2.right * (w + 305f), p + vx * (-4f + i) + Vector2.right * (w + 225f), 192f);	
				}
				
				// Ranking
				DrawStringSmall((game.sb_scores[i] > 0) ? (game.sb_rank[i] + game.sb_page * 10).ToString() : string.Empty, p + vx * (-4.5f + i) - Vector2.right * (w + 260f), 0.75f, StringOffset.CENTER, c, 255f);
				
				// Player Name
				DrawStringSmallShadow(game.sb_names[i], p + vx * (-4.5f + i) - Vector2.right * (w + 215f), 0.75f, StringOffset.LEFT, c, bc, 255f);
				
				// Score
				DrawStringSmallShadow(game.ConvertToScore(game.sb_scores[i]), p + vx * (-4.5f + i) + Vector2.right * w2, 0.75f, StringOffset.RIGHT, c, bc, 255f);
				
				// Combo
				DrawStringSmallShadow(game.sb_extras[i].ToString(), p + vx * (-4.5f + i) + Vector2.right * (w + 170f), 0.75f, StringOffset.RIGHT, dfcyan, bc, 255f);
			}
			
			// Column Titles
			DrawStringSmallShadow("Combo", p + vx * -5.5f + Vector2.right * (w + 170f), 0.75f, StringOffset.RIGHT, dfcyan, bc, 255f);
			
			// Scoreboard Title
			c = Color.Lerp(game.C_orange5, game.C_orange6, anim_state2 * 0.5f);
			bc = game.C_orange3;
			DrawStringSmallShadow(game.GetScoreboardName(game.sb_state), p - vx * 5.6f, 1f, StringOffset.CENTER, c, bc, 255f * (1f - anim_state3));
			
			// Scoreboard Filter Toggle
			c = Color.Lerp(game.C_blue5, game.C_blue6, anim_state2 * 0.5f);
			bc = game.C_blue1;
			DrawStringSmallShadow("[Tab] - Filter     [Left/Right] - Page Dn/Up", p + vx * 5.6f, 0.75f, StringOffset.CENTER, c, bc, 255f);
			
			// Status Text
			DrawStringSmallShadow(game.sb_status, p, 1f, StringOffset.CENTER, c, bc, 255f);
			
			#endregion
			
			// Help Text
			DrawGeneralInfo(position - Vector2.right * 0f + Vector2.up * 290f, "WAVES RULES", "8 sequential waves of increasing difficulty", "SCORING: Standard exponential bombs and escalating sparks");
		}
		
		/// <summary>
		/// fade scales the alpha of both panels on top of the element's alpha. The second panel
		/// sits 280 units below the first, and 224 * CONVERT gives its bars about 88% opacity.
		/// </summary>
		public void DrawWaveInfo(Vector2 pos, float fade)
		{
			Color c = game.C_blue2;
			c.a = 0.9f * alpha * fade;
			game.DrawSpriteBarHorizontal(pos, 0.75f, 0.75f, 6f, c, 37);

			// Help Text
			c = Color.Lerp(game.C_orange5, game.C_orange6, anim_state2 * 0.5f);
			Color bc = game.C_orange2;
			DrawStringSmallShadow(game.desc_waves1, pos - Vector2.up * 18f, 0.9f, StringOffset.CENTER, c, bc, 255f * fade);
			DrawStringSmallShadow(game.desc_waves2, pos + Vector2.up * 18f, 0.9f, StringOffset.CENTER, c, bc, 255f * fade);

			// COUNTDOWN INFO
			pos += Vector2.up * 280f;
			c = game.C_blue2;
			c.a = 224f * CONVERT * alpha * fade;
			game.DrawSpriteBarHorizontal(pos, 0.75f, 0.75f, 6f, c, 37);

			c = Color.Lerp(game.C_blue5, game.C_blue6, anim_state2 * 0.5f);
			bc = game.C_blue2h;
			// Uses the size overload: half-extents 400 by LARGE_STRING centred 85 units above the
			// second panel.
			DrawBoxGradientUpDown(bc, pos - Vector2.up * 85f, 400f, LARGE_STRING, 224f * fade);
			bc = game.C_blue2;
			DrawStringLargeShadow("COUNTDOWN", pos - Vector2.up * 82f, 0.85f, StringOffset.CENTER, c, bc, 255f * fade);

			// Help Text
			c = Color.Lerp(game.C_orange5, game.C_orange6, anim_state2 * 0.5f);
			bc = game.C_orange2;
			DrawStringSmallShadow(game.desc_challenge1, pos - Vector2.up * 18f, 0.9f, StringOffset.CENTER, c, bc, 255f * fade);
			DrawStringSmallShadow(game.desc_challenge2, pos + Vector2.up * 18f, 0.9f, StringOffset.CENTER, c, bc, 255f * fade);
		}
		
		#endregion
		
		#region Challenge Select
		
		/// <summary>
		/// Same layout as the survival screen. Here challenge names use the loop index directly,
		/// and each result line shows the combo as a plain number instead of a time.
		/// </summary>
		public void DrawChallengeSelect()
		{
			// Logo Bar
			DrawBar(position - Vector2.up * 282f + Vector2.right * 200f, 0.4f, 3.5f, game.C_orange3, game.C_orange4);
			
			// Title Text
			Color c = Color.Lerp(game.C_red2, game.C_red3, anim_state2);
			Color bc;
			string s = "COUNTDOWN";
			DrawStringLarge(s, position - Vector2.up * 280 + Vector2.right * 200f, 1f, StringOffset.CENTER, c, 255f);			
			
			#region Challenges
			
			// Challenges Title
			Vector2 p = position + Vector2.right * -420f - Vector2.up * 5f;
			Vector2 vx = Vector2.up * 50f;
			Vector2 vy = Vector2.up * 44f;
			c = Color.Lerp(game.C_blue4, game.C_blue5, anim_state2);
			bc = game.C_blue1;
			
			// Challenges
			for (int i = 0; i < RGame.CHALLENGES; i++)
			{
				SelectAndDrawSmallItem(game.GetChallengeName(i), p + vy * (-4f + i * 2f), i, false);
				s = game.ConvertToScore(game.challenge_scores[i]) + " - " + game.challenge_combo[i].ToString();
				DrawStringSmallShadow(s, p + vy * (-3f + i * 2f) - Vector2.up * 4f, 0.75f, StringOffset.CENTER, c, bc, 255f);
			}
			
			DrawStringSmallShadow(game.player_name, p - vx * 5.5f, 0.75f, StringOffset.CENTER, c, bc, 255f);
			c = Color.Lerp(game.C_blue5, game.C_blue6, anim_state2);
			DrawStringSmallShadow("COUNTDOWN SELECT", p - vx * 4.5f, 0.75f, StringOffset.CENTER, c, bc, 255f);
			
			#endregion
			
			#region Scoreboards
			
			p = position + Vector2.right * 200f + Vector2.up * 20f;
			vx = Vector2.up * 44f;
			float w = 150f;
			float w2 = 300f;
			
			Color dfcyan = Color.Lerp(game.C_blue4, game.C_blue5, anim_state2 * 0.5f);

			// Scoreboard Display
			for (int i = 0; i < 10; i++)
			{
				if (i % 2 == 1)
				{
					DrawBoxGradientUpDown(game.C_blue2, p + vx * (-5f + i) - Vector2.right * (w + 305f), p + vx * (-4f + i) + Vector2.right * (w + 225f), 192f);	
				}
				
				// Ranking
				DrawStringSmall((game.sb_scores[i] > 0) ? (game.sb_rank[i] + game.sb_page * 10).ToString() : string.Empty, p + vx * (-4.5f + i) - Vector2.right * (w + 260f), 0.75f, StringOffset.CENTER, c, 255f);
				
				// Player Name
				DrawStringSmallShadow(game.sb_names[i], p + vx * (-4.5f + i) - Vector2.right * (w + 215f), 0.75f, StringOffset.LEFT, c, bc, 255f);
				
				// Score
				DrawStringSmallShadow(game.ConvertToScore(game.sb_scores[i]), p + vx * (-4.5f + i) + Vector2.right * w2, 0.75f, StringOffset.RIGHT, c, bc, 255f);
				
				// Combo
				DrawStringSmallShadow(game.sb_extras[i].ToString(), p + vx * (-4.5f + i) + Vector2.right * (w + 170f), 0.75f, StringOffset.RIGHT, dfcyan, bc, 255f);
			}
			
			// Column Titles
			DrawStringSmallShadow("Combo", p + vx * -5.5f + Vector2.right * (w + 170f), 0.75f, StringOffset.RIGHT, dfcyan, bc, 255f);
			
			// Scoreboard Title
			c = Color.Lerp(game.C_orange5, game.C_orange6, anim_state2 * 0.5f);
			bc = game.C_orange2;
			DrawStringSmallShadow(game.GetScoreboardName(game.sb_state), p - vx * 5.6f, 1f, StringOffset.CENTER, c, bc, 255f * (1f - anim_state3));
			
			// Scoreboard Filter Toggle
			c = Color.Lerp(game.C_blue5, game.C_blue6, anim_state2 * 0.5f);
			bc = game.C_blue1;
			DrawStringSmallShadow("[Tab] - Filter     [Left/Right] - Page Dn/Up", p + vx * 5.6f, 0.75f, StringOffset.CENTER, c, bc, 255f);
			
			// Status Text
			DrawStringSmallShadow(game.sb_status, p, 1f, StringOffset.CENTER, c, bc, 255f);
			
			#endregion
			
			// Help Text
			DrawGeneralInfo(position - Vector2.right * 0f + Vector2.up * 290f, "COUNTDOWN RULES", "3 minutes of increasing speed and difficulty", "SCORING: Standard bombs and sparks, plus a bonus for finishing");
		}
		
		public void DrawGeneralInfo(Vector2 pos, string s1, string s2, string s3)
		{
			Color c = Color.Lerp(game.C_blue5, game.C_blue6, anim_state2);
			Color bc = game.C_blue1;
			DrawStringSmallShadow(s1, pos + Vector2.up * 20f, 0.75f, StringOffset.CENTER, c, bc, 255f);
			
			// Help Text
			c = game.C_blue4;
			DrawStringSmallShadow(s2, pos + Vector2.up * 45f, 0.75f, StringOffset.CENTER, c, bc, 255f);
			DrawStringSmallShadow(s3, pos + Vector2.up * 70f, 0.75f, StringOffset.CENTER, c, bc, 255f);
		}
		#endregion
		
		#region Level Up

		public void DrawLevelUp()
		{
			Color c = game.C_blue4;
			c = Color.Lerp(c, game.C_yellow6, anim_state4);
			Color bc = game.C_orange3;
			// The text grows as Update raises anim_state3 from 0 upward, and it blends toward
			// yellow while the anim_state4 flash is active.
			DrawStringLargeShadow(display_string, position + Vector2.up * 5f, 1.5f + anim_state3, StringOffset.CENTER, c, bc, 255f);
		}
		
		#endregion
		#region Draw Level Progress

		public void DrawLevelProgress()
		{
			// The fill fraction is truncated, so a segment lights only once it is completely
			// reached. For example, 0.99 gives 47 of 48 segments.
			int lit_segments = (int)(INCREMENTS * anim_state3);
			float angle;
			Vector2 pos = Vector2.zero;
			Vector2 size = Vector2.zero;
			size.x = 0.48f;
			size.y = 0.38f;
			
			if (!game.survival)
			{
				// Level Complete Animation.
				Color c;
				// During the completion flash all segments are lit and fade with anim_state4. This
				// routine also overwrites anim_state3, snapping it to 1 above 0.95, although
				// Update replaces that value again on the next update.
				if (anim_state4 > 0f)
				{
					lit_segments = INCREMENTS;
					anim_state3 = anim_state4 > 0.95f ? 1f : anim_state4;
					c = Color.Lerp(game.C_blue4, game.C_blue2h, anim_state2);
					c.a = alpha * 0.75f * anim_state4;
				}
				else
				{
					c = Color.Lerp(game.C_blue4, game.C_blue2h, anim_state2);
					c.a = alpha * 0.5f;
				}
				for (int i = 0; i < lit_segments; i++)
				{
					// The + 0.5 centres each segment in its slice of the ring. Each sprite is
					// rotated by its own angle so it lies along the circle.
					angle = ANGLE_INC * (i + 0.5f);
					pos = game.AngleToVector(angle) * SEGMENT_DIST;
					game.DrawSpriteRotated(position + pos, size, angle, c, 36);
				}
			}
			Color ca = game.C_blue2h;
			Color cb = game.C_blue1;
			
			// pos keeps x = 0 throughout, so this block and the score block further down are
			// horizontally centred on position.
			pos = Vector2.up * -570f;
			
			string s;
			
			if (game.challenge > -1)
			{
				game.DrawSpriteBarHorizontal(position + pos, 0.5f, 0.5f, 2f, ca, 37);
				game.DrawSpriteBarHorizontal(position + pos, 0.45f, 0.45f, 2f, cb, 37);
				
				s = game.FloatToStringTime(game.c_timer);
				// In timed modes other than survival, the timer pulses between orange and blue
				// once fewer than 30 remain.
				if (game.c_timer < 30f && !game.survival)
					ca = Color.Lerp(game.C_orange4, game.C_blue2h, anim_state2);
				else
					ca = game.C_blue3;
				pos.y += 3f;
				DrawStringSmall(s, position + pos, 1.65f, StringOffset.CENTER, ca, 255f);
			}
			else
			{
				game.DrawSpriteBarHorizontal(position + pos, 0.45f, 0.45f, 4f, ca, 37);
				game.DrawSpriteBarHorizontal(position + pos, 0.4f, 0.4f, 4f, cb, 37);
				
				// Color.Lerp clamps t to 1, so the recent-score fade and the completion flash can
				// push the kill counter fully orange together without overshooting.
				ca = Color.Lerp(game.C_blue2h, game.C_orange4, game.score_recent_fade + anim_state4);
				pos.y += 3f;
				s = game.enemies_killed.ToString() + "/" + game.d_kill_goal.ToString();
				DrawStringSmall(s, position + pos, 1.5f, StringOffset.CENTER, ca, 255f);
			}
			
			if (game.challenge > -1)
			{
				s = game.GetChallengeName(game.challenge);
				ca = game.C_blue2h;
				cb = game.C_blue1;
			}
			else
			{
				s = "Wave " + game.temp_wave.ToString();
				ca = game.C_blue2h;
				cb = game.C_blue1;
			}
			// The mode name sits 60 units above the counter: -570 + 3 - 60 = -627.
			pos.y -= 60f;
			DrawStringSmallShadow(s, position + pos, 1.65f, StringOffset.CENTER, ca, cb, 255f);
			
			pos.y = 590f;
			
			ca = game.C_blue2h;
			cb = game.C_blue1;
			game.DrawSpriteBarHorizontal(position + pos, 0.75f, 0.75f, 6f, ca, 37);
			game.DrawSpriteBarHorizontal(position + pos, 0.7f, 0.7f, 6f, cb, 37);
			
			ca = game.C_blue2h;
			// Practice replaces the score and player name with the word Chilled.
			if (!game.practice)
			{
				pos.y += 20f;
				DrawStringSmall(game.ConvertToScore(game.player_score), position + pos, 1.5f, StringOffset.CENTER, ca, 255f);
				pos.y -= 45f;
				DrawStringSmall(game.player_name, position + pos, 1f, StringOffset.CENTER, ca, 255f);
			}
			else
			{
				pos.y += 2f;
				DrawStringLarge("Chilled", position + pos, 1.25f, StringOffset.CENTER, ca, 255f);
			}
			
			ca = game.C_blue2h;
			cb = game.C_blue1;
			pos.x = 650f;
			pos.y = 25f;
			DrawStringSmallShadow("Best Combos", position + pos, 1f, StringOffset.CENTER, ca, cb, 255f);
			pos.y += 40f;
			DrawStringSmallShadow(game.combo_biggest.ToString(), position + pos, 1.5f, StringOffset.CENTER, ca, cb, 255f);
			pos.y += 4f;
			
			// Index 0 is skipped because combo_biggest, drawn just above, stands in for it. Only
			// positive entries advance pos, so shown combos pack together without gaps, and each
			// darkens by t = 0.1 + 0.06 * i.
			for (int i = 1; i < 10; i++)
			{
				if (game.recent_combos_10plus[i] > 0)
				{
					Color rc = Color.Lerp(game.C_blue2h, game.C_blue1, 0.1f + i * 0.06f);
					pos.y += 38f;
					DrawStringSmall(game.recent_combos_10plus[i].ToString(), position + pos, 1.25f, StringOffset.CENTER, rc, 255f);
				}
			}
			// Mirrors the combo column on the left, reusing ca and cb from the block above.
			pos.x = -650f;
			pos.y = 25f;
			DrawStringSmallShadow("Sparks", position + pos, 1f, StringOffset.CENTER, ca, cb, 255f);
			pos.y += 40f;
			DrawStringSmallShadow(game.sparks.ToString(), position + pos, 1.5f, StringOffset.CENTER, ca, cb, 255f);
		}

		#endregion

		public void DrawBoostMeter()
		{
			// Both frame bars shift toward orange while the boost flash anim_state4 is active.
			Color c = Color.Lerp(game.C_blue3, game.C_orange4, anim_state4);
			c.a = alpha * 0.9f;
			game.DrawSpriteBarHorizontal(position, 0.14f, 0.14f, 6f, c, 37);
			c = Color.Lerp(game.C_blue1, game.C_orange2, anim_state4);
			c.a = alpha * 0.9f;
			game.DrawSpriteBarHorizontal(position, 0.13f, 0.13f, 6f, c, 19);
			
			c = Color.Lerp(game.C_orange4, game.C_orange5, anim_state2);
			if (game.boost_up > 0f)
			{
				c = Color.Lerp(c, game.C_orange6, game.boost_up);	
			}
			
			if (anim_state4 > 0f)
			{
				Color bc = Color.Lerp(game.C_yellow5, game.C_yellow6, anim_state2);
				c = Color.Lerp(c, bc, anim_state4);
			}
			
			c.a = alpha;
			// The fill bar's width is 6 * anim_state3, and it is shifted left by (3 - 3 *
			// anim_state3) * 128, which keeps its left edge fixed if one width unit spans 128
			// position units. For example, a half-full meter is 3 wide and sits 192 units left of
			// centre.
			game.DrawSpriteBarHorizontal(position - Vector2.right * ((3f - 3f * anim_state3) * 128f), 0.12f, 0.12f, 6f * anim_state3, c, 45);
			
			c = Color.Lerp(game.C_orange4, game.C_orange5, anim_state2 * 0.5f);
			Color bc2 = game.C_orange2;
			DrawStringSmallShadow("BOOST", position + Vector2.up * 21f, 0.8f, StringOffset.CENTER, c, bc2, 255f);

			c = Color.Lerp(game.C_blue4, game.C_blue5, game.pulse_out * 0.5f);
			bc2 = game.C_blue1;
			string s = string.Empty;
			// The right-hand readout shows the countdown time in challenge mode and kills over the
			// goal otherwise, 520 units right of the bar.
			if (game.challenge > -1)
			{
				s = game.FloatToStringTime(game.c_timer);
			}
			else
			{
				s = game.enemies_killed.ToString() + "/" + game.d_kill_goal.ToString();
			}
			DrawStringSmallShadow(s, position + Vector2.up * 2f + Vector2.right * 520f, 0.8f, StringOffset.CENTER, c, bc2, 255f);
		}

		public void DrawScoreTotal()
		{
			// Practice draws no score at all.
			if (!game.practice)
			{
				Color c = Color.Lerp(game.C_orange4, game.C_orange5, anim_state2 * 0.5f);
				// Blends toward yellow while Update's score-increase flash is running.
				c = Color.Lerp(c, game.C_yellow5, anim_state3);
				Color bc = game.C_orange2;
				string s = game.ConvertToScore(game.score_total);
				DrawStringLargeShadow(s, position + Vector2.up * 2f, 0.75f, StringOffset.CENTER, c, bc, 255f);

				c = Color.Lerp(game.C_blue5, game.C_blue6, anim_state2 * 0.5f);
				bc = game.C_blue1;
				if (!game.practice && game.score_recent_fade > 0f)
				{
					s = game.ConvertToScore(game.score_recent);
					// The popup stays fully opaque until score_recent_fade falls below 0.5 and
					// then fades linearly; 0.3 gives 0.6. It also shrinks slightly as the fade
					// runs down.
					float popup_alpha = Mathf.Min(1f, game.score_recent_fade * 2f);
					DrawStringSmallShadow(s, position - Vector2.up * 40f, 1f + game.score_recent_fade * 0.1f, StringOffset.CENTER, c, bc, 255f * popup_alpha);
				}
			}
		}

		public void DrawComboMeter()
		{
			// Background Color
			Color c = game.C_pink3;
			// Text Shadow Color
			Color c2 = game.C_pink4;
			
			// Integer division steps the size up every 5 of the combo count. For example, total 23
			// gives 1 + 0.04 * 4 = 1.16 before the ever-growing anim_state is added.
			float size = 1f + (0.04f * (total / 5)) + anim_state;

			// With a positive total, the number is drawn with a label above and an optional chain
			// line below, both spaced by size so they scale together. With a total of 0, only the
			// chain text is drawn, centred where the number would be.
			if (total > 0)
			{
				DrawStringLargeShadow(display_string, position, size, StringOffset.CENTER, c, c2, 255f);
				// The label switches to SuperCombo! once total reaches game.SuperComboSize().
				if (total >= game.SuperComboSize())
				{
					c = game.C_pink4;
					DrawStringSmall("SuperCombo!", position - Vector2.up * (42f * size), size * 0.7f, StringOffset.CENTER, c, 255f);
				}
				else
				{
					c = game.C_pink3;
					DrawStringSmall("Combo", position - Vector2.up * (42f * size), size * 0.7f, StringOffset.CENTER, c, 255f);
				}
								
				if (tex_index > 1)
				{
					c = game.C_pink4;
					DrawStringSmall(tex_index.ToString() + "x Chain!", position + Vector2.up * (50f * size), size * 0.8f, StringOffset.CENTER, c, 255f);
				}
			}
			else if (tex_index > 1)
			{
				c = game.C_pink4;
				DrawStringSmall(tex_index.ToString() + "x Chain!", position, size * 0.9f, StringOffset.CENTER, c, 255f);
			}
		}
		
		public void DrawComboMeter2()
		{
			// Background Color
			Color c = game.C_orange4;
			// Text Shadow Color
			Color c2 = game.C_yellow4;
			
			// Same size rule as DrawComboMeter, but the value and the Nova label are always drawn,
			// whatever total is.
			float size = (1f + (0.04f * (total / 5)) + anim_state);
			DrawStringLargeShadow(display_string, position, size, StringOffset.CENTER, c, c2, 255f);
			c = game.C_orange3;
			DrawStringSmall("Nova", position - Vector2.up * (42f * size), size * 0.7f, StringOffset.CENTER, c, 255f);
		}
		#region Pause Menu

		public void DrawSmallMessageHighlight(string s, Vector2 pos)
		{
			// Draws one 0.3 bar at 90% of the element's alpha under pulsing yellow text, without
			// the selection logic of the fade variants.
			Color c = game.C_blue2h;
			c.a = alpha * 0.9f;
			game.DrawSpriteBarHorizontal(pos, 0.3f, 0.3f, 2.4f, c, 37);
			
			c = Color.Lerp(game.C_yellow5, game.C_yellow7, anim_state2 * 0.5f);
			Color bc = game.C_orange3;
			DrawStringSmallShadow(s, pos + Vector2.up * 1f, 1f, StringOffset.CENTER, c, bc, 255f);
		}
		
		public void DrawSmallMessageHighlightFade(string s, Vector2 pos, bool highlight, bool fade)
		{
			Color c;
			// A highlighted item gets a yellow outer bar with a slightly smaller blue bar on top,
			// which leaves a yellow rim. An unhighlighted item gets two blue bars at 90% opacity,
			// or 25% when faded.
			if (highlight)
			{
				c = Color.Lerp(game.C_yellow5, game.C_yellow7, anim_state2 * 0.5f);
				c.a = alpha;
				game.DrawSpriteBarHorizontal(pos, 0.3f, 0.3f, 2.4f, c, 37);
				
				c = game.C_blue2h;
				c.a = alpha;
				game.DrawSpriteBarHorizontal(pos, 0.25f, 0.25f, 2.4f, c, 37);
			}
			else
			{
				c = game.C_blue2h;
				c.a = alpha * ((fade) ? 0.25f : 0.9f);
				game.DrawSpriteBarHorizontal(pos, 0.3f, 0.3f, 2.4f, c, 37);
				c = game.C_blue2;
				c.a = alpha * ((fade) ? 0.25f : 0.9f);
				game.DrawSpriteBarHorizontal(pos, 0.25f, 0.25f, 2.4f, c, 37);
			}
		
			if (highlight)
			{
				c = Color.Lerp(game.C_yellow5, game.C_yellow7, anim_state2 * 0.5f);
				Color bc = game.C_orange3;
				// Faded text is drawn without a shadow at alpha_mod 64, about a quarter of full
				// opacity, matching the dimmed bars.
				if (fade)
					DrawStringSmall(s, pos + Vector2.up * 1f, 1f, StringOffset.CENTER, c, 64f);
				else
					DrawStringSmallShadow(s, pos + Vector2.up * 1f, 1f, StringOffset.CENTER, c, bc, 255f);
			}
			else
			{
				c = Color.Lerp(game.C_orange4, game.C_orange5, anim_state2 * 0.5f);
				Color bc = game.C_orange2;
				if (fade)
					DrawStringSmall(s, pos + Vector2.up * 1f, 1f, StringOffset.CENTER, c, 64f);
				else
					DrawStringSmallShadow(s, pos + Vector2.up * 1f, 1f, StringOffset.CENTER, c, bc, 255f);
			}
		}
		
		/// <summary>
		/// Large version of the highlight item: bars 0.45 and 0.4 high and 3.6 wide, with text at
		/// scale 1.5 lifted 2 units.
		/// </summary>
		public void DrawLargeMessageHighlightFade(string s, Vector2 pos, bool highlight, bool fade)
		{
			Color c;
			if (highlight)
			{
				c = Color.Lerp(game.C_yellow5, game.C_yellow7, anim_state2 * 0.5f);
				c.a = alpha;
				game.DrawSpriteBarHorizontal(pos, 0.45f, 0.45f, 3.6f, c, 37);
				
				c = game.C_blue2h;
				c.a = alpha;
				game.DrawSpriteBarHorizontal(pos, 0.4f, 0.4f, 3.6f, c, 37);
			}
			else
			{
				c = game.C_blue2h;
				c.a = alpha * ((fade) ? 0.25f : 0.9f);
				game.DrawSpriteBarHorizontal(pos, 0.45f, 0.45f, 3.6f, c, 37);
				c = game.C_blue2;
				c.a = alpha * ((fade) ? 0.25f : 0.9f);
				game.DrawSpriteBarHorizontal(pos, 0.4f, 0.4f, 3.6f, c, 37);
			}
		
			if (highlight)
			{
				c = Color.Lerp(game.C_yellow5, game.C_yellow7, anim_state2 * 0.5f);
				Color bc = game.C_orange3;
				if (fade)
					DrawStringSmall(s, pos + Vector2.up * 2f, 1.5f, StringOffset.CENTER, c, 64f);
				else
					DrawStringSmallShadow(s, pos + Vector2.up * 2f, 1.5f, StringOffset.CENTER, c, bc, 255f);
			}
			else
			{
				c = Color.Lerp(game.C_orange4, game.C_orange5, anim_state2 * 0.5f);
				Color bc = game.C_orange2;
				if (fade)
					DrawStringSmall(s, pos + Vector2.up * 2f, 1.5f, StringOffset.CENTER, c, 64f);
				else
					DrawStringSmallShadow(s, pos + Vector2.up * 2f, 1.5f, StringOffset.CENTER, c, bc, 255f);
			}
		}
		
		/// <summary>
		/// Plain orange shadowed text with no bar behind it.
		/// </summary>
		public void DrawSmallMessage(string s, Vector2 pos)
		{
			Color c = Color.Lerp(game.C_orange4, game.C_orange5, anim_state2 * 0.5f);
			Color bc = game.C_orange2;
			DrawStringSmallShadow(s, pos + Vector2.up * 1f, 1f, StringOffset.CENTER, c, bc, 255f);
		}
		
		public void DrawDifficultySelect()
		{
			Color c = Color.Lerp(game.C_blue5, game.C_blue6, anim_state2 * 0.5f);
			Color bc = game.C_blue1;
			
			// The title follows the mode: challenge below 0 is WAVES, otherwise the survival flag
			// picks SURVIVAL or COUNTDOWN.
			DrawTitleBar(position - Vector2.up * 280f, (game.challenge < 0) ? "WAVES" : (game.survival) ? "SURVIVAL" : "COUNTDOWN");
			
			Color hc = Color.Lerp(game.C_orange4, game.C_orange5, anim_state2 * 0.5f);
			Color hbc = game.C_orange2;
			DrawStringSmallShadow("DIFFICULTY SELECT", position - Vector2.up * 220f, 1.4f, StringOffset.CENTER, hc, hbc, 255f);
			
			SelectAndDrawLargeItem("Normal", position - Vector2.up * 120f, 0, false);
			
			Vector2 vy = Vector2.up * -60f;
			DrawStringSmallShadow("Full Gameplay Speed", position + vy, 0.8f, StringOffset.CENTER, c, bc, 255f);
			vy.y += 32f;
			DrawStringSmallShadow("Full Scoring System", position + vy, 0.8f, StringOffset.CENTER, c, bc, 255f);
			vy.y += 32f;
			DrawStringSmallShadow("50+ Combos for Novas", position + vy, 0.8f, StringOffset.CENTER, c, bc, 255f);
			
			SelectAndDrawLargeItem("Chilled", position + Vector2.up * 120f, 1, false);
			vy = Vector2.up * 180f;
			DrawStringSmallShadow("Reduced Gameplay Speed", position + vy, 0.8f, StringOffset.CENTER, c, bc, 255f);
			vy.y += 32f;
			DrawStringSmallShadow("No Scoring Pressure", position + vy, 0.8f, StringOffset.CENTER, c, bc, 255f);
			vy.y += 32f;
			DrawStringSmallShadow("25+ Combos for Novas", position + vy, 0.8f, StringOffset.CENTER, c, bc, 255f);
		}
		
		/// <summary>
		/// Rows are 65 units apart and their selection indices run from 0 to 7. The Tab hint after
		/// row 2 adds 40 extra units, and the gamepad row, index 7, appears only when
		/// game_manager.mac is false.
		/// </summary>
		public void DrawOptionsMenu()
		{
			Vector2 pos = position - Vector2.up * 300f;

			DrawTitleBar(pos, "OPTIONS");
			
			pos.y += 90f;
			DrawOption(pos, "SOUND EFFECTS", game.option_sfx ? "ON" : "OFF", 0);
			pos.y += 65f;
			DrawOption(pos, "MUSIC", game.option_music ? "ON" : "OFF", 1);
			pos.y += 65f;
			DrawOption(pos, "CYCLE MUSIC", game.audio.music_cycle ? "ON" : "OFF", 2);
			
			pos.y += 40f;
			DrawStringSmallShadow("[Tab] - Change Music Track, In-Game/Pause Menu Only", pos, 0.75f, StringOffset.CENTER, game.C_blue4, game.C_blue1, 255f);
			
			pos.y += 65f;
			DrawOption(pos, "PLAYER NAME", game.player_name, 3);
			pos.y += 65f;
			DrawOption(pos, "MOUSE SPEED", game.GetMouseSensitivityName(), 4);
			pos.y += 65f;
			DrawOption(pos, "V-SYNC", game.option_vsync ? "ON" : "OFF", 5);
			pos.y += 65f;
			DrawOption(pos, "CAMERA STYLE", game.option_xcam ? "DYNAMIC" : "FIXED", 6);
			if (!game.game_manager.mac)
			{
				pos.y += 65f;
				DrawOption(pos, "GAMEPAD TYPE", game.GetGamepadName(), 7);
			}
		}
		
		public void DrawProfileMenu()
		{
			Vector2 pos = position - Vector2.up * 300f;
			
			DrawTitleBar(pos, "PLAYER NAME");
			
			pos.y += 70f;
			DrawStringSmallShadow("CURRENT: " + (game.player_name == string.Empty ? "(NONE)" : game.player_name), pos, 0.8f, StringOffset.CENTER, game.C_blue4, game.C_blue1, 255f);
			
			pos.y += 90f;
			for (int i = 0; i < 5; i++)
			{
				// An empty slot shows (NONE), except that it shows blank text while sub_state is 2
				// and that slot is the current profile_selection.
				string s = (game.player_profiles[i] == string.Empty) ? (game.sub_state == 2 && game.profile_selection == i) ? string.Empty : "(NONE)" : game.player_profiles[i];
				
				// profile_selection is separate from menu_selection: this extra orange bar marks
				// the chosen slot, while the selection highlight tracks the hovered or cursor
				// item.
				if (i == game.profile_selection)
				{
					game.DrawSpriteBarHorizontal(pos, 0.35f, 0.35f, 2.4f, game.C_orange3, 37);
				}
				
				SelectAndDrawSmallItem(s, pos, i, false);
				
				pos.y += 50f;
			}
			
			pos.y += 20f;
			// CLEAR CURRENT and DONE continue the index sequence after the five slots, as 5 and 6.
			// DONE is faded and cannot be hovered while the player name is empty.
			SelectAndDrawSmallItem("CLEAR CURRENT", pos, 5, false);
			
			pos.y += 70f;
			SelectAndDrawSmallItem("DONE", pos, 6, game.player_name == string.Empty);
		}
		
		public void DrawProfileSimple()
		{
			DrawStringSmallShadow("ENTER YOUR NAME", position - Vector2.up * 50, 0.8f, StringOffset.CENTER, game.C_blue4, game.C_blue1, 255f);
			// Edits only profile slot 0, drawn as a single large item with index 0.
			SelectAndDrawLargeItem(game.player_profiles[0], position, 0, false);
		}
		
		public void DrawOption(Vector2 pos, string s1, string s2, int index)
		{
			// The label turns orange when its row is selected. The row still answers to the mouse
			// only over the value box, since only that item calls TestMouseInRect.
			if (game.menu_selection == index)
			{
				DrawStringSmallShadow(s1, pos - Vector2.right * 360, 0.8f, StringOffset.LEFT, game.C_orange5, game.C_orange2, 255f);
			}
			else
			{
				DrawStringSmallShadow(s1, pos - Vector2.right * 360, 0.8f, StringOffset.LEFT, game.C_blue5, game.C_blue1, 255f);
			}
			
			SelectAndDrawSmallItem(s2, pos + Vector2.right * 200, index, false);
		}
		
		public void DrawAchievementMenu()
		{
			Color c = game.C_blue2h;
			
			// Title Bar
			DrawTitleBar(position - Vector2.up * 300f, "ACHIEVEMENTS");
			
			// Achievements Complete
			Vector2 pos = position - Vector2.up * 258f;
			// ConvertToScore is used here to format the completed count. The total comes from the
			// length of achieve_complete.
			int c_complete = game.achievements.GetAchievementCount();
			string s = game.ConvertToScore(c_complete) + "/" + game.achievements.achieve_complete.Length.ToString();
			DrawStringSmall("ACHIEVEMENTS COMPLETE: " + s, pos, 0.8f, StringOffset.CENTER, game.C_blue4, 255f);
			
			pos.y += 34f;
			// Always draws exactly 17 rows, striping the even ones, and then a DONE item with
			// index 0.
			for (int i = 0; i < 17; i++)
			{
				if (i % 2 == 0)
				{
					DrawBoxGradientUpDown(c, pos, 500f, 15f, 255f);
				}
				DrawAchievementStat(pos, i);
				pos.y += 30f;
			}
			
			pos.y += 25f;
			SelectAndDrawSmallItem("DONE", pos, 0, false);
		}
		
		public void DrawAchievementStat(Vector2 pos, int ach_id)
		{
			Color c;
			Color bc;
			if (game.achievements.achieve_complete[ach_id])
			{
				c = Color.Lerp(game.C_orange4, game.C_orange5, anim_state2 * 0.5f);
				bc = game.C_orange2;
			}
			else
			{
				c = game.C_blue5;
				bc = game.C_blue1;
			}
			
			pos.y += 1f;
			DrawStringSmallShadow(game.achievements.achieve_names[ach_id], pos - Vector2.right * 400, 0.8f, StringOffset.LEFT, c, bc, 255f);
			// A negative stored value shows a dash. Achievement 1 is formatted as hours of time,
			// and all others as a score-style number.
			if (game.achievements.achieve_value[ach_id] > -1)
			{
				if (ach_id == 1)
				{
					DrawStringSmallShadow(game.FloatToStringTimeHours(game.achievements.achieve_value[ach_id]), pos + Vector2.right * 400, 0.8f, StringOffset.RIGHT, c, bc, 255f);
				}
				else
				{
					DrawStringSmallShadow(game.ConvertToScore(game.achievements.achieve_value[ach_id]), pos + Vector2.right * 400, 0.8f, StringOffset.RIGHT, c, bc, 255f);
				}
			}
			else
				DrawStringSmallShadow("-", pos + Vector2.right * 400, 1f, StringOffset.RIGHT, c, bc, 255f);
		}

		public void DrawAchievementAdd()
		{
			Color c = game.C_red2;
			Color bc = game.C_orange3;
			
			// The bars use fixed colours without the element's alpha. Only the text below fades
			// with the banner.
			game.DrawSpriteBarHorizontal(position, 0.6f, 0.6f, 5.5f, bc, 37);
			game.DrawSpriteBarHorizontal(position, 0.55f, 0.55f, 5.5f, c, 37);
			
			c = game.C_orange4;
			bc = game.C_orange2;
			DrawStringSmallShadow("ACHIEVEMENT COMPLETE!", position - Vector2.up * 18f, 0.9f, StringOffset.CENTER, c, bc, 255f);
			
			c = Color.Lerp(game.C_yellow5, game.C_yellow7, anim_state2 * 0.5f);
			bc = game.C_orange3;
			DrawStringSmallShadow(display_string, position + Vector2.up * 18f, 1.1f, StringOffset.CENTER, c, bc, 255f);
		}
		
		#endregion
		
		#region Main Menu
		
		public void DrawMainMenu()
		{
			Color c;
			Color bc;
			
			// The backing bar is drawn only when the game is in a menu state other than MAIN.
			if (game.menu_state != (int)MenuState.MAIN)
			{
				c = game.C_blue2h;
				c.a = alpha * 0.9f;
				game.DrawSpriteBarHorizontal(position, 0.5f, 0.5f, 2f, c, 37);
			}
			
			c = Color.Lerp(game.C_blue5, game.C_blue6, anim_state2 * 0.5f);
			bc = game.C_blue1;
			
			Vector2 vx = Vector2.right * 0;
			// Items are stacked top to bottom with selection indices 0 to 5. The first three use
			// the large style and the rest the small style.
			SelectAndDrawLargeItem("WAVES", position + vx + Vector2.up * 0f, 0, false);
			SelectAndDrawLargeItem("COUNTDOWN", position + vx + Vector2.up * 60f, 1, false);
			SelectAndDrawLargeItem("SURVIVAL", position + vx + Vector2.up * 120f, 2, false);
			SelectAndDrawSmallItem("ACHIEVEMENTS", position + vx + Vector2.up * 170f, 3, false);
			SelectAndDrawSmallItem("OPTIONS", position + vx + Vector2.up * 210f, 4, false);
			SelectAndDrawSmallItem("EXIT", position + vx + Vector2.up * 250f, 5, false);
			
			
			DrawStringSmallShadow("Total Points", position + vx + Vector2.up * 312f, 0.75f, StringOffset.CENTER, c, bc, 255f);
			DrawSmallMessage(game.ConvertToScore(game.stats.lifetime_score), position + vx + Vector2.up * 312f + Vector2.up * 30f);
			
			c = game.C_blue3;
			// vx is reused as an absolute point relative to SCREEN_CENTER, so the version text
			// does not follow the element's position.
			vx.x = RGame.SCREEN_CENTER.x + 550f;
			vx.y = RGame.SCREEN_CENTER.y - 310f;
			DrawStringSmall("Version 1.0", vx, 0.75f, StringOffset.CENTER, c, 192f);
		}
		
		public void SelectAndDrawSmallItem(string s, Vector2 pos, int selection, bool fade)
		{
			// Hit-testing is skipped for faded items and for an element that is fading out, so
			// neither can take over the mouse selection.
			if (!fade && !fade_die)
				TestMouseInRect(pos, 172f, 19f, selection);
			
			// This method writes only game.mouse_menu_selection. The highlight is decided by
			// game.menu_selection.
			bool highlight = game.menu_selection == selection;
			DrawSmallMessageHighlightFade(s, pos, highlight, fade);
		}
		
		public void SelectAndDrawLargeItem(string s, Vector2 pos, int selection, bool fade)
		{
			if (!fade && !fade_die)
				TestMouseInRect(pos, 260f, 29f, selection);
			
			bool highlight = game.menu_selection == selection;
			DrawLargeMessageHighlightFade(s, pos, highlight, fade);
		}
		
		public void TestMouseInRect(Vector2 pos, float x, float y, int selection)
		{
			// pos is the centre and x and y are half-extents. For example, pos (640,360) with 172
			// and 19 gives Rect(468, 341, 344, 38). Where items overlap, the last one tested this
			// frame wins.
			Rect rect = new Rect(pos.x - x, pos.y - y, x * 2f, y * 2f);
			if (rect.Contains(game.mouse_position))
			{
				game.mouse_menu_selection = selection;
			}
		}
		#endregion
		
		#region Pause-Specific Menu

		public void DrawPauseMenu()
		{
			Color c;
			// pause_menu decides whether this is a mid-game pause (title shown, RESUME item) or
			// the end-of-game screen (no title, CREDITS or RESTART).
			bool pause = game.pause_menu;
			
			Vector2 pos = RGame.SCREEN_CENTER - Vector2.up * 12;
			
			game.DrawQuadUI(pos, 800, 250, game.C_blue2, 0.6f * alpha, 33);
			game.DrawQuadUI(pos, 600, 250, game.C_blue1, 0.6f * alpha, 34);
			
			c = Color.Lerp(game.C_orange5, game.C_yellow4, anim_state2);
			
			game.DrawQuadUI(pos - Vector2.up * 252f, 800f, 3f, c, alpha, 35);
			game.DrawQuadUI(pos + Vector2.up * 252f, 800f, 3f, c, alpha, 35);			
			
			pos = position;
			c = Color.Lerp(game.C_blue5, game.C_blue6, anim_state2 * 0.5f);
			Color bc = game.C_blue1;
			
			// The stats page with two actions is shown when pause_state is below 3, or at 4 when
			// not paused. Every other state shows the YES/NO confirmation, which reuses indices 0
			// and 1.
			if (game.pause_state < 3 || (!pause && game.pause_state == 4))
			{
				if (pause)
				{
					// Draw "Pause" String
					DrawStringLargeShadow("PAUSE", pos - Vector2.up * 44f, 0.75f, StringOffset.CENTER, c, bc, 255f);
				}
				
				DrawDeathStats(pos - Vector2.up * 100f, pause);
								
				string s = pause ? "RESUME" : game.finished ? "CREDITS" : "RESTART";
				SelectAndDrawSmallItem(s, pos + Vector2.up * 0f, 0, false);
				
				SelectAndDrawSmallItem("BACK TO MENU", pos + Vector2.up * 40f, 1, false);
			}
			else
			{
				if (pause)
				{
					DrawStringLargeShadow("END GAME?", pos - Vector2.up * 44f, 0.75f, StringOffset.CENTER, c, bc, 255f);
				}
				
				DrawDeathStats(pos - Vector2.up * 100f, pause);
				
				SelectAndDrawSmallItem("YES", pos + Vector2.up * 0f, 0, false);
				SelectAndDrawSmallItem("NO", pos + Vector2.up * 40f, 1, false);
			}
		}
		
		/// <summary>
		/// The parameter paused hides the field of the same name and comes from game.pause_menu.
		/// </summary>
		public void DrawDeathStats(Vector2 pos, bool paused)
		{
			// Logo Bar
			DrawBar(pos - Vector2.up * 290f, 0.4f, 3.5f, game.C_orange3, game.C_orange4);
			
			// Title Text
			Color c = Color.Lerp(game.C_red2, game.C_red3, anim_state2);
			Color bc;
			string s = (game.challenge < 0) ? "WAVES" : (game.survival) ? "SURVIVAL" : "COUNTDOWN";
			DrawStringLarge(s, pos - Vector2.up * 288 , 1f, StringOffset.CENTER, c, 255f);			
			
			// Final Score Tallys
			// Grey
			c = Color.Lerp(game.C_blue5, game.C_blue6, anim_state2 * 0.5f);
			bc = game.C_blue1;
			
			Color hc1 = Color.Lerp(game.C_orange5, game.C_orange6, anim_state2 * 0.5f);
			Color hc2 = game.C_orange3;
			
			// Column Task: Enemies Killed.
			Vector2 vx = Vector2.right * ((!game.practice) ? -300f : 0f);
			Vector2 vy = Vector2.up * -240f;
			float inc = 40f;
			
			s = (game.challenge < 0) ? "Wave " + game.temp_wave : game.GetChallengeName(game.challenge);
			DrawStringSmallShadow(s, pos + vx + vy, 1.25f, StringOffset.CENTER, hc1, hc2, 255f);
			
			vy.y += inc;

			if (game.finished)
				s = "Complete";
			else if (game.challenge < 0)
			{
				s = game.enemies_killed.ToString() + "/" + game.d_kill_goal.ToString();
			}
			else
			{
				s = game.FloatToStringTime(game.c_timer) + ((game.survival) ? string.Empty : " Remaining");
			}
			DrawStringSmallShadow(s, pos + vx + vy, 0.8f, StringOffset.CENTER, hc1, hc2, 255f);
			
			vy.y += inc + 4f;
			vx.x -= 200f;
			
			// Labels are left-aligned 200 units left of the column and values right-aligned 400
			// units further right. Without practice that puts labels at -500 and values at -100.
			Vector2 vx2 = Vector2.right * (vx.x + 400f);

			DrawStringSmallShadow("Sparks Collected", pos + vx + vy, 0.8f, StringOffset.LEFT, c, bc, 255f);
			DrawStringSmallShadow(game.ConvertToScore(game.sparks), pos + vx2 + vy, 1f, StringOffset.RIGHT, c, bc, 255f);
			vy.y += inc;
			
			DrawStringSmallShadow("Enemies Killed", pos + vx + vy, 0.8f, StringOffset.LEFT, c, bc, 255f);
			DrawStringSmallShadow(game.ConvertToScore(game.enemies_killed), pos + vx2 + vy, 1f, StringOffset.RIGHT, c, bc, 255f);
			vy.y += inc;

			DrawStringSmallShadow("Big Combos", pos + vx + vy, 0.8f, StringOffset.LEFT, c, bc, 255f);
			DrawStringSmallShadow(game.combos_50plus.ToString(), pos + vx2 + vy, 1f, StringOffset.RIGHT, c, bc, 255f);
			vy.y += inc;
			
			DrawStringSmallShadow("Best Combo", pos + vx + vy, 0.8f, StringOffset.LEFT, c, bc, 255f);
			DrawStringSmallShadow(game.combo_biggest.ToString(), pos + vx2 + vy, 1f, StringOffset.RIGHT, c, bc, 255f);
			
			// Scoreboards
			if (!game.practice)
			{
				vx.x = 300f;
				vy.y = -240f;
				
				DrawStringSmallShadow("Recent Scores", pos + vx + vy, 1.25f, StringOffset.CENTER, hc1, hc2, 255f);
				vy.y += 4f;
				// Recent scores are stored in blocks of five per mode. Challenge -1 (waves) uses
				// slots 0 to 4 and challenge 0 uses slots 5 to 9.
				int l_set = 5 * (game.challenge + 1);
				for (int i = 0; i < 5; i++)
				{
					// The row advances before the positive-score check, so empty slots leave gaps
					// rather than closing up.
					vy.y += inc;
					if (game.recent_scores[l_set + i] > 0)
					{
						// On the end screen the newest score, slot 0, pulses between yellow and
						// white.
						if (!paused && i == 0)
						{
							hc1 = Color.Lerp(game.C_yellow5, game.C_white6, 1 - anim_state2);
							DrawStringSmallShadow(game.ConvertToScore(game.recent_scores[l_set + i]), pos + vx + vy, 1f, StringOffset.CENTER, hc1, hc2, 255f);
						}
						else
						{
							DrawStringSmallShadow(game.ConvertToScore(game.recent_scores[l_set + i]), pos + vx + vy, 1f, StringOffset.CENTER, c, bc, 255f);
						}
					}
				}
			}
		}
		
		#endregion
		
		#region Credits Stuff Start
		
		public void DrawRalvelia()
		{
			// Both logo sprites are placed at fixed offsets from the element's position, tinted
			// blue3 at 75% of its alpha.
			Vector2 pos = position - Vector2.right * 420f - Vector2.up * 310f;
			
			Color c = game.C_blue3;
			
			// Logo
			game.DrawSpriteUI(pos + Vector2.right * 180f, 0.5f, 0.5f, c, alpha * 0.75f, 24);
			game.DrawSpriteUI(pos - Vector2.right * 40f, 0.75f, 0.75f, c, alpha * 0.75f, 48);
		}

		public void DrawFireball()
		{
			// Four sprites are layered at one position in a fixed order. The last one is drawn at
			// 60% alpha over the others.
			Color c = Color.Lerp(game.C_yellow5, game.C_orange5, anim_state2 * 0.5f);
			game.DrawSpriteUI(position, 1f, 1f, c, alpha * 1f, 12);
			c = game.C_orange2;
			game.DrawSpriteUI(position, 1f, 1f, c, alpha * 1f, 10);
			c = game.C_red2;
			game.DrawSpriteUI(position, 1f, 1f, c, alpha * 1f, 11);
			c = Color.Lerp(game.C_orange4, game.C_yellow5, 0.1f + anim_state2 * 0.5f);
			game.DrawSpriteUI(position, 1f, 1f, c, alpha * 0.6f, 13);
		}
		
		public void DrawJustText()
		{
			Color bc = game.C_orange2;
			Color c = Color.Lerp(game.C_orange5, game.C_orange6, anim_state2 * 0.5f);
			// Blends toward yellow while the anim_state3 flash set on this element is running.
			c = Color.Lerp(c, game.C_yellow6, anim_state3);
			DrawStringLargeShadow(display_string, position + Vector2.up * 3f, 0.75f, StringOffset.CENTER, c, bc, 255f);
		}
		
		public void DrawJustTextMinor()
		{
			Color c = Color.Lerp(game.C_blue4, game.C_blue5, anim_state2 * 0.5f);
			Color bc = game.C_blue1;
			DrawStringSmallShadow(display_string, position + Vector2.up * 1f, 0.75f, StringOffset.CENTER, c, bc, 255f);
		}
		
		public void DrawCredit()
		{
			Color c = Color.Lerp(game.C_blue5, game.C_blue6, anim_state2 * 0.5f);
			Color bc = game.C_blue1;
			DrawStringSmallShadow(display_string, position + Vector2.up * 2f, 1.5f, StringOffset.CENTER, c, bc, 255f);
		}
		
		public void DrawCreditTitle()
		{
			// Uses the unhighlighted, unfaded large item style, without any selection handling.
			DrawLargeMessageHighlightFade(display_string, position, false, false);
		}
		#endregion
		
		#region Font Stuff

		public void DrawStringLargeShadow(string s, Vector2 pos, float scale, StringOffset so, Color c1, Color c2, float alpha_mod)
		{
			// Temp offset for fetty fonts.
			pos.y += STRING_OFFSET * scale * 2f;
			// alpha_mod is on a 0..255 scale, and CONVERT maps it to 0..1. For example, an element
			// alpha of 0.5 with alpha_mod 192 gives 0.5 * 192 / 255, about 0.38.
			c1.a = alpha * alpha_mod * CONVERT;
			c2.a = alpha * alpha_mod * CONVERT;
			
			switch (so)
			{
			case StringOffset.CENTER:
				// The shadow is drawn first, 2 units right and down, so the main text lands on top
				// of it.
				game.DrawStringAlignCenter(s, pos + Vector2.one * 2f, LARGE_STRING * scale, c2);
				game.DrawStringAlignCenter(s, pos, LARGE_STRING * scale, c1);
				break;
			case StringOffset.RIGHT:
				game.DrawStringAlignRight(s, pos + Vector2.one * 2f, LARGE_STRING * scale, c2);
				game.DrawStringAlignRight(s, pos, LARGE_STRING * scale, c1);
				break;
			case StringOffset.LEFT:
				game.DrawStringAlignLeft(s, pos + Vector2.one * 2f, LARGE_STRING * scale, c2);
				game.DrawStringAlignLeft(s, pos, LARGE_STRING * scale, c1);
				break;
			}
		}
		
		public void DrawStringLarge(string s, Vector2 pos, float scale, StringOffset so, Color c1, float alpha_mod)
		{
			// Temp offset for fetty fonts.
			pos.y += STRING_OFFSET * scale * 2f;
			// Same alpha rule as the shadowed version, but with a single pass in c1.
			c1.a = alpha * alpha_mod * CONVERT;
			
			switch (so)
			{
			case StringOffset.CENTER:
				game.DrawStringAlignCenter(s, pos, LARGE_STRING * scale, c1);
				break;
			case StringOffset.RIGHT:
				game.DrawStringAlignRight(s, pos, LARGE_STRING * scale, c1);
				break;
			case StringOffset.LEFT:
				game.DrawStringAlignLeft(s, pos, LARGE_STRING * scale, c1);
				break;
			}
		}
		
		public void DrawStringSmallShadow(string s, Vector2 pos, float scale, StringOffset so, Color c1, Color c2, float alpha_mod)
		{
			// Temp offset for fetty fonts.
			pos.y += STRING_OFFSET * scale * 1f;
			c1.a = alpha * alpha_mod * CONVERT;
			c2.a = alpha * alpha_mod * CONVERT;
			
			switch (so)
			{
			case StringOffset.CENTER:
				game.DrawStringAlignCenter(s, pos + Vector2.one * 2f, SMALL_STRING * scale, c2);
				game.DrawStringAlignCenter(s, pos, SMALL_STRING * scale, c1);
				break;
			case StringOffset.RIGHT:
				game.DrawStringAlignRight(s, pos + Vector2.one * 2f, SMALL_STRING * scale, c2);
				game.DrawStringAlignRight(s, pos, SMALL_STRING * scale, c1);
				break;
			case StringOffset.LEFT:
				game.DrawStringAlignLeft(s, pos + Vector2.one * 2f, SMALL_STRING * scale, c2);
				game.DrawStringAlignLeft(s, pos, SMALL_STRING * scale, c1);
				break;
			}
		}
		
		public void DrawStringSmall(string s, Vector2 pos, float scale, StringOffset so, Color c1, float alpha_mod)
		{
			// Temp offset for fetty fonts.
			pos.y += STRING_OFFSET * scale * 1f;
			c1.a = alpha * alpha_mod * CONVERT;
			
			switch (so)
			{
			case StringOffset.CENTER:
				game.DrawStringAlignCenter(s, pos, SMALL_STRING * scale, c1);
				break;
			case StringOffset.RIGHT:
				game.DrawStringAlignRight(s, pos, SMALL_STRING * scale, c1);
				break;
			case StringOffset.LEFT:
				game.DrawStringAlignLeft(s, pos, SMALL_STRING * scale, c1);
				break;
			}
		}
		
		#endregion
		
		#region Render Helpers
		
		public void DrawBox(Color c, Vector2 v1, Vector2 v2, float alpha_mod)
		{
			// Turns corner points into a centre and half-extents. BOX_SCALE then converts
			// half-extents in position units into sprite scale. For example, corners (0,0) and
			// (128,64) give centre (64,32) and scale (1, 0.5).
			Vector2 size = (v2 - v1) / 2f;
			Vector2 pos = v1 + size;
			c.a = alpha * alpha_mod * CONVERT;
			// Offset that Texture!
			game.DrawSprite(pos, size * BOX_SCALE, c, 33);
		}
		
		public void DrawBox(Color c, Vector2 v1, float sx, float sy, float alpha_mod)
		{
			// Here v1 is already the centre and sx, sy are half-extents, so no midpoint is
			// computed.
			Vector2 size = Vector2.right * sx + Vector2.up * sy;
			c.a = alpha * alpha_mod * CONVERT;
			// Offset that Texture!
			game.DrawSprite(v1, size * BOX_SCALE, c, 33);
		}
		
		public void DrawBoxGradientUpDown(Color c, Vector2 v1, Vector2 v2, float alpha_mod)
		{
			// Same corner-to-centre conversion as DrawBox, but drawn with the gradient sprite. The
			// scoreboard stripes use this overload.
			Vector2 size = (v2 - v1) / 2f;
			Vector2 pos = v1 + size;
			c.a = alpha * alpha_mod * CONVERT;
			// Offset that Texture!
			game.DrawSprite(pos, size * BOX_SCALE, c, 34);
		}
		
		public void DrawBoxGradientUpDown(Color c, Vector2 v1, float sx, float sy, float alpha_mod)
		{
			// v1 is the centre. For example, half-extents 400 by LARGE_STRING give a sprite scale
			// of (6.25, 0.34375).
			Vector2 size = Vector2.right * sx + Vector2.up * sy;
			c.a = alpha * alpha_mod * CONVERT;
			// Offset that Texture!
			game.DrawSprite(v1, size * BOX_SCALE, c, 34);
		}
		
		public void DrawBoxGradientLeftRight(Color c, Vector2 v1, Vector2 v2, float alpha_mod)
		{
			// The extents are swapped because the sprite is rotated by RGame.DEGREES_90, so the
			// rotated quad still covers the requested width and height with the gradient turned
			// sideways.
			Vector2 size = (v2 - v1) / 2f;
			Vector2 pos = v1 + size;
			float temp_x = size.x;
			size.x = size.y;	
			size.y = temp_x;
			c.a = alpha * alpha_mod * CONVERT;
			// Offset that Texture!
			game.DrawSpriteRotated(pos, size * BOX_SCALE, RGame.DEGREES_90, c, 34);
		}
		
		public void DrawBoxGradientLeftRight(Color c, Vector2 v1, float sx, float sy, float alpha_mod)
		{
			// Centre-and-half-extent form of the rotated gradient box, with the same swap of
			// extents.
			Vector2 size = Vector2.right * sx + Vector2.up * sy;
			float temp_x = size.x;
			size.x = size.y;	
			size.y = temp_x;
			c.a = alpha * alpha_mod * CONVERT;
			// Offset that Texture!
			game.DrawSpriteRotated(v1, size * BOX_SCALE, RGame.DEGREES_90, c, 34);
		}
		#endregion
		
		#endregion
	}
}
