using System.Globalization;
using UnityEngine;
using Prefs = PreviewLabs.PlayerPrefs;

namespace Ralvelia
{
    public partial class RGame
    {
        /// <summary>
        /// Loads the saved player data and applies the options as the options menu does. Runs
        /// before the drawing is set up, so it must not draw. With nothing saved the defaults stay
        /// and player_name stays empty, which sends GS_START to name entry.
        /// </summary>
        public void Initialize()
        {
            player_name = Prefs.GetString("PLAYER_NAME", string.Empty);
            for (int i = 0; i < player_profiles.Length; i++)
            {
                player_profiles[i] = Prefs.GetString("PLAYER_PROFILE_" + i, string.Empty);
            }

            stats.high_wave_unlocked = Prefs.GetInt("HIGH_WAVE_UNLOCKED", 0);
            stats.lifetime_score = long.Parse(Prefs.GetString("LIFETIME_SCORE", "0"), CultureInfo.InvariantCulture);
            for (int sb = 0; sb < SCOREBOARDS; sb++)
            {
                for (int i = 0; i < Stats.MAX_LOCALS; i++)
                {
                    string key_suffix = sb + "_" + i;
                    int slot = sb * Stats.MAX_LOCALS + i;
                    stats.local_scores[slot] = long.Parse(Prefs.GetString("LOCAL_SCORE_" + key_suffix, "0"), CultureInfo.InvariantCulture);
                    stats.local_extras[slot] = Prefs.GetInt("LOCAL_EXTRA_" + key_suffix, 0);
                    stats.local_names[slot] = Prefs.GetString("LOCAL_NAME_" + key_suffix, string.Empty);
                }
                for (int i = 0; i < 5; i++)
                {
                    recent_scores[sb * 5 + i] = long.Parse(Prefs.GetString("RECENT_SCORE_" + sb + "_" + i, "0"), CultureInfo.InvariantCulture);
                }
            }

            option_sfx = Prefs.GetBool("OPTION_SFX", option_sfx);
            option_music = Prefs.GetBool("OPTION_MUSIC", option_music);
            audio.music_cycle = Prefs.GetBool("OPTION_MUSIC_CYCLE", audio.music_cycle);
            aim_sensitivity = Prefs.GetInt("AIM_SENSITIVITY", aim_sensitivity);
            option_vsync = Prefs.GetBool("OPTION_VSYNC", option_vsync);
            option_xcam = Prefs.GetBool("OPTION_XCAM", option_xcam);
            gamepad_360 = Prefs.GetBool("GAMEPAD_360", gamepad_360);

            for (int i = 0; i < achievements.achieve_value.Length; i++)
            {
                achievements.achieve_value[i] = long.Parse(Prefs.GetString("ACHIEVE_VALUE_" + i, "0"), CultureInfo.InvariantCulture);
                achievements.achieve_complete[i] = Prefs.GetBool("ACHIEVE_COMPLETE_" + i, false);
            }

            // the same effects as the options menu
            audio.volume_fx = option_sfx ? 1.0f : 0.0f;
            audio.music_enabled = option_music;
            QualitySettings.vSyncCount = option_vsync ? 1 : 0;
            if (!game_manager.mac)
            {
                if (gamepad_360)
                {
                    input.SetGamepad360();
                }
                else
                {
                    input.SetGamepadLogitech();
                }
            }
        }

        /// <summary>
        /// Writes everything Initialize reads back; the lifetime total and scores are longs, so
        /// they are stored as strings.
        /// </summary>
        public void SaveToDevice()
        {
            Prefs.SetString("PLAYER_NAME", player_name);
            for (int i = 0; i < player_profiles.Length; i++)
            {
                Prefs.SetString("PLAYER_PROFILE_" + i, player_profiles[i]);
            }

            Prefs.SetInt("HIGH_WAVE_UNLOCKED", stats.high_wave_unlocked);
            Prefs.SetString("LIFETIME_SCORE", stats.lifetime_score.ToString(CultureInfo.InvariantCulture));
            for (int sb = 0; sb < SCOREBOARDS; sb++)
            {
                for (int i = 0; i < Stats.MAX_LOCALS; i++)
                {
                    string key_suffix = sb + "_" + i;
                    int slot = sb * Stats.MAX_LOCALS + i;
                    Prefs.SetString("LOCAL_SCORE_" + key_suffix, stats.local_scores[slot].ToString(CultureInfo.InvariantCulture));
                    Prefs.SetInt("LOCAL_EXTRA_" + key_suffix, stats.local_extras[slot]);
                    Prefs.SetString("LOCAL_NAME_" + key_suffix, stats.local_names[slot]);
                }
                for (int i = 0; i < 5; i++)
                {
                    Prefs.SetString("RECENT_SCORE_" + sb + "_" + i, recent_scores[sb * 5 + i].ToString(CultureInfo.InvariantCulture));
                }
            }

            Prefs.SetBool("OPTION_SFX", option_sfx);
            Prefs.SetBool("OPTION_MUSIC", option_music);
            Prefs.SetBool("OPTION_MUSIC_CYCLE", audio.music_cycle);
            Prefs.SetInt("AIM_SENSITIVITY", aim_sensitivity);
            Prefs.SetBool("OPTION_VSYNC", option_vsync);
            Prefs.SetBool("OPTION_XCAM", option_xcam);
            Prefs.SetBool("GAMEPAD_360", gamepad_360);

            for (int i = 0; i < achievements.achieve_value.Length; i++)
            {
                Prefs.SetString("ACHIEVE_VALUE_" + i, achievements.achieve_value[i].ToString(CultureInfo.InvariantCulture));
                Prefs.SetBool("ACHIEVE_COMPLETE_" + i, achievements.achieve_complete[i]);
            }

            Prefs.Flush();
        }

        /// <summary>
        /// The font's data is not at hand, so this is a monospaced grid: printable ASCII (32-126)
        /// in 12 x 8 cells of 24 x 36 pixels filling the 288 x 288 font sprite. Other codes keep
        /// empty glyphs.
        /// </summary>
        public void InitCharInfo()
        {
            int cell_w = char_res_w / 12;
            int cell_h = char_res_h / 8;
            // The draw code takes yoffset as the glyph's centre below the raised pen line, so this
            // puts each cell's centre back on the line.
            int y_center = (int)(STRING_OFFSET * char_base + 0.5f);
            for (int i = 32; i < 127; i++)
            {
                int cell = i - 32;
                char_infos[i].x = (cell % 12) * cell_w;
                char_infos[i].y = (cell / 12) * cell_h;
                char_infos[i].width = cell_w;
                char_infos[i].height = cell_h;
                char_infos[i].xoffset = 0;
                char_infos[i].yoffset = y_center;
                char_infos[i].xadvance = cell_w;
            }
        }

        /// <summary>
        /// The slot holding player_name, else the first filled slot, else 0.
        /// </summary>
        public int FindFirstName()
        {
            for (int i = 0; i < player_profiles.Length; i++)
            {
                if (player_profiles[i] != string.Empty && player_profiles[i] == player_name)
                {
                    return i;
                }
            }
            for (int i = 0; i < player_profiles.Length; i++)
            {
                if (player_profiles[i] != string.Empty)
                {
                    return i;
                }
            }
            return 0;
        }

        /// <summary>
        /// The player's best score and extra on each of the five boards of the select screen:
        /// boards 1-5 for countdown, 6-10 for survival.
        /// </summary>
        public void LoadChallengeScores()
        {
            int first = survival ? CHALLENGES + 1 : 1;
            for (int i = 0; i < CHALLENGES; i++)
            {
                challenge_scores[i] = stats.GetPlayerBestScore(player_name, first + i);
                challenge_combo[i] = stats.GetPlayerBestExtra(player_name, first + i);
            }
        }

        public void LoadGoalScores()
        {
            player_score = stats.GetPlayerBestScore(player_name, challenge + 1);
            player_combo = stats.GetPlayerBestExtra(player_name, challenge + 1);
        }

        /// <summary>
        /// Ends a run: adds it to the lifetime total and, outside practice, to its local board,
        /// its recent scores and the online board. The board is challenge + 1.
        /// </summary>
        public void AddToLifetimeScore()
        {
            stats.AddToLifetimeScore(score_total);
            achievements.AchieveAdd((int)AchieveType.COUNT_TOTAL_SCORE, score_total);
            if (practice)
            {
                return;
            }

            int board = challenge + 1;
            // survival boards keep the whole seconds survived, the others the biggest combo
            int extra = survival ? (int)c_timer : combo_biggest;
            stats.AddLocalScore(score_total, extra, player_name, board);
            for (int i = 4; i > 0; i--)
            {
                recent_scores[board * 5 + i] = recent_scores[board * 5 + i - 1];
            }
            recent_scores[board * 5] = score_total;
            game_manager.LeaderboardSend(player_name, board, score_total, extra.ToString(CultureInfo.InvariantCulture));

            if (challenge < 0)
            {
                achievements.AchieveMax((int)AchieveType.WAVES_HIGHEST_SCORE, score_total);
            }
            else
            {
                // "variety score": the player's best scores on the mode's five boards added up
                int first = survival ? CHALLENGES + 1 : 1;
                long variety = 0;
                for (int i = 0; i < CHALLENGES; i++)
                {
                    variety += stats.GetPlayerBestScore(player_name, first + i);
                }
                achievements.AchieveMax((int)(survival ? AchieveType.SURVIVAL_HIGHEST_SCORE : AchieveType.COUNTDOWN_HIGHEST_SCORE), score_total);
                achievements.AchieveMax((int)(survival ? AchieveType.SURVIVAL_VARIETY_SCORE : AchieveType.COUNTDOWN_VARIETY_SCORE), variety);
            }
        }

        /// <summary>
        /// Every frame before the state handlers: music_volume returns toward 1 unless the pause or
        /// end-of-round menu holds it down, the gameplay tracks cycle, and unpaused gameplay counts
        /// as play time.
        /// </summary>
        public void UpdateMusicVolume()
        {
            bool held = game_state == GameState.GS_GAMEPLAY && (paused || sub_state == 7);
            if (!held)
            {
                music_volume = Mathf.Min(1.0f, music_volume + FRAMETIME * 3.0f);
            }
            audio.AdjustMusicVolume(music_volume * music_fade);
            audio.ContinueMusic();

            if (game_state == GameState.GS_GAMEPLAY && !paused)
            {
                achievements.AddPlaytime(FRAMETIME);
            }
        }

        public void PlayGameplayMusicTrack()
        {
            audio.PlayGameplayTrack();
        }
    }
}
