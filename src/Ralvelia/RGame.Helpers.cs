using System.Globalization;
using UnityEngine;

namespace Ralvelia
{
    public partial class RGame
    {
        /// <summary>
        /// Runs in the constructor before any manager exists, so it must not touch them.
        /// </summary>
        public void InitializeGlobals()
        {
            stats = new Stats();
            achievements = new Achievements(this);

            option_sfx = true;
            option_music = true;
            option_vsync = true;

            next_game_state = GameState.GS_START;
        }

        //
        // angles: 0 points up the screen (y down), matching DrawSpriteRotated's up axis
        //
        public Vector2 AngleToVector(float angle)
        {
            return new Vector2(Mathf.Sin(angle), -Mathf.Cos(angle));
        }

        public float VectorToAngle(Vector2 v)
        {
            return Mathf.Atan2(-v.x, v.y);
        }

        /// <summary>
        /// The shortest signed current - target, in [-PI, PI].
        /// </summary>
        public float AngleDiff(float target, float current)
        {
            float diff = (current - target) % DEGREES_360;
            if (diff > DEGREES_180)
            {
                diff -= DEGREES_360;
            }
            else if (diff < -DEGREES_180)
            {
                diff += DEGREES_360;
            }
            return diff;
        }

        /// <summary>
        /// Not clamped: survival passes t below 0 and above 1.
        /// </summary>
        public float WeightedAverage(float a, float b, float t)
        {
            return a + (b - a) * t;
        }

        //
        // random helpers
        //
        public Vector2 RandomUnitVector()
        {
            return AngleToVector(Random.Range(0.0f, DEGREES_360));
        }

        public bool RandomBool()
        {
            return Random.Range(0, 2) == 0;
        }

        /// <summary>
        /// A random arena corner, inset by arena_corner. The others are tried in turn when it is
        /// within dist of a player; if all are, the first pick is kept.
        /// </summary>
        public Vector2 RandomCorner(float dist)
        {
            int first = Random.Range(0, 4);
            Vector2 pick = ARENA_CENTER;
            for (int i = 0; i < 4; i++)
            {
                int k = (first + i) % 4;
                Vector2 corner = new Vector2(
                    (k % 2 == 0) ? arena_left + arena_corner : arena_right - arena_corner,
                    (k < 2) ? arena_top + arena_corner : arena_bottom - arena_corner);
                if ((corner - ClosestPlayerPosition(corner)).sqrMagnitude >= dist * dist)
                {
                    return corner;
                }
                if (i == 0)
                {
                    pick = corner;
                }
            }
            return pick;
        }

        public Vector2 RandomArenaPosition(float margin, float dist)
        {
            return RandomArenaPositionCenterBiased(margin, dist, 0.0f);
        }

        /// <summary>
        /// Drawn inside the arena less margin, then moved bias of the way toward ARENA_CENTER.
        /// Redrawn up to ten times while within dist of a player; the last draw is kept.
        /// </summary>
        public Vector2 RandomArenaPositionCenterBiased(float margin, float dist, float bias)
        {
            Vector2 pos = ARENA_CENTER;
            for (int i = 0; i < 10; i++)
            {
                pos.x = Random.Range(arena_left + margin, arena_right - margin);
                pos.y = Random.Range(arena_top + margin, arena_bottom - margin);
                pos += (ARENA_CENTER - pos) * bias;
                if ((pos - ClosestPlayerPosition(pos)).sqrMagnitude >= dist * dist)
                {
                    break;
                }
            }
            return pos;
        }

        /// <summary>
        /// The nearest live player, or player[0] when none is alive, so never null.
        /// </summary>
        public Player ClosestPlayer(Vector2 pos)
        {
            Player closest = player_manager.player[0];
            float best = float.MaxValue;
            for (int i = 0; i < player_manager.num_players; i++)
            {
                Player p = player_manager.player[i];
                if (p.alive && (p.position - pos).sqrMagnitude < best)
                {
                    best = (p.position - pos).sqrMagnitude;
                    closest = p;
                }
            }
            return closest;
        }

        public Vector2 ClosestPlayerPosition(Vector2 pos)
        {
            return ClosestPlayer(pos).position;
        }

        //
        // explosions
        //
        public int CreateExplosion(Vector2 pos, float r1, float r2, float strength, bool kill_count, int mult = 1)
        {
            return Explode(pos, r1, r2, strength, kill_count, mult, true);
        }

        public int CreateExplosionNoGradient(Vector2 pos, float r1, float r2, float strength, bool kill_count, int mult)
        {
            return Explode(pos, r1, r2, strength, kill_count, mult, false);
        }

        /// <summary>
        /// Live enemies within r1 are hit and those out to r2 pushed away, each by its push.
        /// Returns the kills; an enemy already lit (a fusing bomb, a burning shell) is hit again
        /// but not counted again, as a growing nova reaches it every frame.
        /// </summary>
        private int Explode(Vector2 pos, float r1, float r2, float strength, bool kill_count, int mult, bool gradient)
        {
            int kills = 0;
            Enemy[] enemy = enemy_manager.enemy;
            for (int i = 0; i < EnemyManager.MAX_ENEMIES; i++)
            {
                Enemy e = enemy[i];
                if (!e.alive)
                {
                    continue;
                }
                Vector2 offset = e.position - pos;
                float dist_sq = offset.sqrMagnitude;
                if (dist_sq < r1 * r1)
                {
                    if (!kill_count)
                    {
                        e.Destroy(false, gradient);
                        kills++;
                    }
                    else
                    {
                        bool lit = e.ignite > 0;
                        if (e.type == EnemyType.BOMB)
                        {
                            // The next blast is one link further down the chain.
                            e.bomb_multiplier = Mathf.Max(e.bomb_multiplier, mult + 1);
                        }
                        if (e.ApplyDamage(1.0f, gradient) && !lit)
                        {
                            kills++;
                        }
                    }
                }
                else if (dist_sq < r2 * r2)
                {
                    e.AddMotion(offset.normalized * strength * e.push);
                }
            }
            return kills;
        }

        //
        // score
        //
        public void AddScore(long s)
        {
            score_total += s;
            score_recent += s;
            score_recent_fade = 1.0f;
        }

        public void AddScoreSilent(long s)
        {
            score_total += s;
        }

        /// <summary>
        /// Escalating: each spark is worth more the more have been collected this run.
        /// </summary>
        public long SparkScore()
        {
            return 100 + sparks;
        }

        public int SuperComboSize()
        {
            return practice ? 25 : 50;
        }

        public void FadeScores()
        {
            score_recent_fade = Mathf.Max(0.0f, score_recent_fade - FRAMETIME);
            if (score_recent_fade <= 0.0f)
            {
                score_recent = 0;
            }
            scoreboard_change_fade = Mathf.Max(0.0f, scoreboard_change_fade - FRAMETIME * 2.0f);
        }

        public void FadeUI()
        {
            fade_fill = Mathf.Max(0.0f, fade_fill - FRAMETIME * 2.0f);
        }

        //
        // combos
        //
        public void AddCombo(int n)
        {
            combo_biggest = Mathf.Max(combo_biggest, n);
            if (n >= 10)
            {
                combos_10plus++;
                // Kept best first; the smallest drops off the end.
                for (int i = 0; i < recent_combos_10plus.Length; i++)
                {
                    if (n > recent_combos_10plus[i])
                    {
                        for (int s = recent_combos_10plus.Length - 1; s > i; s--)
                        {
                            recent_combos_10plus[s] = recent_combos_10plus[s - 1];
                        }
                        recent_combos_10plus[i] = n;
                        break;
                    }
                }
            }
            if (n >= 50)
            {
                combos_50plus++;
                achievements.AchieveAdd((int)AchieveType.COUNT_COMBO_50);
            }
            if (n >= 100)
            {
                achievements.AchieveAdd((int)AchieveType.COUNT_COMBO_100);
            }
            if (n >= 200)
            {
                achievements.AchieveAdd((int)AchieveType.COUNT_COMBO_200);
            }
            achievements.AchieveAdd((int)AchieveType.COUNT_KILLS, n);
            achievements.AchieveMax((int)AchieveType.HIGHEST_COMBO, n);
        }

        public void ClearRecentCombos()
        {
            for (int i = 0; i < recent_combos_10plus.Length; i++)
            {
                recent_combos_10plus[i] = 0;
            }
        }

        public void ResetSoundCounts()
        {
            sound_spawn = 0;
            sound_hit = 0;
            sound_shield = 0;
            sound_small_die = 0;
            sound_large_die = 0;
            sound_bomb_die = 0;
            sound_drone_spawn = 0;
            sound_player_shield = 0;
        }

        //
        // text
        //
        public string ConvertToScore(long score)
        {
            return score.ToString("N0", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// m:ss, truncated, so the countdown's 180.9 shows 3:00.
        /// </summary>
        public string FloatToStringTime(float t)
        {
            int seconds = (int)Mathf.Max(0.0f, t);
            return (seconds / 60).ToString() + ":" + (seconds % 60).ToString("00");
        }

        public string FloatToStringTimeHours(float t)
        {
            int seconds = (int)Mathf.Max(0.0f, t);
            return (seconds / 3600).ToString() + ":" + (seconds / 60 % 60).ToString("00") + ":" + (seconds % 60).ToString("00");
        }

        /// <summary>
        /// Countdowns are 0..4 and survivals 5..9; the leaderboard names hold waves at 0 first.
        /// </summary>
        public string GetChallengeName(int c)
        {
            return game_manager.lb_names[c + 1];
        }

        public string GetScoreboardName(int sb)
        {
            switch (sb)
            {
                case 1: return "ONLINE - ALL TIME";
                case 2: return "ONLINE - LAST 7 DAYS";
                default: return "LOCAL SCORES";
            }
        }

        public string GetGamepadName()
        {
            return gamepad_360 ? "XBOX 360" : "LOGITECH";
        }

        public string GetMouseSensitivityName()
        {
            switch (aim_sensitivity)
            {
                case 1: return "LOW";
                case 2: return "NORMAL";
                case 3: return "HIGH";
                default: return "VERY HIGH";
            }
        }

        /// <summary>
        /// DrawBarHorizontal scaled by the sprite as DrawSprite is: the caps' w and h by its half
        /// size, the middle by its full width, and the whole bar centred on position.
        /// </summary>
        public void DrawSpriteBarHorizontal(Vector2 position, float w, float h, float middle, Color c, int tex_index)
        {
            Vector2 size = atlas_sprite_size[tex_index];
            middle *= 2.0f * size.x;
            position.x -= middle * 0.5f;
            DrawBarHorizontal(position, w * size.x, h * size.y, middle, c, tex_index);
        }
    }
}
