/// <summary>
/// Twenty effects in alphabetical order, numbered 0 to 19; NUM_SOUNDEFFECTS equals that count, 20.
/// </summary>
public enum SoundEffect
{
	blackhole_die,
	blackhole_spawn,
	bomb_tick,
	bomb_trigger,
	complete_wave,
	enemy_bomb_die,
	enemy_large_die,
	enemy_small_die,
	enemy_spawn,
	nova_explode,
	nova_spawn,
	pickup_spark,
	player_boost,
	player_death,
	player_spawn,
	ui_back,
	ui_fail,
	ui_move,
	ui_move_minor,
	ui_select,
	NUM_SOUNDEFFECTS
}
