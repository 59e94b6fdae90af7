/*
 * Three alignments, LEFT at 0 through RIGHT at 2; the final member is 3.
 */
namespace Ralvelia
{
	public enum StringOffset
	{
		LEFT,
		CENTER,
		RIGHT,
		NUM_STRING_OFFSTYPES
	}
}
