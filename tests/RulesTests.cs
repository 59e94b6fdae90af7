using System.Linq;
using Ralvelia;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules play rests on: steering, bomb chains, the item pool, combos and achievements, and the
/// enemy manager.
/// </summary>
public class RulesTests
{
	/// <summary>Wave 1 with the player faded in, no enemies and no more spawns.</summary>
	static RGame CalmWave() {
		Harness.AtMainMenu();
		RGame g = Harness.ToWave();
		Harness.Calm(g);
		return g;
	}

	static Enemy Place(RGame g, float x, float y, EnemyType t) {
		return Harness.Place(g, new Vector2(x, y), t);
	}

	[Fact]
	public void DirectionKeysMoveThePlayerThatWayAndTurnsConverge() {
		RGame g = CalmWave();
		Player p = g.player_manager.player[0];
		// a quarter turn each, round the whole circle
		var keys = new[] { ("RightArrow", Vector2.right), ("DownArrow", Vector2.up), ("LeftArrow", -Vector2.right), ("UpArrow", -Vector2.up) };
		foreach(var (key, dir) in keys) {
			Vector2 start = p.position;
			Harness.Do("hold " + key + " 40");
			Assert.True(Vector2.Dot((p.position - start).normalized, dir) > 0.95f, key);
			Assert.True((g.AngleToVector(p.rotation + Mathf.PI) - dir).magnitude < 0.05f, key);
		}

		// across the wrap the turn takes the short way, through PI
		float r = 3f;
		for(int i = 0; i < 60; i++) {
			float next = p.SmoothTurnTowardsRotation(0.6f, 0.12f, -3f, r);
			Assert.InRange(Mathf.Abs(g.AngleDiff(next, r)), 0f, 0.04f);
			r = next;
		}
		Assert.InRange(Mathf.Abs(g.AngleDiff(-3f, r)), 0f, 0.01f);
	}

	[Fact]
	public void BombChainCountsItsKillsMultipliesAndScores() {
		RGame g = CalmWave();
		g.player_manager.player[0].position = new Vector2(2900f, 2150f);
		Enemy first = Place(g, 1300f, 1000f, EnemyType.BOMB);
		Enemy second = Place(g, 1600f, 1000f, EnemyType.BOMB);
		// already lit when the first blast reaches it, so not one of its kills
		Enemy lit = Place(g, 1300f, 1300f, EnemyType.BOMB);
		Place(g, 1450f, 1000f, EnemyType.SWARM);
		Place(g, 1300f, 1650f, EnemyType.SWARM);
		// out of the first blasts' reach, inside the second bomb's
		Enemy last = Place(g, 1900f, 1000f, EnemyType.SWARM);
		first.ApplyDamage(1f, true);
		lit.ApplyDamage(1f, true);
		Harness.Do("frames 22");
		Assert.False(first.alive || lit.alive);
		Assert.True(last.alive);
		Assert.Equal(2, second.bomb_multiplier);
		Harness.Do("frames 20");
		Assert.DoesNotContain(g.enemy_manager.enemy, e => e.alive);
		Assert.Equal(6, g.enemies_killed);
		// (500 + kills * ((kills + 1) / 2) * 100) * multiplier: 2 kills at x1, then 1 and 1 at x2
		Assert.Equal(700 + 1200 + 1200, g.score_total);
		Assert.Equal(2, g.combo_biggest);
		UIElement[] meters = Harness.Showing(UIElementType.COMBO_METER).OrderBy(e => e.tex_index).ToArray();
		Assert.Equal(new long[] { 2, 1, 1 }, meters.Select(e => e.total));
		Assert.Equal(new[] { 1, 2, 2 }, meters.Select(e => e.tex_index));

		// a chain's kills speed up the spawn timers, at most three times
		g.spawn_manager.IncreaseSpawnAccelerator(5f);
		float t = g.spawn_manager.enemy_timer;
		Harness.Do("frames 1");
		Assert.Equal(3f * RGame.FRAMETIME, t - g.spawn_manager.enemy_timer, 3);
	}

	[Fact]
	public void AnExplosionPushesABombHalfAsFarAsASwarm() {
		RGame g = CalmWave();
		Enemy swarm = Place(g, 1500f, 1200f, EnemyType.SWARM);
		Enemy bomb = Place(g, 1500f, 1800f, EnemyType.BOMB);
		Vector2 s = swarm.movement, b = bomb.movement;
		g.CreateExplosion(new Vector2(1500f, 1500f), 100f, 400f, 10f, true);
		Assert.Equal(10f, (swarm.movement - s).magnitude, 3);
		Assert.Equal(5f, (bomb.movement - b).magnitude, 3);
	}

	[Fact]
	public void FullItemPoolReusesSparksOnly() {
		RGame g = Harness.AtMainMenu();
		ItemManager im = g.item_manager;
		Vector2 pos = RGame.ARENA_CENTER;
		int super = im.CreateItem(pos, ItemType.SUPERSPARK);
		for(int i = 1; i < ItemManager.MAX_ITEMS; i++) {
			im.CreateItem(pos, ItemType.SPARK);
		}
		Assert.All(im.item, it => Assert.True(it.alive));
		for(int i = 0; i < ItemManager.MAX_ITEMS + 10; i++) {
			Assert.NotEqual(super, im.CreateItem(pos, ItemType.SPARK));
		}
		Assert.Equal(ItemType.SUPERSPARK, im.item[super].type);
		Assert.All(im.item, it => Assert.True(it.alive));
		Assert.InRange(im.num_items, 0, ItemManager.MAX_ITEMS);
	}

	[Fact]
	public void CombosAreKeptAndAReachedGoalShowsOnePopup() {
		RGame g = Harness.AtMainMenu();
		long[] value = g.achievements.achieve_value;
		g.AddCombo(12);
		g.AddCombo(30);
		g.AddCombo(5);
		g.AddCombo(20);
		Assert.Equal(new[] { 30, 20, 12, 0 }, g.recent_combos_10plus.Take(4));
		Assert.Equal(3, g.combos_10plus);
		Assert.Equal(67, value[(int)AchieveType.COUNT_KILLS]);
		Assert.Equal(30, value[(int)AchieveType.HIGHEST_COMBO]);
		Assert.Empty(Harness.Showing(UIElementType.ACHIEVEMENT_ADD));

		g.AddCombo(200);
		g.AddCombo(250);
		UIElement[] shown = Harness.Showing(UIElementType.ACHIEVEMENT_ADD);
		Assert.Equal(new[] { "COMBOS OF 200+" }, shown.Select(e => e.display_string));
		Assert.Equal(2, value[(int)AchieveType.COUNT_COMBO_200]);
		Assert.Equal(1, g.achievements.GetAchievementCount());

		// a second goal in the same moment waits for the first popup
		g.AddCombo(300);
		UIElement next = Harness.Showing(UIElementType.ACHIEVEMENT_ADD).Single(e => e.display_string == "HIGHEST COMBO");
		Assert.True(next.anim_state4 > shown[0].anim_state4);
		Harness.Do("frames 60");
		Assert.Equal(2, Harness.Showing(UIElementType.ACHIEVEMENT_ADD).Length);
	}

	[Fact]
	public void EnemyManagerCapsNonBombsAndKeepsEnemiesInTheArena() {
		RGame g = CalmWave();
		Enemy outside = Place(g, g.arena_right + 100f, 1540f, EnemyType.SWARM);
		// the bottom-left corner is an arc about the point inset by arena_corner
		Enemy corner = Place(g, g.arena_left + 5f, g.arena_bottom - 5f, EnemyType.SWARM);
		Vector2 pivot = new Vector2(g.arena_left + g.arena_corner, g.arena_bottom - g.arena_corner);
		// overlapping across a cell corner (2000, 1300)
		Enemy a = Place(g, 1995f, 1295f, EnemyType.SWARM);
		Enemy b = Place(g, 2005f, 1305f, EnemyType.SWARM);
		foreach(Enemy e in new[] { outside, corner, a, b }) {
			e.alpha = 1f;
			e.fade_in = false;
		}
		Harness.Do("frames 5");
		Assert.True(outside.position.x <= g.arena_right - outside.size);
		Assert.True((corner.position - pivot).magnitude <= g.arena_corner - corner.size + 0.01f);
		Assert.True((b.position - a.position).magnitude > 17f);

		g.enemy_manager.DestroyAll();
		g.d_max_non_bombs = 3;
		for(int i = 0; i < 5; i++) {
			g.enemy_manager.CreateEnemy(new Vector2(1500f + i * 100f, 1000f), 0f, EnemyType.SWARM);
			g.enemy_manager.CreateEnemy(new Vector2(1500f + i * 100f, 2000f), 0f, EnemyType.BOMB);
		}
		Assert.Equal(3, g.enemy_manager.enemy.Count(e => e.alive && e.type == EnemyType.SWARM));
		Assert.Equal(5, g.enemy_manager.enemy.Count(e => e.alive && e.type == EnemyType.BOMB));

		// a long fight: a group every few frames, and each second every enemy bursts as at a
		// wave's end; the slots of the fallen are taken again, so new enemies keep coming
		g.d_max_non_bombs = 295;
		g.d_spawn_swarm = 0.1f;
		bool[] was = new bool[EnemyManager.MAX_ENEMIES];
		int made = 0, late = 0;
		for(int f = 1; f <= 600; f++) {
			g.player_manager.player[0].damage_timer = 1f;
			Harness.Do("frames 1");
			for(int i = 0; i < was.Length; i++) {
				bool now = g.enemy_manager.enemy[i].alive;
				made += now && !was[i] ? 1 : 0;
				late += now && !was[i] && f > 540 ? 1 : 0;
				was[i] = now;
			}
			if(f % 60 == 0) {
				g.enemy_manager.DestroyAllExplode();
			}
		}
		Assert.True(made > EnemyManager.MAX_ENEMIES);
		Assert.True(late > 0);
	}
}
