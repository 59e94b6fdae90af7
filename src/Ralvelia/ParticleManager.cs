/*
 * Keeps a fixed-size pool of particles for one ParticleType and fills it through many Create*
 * spawners. Each spawner draws its own random positions, directions, speeds, sizes and colours,
 * writes them into the slot at next_particle, and then moves that index forward with wrap-around.
 * Once the pool is full, new particles overwrite the slots written longest ago, whether or not
 * those particles are still alive. The spawners rely on the shared RGame for random unit vectors,
 * angle conversions, coin flips and arena bounds. Update steps only the slots that are alive, and
 * DestroyAll clears the pool and restarts the index at zero.
 */
using UnityEngine;

namespace Ralvelia 
{
	public class ParticleManager 
	{
		/// <summary>
		/// Vertical margin kept clear by the star-streak spawners: stars are spread over
		/// arena_height/2 minus this value on each side of ARENA_CENTER.y.
		/// </summary>
		public const float STAR_BORDER = 120;
		
		/// <summary>
		/// Every spawner writes at this index and then sets it to (index + 1) % MAX_PARTICLES. In
		/// practice it points at the slot written longest ago, which may already be dead.
		/// </summary>
		public int next_particle = 0; // The index of the next particle to recycle. In theory, should be always the oldest living particle!
		/// <summary>
		/// The pool itself. Each spawner writes through particle[next_particle].Create, indexing
		/// the array directly, so the element stored in the array is the one that changes.
		/// </summary>
		public ParticleStruct[] particle;
		
		public ParticleType type; // The type of particle we are managing.

		public int texture_index; // Which index in the texture does the particle use if none is supplied.		
	
		public RGame game;
		
		
		/// <summary>
		/// Must equal particle.Length. The constructor overwrites the 2000 with max_p, and every
		/// wrap and loop in the class uses this field rather than the array length.
		/// </summary>
		public int MAX_PARTICLES = 2000;
		
		/// <summary>
		/// max_p must be positive. With zero the array is empty, and the first spawn fails when it
		/// indexes slot 0.
		/// </summary>
		public ParticleManager(ParticleType pt, RGame g, int max_p)
		{
			type = pt;
			MAX_PARTICLES = max_p;
			particle = new ParticleStruct[MAX_PARTICLES];
			game = g;
			// Every slot is initialised up front with the type and game, so later Create calls
			// only overwrite per-particle values and never allocate.
			for(int i = 0; i < MAX_PARTICLES; i++)
			{
				particle[i].Initialize(pt, g);
			}
			
			// There is no default case, so any ParticleType not listed keeps texture_index at the
			// int default of 0.
			switch(type)
			{
			case ParticleType.BG_CIRCLE: texture_index = 20; break;
			case ParticleType.BG_CONE: texture_index = 14; break;
			case ParticleType.COLD_STREAK: texture_index = 14; break;
			case ParticleType.ICE_SPARK: texture_index = 49; break;
			case ParticleType.HOT_STREAK: texture_index = 21; break;
			case ParticleType.HOT_SPARK: texture_index = 16; break;
			case ParticleType.PLAYER_SPARK: texture_index = 21; break;
			case ParticleType.SPARKLE: texture_index = 15; break;
			case ParticleType.SLASH: texture_index = 17; break;
			case ParticleType.RING: texture_index = 18; break;
			}
		}

		public static int[] max_pt = new int[] {2500,300,1500,1500,2500,200,100,100,100,100};
		
		/* Create an a particle effect starting on a line between (x1,y1)-(x2,y2).  */
		public void CreateParticlesHorizontalLine(Vector2 pos1, Vector2 pos2, int cnt, float spd_min, float spd_max, float sz_min, float sz_max, float dcy, float grw, Color clr, float a)
		{
			// The spawn point for each particle is drawn independently on x and y, so the
			// particles fill the box spanned by pos1 and pos2. That box is a line only when the
			// two points share an axis.
			Vector2 pos = Vector2.zero;
			
			Vector2 dir = Vector2.zero;
			float speed;
			
			for(int i = 0; i < cnt; i++)
			{
				pos.x = UnityEngine.Random.Range(pos1.x, pos2.x);
				pos.y = UnityEngine.Random.Range(pos1.y, pos2.y);
			
				// A coin flip sends each particle straight left or straight right.
				dir = UnityEngine.Random.Range(0f, 1f) > 0.5f ? Vector2.right : Vector2.right * -1f;
		
				speed = UnityEngine.Random.Range(spd_min, spd_max);
				// The rotation is the travel angle plus PI, so each sprite faces back along its
				// motion. Size falls as speed rises. For example, with spd_max 3, speed 2, sz_max
				// 0.5 and sz_min 0.2, the size is (3-2)*0.5+0.2 = 0.7, and the fastest particles
				// get exactly sz_min.
				particle[next_particle].Create(pos, dir, speed, dcy, 0.008f, game.VectorToAngle(dir) + Mathf.PI, 0, 
										Vector2.one * ((spd_max - speed) * sz_max + sz_min),
										Vector2.one * grw, clr, a);

				// The index wraps. With 2000 slots, index 1999 is followed by 0. If cnt exceeds
				// the pool size, the call overwrites particles it spawned earlier.
				next_particle = ((next_particle + 1) % MAX_PARTICLES);
			}
		}
		
		

		/* Create an a particle effect starting on a line between (x1,y1)-(x2,y2).  */
		public void CreateParticlesVerticalLine(Vector2 pos1, Vector2 pos2, int cnt, float spd_min, float spd_max, float sz_min, float sz_max, float dcy, float grw, Color clr1, Color clr2, float a)
		{
			
			Vector2 pos = Vector2.zero;
			
			Vector2 dir = Vector2.zero;
			float speed;
			
			for(int i = 0; i < cnt; i++)
			{
				pos.x = UnityEngine.Random.Range(pos1.x, pos2.x);
				pos.y = UnityEngine.Random.Range(pos1.y, pos2.y);
			
				// Every particle falls straight down the screen, because Vector2.up is negated.
				dir = Vector2.up * -1f;
		
				speed = UnityEngine.Random.Range(spd_min, spd_max);
				// The decay is jittered between dcy and 1.5×dcy, and the starting rotation is
				// random up to RGame.DEGREES_360. Each particle also spins at a fixed 0.002, and
				// its colour is a random blend of clr1 and clr2.
				particle[next_particle].Create(pos, dir, speed, UnityEngine.Random.Range(dcy, dcy*1.5f), 0.0001f, UnityEngine.Random.Range(0f, RGame.DEGREES_360),
										0.002f, 
										Vector2.one * UnityEngine.Random.Range(sz_min, sz_max),
										Vector2.one * grw, 
										Color.Lerp(clr1, clr2, UnityEngine.Random.Range(0f, 1f)), a);

				next_particle = ((next_particle + 1) % MAX_PARTICLES);
			}
		}
		
		
		/// <summary>
		/// A radial burst with a single colour, no decay, friction 0.005 and full alpha. Size is
		/// tied to speed as in the line spawners, and grw is applied equally on both axes.
		/// </summary>
		public void CreateParticles(Vector2 pos, int cnt, float spd_min, float spd_max, float sz_min, float sz_max, float grw, Color clr)
		{
			Vector2 dir;
			float speed;
			
			for(int i = 0; i < cnt; i++)
			{
				// The direction is a uniformly random unit vector from RGame, so the particles
				// spread in all directions from pos.
				dir = game.RandomUnitVector();
		
				speed = UnityEngine.Random.Range(spd_min, spd_max);
				particle[next_particle].Create(pos, dir, speed, 0f, 0.005f, game.VectorToAngle(dir) + Mathf.PI, 0, 
										Vector2.one * ((spd_max - speed) * sz_max + sz_min),
										Vector2.one * grw, clr, 1f);

				next_particle = ((next_particle + 1) % MAX_PARTICLES);

			}
		}

		/* Typically use this with additive (streak) particles emitting down the z axis.
		 * */
		public void CreateStreakExplosion2(Vector2 pos, int cnt, float spd_min, float spd_max, Color clr1, Color clr2, float grw1, float grw2, Vector2 scl)
		{
			Vector2 dir;
			float speed;
			
			for(int i = 0; i < cnt; i++)
			{
				dir = game.RandomUnitVector();
		
				speed = UnityEngine.Random.Range(spd_min, spd_max);
				// Each particle starts 2×speed out from pos along its own direction, so faster
				// streaks begin farther out. Speed 3 starts 6 units away. Growth is applied on the
				// y axis only, and scl is shared by the whole burst.
				particle[next_particle].Create(pos + dir * (2f * speed), dir, speed, 0f, 0.01f, game.VectorToAngle(dir) + Mathf.PI, 0, 
										scl,
										Vector2.up * UnityEngine.Random.Range(grw1, grw2), Color.Lerp(clr1, clr2, UnityEngine.Random.Range(0f, 1f)), 1f);
				
				
				next_particle = ((next_particle + 1) % MAX_PARTICLES);
			}
		}
		
		/* Typically use this with additive (streak) particles emitting down the z axis.
		 * */
		public void CreateStreakWell(Vector2 pos, int cnt, float sz, float spd_min, float spd_max, Color clr1, Color clr2, float grw1, float grw2, Vector2 scl, float dcy, float alpha)
		{
			Vector2 dir;
			float speed;
			
			for(int i = 0; i < cnt; i++)
			{
				dir = game.RandomUnitVector();
		
				speed = UnityEngine.Random.Range(spd_min, spd_max);
				// Particles start sz away from pos on the side opposite their direction, then
				// travel along dir back toward and through pos. With sz 50 each streak begins 50
				// units out and heads inward, which makes the burst converge rather than spread.
				particle[next_particle].Create(pos - dir * sz, dir, speed, dcy, 0.01f, game.VectorToAngle(dir) + Mathf.PI, 0, 
										scl,
										Vector2.up * UnityEngine.Random.Range(grw1, grw2), Color.Lerp(clr1, clr2, UnityEngine.Random.Range(0f, 1f)), alpha);
				
				
				next_particle = ((next_particle + 1) % MAX_PARTICLES);
			}
		}		
		

		public void CreateDirectionalStreaks(Vector2 pos, float x_r, float y_r, int cnt, float rot, float spd_min, float spd_max, Color clr1, Color clr2, float grw1, float grw2, float sx, float sy1, float sy2)
		{
			Vector2 dir;
			float speed;
			
			Vector2 offset;
			Vector2 scale;
			
			for(int i = 0; i < cnt; i++)
			{
				// All streaks share one direction taken from rot. Only the start offset, height,
				// speed, growth and colour vary.
				dir = game.AngleToVector(rot);
		
				// The offset is drawn uniformly in a box of ±x_r by ±y_r around pos.
				offset = Vector2.right * UnityEngine.Random.Range(-x_r, x_r) + Vector2.up * UnityEngine.Random.Range(-y_r, y_r);
				scale = Vector2.right * sx + Vector2.up * UnityEngine.Random.Range(sy1, sy2);
				
				speed = UnityEngine.Random.Range(spd_min, spd_max);
				// Friction scales with speed, 0.001×speed+0.002. Speed 4 gives 0.006, so faster
				// streaks also slow harder.
				particle[next_particle].Create(pos + offset, dir, speed, 0f, 0.001f * speed + 0.002f,  rot, 0, 
										scale,
										Vector2.up * UnityEngine.Random.Range(grw1, grw2),  Color.Lerp(clr1, clr2, UnityEngine.Random.Range(0f, 1f)), 1f);
				
				
				next_particle = ((next_particle + 1) % MAX_PARTICLES);
			}
		}
		
		
		/* Typically use this with additive (streak) particles emitting down the z axis.
		 * */
		public void CreateStarStreaksRight(int cnt, float spd_min, float spd_max, Color clr1, Color clr2, float dcy1, float dcy2, float sx, float sy1, float sy2)
		{
			Vector2 dir;
			float speed;
			Color clr;
			
			Vector2 offset;
			Vector2 scale;
			
			
			float y;
			
			for(int i = 0; i < cnt; i++)
			{
				dir = Vector2.right;
		
				speed = UnityEngine.Random.Range(spd_min, spd_max);
				// One random draw sets both the colour and the vertical spread. The colour blends
				// toward clr2 as y rises. Squaring (1-y) then maps high draws close to the centre
				// line and concentrates stars there. For example, y=0.5 gives a mid colour and
				// 0.25. On an 800-high arena that is ±0.25×(400−120) = ±70 from the centre.
				y = UnityEngine.Random.Range(0f, 1f);
				clr = Color.Lerp(clr1, clr2, y);
				y = (1f - y) * (1f - y);
				
				// A coin flip puts the star above or below ARENA_CENTER.y. This assumes
				// arena_height/2 exceeds STAR_BORDER, or the spread inverts.
				y = RGame.ARENA_CENTER.y + ((game.RandomBool() ? y : -y) * (game.arena_height/2-STAR_BORDER));
				
				// The start x reaches left of the arena in proportion to speed and stops short of
				// the right edge. At speed 5 the range runs from arena_left−200 to arena_right−50,
				// which lets fast stars enter from off-screen.
				offset = Vector2.right * UnityEngine.Random.Range(game.arena_left - 40f * speed, game.arena_right - 10f*speed) + Vector2.up * y;
				scale = Vector2.right * sx + Vector2.up * UnityEngine.Random.Range(sy1, sy2);
				
				// These stars have no friction and no growth. Rotation is fixed at PI/2 to line
				// the streak up with rightward travel, and alpha is 2.
				particle[next_particle].Create(offset, dir, speed, UnityEngine.Random.Range(dcy1, dcy2), 0f, Mathf.PI * 0.5f, 0, 
										scale,
										Vector2.zero, clr, 2f);
				
				
				next_particle = ((next_particle + 1) % MAX_PARTICLES);
			}
		}
		
		
		/* Typically use this with additive (streak) particles emitting down the z axis.
		 * */
		public void CreateStarStreaksRight2(int cnt, float spd_min, float spd_max, Color clr1, Color clr2, float dcy1, float dcy2, float grw, float sx, float sy1, float sy2)
		{
			Vector2 dir;
			float speed;
			Color clr;
			
			Vector2 offset;
			Vector2 scale;			
			
			float y;
			
			for(int i = 0; i < cnt; i++)
			{
				dir = Vector2.right;
		
				speed = UnityEngine.Random.Range(spd_min, spd_max);
				y = UnityEngine.Random.Range(0f, 1f);
				clr = Color.Lerp(clr1, clr2, y);
				y = (1f - y) * (1f - y);
				
				y = RGame.ARENA_CENTER.y + ((game.RandomBool() ? y : -y) * (game.arena_height/2-STAR_BORDER));
				
				// Same layout as CreateStarStreaksRight, but with a narrower left lead-in of
				// 20×speed and x allowed up to arena_right.
				offset = Vector2.right * UnityEngine.Random.Range(game.arena_left - 20f*speed, game.arena_right) + Vector2.up * y;
				scale = Vector2.right * sx + Vector2.up * UnityEngine.Random.Range(sy1, sy2);
				
				// Friction grows with speed, 0.001+0.001×speed. Vertical growth is grw times the
				// particle's own starting height, so a taller streak stretches proportionally
				// faster.
				particle[next_particle].Create(offset, dir, speed, UnityEngine.Random.Range(dcy1, dcy2), 0.001f + 0.001f * speed, Mathf.PI * 0.5f, 0, 
										scale,
										Vector2.up * grw * scale.y, clr, 2f);
				
				
				next_particle = ((next_particle + 1) % MAX_PARTICLES);
			}
		}		
		

		
		
		public void CreateBGStars(int cnt, Color clr1, Color clr2, float dcy1, float dcy2, float grw)
		{
			Vector2 dir = Vector2.zero;
			
			Vector2 pos;
			Color clr;
			
			for(int i = 0; i < cnt; i++)
			{
				clr = Color.Lerp(clr1, clr2, UnityEngine.Random.Range(0f, 1f));
				
				// Stars are scattered uniformly over the arena rectangle.
				pos = Vector2.right * UnityEngine.Random.Range(game.arena_left, game.arena_right) + Vector2.up * UnityEngine.Random.Range(game.arena_top, game.arena_bottom);
				
				// Stars start motionless at zero scale and appear only through grw, growing on
				// both axes while their random decay runs.
				particle[next_particle].Create(pos, dir, 0f, UnityEngine.Random.Range(dcy1, dcy2), 0f, 0f, 0, 
										Vector2.zero,
										Vector2.one * grw, clr, 2f);
				
				
				next_particle = ((next_particle + 1) % MAX_PARTICLES);
			}
		}
		
		public void CreateSpreadGradient(Vector2 pos, float x_r, float y_r, int cnt, float rot, float spd_min, float spd_max, Color clr1, Color clr2, float grw1, float grw2, float sx, float sy1, float sy2)
		{
			Vector2 dir;
			float speed;
			
			Vector2 offset;
			Vector2 scale;
			
			for(int i = 0; i < cnt; i++)
			{

				speed = UnityEngine.Random.Range(spd_min, spd_max);
				// A coin flip sends each particle perpendicular to rot on one side or the other.
				// The sprite keeps rot as its rotation, so it slides sideways relative to its own
				// orientation.
				if(game.RandomBool())
				{
					dir = game.AngleToVector(rot + (Mathf.PI * 0.5f));
				}else{
					dir = game.AngleToVector(rot -(Mathf.PI * 0.5f));
				}
				
		
				offset = Vector2.right * UnityEngine.Random.Range(-x_r, x_r) + Vector2.up * UnityEngine.Random.Range(-y_r, y_r);
				scale = Vector2.right * sx + Vector2.up * UnityEngine.Random.Range(sy1, sy2);
				
				
				// Friction is 0.002×speed+0.005, and growth is applied on the y axis only.
				particle[next_particle].Create(pos + offset, dir, speed, 0f, 0.002f * speed + 0.005f, rot, 0, 
										scale,
										Vector2.up * UnityEngine.Random.Range(grw1, grw2), // Grow
										Color.Lerp(clr1, clr2, UnityEngine.Random.Range(0f, 1f)), 1f);
				
				next_particle = ((next_particle + 1) % MAX_PARTICLES);
			}			
		}
		
		public void CreateSplitGradient(Vector2 pos, float dist, int cnt, float rot, float spd_min, float spd_max, Color clr1, Color clr2, float grw1, float grw2, float sx, float sy1, float sy2)
		{
			Vector2 dir;
			float speed;
			
			Vector2 offset;
			Vector2 scale;
			
			for(int i = 0; i < cnt; i++)
			{

				speed = UnityEngine.Random.Range(spd_min, spd_max);
				// Directions alternate by loop index instead of at random, so an even cnt gives
				// two equal halves. Each half starts dist from pos on its own side, and the two
				// groups move apart.
				if(i%2 == 0)
				{
					dir = game.AngleToVector(rot + (Mathf.PI * 0.5f));
				}else{
					dir = game.AngleToVector(rot -(Mathf.PI * 0.5f));
				}
				
		
				offset = dir * dist;
				scale = Vector2.right * sx + Vector2.up * UnityEngine.Random.Range(sy1, sy2);
				
				
				particle[next_particle].Create(pos + offset, dir, speed, 0f, 0.002f * speed + 0.005f, rot, 0, 
										scale,
										Vector2.up * UnityEngine.Random.Range(grw1, grw2), // Grow
										Color.Lerp(clr1, clr2, UnityEngine.Random.Range(0f, 1f)), 1f);
				
				next_particle = ((next_particle + 1) % MAX_PARTICLES);
			}			
		}
		
		
		public void CreateDiamondGradient(Vector2 pos, float xy, int cnt, float rot, float spd_min, float spd_max, Color clr1, Color clr2, float grw1, float grw2, float sx, float sy1, float sy2)
		{
			Vector2 dir;
			float speed;
			
			Vector2 offset;
			Vector2 scale;
			
			for(int i = 0; i < cnt; i++)
			{

				speed = UnityEngine.Random.Range(spd_min, spd_max);
				if(game.RandomBool())
				{
					dir = game.AngleToVector(rot + (Mathf.PI * 0.5f));
				}else{
					dir = game.AngleToVector(rot -(Mathf.PI * 0.5f));
				}
				
		
				// Like CreateSplitGradient, but the side is chosen by a coin flip, so the halves
				// are only roughly equal. Both start xy from pos.
				offset = dir * xy;
				scale = Vector2.right * sx + Vector2.up * UnityEngine.Random.Range(sy1, sy2);
				
				
				particle[next_particle].Create(pos + offset, dir, speed, 0f, 0.002f * speed + 0.005f,  rot, 0, 
										scale,
										Vector2.up * UnityEngine.Random.Range(grw1, grw2), // Grow
										Color.Lerp(clr1, clr2, UnityEngine.Random.Range(0f, 1f)), 1f);
				
				next_particle = ((next_particle + 1) % MAX_PARTICLES);
			}			
		}
		
		
		public void CreateGradientDebris(Vector2 pos, int cnt, float spd_min, float spd_max, Color clr1, Color clr2, float grw1, float grw2, float x, float y1, float y2, float rot_spd1, float rot_spd2, float sz)
		{
			Vector2 dir;
			float speed;
			
			Vector2 scale;
			
			for(int i = 0; i < cnt; i++)
			{
				dir = game.RandomUnitVector();	
		
				speed = UnityEngine.Random.Range(spd_min, spd_max);			
				scale = Vector2.right * x + Vector2.up * UnityEngine.Random.Range(y1, y2);
				
				
				// Debris starts sz+speed out from pos, so faster pieces start farther out. It is
				// rotated a quarter turn from its travel angle and spins at a random rate between
				// rot_spd1 and rot_spd2.
				particle[next_particle].Create(pos + dir*(sz + speed), dir, speed, 0f, 0.005f,  game.VectorToAngle(dir) + Mathf.PI*0.5f, UnityEngine.Random.Range(rot_spd1, rot_spd2), 
										scale,
										Vector2.up * UnityEngine.Random.Range(grw1, grw2), // Grow
										Color.Lerp(clr1, clr2, UnityEngine.Random.Range(0f, 1f)), 1f);
				
				next_particle = ((next_particle + 1) % MAX_PARTICLES);
			}			
		}
		
		public void CreateDotExplosion2(Vector2 pos, int cnt, float spd_min, float spd_max, Color clr1, Color clr2, float sz1, float sz2, float grw, float dcy1, float dcy2, float alpha)
		{
			Vector2 dir;
			float speed;
			
			for(int i = 0; i < cnt; i++)
			{
				dir = game.RandomUnitVector();
		
				speed = UnityEngine.Random.Range(spd_min, spd_max);
				// A radial burst with zero rotation and no spin. Size, decay and colour are all
				// drawn from their ranges, and growth is uniform.
				particle[next_particle].Create(pos, dir, speed, UnityEngine.Random.Range(dcy1, dcy2), 0.005f, 0, 0, 
										Vector2.one*UnityEngine.Random.Range(sz1, sz2),
										Vector2.one*grw, Color.Lerp(clr1, clr2, UnityEngine.Random.Range(0f, 1f)), alpha);
				
				next_particle = ((next_particle + 1) % MAX_PARTICLES);
			}
		}
		
		public void CreateDotExplosionOffset(Vector2 pos, int cnt, float spd_min, float spd_max, Color clr1, Color clr2, float sz1, float sz2, float grw, float dcy1, float dcy2, float alpha, float dist)
		{
			Vector2 dir;
			float speed;
			Vector2 offset;
			
			for(int i = 0; i < cnt; i++)
			{
				dir = game.RandomUnitVector();
		
				// Each dot starts dist out along its own direction, which forms a ring of radius
				// dist that then expands.
				offset = dir * dist;
				speed = UnityEngine.Random.Range(spd_min, spd_max);
				particle[next_particle].Create(pos + offset, dir, speed, UnityEngine.Random.Range(dcy1, dcy2), 0.005f, 0, 0, 
										Vector2.one*UnityEngine.Random.Range(sz1, sz2),
										Vector2.one*grw, Color.Lerp(clr1, clr2, UnityEngine.Random.Range(0f, 1f)), alpha);
				
				next_particle = ((next_particle + 1) % MAX_PARTICLES);
			}
		}

		
		public void CreateBGExplosionRot(Vector2 pos,  Color clr1, Color clr2, float rot, float rot_spd, float sz1, float sz2, float dcy1, float dcy2, float alpha)
		{
			 
				// Spawns one particle per call with no loop. It is stationary and does not grow,
				// and it spins at rot_spd from the given starting rotation.
				particle[next_particle].Create(pos, Vector2.zero, 0f, UnityEngine.Random.Range(dcy1, dcy2), 0, rot, rot_spd, 
										Vector2.one*UnityEngine.Random.Range(sz1, sz2),
										Vector2.zero, Color.Lerp(clr1, clr2, UnityEngine.Random.Range(0f, 1f)), alpha);
				
				next_particle = ((next_particle + 1) % MAX_PARTICLES);
		}
		
		public void CreateBGExplosion(Vector2 pos,  Color clr1, Color clr2, float sz1, float sz2, float dcy1, float dcy2, float alpha)
		{
			 
				// One stationary, non-rotating, non-growing particle with random size, decay and
				// colour.
				particle[next_particle].Create(pos, Vector2.zero, 0f, UnityEngine.Random.Range(dcy1, dcy2), 0, 0, 0, 
										Vector2.one*UnityEngine.Random.Range(sz1, sz2),
										Vector2.zero, Color.Lerp(clr1, clr2, UnityEngine.Random.Range(0f, 1f)), alpha);
				
				next_particle = ((next_particle + 1) % MAX_PARTICLES);
		}
		

		
		
		public void CreateHotStreak(Vector2 pos, Vector2 dir, float rot, float spd1, float spd2, Color clr, float sz1, float sz2, float grw1, float grw2, float dcy1, float dcy2, float alpha)
		{	
			// The scale is made 1.4 times taller than wide. A size of 10 gives (10, 14).
			Vector2 scale = Vector2.one * UnityEngine.Random.Range(sz1, sz2);
			scale.y *= 1.4f;
			// A single streak moving along the caller's dir at a random speed, with no friction
			// and no spin.
			particle[next_particle].Create(pos, dir, UnityEngine.Random.Range(spd1, spd2), UnityEngine.Random.Range(dcy1, dcy2), 0f, rot, 0f, 
									scale,
									Vector2.one*UnityEngine.Random.Range(grw1, grw2), clr, alpha);
			
			next_particle = ((next_particle + 1) % MAX_PARTICLES);
		}
		
		
		

		public void CreateHotStreak2(Vector2 pos,  float rot, Color clr,  float sz1, float sz2, float grw1, float grw2, float dcy1, float dcy2, float alpha)
		{
			
			Vector2 scale = Vector2.one * UnityEngine.Random.Range(sz1, sz2);
			scale.y *= 1.4f;
			// The same elongated shape as CreateHotStreak, but the particle is stationary: zero
			// direction and zero speed.
			particle[next_particle].Create(pos, Vector2.zero, 0f, UnityEngine.Random.Range(dcy1, dcy2), 0f, rot, 0f, 
									scale,
									Vector2.one*UnityEngine.Random.Range(grw1, grw2), clr, alpha);
			
			next_particle = ((next_particle + 1) % MAX_PARTICLES);
		}
		
		public void CreateSimpleExplosion(Vector2 pos, int cnt, Color clr1, Color clr2, float sz, float grw1, float grw2, float dcy1, float dcy2, float alpha)
		{
			for(int i = 0; i < cnt; i++)
			{
				// Each particle sits still at pos with a random starting rotation. All start at
				// size sz and differ only in growth, decay and colour.
				particle[next_particle].Create(pos, Vector2.zero, 0f, UnityEngine.Random.Range(dcy1, dcy2), 0f, UnityEngine.Random.Range(0f, RGame.DEGREES_360), 0f, 
										Vector2.one * sz,
										Vector2.one*UnityEngine.Random.Range(grw1, grw2), Color.Lerp(clr1, clr2, UnityEngine.Random.Range(0f, 1f)), alpha);
				
				next_particle = ((next_particle + 1) % MAX_PARTICLES);
			}
		}
		
		public void CreateSimpleExplosionRot(Vector2 pos, int cnt, Color clr1, Color clr2, float sz1, float sz2, float grw, float dcy1, float dcy2, float alpha, float rot1, float rot2)
		{
			for(int i = 0; i < cnt; i++)
			{
				// Also stationary, but each particle spins at its own random rate between rot1 and
				// rot2, and the size is drawn per particle.
				particle[next_particle].Create(pos, Vector2.zero, 0f, UnityEngine.Random.Range(dcy1, dcy2), 0f, UnityEngine.Random.Range(0f, RGame.DEGREES_360), UnityEngine.Random.Range(rot1, rot2), 
										Vector2.one * UnityEngine.Random.Range(sz1, sz2),
										Vector2.one*grw, Color.Lerp(clr1, clr2, UnityEngine.Random.Range(0f, 1f)), alpha);
				
				next_particle = ((next_particle + 1) % MAX_PARTICLES);
			}
		}
		
		/* Explosion in the three-axis context */
		public void CreateSimpleExplosion3(Vector2 pos, int cnt, Color clr1, Color clr2, float spd1, float spd2, float sz1, float sz2, float grw1, float grw2, float dcy1, float dcy2, float alpha)
		{
			Vector2 dir;
			float speed;
			for(int i = 0; i < cnt; i++)
			{
				dir = game.RandomUnitVector();
				speed = UnityEngine.Random.Range(spd1, spd2);
				// Radial motion without friction. Each particle gets a random rotation and a
				// random spin within ±0.03.
				particle[next_particle].Create(pos, dir, speed, UnityEngine.Random.Range(dcy1, dcy2), 0f, UnityEngine.Random.Range(0f, RGame.DEGREES_360), UnityEngine.Random.Range(-0.03f, 0.03f), 
										Vector2.one * UnityEngine.Random.Range(sz1, sz2),
										Vector2.one*UnityEngine.Random.Range(grw1, grw2), Color.Lerp(clr1, clr2, UnityEngine.Random.Range(0f, 1f)), alpha);
				
				next_particle = ((next_particle + 1) % MAX_PARTICLES);
			}
		}		
		
		public void CreateExplosionMomentum(Vector2 pos, Vector2 mom, int cnt, Color clr1, Color clr2, float spd1, float spd2, float sz1, float sz2, float grw1, float grw2, float dcy, float alpha)
		{
			Vector2 dir;
			float speed;
			for(int i = 0; i < cnt; i++)
			{
				speed = UnityEngine.Random.Range(spd1, spd2);
				dir = game.RandomUnitVector();
				
				// Velocity is the random radial velocity plus the shared momentum mom, so the
				// whole burst drifts along mom.
				dir.x = dir.x*speed + mom.x;
				dir.y = dir.y*speed + mom.y;
				
				// The combined velocity is split back into a speed and a direction. The 0.1 floor
				// avoids dividing by zero. For example, dir (1,0), speed 2 and mom (0,1) give
				// (2,1), speed ≈2.236 and dir ≈(0.894,0.447). If mom cancels the velocity exactly,
				// both dir and speed become 0.
				speed = dir.magnitude;
				dir /= Mathf.Max (0.1f, speed);
				
				// Friction is drawn per particle between 0.01 and 0.03. Decay is the same dcy for
				// the whole burst.
				particle[next_particle].Create(pos, dir, speed, dcy, UnityEngine.Random.Range(0.01f, 0.03f), 0f, 0f, 
										Vector2.one * UnityEngine.Random.Range(sz1, sz2),
										Vector2.one*UnityEngine.Random.Range(grw1, grw2), Color.Lerp(clr1, clr2, UnityEngine.Random.Range(0f, 1f)), alpha);
				
				next_particle = ((next_particle + 1) % MAX_PARTICLES);
			}
		}
		
		
		
		public void CreateSimpleExplosionOffset(Vector2 pos, int cnt, Color clr1, Color clr2, float spd1, float spd2, float sz1, float sz2, float grw1, float grw2, float dcy1, float dcy2, float alpha, float dist)
		{
			Vector2 dir;
			Vector2 offset;
			float speed;
			for(int i = 0; i < cnt; i++)
			{
				dir = game.RandomUnitVector();
				// Particles start on a ring of radius dist around pos and keep moving outward from
				// it.
				offset = dir * dist;
				speed = UnityEngine.Random.Range(spd1, spd2);
				particle[next_particle].Create(pos + offset, dir, speed, UnityEngine.Random.Range(dcy1, dcy2), 0f, UnityEngine.Random.Range(0f, RGame.DEGREES_360), UnityEngine.Random.Range(-0.03f, 0.03f), 
										Vector2.one * UnityEngine.Random.Range(sz1, sz2),
										Vector2.one*UnityEngine.Random.Range(grw1, grw2), Color.Lerp(clr1, clr2, UnityEngine.Random.Range(0f, 1f)), alpha);
				
				next_particle = ((next_particle + 1) % MAX_PARTICLES);
			}
		}
		
		public void CreateSimpleExplosion2(Vector2 pos, int cnt, Color clr1, Color clr2, float spd1, float spd2, float sz1, float sz2, float dcy1, float dcy2, float alpha)
		{
			Vector2 dir;
			float speed;
			for(int i = 0; i < cnt; i++)
			{
				dir = game.RandomUnitVector();
				speed = UnityEngine.Random.Range(spd1, spd2);
				// No growth and no spin. Particles move radially with friction 0.005, random decay
				// and random size.
				particle[next_particle].Create(pos, dir, speed, UnityEngine.Random.Range(dcy1, dcy2), 0.005f, 0f, 0f, 
										Vector2.one * UnityEngine.Random.Range(sz1, sz2),
										Vector2.zero, Color.Lerp(clr1, clr2, UnityEngine.Random.Range(0f, 1f)), alpha);
				
				next_particle = ((next_particle + 1) % MAX_PARTICLES);
			}
		}
		
		public void CreateShardExplosion(Vector2 pos, int cnt, Color clr1, Color clr2, float spd1, float spd2, float sz1, float sz2, float grw1, float grw2, float dist)
		{
			Vector2 dir;
			float speed;			
			Vector2 offset;
			float rot;			
			for(int i = 0; i < cnt; i++)
			{
				dir = game.RandomUnitVector();
				offset = dir * dist;
				rot = UnityEngine.Random.Range(0f, RGame.DEGREES_360);
				speed = UnityEngine.Random.Range(spd1, spd2);
				// Spin is tied to speed: speed×0.01, so speed 3 spins at 0.03. Faster shards spin
				// faster. Rotation is random and independent of the travel direction.
				particle[next_particle].Create(pos + offset, dir, speed, 0f, 0.007f, rot, speed*0.01f, 
										Vector2.one * UnityEngine.Random.Range(sz1, sz2),
										Vector2.one*UnityEngine.Random.Range(grw1, grw2), Color.Lerp(clr1, clr2, UnityEngine.Random.Range(0f, 1f)), 1f);
				
				next_particle = ((next_particle + 1) % MAX_PARTICLES);
			}
		}
		
		public void CreateStreakExplosion(Vector2 pos, int cnt, Color clr1, Color clr2, float spd1, float spd2, float sz1, float sz2, float grw1, float grw2, float dist)
		{
			Vector2 dir;
			float speed;			
			Vector2 offset;
			float rot;			
			for(int i = 0; i < cnt; i++)
			{
				// The direction is derived from the same random rot that is passed as the
				// rotation, so each streak is angled by its own heading without calling
				// VectorToAngle.
				rot = UnityEngine.Random.Range(0f, RGame.DEGREES_360);
				dir = game.AngleToVector(rot);
				offset = dir * dist;
				speed = UnityEngine.Random.Range(spd1, spd2);
				particle[next_particle].Create(pos + offset, dir, speed, 0f, 0.006f,  rot, 0f, 
										Vector2.one * UnityEngine.Random.Range(sz1, sz2),
										Vector2.one*UnityEngine.Random.Range(grw1, grw2), Color.Lerp(clr1, clr2, UnityEngine.Random.Range(0f, 1f)), 1f);
				
				next_particle = ((next_particle + 1) % MAX_PARTICLES);
			}
		}
		
		public void CreateDotExplosion(Vector2 pos, int cnt, float spd_min, float spd_max, Color clr1, Color clr2, float grw1, float grw2)
		{
			Vector2 dir;
			float speed;
			
			for(int i = 0; i < cnt; i++)
			{
				dir = game.RandomUnitVector();
		
				speed = UnityEngine.Random.Range(spd_min, spd_max);
				// All dots start at unit scale and differ in speed, growth and colour. There is no
				// decay and friction is 0.005.
				particle[next_particle].Create(pos, dir, speed, 0f, 0.005f, 0, 0f, 
										Vector2.one,
										Vector2.one*UnityEngine.Random.Range(grw1, grw2), Color.Lerp(clr1, clr2, UnityEngine.Random.Range(0f, 1f)), 1f);
				
				next_particle = ((next_particle + 1) % MAX_PARTICLES);
			}
		}		
		
		public void CreateSparkExplosion(Vector2 pos, int cnt, float spd_min, float spd_max, float scl, Color clr1, Color clr2, float grw1, float grw2)
		{
			Vector2 dir;
			float speed;
			
			for(int i = 0; i < cnt; i++)
			{
				dir = game.RandomUnitVector();
		
				speed = UnityEngine.Random.Range(spd_min, spd_max);
				// Every spark uses the same fixed rotation of PI/4 and the same scale scl,
				// whatever its direction.
				particle[next_particle].Create(pos, dir, speed, 0f, 0.005f, Mathf.PI * 0.25f, 0f, 
										Vector2.one * scl,
										Vector2.one*UnityEngine.Random.Range(grw1, grw2), Color.Lerp(clr1, clr2, UnityEngine.Random.Range(0f, 1f)), 1f);
				
				next_particle = ((next_particle + 1) % MAX_PARTICLES);
			}
		}		
		
		
		public void CreateFlareExplosion(Vector2 pos, Color clr1, Color clr2, float grw1, float grw2, Vector2 scl, float dcy)
		{
	 
			// The loop runs exactly once, so each call adds one particle.
			for(int i = 0; i < 1; i++)
			{
			
				// A stationary flare that grows on the x axis only, so it stretches horizontally
				// from scl.
				particle[next_particle].Create(pos, Vector2.zero, 0f, dcy, 0f, 0f, 0f, 
						 scl,
						Vector2.right * UnityEngine.Random.Range(grw1, grw2), Color.Lerp(clr1, clr2, UnityEngine.Random.Range(0f, 1f)), 1f);
			
				next_particle = ((next_particle + 1) % MAX_PARTICLES);
			}
		}
		
		public void CreateDiamond(Vector2 pos, Color clr1, Color clr2, float grw1, float grw2, Vector2 scl, float dcy, float alpha)
		{
	 
			for(int i = 0; i < 1; i++)
			{
			
				// A single stationary particle that grows evenly on both axes with the caller's
				// alpha.
				particle[next_particle].Create(pos, Vector2.zero, 0f, dcy, 0f, 0f, 0f, 
						 scl,
						Vector2.one * UnityEngine.Random.Range(grw1, grw2), Color.Lerp(clr1, clr2, UnityEngine.Random.Range(0f, 1f)), alpha);
			
				next_particle = ((next_particle + 1) % MAX_PARTICLES);
			}
		}
		
		public void CreateParticles(Vector2 pos, int cnt, float spd_min, float spd_max, float sz_min, float sz_max, Vector2 stretch, Vector2 grw, float dcy, float frc, Color clr_1, Color clr_2)
		{
			Vector2 dir;
			float speed;
			
			for(int i = 0; i < cnt; i++)
			{
				dir = game.RandomUnitVector();
		
				speed = UnityEngine.Random.Range(spd_min, spd_max);
				// Like the single-colour radial overload, but the speed-based size multiplies the
				// stretch vector, so the shape can be non-square. Growth, decay and friction come
				// straight from the caller, and colour is blended per particle.
				particle[next_particle].Create(pos, dir, speed, dcy, frc, game.VectorToAngle(dir) + Mathf.PI, 0, 
										stretch * ((spd_max - speed) * sz_max + sz_min),
										grw, Color.Lerp(clr_1, clr_2, UnityEngine.Random.Range(0f, 1f)), 1f);
				
				next_particle = ((next_particle + 1) % MAX_PARTICLES);
			}
		}
		
		public void CreateParticles(Vector2 pos, int cnt, float spd_min, float spd_max, float sz_min, float sz_max, float dcy, float grw, Color clr_1, Color clr_2)
		{
			Vector2 dir;
			float speed;
			
			for(int i = 0; i < cnt; i++)
			{
				dir = game.RandomUnitVector();
		
				speed = UnityEngine.Random.Range(spd_min, spd_max);
				// Friction is fixed at 0.018, which is higher than the other radial overloads.
				// Size still shrinks as speed rises.
				particle[next_particle].Create(pos, dir, speed, dcy, 0.018f, game.VectorToAngle(dir) + Mathf.PI, 0, 
										Vector2.one * ((spd_max - speed) * sz_max + sz_min),
										Vector2.one*grw, Color.Lerp(clr_1, clr_2, UnityEngine.Random.Range(0f, 1f)), 1f);
				
				next_particle = ((next_particle + 1) % MAX_PARTICLES);
			}
		}
		
		public void CreateParticles(Vector2 pos, int cnt, float sz_min, float sz_max, float gw_min, float gw_max, float dcy_min, float dcy_max, Color clr_1, Color clr_2, float a_min, float a_max)
		{
			for(int i = 0; i < cnt; i++)
			{
		
				// Stationary particles with no rotation. Size, growth, decay, colour and alpha are
				// each drawn independently from their ranges.
				particle[next_particle].Create(pos, Vector2.zero, 0f, UnityEngine.Random.Range(dcy_min, dcy_max), 0f, 0f, 0f, 
										Vector2.one *UnityEngine.Random.Range(sz_min, sz_max),
										Vector2.one * UnityEngine.Random.Range(gw_min, gw_max), Color.Lerp(clr_1, clr_2, UnityEngine.Random.Range(0f, 1f)), UnityEngine.Random.Range(a_min, a_max));
				
				next_particle = ((next_particle + 1) % MAX_PARTICLES);
			}
		}

		/// <summary>
		/// Passes every argument straight to Create with no randomness. All cnt particles are
		/// therefore exact copies at the same place.
		/// </summary>
		public void CreateParticles(Vector2 pos, int cnt, Vector2 dir, float spd, float dcy, float frc, float rot, float rot_spd, Vector2 scl, Vector2 grw, Color clr, float a)
		{
			for(int i = 0; i < cnt; i++)
			{
				particle[next_particle].Create(pos, dir, spd, dcy, frc, rot, rot_spd, 
								scl,
								grw, clr, a);
				
				next_particle = ((next_particle + 1) % MAX_PARTICLES);
			}
		}

		public void CreateParticles(Vector2 pos, int cnt, Vector2 dir, float spd, float dcy, float frc, float rot, float rot_spd, Vector2 scl, Vector2 grw, Color clr_1, Color clr_2, float a)
		{
	 
			
			for(int i = 0; i < cnt; i++)
			{
		
				// Identical to the previous overload except that each copy gets its own random
				// blend of clr_1 and clr_2.
				particle[next_particle].Create(pos, dir, spd, dcy, frc, rot, rot_spd, 
										scl,
										grw, Color.Lerp(clr_1, clr_2, UnityEngine.Random.Range(0f, 1f)), a);
				
				next_particle = ((next_particle + 1) % MAX_PARTICLES);
			}
		}
		
		public void Update()
		{
			// Walks the whole pool, not just the live particles, so the cost depends on
			// MAX_PARTICLES. Dead slots are skipped and keep their last values until reused.
			for(int i = 0; i < MAX_PARTICLES; i++)
			{
				if(particle[i].alive)
				{
					particle[i].Update();
				}
			}
		}

		public void DestroyAll()
		{			
			for(int i = 0; i < MAX_PARTICLES; i++)
			{
				// Only the alive flag is cleared. The other per-particle values remain until a
				// later Create overwrites them.
				particle[i].alive = false;
			}
			
			
			// Resetting the index makes the next spawn start from slot 0 again.
			next_particle = 0;
		}
		
	}

}
