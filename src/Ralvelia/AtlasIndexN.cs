/*
 * Nine atlas entries numbered 0 to 8 on their own, so these values don't match AtlasIndex's.
 */
namespace Ralvelia
{
	internal enum AtlasIndexN
	{
		ENEMY_BURST1N,
		ENEMY_ICECUBE1N,
		ENEMY_SHELL2N,
		ENEMY_SNOWBALL1N,
		ITEM_BLACKHOLE1N,
		ICE_SHARD1N,
		ICE_SHARD2N,
		ICE_SHARD3N,
		ICE_SHARD4N
	}
}
