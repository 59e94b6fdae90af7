/*
 * Holds one particle as a value type. Initialize binds it to the game and a type, picks a random
 * frame from 0 to 3 and leaves it dead. Create fills every motion, scale, rotation and colour
 * field and marks it alive. Update advances one frame and calls Destroy when alpha falls below
 * zero or either scale axis goes negative.
 */
using UnityEngine;

namespace Ralvelia{

//particles are not entities (they don't need collisions)
public struct ParticleStruct{

	public Vector2 position;
	public Vector2 direction;
	public float speed;
	public float friction;
	public float decay;
	public Vector2 growth;
	public float alpha;
	public Color color;
	public Vector2 scale;
	public float rotation;
	public float rot_speed;
	public int frame;
	public ParticleType type;
	public bool alive;
	public RGame game;

	public void Initialize(ParticleType pt, RGame g)
	{
	 game = g;
	 alive = false;
	 type = pt;
	 //random frame
	 frame = UnityEngine.Random.Range(0,4);
	}

	public void Create(Vector2 pos, Vector2 dir, float spd, float dcy, float frc, float rot, float rot_spd, Vector2 scl, Vector2 grw, Color clr, float a)
	{
	 if(alive){alive = true;} //"resurrect"
	 position = pos;
	 alpha = a;
	 color = clr;
	 decay = dcy;
	 speed = spd;
	 friction = frc;
	 direction = dir;
	 rotation = rot;
	 rot_speed = rot_spd;
	 scale.x = scl.x;
	 scale.y = scl.y;
	 growth.x = grw.x;
	 growth.y = grw.y;
	 alive = true;
	}

	public void Destroy()
	{
	 alive = false;
	}

	public void Update()
	{
	 //decay
	 if(decay != 0f)
	 {
		 // The alpha given to Create can exceed 1, so color.a keeps the colour's own alpha until
		 // the decayed value drops under 1.
		 alpha -= RGame.FRAMETIME * decay;
		 if(alpha < 1f)
		 {
			 // Cubic ease-out of the fade: alpha 0.5 gives 1 - 0.5³ = 0.875, so particles stay
			 // visible and then vanish quickly near zero.
			 color.a = Mathf.Min(1f, 1f - (1f - alpha)*(1f - alpha)*(1f - alpha));
			 if(alpha < 0f)
			 {
				 Destroy();
				 return;
			 }
		 }
	 }
	 //movement
	 speed = Mathf.Max(speed - (friction*RGame.FRAMETIME_RATIO + friction*speed*RGame.FRAMETIME_RATIO), 0f);
	 // Moves with the speed already lowered above by a constant friction term plus one
	 // proportional to speed, clamped so it never reverses.
	 position.x += direction.x*speed*RGame.FRAMETIME_RATIO;
	 position.y += direction.y*speed*RGame.FRAMETIME_RATIO;
	 scale.x += growth.x*RGame.FRAMETIME_RATIO;
	 scale.y += growth.y*RGame.FRAMETIME_RATIO;
	 if(rot_speed != 0f)
	 {
		 // C# % keeps the sign of the dividend, so a negative rot_speed gives a wrapped rotation
		 // that stays negative.
		 rotation = (rotation + rot_speed*RGame.FRAMETIME_RATIO)%RGame.DEGREES_360;
	 }
	 //dying
	 if(scale.x < 0f || scale.y < 0f)
	 {
		 // A negative growth shrinks the particle, and it dies as soon as either axis passes zero.
		 Destroy();
		 return;
	 }
	}

}}
