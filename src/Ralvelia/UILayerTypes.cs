/*
 * Three layers, BACK at 0, FRONT at 1 and PAUSE at 2; NUM_LAYER_TYPES is 3.
 */
namespace Ralvelia
{
	public enum UILayerTypes
	{
		BACK,
		FRONT,
		PAUSE,
		NUM_LAYER_TYPES
	}
}
