/*
 * Drives the single controllable ship. Respawn resets all state with alpha at 0. Update first runs
 * a fade-in that emits particles and holds the damage timer at zero. Once alpha reaches 1, each
 * frame it draws trails, eases the boost stretch, counts down the damage timer, reads input
 * through ProcessInput, moves the ship and collides it with the borders. A separate fire sequence
 * started by StartFire runs in every Update until its meter empties, then turns its kills into
 * combo, score and a UI counter. ApplyDamage destroys the ship only when it is vulnerable.
 */
using UnityEngine;

namespace Ralvelia{

//The main player
public class Player : EntityBase{

	/// <summary>
	/// SetMoveSpeed multiplies these by game.d_player_move and RGame.FRAMETIME_RATIO, so they are
	/// per-frame targets, not final speeds.
	/// </summary>
	public float max_normal_speed = 7f;
	public float max_boost_speed = 8f;

	public int player_num;
	//battle graphics
	public float alpha;
	public Color color0;
	public Color color;
	public Color color2;
	public Color color3;

	public Vector2 scale;
	public Vector2 scale2;

	public float pulse;
	public float pulse_out;

	/// <summary>
	/// Update resets damage_timer to this value on the frame the fade-in ends. While the timer
	/// stays above zero, ApplyDamage does nothing and damage_flash is on.
	/// </summary>
	public const float DAMAGE_RECOVER = 2f;

	public int damage;
	public bool damage_flash;	//just for graphics
	public float damage_timer;

	/// <summary>
	/// Kept in 0..1. Boosting drains it by FRAMETIME×0.2 each frame, or ×0.15 in practice, so a
	/// full meter lasts 5 (6.67 in practice) FRAMETIME units. AddBoost refills it.
	/// </summary>
	public float boost_meter;	//the maximum size of your X in seconds of maximum boost total
	public bool boosting;

	/// <summary>
	/// StartFire sets it to 1. Update drains it by 2×FRAMETIME per frame, so a fire lasts half a
	/// FRAMETIME unit unless StartFire refills it.
	/// </summary>
	public float fire_meter;	//the shrinking circle to destroy all enemies
	public bool firing;			//while active, enemies are destroyed - converts to points when killed
	public Vector2 fire_pos;
	public int fire_kills;

	/// <summary>
	/// The ship stays dead until Create or Respawn is called.
	/// </summary>
	public Player(RGame g)
	{
	 game = g;
	 alive = false;
	}

	public void Create(Vector2 p, float rot, int p_num)
	{
	 // Respawn already sets the position. Only Create sets rotation, so a plain Respawn keeps the
	 // previous heading.
	 Respawn(p,p_num);
	 position = p;
	 rotation = rot;
	}

	public void Respawn(Vector2 p, int p_num)
	{
	 player_num = p_num;
	 entity_num = player_num;
	 position = p;
	 entity_type = EntityType.PLAYER;

	 // Alpha 0 sends the next Update into the fade-in branch.
	 alpha = 0f;

	 UpdateColor();

	 size = 18f;

	 scale.x = scale.y = 0.4f;
	 scale2.x = scale2.y = 0.55f;

	 direction = -Vector2.up;
	 movement = Vector2.zero;
	 speed = 0f;
	 max_speed = max_normal_speed;

	 pulse = 0f;
	 pulse_out = 0.5f;

	 alive = true;

	 damage_timer = DAMAGE_RECOVER;
	 damage_flash = false;
	 damage = 0;

	 boost_meter = 1f;
	 boosting = false;

	 fire_meter = 0f;
	 firing = false;

	}

	/// <summary>
	/// The new modifier hides EntityBase.Destroy, so this version with its explosion, camera shake
	/// and sound runs only when it is called through a Player reference.
	/// </summary>
	public new void Destroy()
	{
	 alive = false;
	 game.slowdown = false;
	 //destruction visuals
	 game.particle_manager[4].CreateSimpleExplosionOffset(position, 70, game.C_orange5, game.C_yellow5, 0f, 1.5f,  boost_quick_in, 0.13f, -0.001f, -0.0008f, 0.35f, 0.4f, 0.6f, 5f);
	 game.particle_manager[4].CreateSimpleExplosionOffset(position,70, game.C_orange4, game.C_yellow5, 2f, 3f, 0.1f, 0.12f, -0.0012f, -0.001f, 0.35f, 0.4f, 0.6f, 15f);
	 game.particle_manager[4].CreateSimpleExplosionOffset(position,70, game.C_orange5, game.C_yellow5, 4f, 5.5f, 0.08f, 0.1f, -0.001f, -0.0008f, 0.35f, 0.4f, 0.6f, 25f);
	 game.particle_manager[0].CreateDotExplosion2(position,	50, 0.25f, 1f, game.C_red3, game.C_red4, 0.1f, 0.15f, 0.0015f, 0.45f, 0.5f, 0.7f);
	 game.particle_manager[0].CreateSimpleExplosionOffset(position, 50, game.C_red4, game.C_orange5, 0.5f, 1.5f, 0.1f, 0.15f, 0.001f, 0.0012f, 0.35f, 0.4f, 0.6f, 15f);
	 game.particle_manager[0].CreateSimpleExplosion(position, 1, game.C_red4, game.C_orange4, 0.2f, 0.02f, 0.025f, 0.8f, 0.9f, 1.1f);
	 game.particle_manager[5].CreateSimpleExplosion(position, 1, game.C_orange5, game.C_yellow5, 0.2f, 0.02f, 0.025f, 0.4f, 0.5f, 0.6f);
	 game.particle_manager[5].CreateSimpleExplosion(position, 1, game.C_orange5, game.C_yellow5, 0.15f, 0.015f, 0.02f, 0.4f, 0.5f, 0.7f);
	 game.particle_manager[5].CreateSimpleExplosion(position, 1, game.C_red4, game.C_orange5, 0.2f, 0.08f, 0.09f, 0.7f, 0.8f, 0.9f);
	 game.camera.PlayShake(CameraShakeType.BIG_EXPLOSION, 1f, true);
	 game.audio.PlayCuePos(13, position);
	 boosting = false;
	 alpha = 0f;
	}

	public void Update()
	{
	 //player fade in on spawn
	 if(alpha < 1f)
	 {
	 	damage_timer = 0f;
		if(alpha > 0f)
		{
			// fa runs from 0 to 2 as alpha runs from 0 to 1, widening the spawn burst. At alpha
			// 0.5, fa is 1 and the offset is 8. On the first frame alpha is 0, so nothing is
			// emitted.
			float fa = alpha*2f;
			game.particle_manager[0].CreateSimpleExplosionOffset(position, Mathf.Max(1,(int)(2.5f*RGame.FRAMETIME_RATIO)), game.C_red3, game.C_red4, 0.5f + fa*0.5f, 1f + fa*0.5f, 0.1f, 0.15f, 0.001f, 0.0012f, 0.3f, 0.4f, 0.5f, 8f*fa);
			game.particle_manager[4].CreateSimpleExplosionOffset(position, Mathf.Max(2,(int)(5f*RGame.FRAMETIME_RATIO)), game.C_orange5, game.C_yellow5, 0.5f + fa*1f, 1f + fa*2f, 0.05f, 0.06f, -0.001f, -0.0008f, 0.3f, 0.4f, 0.9f, 12f*fa);
		}
	 	// Min clamps alpha to exactly 1, so the equality test below is true on only one frame.
	 	// After that frame Update takes the else branch.
	 	alpha = Mathf.Min(1f,alpha + 2f*RGame.FRAMETIME);
	  	if(alpha == 1f)
		{
			//player fully spawned visuals
			game.particle_manager[0].CreateSimpleExplosionOffset(position, 40, game.C_red3, game.C_red4, 0.25f, 1f, 0.1f, 0.15f, 0.001f, 0.0012f, 0.3f, 0.4f, 0.3f, 5f);
			game.particle_manager[0].CreateSimpleExplosion(position, 1, game.C_red4, game.C_orange4, 0.2f, 0.01f, 0.012f, 0.8f, 0.9f, 1.2f);
			game.particle_manager[4].CreateSimpleExplosionOffset(position, 80, game.C_orange5, game.C_yellow5, 0f, 1f, 0.05f, 0.065f, -0.0008f, -0.0006f, 0.3f, 0.4f, 0.9f, 10f);
			game.particle_manager[4].CreateSimpleExplosionOffset(position, 80, game.C_orange4, game.C_yellow5, 1.5f, 2f, 0.06f, 0.08f, -0.001f, -0.0008f, 0.3f, 0.4f, 0.9f, 15f);
			damage_timer = DAMAGE_RECOVER;
		}
	 }
	 else
	 {
	 //basic graphics
	 //core trail
	 float a = speed*0.007f;
	 // When frame_counter_2 is 0 a background particle goes to manager 0; on other frames a
	 // foreground core-trail particle goes to manager 4.
	 if(game.frame_counter_2 == 0)
	 {
		 //push bg particles
		 float bg_size = boosting ? UnityEngine.Random.Range(0.3f,0.33f) : UnityEngine.Random.Range(0.26f,0.29f);
		 game.particle_manager[0].CreateSimpleExplosion(position, 1, game.C_red3, game.C_red4, bg_size, 0.0013f, 0.0016f, 0.4f, 0.5f, 0.4f + a);
	 }
	 else
	 {
		//push fg core trail
		game.particle_manager[4].CreateSimpleExplosion3(position, 1, color2, color2, 0.1f, 0.2f, 0.1f, boost_quick_in, -0.0018f, -0.0015f, 0.4f, 0.5f, 0.7f);
	 }

	 //boost
	 game.particle_manager[4].CreateSimpleExplosion3(position, 1, color, color2, 0.3f + a, 1f + a, 0.08f, 0.09f, -0.0018f, -0.0015f, 0.5f, 0.6f, 0.8f);
	 if(boosting)
	 {
		 // While boosting, scale.y moves 10% per frame towards 0.4 + speed×0.015. At speed 10 it
		 // heads to 0.55. Otherwise it settles back to 0.4, and scale2.y to 0.55, the values set
		 // in Respawn.
		 a = speed*0.015f;
		 scale.y = scale.y * 0.9f + (0.4f + a) * 0.1f;
		 scale2.y = scale2.y * 0.9f + (0.55f + a) * 0.1f;
		 game.particle_manager[4].CreateSimpleExplosionOffset(position, 1, color2, color2, 0.2f, 1f, 0.08f, 0.09f, -0.0018f, -0.0015f, 0.4f, 0.5f, 0.7f, 5f);
	 }
	 else
	 {
		 scale.y = scale.y * 0.9f + 0.04f;
		 scale2.y = scale2.y * 0.9f + 0.055f;
	 }

	 damage_timer = Mathf.Max(0f, damage_timer - RGame.FRAMETIME);
	 if(damage_timer > 0f)
	 {
		 damage_flash = true;
	 }
	 else
	 {
		 damage_flash = false;
	 }

	 // pulse_out swings between 0 and 1 as the pulse phase advances by 0.05 per frame ratio.
	 pulse = (pulse + 0.05f * RGame.FRAMETIME_RATIO) % RGame.DEGREES_360;
	 pulse_out = 0.5f + Mathf.Sin(pulse) * 0.5f;

	 ProcessInput();

	 UpdateColor();

	 if(alpha >= 1f)
	 {
	 	UpdateMotionPlayer();
	 }

	 CollideWithBorders();
	 }

	 // This runs outside the fade-in branch, so a started fire keeps going even while the ship is
	 // spawning.
	 if(firing)
	 {
		 fire_meter -= RGame.FRAMETIME*2f;
		 if(fire_meter <= 0f)
		 {
			 firing = false;
			 //end fire visuals
			 game.particle_manager[1].CreateSimpleExplosion(fire_pos, 1, color0, color2, 3f, 0.01f, 0.02f, 1.4f, 1.6f, 0.6f);
			 game.particle_manager[9].CreateBGExplosionRot(fire_pos, color, color2, UnityEngine.Random.Range(0f,RGame.DEGREES_360), 0f, 1.6f, 1.6f, 3.5f, 3.9f, 1.2f);
			 //end fire points
			 fire_kills += game.CreateExplosion(fire_pos, 650f, 1400f, 2.5f, true, 1);
			 game.AddCombo(fire_kills);
			 if(game.survival)
			 {
			 	game.AddScoreSilent(fire_kills*500);
			 }
			 else
			 {
				 // Uses integer division: with 4 kills, (5/2) is 2, giving 1000 + 4×2×100 = 1800.
				 // With 5 kills the score is 1000 + 5×3×100 = 2500. Survival mode instead pays a
				 // flat 500 per kill.
				 game.AddScore(1000 + fire_kills*((fire_kills+1)/2)*100);
			 }
			 // The accelerator increase is capped at 0.5, which is reached at 50 kills.
			 game.spawn_manager.IncreaseSpawnAccelerator(Mathf.Min(0.5f,fire_kills*0.01f));
			 //combo meter
			 int uielement = game.ui_manager[0].CreateUIElement(fire_pos, 4500, UIElementType.COMBO_METER2, fire_kills.ToString());
			 // Sets total before PostInitialize so the combo meter starts with the kill count.
			 game.ui_manager[0].ui_element[uielement].total = fire_kills;
			 game.ui_manager[0].ui_element[uielement].PostInitialize();
		 }
		 else
		 {
			 //during fire visuals
			 fire_kills += game.CreateExplosionNoGradient(fire_pos, 100f + (1f - fire_meter)*500f, 300f + (1f - fire_meter)*1200f, (0.25f + (1f - fire_meter)*0.75f)*RGame.FRAMETIME_RATIO, true, 1);
			 if(game.frame_counter_2 == 0)
			 {
				 game.particle_manager[1].CreateSimpleExplosion(fire_pos, 1, color0, color2, 0.3f + (1f - fire_meter)*2.5f, 0.01f, 0.02f, 1.3f, 1.5f, 0.55f);
			 }
			 else
			 {
				 float s = 0.2f + (1f - fire_meter)*1.35f;
				 game.particle_manager[9].CreateBGExplosionRot(fire_pos, color0, color2, UnityEngine.Random.Range(0f,RGame.DEGREES_360), 0f, s, s, 6f, 6.5f, 1.7f);
			 }
		 }
	 }

	}

	/// <summary>
	/// fire_kills is reset only when no fire is running. Calling this mid-fire moves the centre,
	/// refills the meter and keeps the kills gathered so far.
	/// </summary>
	public void StartFire(Vector2 pos)
	{
	 if(!firing)
	 {
		 fire_kills = 0;
	 }
	 fire_pos = pos;
	 fire_meter = 1f;
	 firing = true;
	}

	public void AddBoost(float b)
	{
	 boost_meter = Mathf.Min(1f, boost_meter + b);
	 game.boost_up = Mathf.Min(1f, game.boost_up + 0.2f);
	}

	/// <summary>
	/// Squared, so it can be compared with sqrMagnitude without a square root.
	/// </summary>
	public const float PLAYER_RANGE_SQ = (37f*37f);
	public void AvoidPlayers()
	{
	 Vector2 dif;
	 // Starting at player_num+1 visits each pair once. Both players of a pair are pushed apart by
	 // 0.8 along the normalized gap.
	 for(int i = player_num+1; i < PlayerManager.MAX_PLAYERS; i++)
	 {
		 if(game.player_manager.player[i].alive)
		 {
			 dif = game.player_manager.player[i].position - position;
			 if(dif.sqrMagnitude < PLAYER_RANGE_SQ)
			 {
				 dif.Normalize();
				 AddMotion(dif*-0.8f);
				 game.player_manager.player[i].AddMotion(dif*0.8f);
			 }
		 }
	 }
	}

	public void UpdateColor()
	{
	 color0 = game.C_red3;
	 color = game.C_orange4;
	 color2 = game.C_yellow5;
	 color3 = game.C_yellow6;
	}

	public void UpdateMotionPlayer()
	{
	 // Clears a NaN speed so it cannot spread into position. Movement is then rebuilt as the unit
	 // direction times speed, which is zero when speed is 0.
	 speed = movement.magnitude;
	 if(float.IsNaN(speed))
	 {
		 movement = Vector2.zero;
		 speed = 0f;
	 }
	 direction = movement;
	 if(speed > 0f)
	 {
		 direction.x = movement.x/speed;
		 direction.y = movement.y/speed;
	 }
	 else
	 {
		 direction.x = 0f;
		 direction.y = 0f;
	 }
	 //multiple movements do not add beyond the 1f movement
	 movement.x = direction.x*speed;
	 movement.y = direction.y*speed;
	 position.x += movement.x;
	 position.y += movement.y;
	}

	public void ApplyDamage(Vector2 pos, Vector2 dir, bool proj)
	{
	 // The position, direction and projectile arguments are not used. A hit kills only a live,
	 // fully faded-in ship that is not firing and whose damage timer has run out.
	 if(alive && !firing && damage_timer <= 0f && alpha >= 1f)
	 {
		 Destroy();
	 }
	}

	//basic player movement and acceleration
	const float quick_in = 0.16f;
	const float quick_out = 0.84f;
	const float boost_quick_in = 0.11f;
	const float boost_quick_out = 0.89f;
	/// <summary>
	/// Exponential easing: movement keeps 84% and takes 16% of the target (89/11 when boosting), so
	/// the weights add to 1. From rest towards 7, one frame gives 1.12.
	/// </summary>
	public void SetMoveSpeed(Vector2 move)
	{
	 max_speed = ((boosting) ? max_boost_speed : max_normal_speed)*game.d_player_move*RGame.FRAMETIME_RATIO;
	 Vector2 target_move = move*max_speed;
	 if(boosting)
	 {
		 movement = movement*boost_quick_out + target_move*boost_quick_in;
	 }
	 else
	 {
		 movement = movement*quick_out + target_move*quick_in;
	 }
	}

	//handles all input
	public void ProcessInput()
	{
	 Vector2 dir;
	 //keyboard and gamepad
	 dir = (Vector2.right * Input.GetAxis(game.input.left_x_axis) + Vector2.up * Input.GetAxis(game.input.left_y_axis));
	 if(dir.magnitude > 0.2f)
	 {
		 game.using_game_pad = true;
		 game.using_mouse = false;
	 }

	 // Each held key adds a unit vector. The up key subtracts Vector2.up, so the sign follows this
	 // game's axis convention.
	 if(game.input.count_move_up > 0) {dir -= Vector2.up; game.using_mouse = false;}
	 if(game.input.count_move_down > 0) {dir += Vector2.up; game.using_mouse = false;}
	 if(game.input.count_move_right > 0) {dir += Vector2.right; game.using_mouse = false;}
	 if(game.input.count_move_left > 0) {dir -= Vector2.right; game.using_mouse = false;}

	 //mouse
	 if(game.using_mouse || game.input.count_mouse_turbo > 0)
	 {
	 	 // Mouse mode points at aim_pos, and the length scales linearly between aim_dead and
	 	 // aim_full. For example, with dead 10, full 50 and distance 30, the factor is 0.5.
	 	 dir = game.aim_pos;
	 	 dir.Normalize();
		 float mp = game.aim_pos.magnitude;
		 if(mp < game.aim_full)
		 {
			 float m = Mathf.Max(0f, (mp - game.aim_dead)/(game.aim_full - game.aim_dead));
			 dir.x *= m;
			 dir.y *= m;
		 }
	 }
	 else if(dir.sqrMagnitude > 1f)
	 {
		 // Caps diagonal key input at length 1.
		 dir.Normalize();
	 }

	 //motion control
	 if(dir.sqrMagnitude > 0f)
	 {
		 // Turns smoothly towards the input and pushes along rotation + PI. The push is scaled by
		 // alpha, so there is no thrust before the ship has faded in.
		 rotation = SmoothTurnTowardsRotation(0.6f,0.12f,game.VectorToAngle(dir),rotation);
		 AddMotion(game.AngleToVector(rotation + Mathf.PI)*((game.using_mouse ? 0.25f : 0.2f)*game.d_player_acc*alpha));
	 }

	 //boosting
	 if(game.input.PushingTurbo())
	 {
		 if(boost_meter > 0f)
		 {
			 if(!boosting)
			 {
				 game.particle_manager[4].CreateSimpleExplosionOffset(position, 20, color2, color, 2.5f, 3.5f, 0.08f, 0.09f, -0.0018f, -0.0015f, 0.4f,0.5f, 0.9f, 15f);
				 game.particle_manager[0].CreateSimpleExplosion(position, 1, game.C_red3, game.C_red4, 0.2f, 0.01f, 0.015f, 0.8f, 0.9f, 1f);
				 game.particle_manager[5].CreateSimpleExplosion(position, 1, game.C_orange5, game.C_yellow5, 0.25f, 0.014f, 0.018f, 2f, 2.5f, 2f);
				 game.audio.PlayCuePos(12, position);
			 }
			 // The boost start-up effects play only on the first frame of a boost, when boosting
			 // is still false.
			 boost_meter = Mathf.Max(0f, boost_meter - RGame.FRAMETIME * ((game.practice) ? 0.15f : 0.2f));
			 boosting = true;
			 AddMotion(game.AngleToVector(rotation + Mathf.PI)*((game.using_mouse ? 0.35f : 0.3f)*game.d_player_acc*alpha));
		 }
		 else
		 {
			 boosting = false;
		 }
	 }
	 else
	 {
		 boosting = false;
	 }

	 // Multiplying by its own length makes the response quadratic: a half-tilted stick (0.5)
	 // targets 0.25 of max speed.
	 dir = dir*dir.magnitude;
	 SetMoveSpeed(dir);

	 //pausing
	 if(game.input.PushedPause() && game.sub_state == (int)GameSubState.GAMEPLAY)
	 {
		 // Pause is only accepted in the GAMEPLAY sub-state.
		 game.audio.PlayCue((int)SoundEffect.ui_select);
		 game.paused = true;
		 game.pause_state = 0;
	 }

	}

	//turning helper
	public float SmoothTurnTowardsRotation(float cap, float accel, float rot, float current_rot)
	{
	 // The angle gap is scaled by accel and clamped to ±cap, then taken off the current rotation.
	 // For example, a gap of 2 with accel 0.12 gives a 0.24 step, under the 0.6 cap.
	 float dif = game.AngleDiff(rot,current_rot);
	 dif = accel*dif;
	 if(dif < -cap){dif = -cap;}
	 else if(dif > cap){dif = cap;}
	 return (current_rot - dif*RGame.FRAMETIME_RATIO)%RGame.DEGREES_360;
	}

}}
