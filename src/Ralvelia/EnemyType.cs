/*
 * Enemy kinds 0 to 4, with NONE at 4 counted in NUM_ENEMY_TYPES, which is 5.
 */
namespace Ralvelia
{
	public enum EnemyType
	{
		SWARM,
		SHELL,
		BOMB,
		HUNTER,
		NONE,
		NUM_ENEMY_TYPES
	}
}
