/*
 * NONE is 0, the default of an unset field of this type; NUM_ENTITY_TYPES is 4.
 */
namespace Ralvelia
{
	public enum EntityType
	{
		NONE,
		PLAYER,
		ITEM,
		ENEMY,
		NUM_ENTITY_TYPES
	}
}
