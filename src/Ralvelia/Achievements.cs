using UnityEngine;

namespace Ralvelia
{
	//--------------------------------------------------------------------------
	// Achievements class
	//
	// keeps the player's counters, completes them at their goal and queues
	// a popup for each one completed
	//
	public class Achievements
	{
		// Seconds a popup stays up after its delay, and the gap before the next queued one.
		public const float POPUP_TIME = 3f;
		public const float POPUP_GAP = 3.5f;

		public bool[] achieve_complete;
		public string[] achieve_names;
		public long[] achieve_value;
		long[] achieve_goal;

		// play time below a whole second, not yet added to COUNT_PLAYTIME
		float playtime_fraction;

		public RGame game;

		//
		// constructor
		//
		public Achievements( RGame g )
		{
			game = g;

			int n = (int)AchieveType.NUM_ACHIEVEMENTS;
			achieve_complete = new bool[n];
			achieve_value = new long[n];

			// one name and goal per AchieveType, in its order
			achieve_names = new string[] {
				"TOTAL POINTS",
				"TIME PLAYED",
				"ENEMIES DESTROYED",
				"SPARKS COLLECTED",
				"NOVAS TRIGGERED",
				"DEATHS",
				"COMBOS OF 50+",
				"COMBOS OF 100+",
				"COMBOS OF 200+",
				"HIGHEST COMBO",
				"SURVIVAL BESTS COMBINED",
				"SURVIVAL BEST SCORE",
				"COUNTDOWN BESTS COMBINED",
				"COUNTDOWN BEST SCORE",
				"COUNTDOWNS FINISHED",
				"HIGHEST WAVE CLEARED",
				"WAVES BEST SCORE"
			};
			achieve_goal = new long[] {
				100000000,
				36000,
				50000,
				25000,
				250,
				500,
				25,
				10,
				1,
				300,
				10000000,
				3000000,
				10000000,
				3000000,
				5,
				8,
				3000000
			};
		}

		public void AchieveAdd( int id, long amount = 1 )
		{
			achieve_value[id] += amount;
			CheckGoal(id);
		}

		public void AchieveMax( int id, long value )
		{
			achieve_value[id] = System.Math.Max( achieve_value[id], value );
			CheckGoal(id);
		}

		//
		// adds whole seconds to COUNT_PLAYTIME, keeping the rest for later
		//
		public void AddPlaytime( float seconds )
		{
			playtime_fraction += seconds;
			long whole = (long)playtime_fraction;
			if ( whole > 0 )
			{
				playtime_fraction -= whole;
				AchieveAdd( (int)AchieveType.COUNT_PLAYTIME, whole );
			}
		}

		public int GetAchievementCount()
		{
			int count = 0;
			for ( int i=0; i<achieve_complete.Length; i++ )
			{
				if ( achieve_complete[i] )
				{
					count++;
				}
			}
			return count;
		}

		//
		// complete on reaching the goal, the popup waits for the ones queued before it
		//
		void CheckGoal( int id )
		{
			if ( achieve_complete[id] || achieve_value[id] < achieve_goal[id] )
			{
				return;
			}
			achieve_complete[id] = true;

			int e = game.ui_manager[1].CreateUIElement( RGame.SCREEN_CENTER + Vector2.up * 230f, 9000, UIElementType.ACHIEVEMENT_ADD, achieve_names[id] );
			UIElement u = game.ui_manager[1].ui_element[e];
			u.flash = true;
			u.death_timer = POPUP_TIME;
			u.anim_state4 = game.achieve_timer;
			game.achieve_timer += POPUP_GAP;
		}
	}
}//end namespace Ralvelia
