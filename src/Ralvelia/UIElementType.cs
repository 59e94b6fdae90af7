/*
 * Twenty-seven element kinds numbered 0 to 26, with BOOST_METER first.
 */
namespace Ralvelia
{
	public enum UIElementType
	{
		BOOST_METER,
		LEVEL_PROGRESS,
		SCORE_TOTAL,
		COMBO_METER,
		COMBO_METER2,
		PAUSE_MENU,
		LEVEL_UP,
		RALVELIA,
		FIREBALL,
		MAIN_MENU,
		JUST_TEXT,
		JUST_TEXT_MINOR,
		WAVE_SELECT,
		CHALLENGE_SELECT,
		CREDIT,
		CREDIT_TITLE,
		HOW_TO_PLAY,
		DIFFICULTY_SELECT,
		DEATH,
		DEATH_SCORES,
		GAME_FINISHED,
		ACHIEVEMENT_ADD,
		ACHIEVEMENT_MENU,
		PROFILE_MENU,
		OPTIONS_MENU,
		SURVIVAL_SELECT,
		PROFILE_SIMPLE,
		/// <summary>
		/// Equals 27 only while it stays last; members added after it fall outside the count.
		/// </summary>
		NUM_UIELEMENT_TYPES
	}
}
