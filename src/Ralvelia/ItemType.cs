/*
 * Four item kinds, with EXIT at 0 as the default; NUM_ITEM_TYPES is 4.
 */
namespace Ralvelia
{
	public enum ItemType
	{
		EXIT,
		SUPERSPARK,
		SPARK,
		BLACKHOLE,
		NUM_ITEM_TYPES
	}
}
