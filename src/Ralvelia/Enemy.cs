/*
 * Defines one reusable enemy. The constructor leaves it inactive, and Create resets it for each
 * spawn with per-type stats and spawn effects. Each frame, Update fades it in, ages it in survival
 * mode and drives type-specific movement through MaybeMove, whose helpers add forces with
 * AddMotion before UpdateMotionComplex applies them. The player-targeting helpers refresh their
 * target only on frames where enemy_num % 2 equals game.frame_counter_2, and between refreshes
 * they reuse the cached target_* fields. Damage, player contact and expiry all end in Destroy,
 * either directly or through the ignite state that MaybeMove reads, and Destroy handles drops,
 * score, chained bomb explosions and effects.
 */
using System;
using UnityEngine;

namespace Ralvelia
{
	public class Enemy : EntityBase
	{
		/// <summary>
		/// Squared distance, so a bomb ignites when the closest player is within 200 units (200² =
		/// 40000); MoveAwayPlayer checks it.
		/// </summary>
		public const float IGNITE_DIST_SQ = 40000f;

		public int enemy_num;

		public int texture_index;

		public int texture_index2;

		public int texture_index3;

		public float alpha;

		public Color color;

		public Color color2;

		public Vector2 scale;

		public bool fade_in;

		/// <summary>
		/// Random phase added to game.pulse so that enemies don't pulse in step.
		/// </summary>
		public float pulse_offset;

		/// <summary>
		/// Pulse value in 0..1, updated each Update; PulseScale interpolates the size with it.
		/// </summary>
		public float pulse_out;

		public bool spawn_effects;

		public Vector2 spawn_position;

		public float exp_modifier;

		public float death_timer;

		public bool dying;

		/// <summary>
		/// Squared contact radius against the player: the default 1369 is 37², SWARM uses 900 (30²)
		/// and SHELL uses 1600 (40²).
		/// </summary>
		public float player_collide_size_sq;

		/// <summary>
		/// The full max_speed for this spawn; during fade-in, max_speed is this value scaled by
		/// alpha.
		/// </summary>
		public float real_max_speed;

		/// <summary>
		/// Score multiplier passed to CreateExplosion and applied to the non-survival combo score;
		/// Create sets it to 1 for bombs.
		/// </summary>
		public int bomb_multiplier;

		public EnemyType type;

		/// <summary>
		/// Bomb fuse countdown in seconds; each time it reaches zero, the ignite stage advances.
		/// </summary>
		public float timer;

		/// <summary>
		/// Strength with which PushEnemies moves this enemy away from overlapping neighbours.
		/// </summary>
		public float avoidance;

		public float hp;

		public bool large;

		public bool stationary;

		public bool border_collide;

		public bool boss;

		public float base_hp;

		/// <summary>
		/// Ramps from 0 to 1 only after fade-in ends and scales the chase strength of SWARM, SHELL
		/// and HUNTER, so they do not chase while fading in.
		/// </summary>
		public float recover;

		/// <summary>
		/// Falls from 1 to 0 at two per second once a bomb is lit, so it reaches 0 after half a
		/// second.
		/// </summary>
		public float detonate;

		public float push;

		public int owner;

		/// <summary>
		/// Heading angle that MoveCircular steps; Create randomises it for BOMB and HUNTER, and
		/// CollideReaction nudges it.
		/// </summary>
		public float randomizer;

		/// <summary>
		/// Seconds left before a non-ignited enemy expires in survival mode.
		/// </summary>
		public float lifetime;

		public bool alternate;

		/// <summary>
		/// The target_* fields cache the last player target and are refreshed every other frame per
		/// enemy; the movement helpers reuse them in between.
		/// </summary>
		public Vector2 target_dir;

		public Vector2 target_dir_normal;

		public float target_dist;

		public float target_dist_sq;

		public float target_rot;

		/// <summary>
		/// Stage counter: 0 is idle; a bomb climbs from 1 and detonates at 4; for a SHELL, any
		/// positive value destroys it on the next MaybeMove.
		/// </summary>
		public int ignite;

		/// <summary>
		/// Distance fall-off factor for chasing, kept until the next refresh.
		/// </summary>
		public float target_mod;

		public Player target_player;

		/// <summary>
		/// The enemy stays inactive until Create is called.
		/// </summary>
		public Enemy(RGame g)
		{
			game = g;
			alive = false;
			detonate = 1f;
			alternate = true;
		}

		/// <summary>
		/// Shared defaults are set first, the type switch overrides them, and then real_max_speed
		/// captures the final max_speed. A type without a case keeps the defaults, plus the texture
		/// indices and hp left from its previous spawn.
		/// </summary>
		public void Create(Vector2 p, int e_num, float rot, EnemyType t)
		{
			enemy_num = e_num;
			entity_num = enemy_num;
			entity_type = EntityType.ENEMY;
			spawn_position = p;
			position = p;
			// Position is assigned first so that the enemy is registered in the cell for its spawn
			// point.
			AddToCell();
			alpha = 0f;
			type = t;
			direction = Vector2.zero;
			movement = Vector2.zero;
			speed = 0f;
			fade_in = true;
			rotation = rot;
			pulse_out = 0f;
			scale.x = 0.3f;
			scale.y = 0.3f;
			large = false;
			stationary = false;
			border_collide = true;
			max_speed = 0f;
			deceleration = 0.01f;
			avoidance = 0.025f;
			size = 27f;
			player_collide_size_sq = 1369f;
			exp_modifier = 1f;
			recover = 0f;
			push = 1f;
			pulse_offset = UnityEngine.Random.Range(0f, RGame.DEGREES_360);
			owner = -1;
			dying = false;
			boss = false;
			ignite = 0;
			alive = true;
			spawn_effects = true;
			switch (type)
			{
			case EnemyType.SWARM:
				texture_index = 8;
				texture_index2 = 9;
				texture_index3 = 3;
				scale.x = 0.45f;
				scale.y = 0.45f;
				size = 25f;
				player_collide_size_sq = 900f;
				max_speed = UnityEngine.Random.Range(5f, 9f) * game.d_swarm_move;
				deceleration = 0.02f;
				avoidance = 0.2f;
				color = game.C_blue5h;
				color2 = game.C_blue4s;
				hp = 30f;
				exp_modifier = 1f;
				rotation = UnityEngine.Random.Range(0f, RGame.DEGREES_360);
				// SWARM spawns without the background burst that the other types create below.
				spawn_effects = false;
				break;
			case EnemyType.SHELL:
				texture_index = 6;
				texture_index2 = 7;
				texture_index3 = 2;
				scale.x = 0.9f;
				scale.y = 0.9f;
				size = 50f;
				player_collide_size_sq = 1600f;
				max_speed = UnityEngine.Random.Range(3f, 4f) * game.d_shell_move;
				deceleration = 0.02f;
				avoidance = 0.1f;
				color = game.C_blue4;
				color2 = game.C_blue6;
				hp = 30f;
				exp_modifier = 1f;
				break;
			case EnemyType.BOMB:
				texture_index = 2;
				texture_index2 = 3;
				texture_index3 = 0;
				scale.x = 0.75f;
				scale.y = 0.75f;
				size = 35f;
				player_collide_size_sq = 35f * 35f;
				max_speed = UnityEngine.Random.Range(3f, 4f);
				push = 0.5f;
				deceleration = 0.02f;
				avoidance = 0.1f;
				color = game.C_pink5;
				color2 = game.C_pink2;
				hp = 30f;
				exp_modifier = 1f;
				randomizer = UnityEngine.Random.Range(0f, RGame.DEGREES_360);
				bomb_multiplier = 1;
				detonate = 1f;
				break;
			case EnemyType.HUNTER:
				texture_index = 4;
				texture_index2 = 5;
				texture_index3 = 1;
				scale.x = 0.55f;
				scale.y = 0.55f;
				size = 30f;
				player_collide_size_sq = 30f * 30f;
				max_speed = UnityEngine.Random.Range(4f, 5f) * game.d_hunter_move;
				push = 0.25f;
				deceleration = 0.02f;
				avoidance = 0.05f;
				color = game.C_aqua5;
				color2 = game.C_aqua3s;
				hp = 30f;
				exp_modifier = 1f;
				rotation = UnityEngine.Random.Range(0f, RGame.DEGREES_360);
				randomizer = UnityEngine.Random.Range(0f, RGame.DEGREES_360);
				break;
			}
			// Every type gets 30 seconds of survival lifetime, which counts down only while ignite
			// is 0.
			lifetime = 30f;
			// Taken after the switch so that fade-in in Update ramps toward this type's speed by
			// rescaling max_speed with alpha.
			real_max_speed = max_speed;
			if (spawn_effects)
			{
				switch (type)
				{
				case EnemyType.SHELL:
					game.particle_manager[0].CreateBGExplosion(position, game.C_blue4, game.C_blue5, 1f, 1.1f, 1.2f, 1.5f, 0.45f);
					break;
				case EnemyType.BOMB:
					game.particle_manager[0].CreateBGExplosion(position, game.C_pink4, game.C_pink5, 0.9f, 1f, 1.2f, 1.5f, 0.45f);
					break;
				case EnemyType.HUNTER:
					game.particle_manager[0].CreateBGExplosion(position, game.C_aqua4, game.C_aqua5, 0.8f, 0.9f, 1.2f, 1.5f, 0.45f);
					break;
				}
			}
			// The spawn cue plays only while game.sound_spawn is below 1, and the increment blocks
			// further spawn cues; this class never lowers that counter.
			if (!large && game.sound_spawn < 1)
			{
				game.sound_spawn++;
				game.audio.PlayCuePos(8, position);
			}
		}

		/// <summary>
		/// Bomb combo score: with chain_size chained enemies and multiplier, non-survival adds (500 +
		/// chain_size*((chain_size+1)/2)*100)*multiplier, where (chain_size+1)/2 is integer division.
		/// Example: chain_size=4, multiplier=2 gives (500 + 4*2*100)*2 = 2600. Survival adds
		/// chain_size*500 silently and shows tex_index 1 instead of the multiplier.
		/// </summary>
		public void Destroy(bool kill_count, bool gradient)
		{
			// A dead enemy returns at once, so a second destroy has no effect.
			if (!alive || dying)
			{
				return;
			}
			// alive is cleared before any effects or explosions, so any nested Destroy on this
			// enemy during the work below returns at once. Setting size to 0 also drops it from
			// the contact sums in PushEnemies.
			alive = false;
			size = 0f;
			scale *= 0.5f;
			// kill_count alone drives enemies_killed. counts_as_kill, forced true when
			// game.sub_state is 3, drives spark drops and the bomb chain, so in that state an
			// unscored death still drops items and explodes.
			bool counts_as_kill = kill_count;
			if (game.sub_state == 3 && !counts_as_kill)
			{
				counts_as_kill = true;
			}
			switch (type)
			{
			case EnemyType.SWARM:
				if (game.sound_small_die < 1)
				{
					game.audio.PlayCuePos(7, position);
					game.sound_small_die++;
				}
				if (kill_count)
				{
					game.enemies_killed++;
				}
				if (counts_as_kill)
				{
					game.item_manager.CreateItem(position, ItemType.SPARK);
				}
				game.particle_manager[3].CreateShardExplosion(position, 9, color, color2, 0.5f, 1.5f, 0.2f, 0.3f, -0.005f, -0.002f, 25f);
				if (gradient)
				{
					game.particle_manager[0].CreateSimpleExplosion(position, 1, game.C_blue4, game.C_blue5, UnityEngine.Random.Range(0.2f, 0.25f), 0.001f, 0.002f, 0.8f, 2f, 0.6f);
				}
				break;
			case EnemyType.SHELL:
			{
				if (game.sound_large_die < 1)
				{
					game.audio.PlayCuePos(6, position);
					game.sound_large_die++;
				}
				if (kill_count)
				{
					game.enemies_killed++;
					// Only a scored kill splits a SHELL into game.d_shell_spawns swarms, each 20
					// to 50 units away in a random direction; sub_state 3 alone does not.
					for (int k = 0; k < game.d_shell_spawns; k++)
					{
						Vector2 offset = game.RandomUnitVector() * UnityEngine.Random.Range(20f, 50f);
						game.enemy_manager.CreateEnemy(position + offset, 0f, EnemyType.SWARM);
					}
				}
				game.particle_manager[3].CreateShardExplosion(position, 15, color, color2, 0.5f, 2.5f, 0.3f, 0.5f, -0.006f, -0.003f, 40f);
				game.particle_manager[0].CreateSimpleExplosion(position, 1, game.C_blue4, game.C_blue6, UnityEngine.Random.Range(0.5f, 0.6f), 0.003f, 0.004f, 0.6f, 1.2f, 0.8f);
				break;
			}
			case EnemyType.HUNTER:
				if (game.sound_small_die < 1)
				{
					game.audio.PlayCuePos(7, position);
					game.sound_small_die++;
				}
				if (kill_count)
				{
					game.enemies_killed++;
				}
				if (counts_as_kill)
				{
					for (int j = 0; j < 2; j++)
					{
						game.item_manager.CreateItem(position, ItemType.SPARK);
					}
				}
				game.particle_manager[3].CreateShardExplosion(position, 10, color, color2, 1f, 2f, 0.25f, 0.45f, -0.005f, -0.002f, 20f);
				if (gradient)
				{
					game.particle_manager[0].CreateSimpleExplosion(position, 1, game.C_aqua3, game.C_aqua4, UnityEngine.Random.Range(0.3f, 0.4f), 0.002f, 0.003f, 0.7f, 1.5f, 0.7f);
				}
				break;
			case EnemyType.BOMB:
			{
				// Without a counted kill, a bomb only fizzles with a small burst; with one, it
				// sets off the chain explosion.
				if (counts_as_kill)
				{
					if (kill_count)
					{
						game.enemies_killed++;
					}
					int multiplier = bomb_multiplier;
					// The value CreateExplosion returns serves as the chain size for the super
					// spark, the combo, the score and the meter below.
					int chain_size = game.CreateExplosion(position, 400f, 700f, 4f, true, multiplier);
					if (chain_size >= game.SuperComboSize())
					{
						game.item_manager.CreateItem(position, ItemType.SUPERSPARK);
					}
					// Combo, score, spawn acceleration and the combo meter apply only while player
					// 0 is alive.
					if (game.player_manager.player[0].alive)
					{
						game.AddCombo(chain_size);
						if (game.survival)
						{
							game.AddScoreSilent(chain_size * 500);
						}
						else
						{
							// Integer math throughout: (chain_size+1)/2 truncates, so chain_size=3 and
							// chain_size=4 both use a factor of 2 here.
							game.AddScore((500 + chain_size * ((chain_size + 1) / 2) * 100) * multiplier);
						}
						// Spawn acceleration grows by 0.01 per chained enemy, capped at 0.5: a
						// chain of 20 adds 0.2, and 50 or more adds 0.5.
						game.spawn_manager.IncreaseSpawnAccelerator(Mathf.Min(0.5f, chain_size * 0.01f));
						// The meter shows for any chain, and for a lone bomb only when its
						// multiplier is above 1.
						if (chain_size > 0 || multiplier > 1)
						{
							int index = game.ui_manager[0].CreateUIElement(position, 4000, UIElementType.COMBO_METER, chain_size.ToString());
							game.ui_manager[0].ui_element[index].total = chain_size;
							game.ui_manager[0].ui_element[index].tex_index = ((!game.survival) ? multiplier : 1);
							game.ui_manager[0].ui_element[index].PostInitialize();
						}
					}
					game.particle_manager[8].CreateBGExplosionRot(position, game.C_pink4, game.C_pink6, UnityEngine.Random.Range(0f, RGame.DEGREES_360), 0f, 1.22f, 1.28f, 1.6f, 2f, 1.1f);
					game.particle_manager[3].CreateShardExplosion(position, 40, game.C_pink4, game.C_pink6, 1f, 2.5f, 0.3f, 0.4f, -0.005f, -0.003f, 335f);
					game.particle_manager[3].CreateShardExplosion(position, 30, game.C_pink4, game.C_pink5, 0f, 1.5f, 0.35f, 0.45f, -0.006f, -0.003f, 305f);
					game.particle_manager[1].CreateSimpleExplosionRot(position, 2, game.C_pink5, game.C_pink6, 0.7f, 0.8f, -0.002f, 1f, 1.5f, 0.9f, -0.01f, 0.01f);
				}
				else
				{
					game.particle_manager[0].CreateBGExplosion(position, color, color2, 0.4f, 0.6f, 1f, 1.5f, 0.5f);
				}
				// These shards and the die cue run for every bomb death, counted or not.
				game.particle_manager[3].CreateShardExplosion(position, 10, color, color2, 0.5f, 1.5f, 0.5f, 0.7f, -0.006f, -0.003f, 35f);
				game.particle_manager[3].CreateShardExplosion(position, 12, color, color2, 3.5f, 4.5f, 0.3f, 0.5f, -0.005f, -0.002f, 50f);
				if (game.sound_bomb_die < 1)
				{
					game.audio.PlayCuePos(5, position);
					game.sound_bomb_die++;
				}
				break;
			}
			}
		}

		public float Health()
		{
			// Ratio of hp to base_hp; for example, 15 of 30 gives 0.5.
			return hp / base_hp;
		}

		public void Update()
		{
			// Ignited enemies stop aging, so a lit bomb or a flagged shell finishes its own
			// sequence; expiry passes kill_count false.
			if (game.survival && ignite == 0)
			{
				lifetime -= RGame.FRAMETIME;
				if (lifetime < 0f)
				{
					Destroy(false, true);
				}
			}
			if (fade_in && alpha < 1f)
			{
				// alpha rises by FRAMETIME per update, reaching 1 after one second's worth of
				// frames; at alpha 0.5 the enemy is capped at half of real_max_speed.
				alpha = Mathf.Min(alpha + RGame.FRAMETIME * 1f, 1f);
				max_speed = real_max_speed * alpha;
			}
			else
			{
				// At 0.02 per update, recover takes 50 updates to go from 0 to 1.
				recover = Mathf.Min(1f, recover + 0.02f);
			}
			MaybeMove();
			// Halving the sine and shifting it by 0.5 keeps pulse_out within 0..1.
			pulse_out = 0.5f + 0.5f * Mathf.Sin(game.pulse * 3f + pulse_offset);
		}

		public void MaybeMove()
		{
			switch (type)
			{
			case EnemyType.SWARM:
				// SWARM chases at full strength within 500 units, then with fall-off out to 80% of
				// the arena width, but never below half strength.
				MoveTowardsPlayerCloseScale2(0.15f * game.d_swarm_move * recover, 500f, game.arena_width * 0.8f, 0.5f);
				AddRotation(0.02f + speed * 0.01f);
				break;
			case EnemyType.SHELL:
				MoveTowardsPlayerCloseScale(0.07f * game.d_shell_move * recover, 600f, game.arena_width);
				AddRotation(0.02f + speed * 0.01f);
				// A SHELL hit by ApplyDamage is destroyed here as a scored kill, which splits it
				// into swarms.
				if (ignite > 0)
				{
					Destroy(true, true);
				}
				break;
			case EnemyType.HUNTER:
				MoveCircular(0.03f, -0.01f);
				MoveTowardsPlayerCloseScale(0.05f * game.d_hunter_move * recover, 300f, 800f);
				AddRotation(0.02f);
				break;
			case EnemyType.BOMB:
				// Bombs circle and back away from the player; MoveAwayPlayer also lights the fuse.
				MoveCircular(0.06f, 0.02f);
				MoveAwayPlayer(0.02f, 500f);
				AddRotation(-0.01f);
				if (ignite <= 0)
				{
					break;
				}
				// Fuse trace: ignition sets stage 1 with 0.5 s on the timer, and each expiry adds
				// a stage and resets 0.5 s. Stages 2 and 3 therefore come at 0.5 s and 1 s, and
				// the bomb detonates at stage 4 after 1.5 s.
				detonate = Mathf.Max(0f, detonate - RGame.FRAMETIME * 2f);
				timer -= RGame.FRAMETIME;
				if (!(timer <= 0f))
				{
					break;
				}
				ignite++;
				if (ignite >= 4)
				{
					Destroy(true, true);
					break;
				}
				game.audio.PlayCuePos(2, position);
				timer = 0.5f;
				game.particle_manager[7].CreateSimpleExplosion(position, 1, color2, color, 0.9f, 0.006f, 0.012f, 1.2f, 1.3f, 0.55f);
				break;
			}
			// Runs after each type has added its forces, so they are applied together.
			UpdateMotionComplex();
		}

		public void CollideReaction()
		{
			switch (type)
			{
			case EnemyType.BOMB:
			case EnemyType.HUNTER:
				// Shifts the circling heading by 0.1, so BOMB and HUNTER change course after a
				// collision.
				randomizer += 0.1f;
				break;
			}
		}

		public void MoveAwayPlayer(float strength, float dist)
		{
			// Only enemies whose number parity matches game.frame_counter_2 refresh here, so each
			// enemy samples the player every other frame and reuses target_dir and target_dist_sq
			// otherwise.
			if (enemy_num % 2 == game.frame_counter_2)
			{
				target_dir = game.ClosestPlayerPosition(position) - position;
				target_dist_sq = target_dir.sqrMagnitude;
				// Touching the player destroys the bomb through CollideWithPlayer, and player 0
				// takes damage only if the bomb had fully faded in.
				if (target_dist_sq < player_collide_size_sq)
				{
					CollideWithPlayer(target_dir);
					if (alpha > 0.99f)
					{
						game.player_manager.player[0].ApplyDamage(position, direction, false);
					}
				}
				else if (target_dist_sq < dist * dist)
				{
					// Ignition needs a living player 0, an unlit bomb and a distance under 200
					// units; it sets stage 1 with a 0.5 s fuse.
					if (game.player_manager.player[0].alive && ignite == 0 && target_dist_sq < IGNITE_DIST_SQ)
					{
						game.audio.PlayCuePos(3, position);
						ignite = 1;
						timer = 0.5f;
						game.particle_manager[7].CreateSimpleExplosion(position, 1, color2, color, 0.45f, 0.003f, 0.006f, 1f, 1.2f, 0.6f);
					}
					target_dir.Normalize();
				}
			}
			// Runs every frame with the cached values and pushes away at the given strength while
			// within dist.
			if (target_dist_sq < dist * dist)
			{
				AddMotion(target_dir * (0f - strength));
			}
		}

		/// <summary>
		/// Full strength inside range, linear fall-off to zero at range2, and zero beyond; range2
		/// must exceed range. For example, with range 300, range2 800 and a distance of 550,
		/// target_mod is 250/500 = 0.5.
		/// </summary>
		public void MoveTowardsPlayerCloseScale(float strength, float range, float range2)
		{
			if (enemy_num % 2 == game.frame_counter_2)
			{
				target_dir = game.ClosestPlayerPosition(position) - position;
				target_dist_sq = target_dir.sqrMagnitude;
				if (target_dist_sq < player_collide_size_sq)
				{
					if (game.player_manager.player[0].alive)
					{
						CollideWithPlayer(target_dir);
						if (alpha > 0.99f)
						{
							game.player_manager.player[0].ApplyDamage(position, direction, false);
						}
					}
				}
				else if (target_dist_sq < range2 * range2)
				{
					if (target_dist_sq < range * range)
					{
						target_dir.Normalize();
						target_mod = 1f;
					}
					else
					{
						float dist = Mathf.Sqrt(target_dist_sq);
						target_mod = (range2 - dist) / (range2 - range);
						target_dir /= dist;
					}
				}
				else
				{
					target_mod = 0f;
				}
			}
			// Applied every frame from the cached target_dir and target_mod.
			AddMotion(target_dir * strength * target_mod);
		}

		/// <summary>
		/// Has no outer cutoff: the fall-off is floored at min_mod, so with min_mod 0.5 a SWARM far
		/// beyond range2 still chases at half strength.
		/// </summary>
		public void MoveTowardsPlayerCloseScale2(float strength, float range, float range2, float min_mod)
		{
			if (enemy_num % 2 == game.frame_counter_2)
			{
				target_dir = game.ClosestPlayerPosition(position) - position;
				target_dist_sq = target_dir.sqrMagnitude;
				if (target_dist_sq < player_collide_size_sq)
				{
					if (game.player_manager.player[0].alive)
					{
						CollideWithPlayer(target_dir);
						if (alpha > 0.99f)
						{
							game.player_manager.player[0].ApplyDamage(position, direction, false);
						}
					}
				}
				else if (target_dist_sq < range * range)
				{
					target_dir.Normalize();
					target_mod = 1f;
				}
				else
				{
					float dist = Mathf.Sqrt(target_dist_sq);
					target_mod = Mathf.Max(min_mod, (range2 - dist) / (range2 - range));
					target_dir /= dist;
				}
			}
			AddMotion(target_dir * strength * target_mod);
		}

		public void WarpToNewLocation(float min_range_sq, float modifier)
		{
			Vector2 player_pos = game.ClosestPlayerPosition(position);
			// Moves 5% of the way toward the player, plus a random jump of 100 to 300 times
			// modifier.
			Vector2 new_pos = position * 0.95f + player_pos * 0.05f;
			new_pos += game.RandomUnitVector() * (modifier * UnityEngine.Random.Range(100f, 300f));
			// If that move is shorter than the square root of min_range_sq, the enemy lands 150 to
			// 600 times modifier from the player instead.
			if ((new_pos - position).sqrMagnitude < min_range_sq)
			{
				position = player_pos + game.RandomUnitVector() * (modifier * UnityEngine.Random.Range(150f, 600f));
			}
			else
			{
				position = new_pos;
			}
			CollideWithBorders();
			// If the border clamp still leaves it within range of the player, it retries with half
			// the squared range and 0.9 of the modifier, so each retry is easier to satisfy.
			if ((position - player_pos).sqrMagnitude < min_range_sq)
			{
				WarpToNewLocation(min_range_sq * 0.5f, modifier * 0.9f);
			}
		}

		public void PulseScale(float sz1, float sz2)
		{
			// pulse_out 0 gives sz1, 1 gives sz2, and 0.5 gives the midpoint.
			scale.x = sz1 + (sz2 - sz1) * pulse_out;
			scale.y = scale.x;
		}

		public void SlightCircularMovement(float strength)
		{
			AddMotion(strength * game.AngleToVector(rotation));
		}

		public void AddRotation(float rot)
		{
			// Scaled by FRAMETIME_RATIO; C# % keeps the sign of the left operand, so a negative
			// rotation stays in (-DEGREES_360, 0].
			rotation = (rotation + rot * RGame.FRAMETIME_RATIO) % RGame.DEGREES_360;
		}

		public void MoveCircular(float speed, float rot)
		{
			// speed here is the parameter, not the entity's speed field.
			randomizer = (randomizer + rot * RGame.FRAMETIME_RATIO) % RGame.DEGREES_360;
			AddMotion(game.AngleToVector(randomizer) * speed);
		}

		public void AvoidPlayerFiring(float strength, float range)
		{
			Player player = game.ClosestPlayer(position);
			Vector2 v = player.position;
			float dist = (v - position).magnitude;
			dist = Mathf.Max(range, dist);
			// Projects a point ahead of the player along its rotation, at least range away: with
			// the enemy 100 away and range 300, the point is 300 ahead. MoveAwayPosition then
			// pushes off that point, steering the enemy out of the space in front of the player.
			v += dist * game.AngleToVector(player.rotation);
			MoveAwayPosition(v, strength, range);
		}

		public void SmoothTurnTowardsRotation(float cap, float accel, float rot)
		{
			float turn = game.AngleDiff(rot, rotation);
			// AngleDiff is scaled by accel and clamped to ±cap before frame scaling: a difference
			// of 2 with accel 0.1 gives 0.2, which is clamped to a cap of 0.05.
			turn *= accel;
			if (turn < 0f - cap)
			{
				turn = 0f - cap;
			}
			else if (turn > cap)
			{
				turn = cap;
			}
			rotation = (rotation - turn * RGame.FRAMETIME_RATIO) % RGame.DEGREES_360;
		}

		public void SmoothTurnTowardsPlayer(float cap, float accel)
		{
			if (enemy_num % 2 == game.frame_counter_2)
			{
				// Refreshed every other frame; adding PI gives the opposite of the angle
				// VectorToAngle returns, the same convention SmoothTurnTowardsDirection uses.
				target_rot = game.VectorToAngle(game.ClosestPlayerPosition(position) - position) + Mathf.PI;
			}
			float turn = game.AngleDiff(target_rot, rotation);
			turn *= accel;
			if (turn < 0f - cap)
			{
				turn = 0f - cap;
			}
			else if (turn > cap)
			{
				turn = cap;
			}
			rotation = (rotation - turn * RGame.FRAMETIME_RATIO) % RGame.DEGREES_360;
		}

		public void SmoothTurnTowardsDirection(float cap, float accel, Vector2 dir)
		{
			float rot = game.VectorToAngle(dir) + Mathf.PI;
			float turn = game.AngleDiff(rot, rotation);
			turn *= accel;
			if (turn < 0f - cap)
			{
				turn = 0f - cap;
			}
			else if (turn > cap)
			{
				turn = cap;
			}
			rotation = (rotation - turn * RGame.FRAMETIME_RATIO) % RGame.DEGREES_360;
		}

		public void MoveAwayPosition(Vector2 v, float strength, float range)
		{
			Vector2 to_pos = v - position;
			if (to_pos.sqrMagnitude < range * range)
			{
				to_pos.Normalize();
				AddMotion(to_pos * (0f - strength));
			}
		}

		public void MoveTowardsPlayerAvoid(float t_strength, float a_strength, float range)
		{
			if (enemy_num % 2 == game.frame_counter_2)
			{
				target_player = game.ClosestPlayer(position);
				target_dir = target_player.position - position;
				target_dist = target_dir.magnitude;
				// Dividing by at least 1 avoids a division by zero when the enemy sits on the
				// player; within 1 unit, the vector is shorter than unit length.
				target_dir_normal = target_dir / Mathf.Max(1f, target_dist);
			}
			AddMotion(target_dir_normal * t_strength);
			// target_player stays null until this enemy's first refresh frame, so the avoidance
			// push is skipped until then.
			if (target_player != null)
			{
				float dist = Mathf.Max(range, target_dist);
				Vector2 v = target_player.position + dist * game.AngleToVector(target_player.rotation);
				MoveAwayPosition(v, a_strength, range);
			}
		}

		public void MoveTowardsPlayer(float strength)
		{
			Vector2 to_player = game.ClosestPlayerPosition(position) - position;
			// Unity's Normalize yields a zero vector for a near-zero length, so an enemy on top of
			// the player adds no motion.
			to_player.Normalize();
			AddMotion(to_player * strength);
		}

		public void MovePlayerRange(float close_s, float far_s, float close_range, float far_range)
		{
			if (enemy_num % 2 == game.frame_counter_2)
			{
				target_dir = game.ClosestPlayerPosition(position) - position;
				target_dist = target_dir.magnitude;
				target_dir_normal = target_dir / Mathf.Max(1f, target_dist);
			}
			// Keeps the enemy in a band: it backs off inside close_range, approaches beyond
			// far_range and adds nothing in between.
			if (target_dist < close_range)
			{
				AddMotion(target_dir_normal * (0f - close_s));
			}
			else if (target_dist > far_range)
			{
				AddMotion(target_dir_normal * far_s);
			}
		}

		public void MovePlayerRangeSimple(float close_s, float far_s, float close_range, float far_range)
		{
			// Reads only the cached target_dist and target_dir_normal, so it relies on another
			// helper having refreshed them.
			if (target_dist < close_range)
			{
				AddMotion(target_dir_normal * (0f - close_s));
			}
			else if (target_dist > far_range)
			{
				AddMotion(target_dir_normal * far_s);
			}
		}

		public bool MoveTowardsPlayerFarSimple(float strength, float far_range)
		{
			if (enemy_num % 2 == game.frame_counter_2)
			{
				target_dir = game.ClosestPlayerPosition(position) - position;
				target_dist = target_dir.magnitude;
				target_dir_normal = target_dir / Mathf.Max(1f, target_dist);
			}
			// Returns whether it pushed, so callers can branch on it.
			if (target_dist > far_range)
			{
				AddMotion(target_dir_normal * strength);
				return true;
			}
			return false;
		}

		public bool MoveTowardsPlayerNearSimple(float strength, float range)
		{
			if (enemy_num % 2 == game.frame_counter_2)
			{
				target_dir = game.ClosestPlayerPosition(position) - position;
				target_dist = target_dir.magnitude;
				target_dir_normal = target_dir / Mathf.Max(1f, target_dist);
			}
			if (target_dist < range)
			{
				AddMotion(target_dir_normal * strength);
				return true;
			}
			return false;
		}

		public void MoveTowardsPlayerNear(float strength, float range)
		{
			Vector2 to_player = game.ClosestPlayerPosition(position) - position;
			if (to_player.sqrMagnitude < range * range)
			{
				to_player.Normalize();
				AddMotion(to_player * strength);
			}
		}

		public bool MoveTowardsPlayerFar(float strength, float range)
		{
			Vector2 v = game.ClosestPlayerPosition(position) - position;
			if (v.sqrMagnitude > range * range)
			{
				v.Normalize();
				AddMotion(v * strength);
				return true;
			}
			return false;
		}

		public void MoveTowardsPlayerClose(float strength, float range)
		{
			Vector2 v = game.ClosestPlayerPosition(position) - position;
			if (v.sqrMagnitude < range * range)
			{
				v.Normalize();
				AddMotion(v * strength);
			}
		}

		public void MoveTowardsPos(float strength, Vector2 pos)
		{
			Vector2 to_pos = pos - position;
			float dist = to_pos.magnitude;
			// The 0.01 threshold avoids dividing by a near-zero distance.
			if (dist > 0.01f)
			{
				to_pos /= dist;
				AddMotion(to_pos * strength);
			}
		}

		public bool ApplyDamage(float dmg, bool gradient)
		{
			// dmg does not change hp here; any hit destroys a HUNTER or SWARM, and the method
			// returns true in every case.
			switch (type)
			{
			case EnemyType.HUNTER:
				Destroy(true, gradient);
				break;
			case EnemyType.SWARM:
				Destroy(true, gradient);
				break;
			case EnemyType.BOMB:
				if (ignite < 4)
				{
					game.particle_manager[7].CreateSimpleExplosion(position, 1, color2, color, 0.35f, 0.003f, 0.006f, 1f, 1.2f, 0.4f);
				}
				// A hit moves the bomb to stage 3 with at most 0.25 s left, so the next expiry
				// detonates it; further hits at stage 3 can only shorten the timer.
				if (ignite == 3)
				{
					timer = Mathf.Min(0.25f, timer);
				}
				else
				{
					timer = 0.25f;
					ignite = 3;
				}
				break;
			case EnemyType.SHELL:
				// The SHELL is destroyed on its next MaybeMove rather than immediately.
				ignite = 1;
				break;
			}
			return true;
		}

		public void PushEnemies()
		{
			var enemy = game.enemy_manager.enemy;
			var cells = game.cell_manager.cells;
			var cell_offset = game.cell_manager.cell_offset;
			// Scans the 3×3 cell neighbourhood through cell_offset; cell plus each offset must be
			// a valid cell index.
			for (int i = 0; i < 9; i++)
			{
				int near_cell = cell + cell_offset[i];
				int obj_count = cells[near_cell].num_objs;
				for (int j = 0; j < obj_count; j++)
				{
					if (cells[near_cell].object_types[j] != EntityType.ENEMY)
					{
						continue;
					}
					int other = cells[near_cell].object_nums[j];
					// Handling only higher-numbered enemies skips this enemy itself and processes
					// each pair once, pushing both sides.
					if (other <= enemy_num)
					{
						continue;
					}
					Vector2 offset = enemy[other].position - position;
					float dist_sq = offset.sqrMagnitude;
					float contact_sq = (size + enemy[other].size) * (size + enemy[other].size);
					if (dist_sq < contact_sq)
					{
						// The push grows with overlap: sizes 25 and 25 give contact_sq 2500, and
						// at dist_sq 900, d is 0.1 + 1600/2500 = 0.74. Each enemy then moves by
						// its own avoidance times d, in opposite directions.
						float d = 0.1f + (contact_sq - dist_sq) / contact_sq;
						offset.Normalize();
						AddMotion(offset * ((0f - avoidance) * d));
						enemy[other].AddMotion(offset * (enemy[other].avoidance * d));
					}
				}
			}
		}

		public void CollideWithPlayer(Vector2 v)
		{
			// Contact destroys the enemy without a kill count and does not use v; in sub_state 3,
			// Destroy still counts it for drops.
			Destroy(false, true);
		}
	}
}
