/*
 * Seven integer fields per character; because this is a struct, each assignment copies all of
 * them.
 */
namespace Ralvelia
{
	public struct CharacterInfo
	{
		public int x;
		public int y;
		public int width;
		public int height;
		public int xoffset;
		public int yoffset;
		public int xadvance;
	}
}
