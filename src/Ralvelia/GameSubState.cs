/*
 * Nine sub-states numbered 0 to 8; NEW_GAME, at 0, is the default value.
 */
namespace Ralvelia
{
	public enum GameSubState
	{
		NEW_GAME,
		RESPAWN,
		SPAWN_WAVE,
		GAMEPLAY,
		WAVE_DONE,
		PLAYER_DEAD,
		FINISHED,
		RESPAWN_WAIT,
		HOW_TO_PLAY
	}
}
