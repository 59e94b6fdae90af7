using UnityEngine;

namespace Ralvelia
{
	//--------------------------------------------------------------------------
	// Camera class
	//
	// follows the player inside the arena, shakes, and hands the view on to
	// the engine's camera (UnityEngine.Camera through UnityCamera) and the audio
	//
	public class Camera
	{
		// Dynamic style: how many ideal frames of movement the view leads by, and
		// how much of the gap to its target it closes per second.
		public const float LEAD_FRAMES = 20f;
		public const float FOLLOW_RATE = 4f;
		// The view may pass the arena edge by this much so the walls stay in sight.
		public const float BORDER = 64f;
		// Fraction of the shake lost per second, plus a linear tail so it ends.
		public const float SHAKE_DECAY = 4f;
		public const float SHAKE_TAIL = 1f;

		/// <summary>
		/// Base amplitude in screen pixels per CameraShakeType, multiplied by PlayShake's strength.
		/// </summary>
		public static float[] shake_base = { 12f, 40f, 20f, 30f, 10f };

		public Vector2 focus;
		public Vector2 position;
		public float scale = 1f; // never 0: UnityCamera divides by it

		Vector2 center;
		Vector2 limit;
		Vector2 min;
		Vector2 max;
		Vector2 screen_center = RGame.SCREEN_CENTER;
		float zoom = 1f;
		float shake;

		public RGame game;

		//
		// constructor
		//
		public Camera( RGame g )
		{
			game = g;
		}

		/// <summary>
		/// Runs every frame of the wave-end blend, so it only stores the bounds and zoom.
		/// </summary>
		public void InitializeCamera( Vector2 c, Vector2 l, Vector2 mn, Vector2 mx, Vector2 sc, float z )
		{
			center = c;
			limit = l;
			min = mn;
			max = mx;
			screen_center = sc;
			zoom = z;
			scale = z;
		}

		/// <summary>
		/// A weaker shake never cuts a stronger running one.
		/// </summary>
		public void PlayShake( CameraShakeType type, float strength, bool b )
		{
			shake = Mathf.Max( shake, shake_base[(int)type] * strength );
		}

		public void ResetScale()
		{
			scale = zoom;
			shake = 0f;
		}

		public void Update()
		{
			Vector2 target = game.player_manager.GetCenter();

			if ( game.option_xcam )
			{
				// dynamic: lags behind a point ahead of the player, never further than limit
				Vector2 p = target;
				if ( game.player_manager.player[0].alive )
				{
					target += game.player_manager.player[0].movement * ( LEAD_FRAMES / RGame.FRAMETIME_RATIO );
				}
				focus += ( target - focus ) * Mathf.Min( 1f, FOLLOW_RATE * RGame.FRAMETIME );
				focus.x = Mathf.Max( p.x - limit.x / scale, Mathf.Min( p.x + limit.x / scale, focus.x ) );
				focus.y = Mathf.Max( p.y - limit.y / scale, Mathf.Min( p.y + limit.y / scale, focus.y ) );
			}
			else
			{
				focus = target;
			}

			// half the view in world units; the width follows the screen's aspect
			float half_y = screen_center.y / scale;
			float half_x = half_y * Screen.width / Screen.height;
			position.x = Bound( focus.x, min.x - BORDER, max.x + BORDER, half_x, center.x );
			position.y = Bound( focus.y, min.y - BORDER, max.y + BORDER, half_y, center.y );

			shake = Mathf.Max( 0f, shake - ( shake * SHAKE_DECAY + SHAKE_TAIL ) * RGame.FRAMETIME );
			if ( shake > 0f )
			{
				float a = Random.Range( 0f, RGame.DEGREES_360 );
				position += ( Vector2.right * Mathf.Cos(a) + Vector2.up * Mathf.Sin(a) ) * ( shake / scale );
			}

			game.game_manager.camera_script.UpdateCamera( position, scale );
			game.audio.UpdateCamera( position );
		}

		//
		// keep a view of half size h inside lo..hi, or centre it on mid when it does not fit
		//
		static float Bound( float v, float lo, float hi, float h, float mid )
		{
			if ( hi - lo <= h * 2f )
			{
				return mid;
			}
			return Mathf.Max( lo + h, Mathf.Min( hi - h, v ) );
		}
	}
}//end namespace Ralvelia
