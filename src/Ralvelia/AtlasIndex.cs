/*
 * Names 53 atlas entries by position, so each member's value is its zero-based index, from CORNER1
 * at 0 to ICE_SHARD4 at 52.
 */
namespace Ralvelia
{
	internal enum AtlasIndex
	{
		CORNER1,
		DOT_GLOW2,
		ENEMY_BURST1,
		ENEMY_BURST1H,
		ENEMY_ICECUBE1,
		ENEMY_ICECUBE1H,
		ENEMY_SHELL2,
		ENEMY_SHELL2H,
		ENEMY_SNOWBALL1,
		ENEMY_SNOWBALL1H,
		FIREBALL_LOGO1,
		FIREBALL_LOGO2,
		FIREBALL_LOGO3,
		FIREBALL_LOGO4,
		FX_BEAM1,
		FX_EXPLOSION1,
		FX_HOT_SPARK1,
		FX_RING3,
		FX_RING4,
		GRADIENT_CIRCLE,
		GRADIENT_CIRCLE_MID,
		HOT_STREAK1,
		ITEM_BLACKHOLE1,
		ITEM_BLACKHOLE1H,
		RADIAN_LOGO1,
		STREAK1,
		STREAK1_GLOW,
		STREAK2,
		STREAK2_GLOW,
		STREAK3,
		STREAK3_GLOW,
		TUTORIAL1,
		TUTORIAL2,
		UI_BOX128,
		UI_BOXGRADIENT2,
		UI_BOXGRADIENT3,
		UI_BOXGRADIENT128,
		UI_CIRCLE128,
		UI_CIRCLE256,
		UI_RING_GRADIENT,
		UI_RING_GRADIENT2,
		UI_RING_GRADIENT3,
		UI_RING_INVERTED2,
		/// <summary>
		/// GAMEFONT_0 is 43; inserting or reordering any member shifts every later value.
		/// </summary>
		GAMEFONT_0,
		CIRCLE_GLOW1,
		CIRCLE_GLOW2,
		RING1,
		RING2,
		RALVELIA_TITLE1,
		ICE_SHARD1,
		ICE_SHARD2,
		ICE_SHARD3,
		ICE_SHARD4
	}
}
