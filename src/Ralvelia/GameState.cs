/*
 * Eleven states, GS_START at 0 through GS_ENDING at 10, with no count member.
 */
namespace Ralvelia
{
	public enum GameState
	{
		GS_START,
		GS_MAIN_MENU,
		GS_OPTIONS,
		GS_ACHIEVEMENTS,
		GS_PROFILES,
		GS_WAVES_SELECT,
		GS_CHALLENGE_SELECT,
		GS_DIFFICULTY_SELECT,
		GS_SURVIVAL_SELECT,
		GS_GAMEPLAY,
		GS_ENDING
	}
}
