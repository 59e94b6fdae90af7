/*
 * Nine upgrades numbered 0 to 8; NUM_TYPES equals the count, 9.
 */
namespace Ralvelia
{
	public enum UpgradeType
	{
		WEAPON_FIRING,
		WEAPON_DAMAGE,
		FOURWAY_BOUNCE,
		PULSE_HOMING,
		BALLISTICS_COOLING,
		BALLISTICS_SUPER,
		BOMB_BIG,
		BOMB_REMOTE,
		SHIP_SPEED,
		NUM_TYPES
	}
}
