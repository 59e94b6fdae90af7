/*
 * Ten particle kinds numbered 0 to 9; NUM_PARTICLE_TYPES equals 10.
 */
namespace Ralvelia
{
	public enum ParticleType
	{
		BG_CIRCLE,
		BG_CONE,
		COLD_STREAK,
		ICE_SPARK,
		HOT_STREAK,
		HOT_SPARK,
		PLAYER_SPARK,
		SPARKLE,
		SLASH,
		RING,
		NUM_PARTICLE_TYPES
	}
}
