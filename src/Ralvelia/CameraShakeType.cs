/*
 * Five shake kinds numbered 0 to 4; the final member equals that count, 5.
 */
namespace Ralvelia
{
	public enum CameraShakeType
	{
		PLAYER_HIT,
		BIG_EXPLOSION,
		ENEMY_DIE,
		BOSS_DIE,
		TRAP,
		NUM_CAMERA_SHAKE_TYPES
	}
}
