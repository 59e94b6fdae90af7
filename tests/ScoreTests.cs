/*
 * Plays short runs through the menus and checks where a finished run's score goes: the local board
 * in Stats, the five recent scores kept per board, the lifetime total and the online boards, then
 * the select screens' board paging and the achievement counters and popup. Local entries of board
 * b start at b * Stats.MAX_LOCALS, highest first, and recent scores at b * 5, newest first.
 * StartRun expects the main menu with the cursor on its top row.
 */
using System.Linq;
using Ralvelia;
using UnityEngine;
using Xunit;

public class ScoreTests
{
	// boards: first countdown, first and last survival
	const int BLIZZARD = 1, HORDES = 6, CORRIDOR = 10;

	// From the main menu: the mode's row, its first board, Normal, past the how-to-play panel.
	static void StartRun(params string[] mode_row) {
		Harness.Do(mode_row);
		// After the mode row's keys, Return chooses the mode, then its first board, then Normal,
		// and the last Return dismisses the how-to-play panel.
		Harness.Do("press Return", "frames 30", "press Return", "frames 30", "press Return", "frames 30", "press Return", "frames 10");
	}

	[Fact]
	public void RunEndPutsScoreOnLocalBoardRecentAndLifetime() {
		RGame g = Harness.AtMainMenu();
		for(int i = 1; i <= 12; i++) {
			// Twelve Hordes scores from 100000 to 1200000; only the seventh, 700000, is Ada's.
			g.stats.AddLocalScore(i * 100000, i, i == 7 ? "Ada" : "Bob", HORDES);
		}
		// five earlier runs, newest first
		for(int i = 0; i < 5; i++) {
			// Recent scores 1 to 5 fill the board's five slots.
			g.recent_scores[HORDES * 5 + i] = i + 1;
		}
		// Two DownArrows reach the survival row, whose first board is Hordes.
		StartRun("press DownArrow", "press DownArrow");
		Assert.Equal(GameSubState.GAMEPLAY, (GameSubState)g.sub_state);
		// The run shows Ada's best on this board, 700000, not the board's top 1200000.
		Assert.Equal(700000, g.player_score);

		g.score_total = 4321;
		// Destroying the player and one frame end the run and file the score.
		g.player_manager.player[0].Destroy();
		Harness.Do("frames 1");
		long s = g.score_total;
		Assert.Equal(s, g.stats.lifetime_score);
		// The new score enters the front and the oldest, 5, drops out.
		Assert.Equal(new long[] { s, 1, 2, 3, 4 }, g.recent_scores.Skip(HORDES * 5).Take(5));
		// 4321 is below all twelve, so it takes rank 12 under the player's name.
		Assert.Equal(s, g.stats.local_scores[HORDES * Stats.MAX_LOCALS + 12]);
		Assert.Equal("Ada", g.stats.local_names[HORDES * Stats.MAX_LOCALS + 12]);

		// end-of-round menu: leave to the select screen, whose board has two pages
		Harness.Do("frames 150", "press DownArrow", "press Return", "frames 30");
		Assert.Equal(GameState.GS_SURVIVAL_SELECT, g.game_state);
		// Pages hold ten rows: page 0 begins with rank 0, 1200000, and page 1 holds ranks 10 to
		// 12, so its index 2 is this run's score and index 3 is empty.
		Assert.Equal(1200000, g.sb_scores[0]);
		Harness.Do("press RightArrow");
		Assert.Equal(1, g.sb_page);
		Assert.Equal(s, g.sb_scores[2]);
		Assert.Equal("Ada", g.sb_names[2]);
		Assert.Equal(0, g.sb_scores[3]);
		Harness.Do("press RightArrow");
		// RightArrow from the last page wraps to page 0.
		Assert.Equal(0, g.sb_page);

		// a Chilled run's end counts to the lifetime total only: not on the boards, recent or online
		Harness.Do("press Return", "frames 30", "press DownArrow", "press Return", "frames 30");
		// DownArrow from Normal picks Chilled, which sets practice.
		Assert.True(g.practice);
		Assert.Equal(GameSubState.GAMEPLAY, (GameSubState)g.sub_state);
		g.score_total = 9000000;
		g.player_manager.player[0].Destroy();
		Harness.Do("frames 1");
		Assert.Equal(s + g.score_total, g.stats.lifetime_score);
		// The worst rank stays 13, so no fourteenth entry was added.
		Assert.Equal(13, g.stats.GetWorstScoreRank(HORDES));
		Assert.Equal(new long[] { s, 1, 2, 3, 4 }, g.recent_scores.Skip(HORDES * 5).Take(5));
		Harness.Do("frames 150", "press DownArrow", "press Return", "frames 30", "press Tab");
		// Tab moves to sb_state 1, and the Chilled score is absent there too.
		Assert.Equal((GameState.GS_SURVIVAL_SELECT, 1), (g.game_state, g.sb_state));
		Assert.DoesNotContain(9000000, g.sb_scores);
	}

	[Fact]
	public void RunScoreIsSentAndTabShowsTheOnlineBoards() {
		RGame g = Harness.AtMainMenu("Cleo");
		// A huge local score keeps the local top row apart from the sent one.
		g.stats.AddLocalScore(999999999999, 0, "Local", BLIZZARD);
		StartRun("press DownArrow");
		Assert.Equal(GameSubState.GAMEPLAY, (GameSubState)g.sub_state);
		g.score_total = 5000000000;
		// A near-zero countdown ends the run soon; the preset total is past the 32-bit range.
		g.c_timer = 0.01f;
		Harness.Do("frames 140");
		// Sub-state 7 follows the countdown's end, and the final total is higher than the preset
		// one.
		Assert.Equal(7, g.sub_state);
		long s = g.score_total;
		Assert.True(s > 5000000000);

		Harness.Do("press DownArrow", "press Return", "frames 30");
		Assert.Equal(GameState.GS_CHALLENGE_SELECT, g.game_state);
		Assert.Equal("Local", g.sb_names[0]);
		// Both online states show Cleo's sent score on top with an empty status; a third Tab
		// returns to local, with the huge score first and Cleo second.
		foreach(int state in new[] { 1, 2 }) {
			Harness.Do("press Tab");
			Assert.Equal(state, g.sb_state);
			Assert.Equal("", g.sb_status);
			Assert.Equal("Cleo", g.sb_names[0]);
			Assert.Equal(s, g.sb_scores[0]);
		}
		Harness.Do("press Tab");
		Assert.Equal(0, g.sb_state);
		Assert.Equal("Local", g.sb_names[0]);
		Assert.Equal("Cleo", g.sb_names[1]);

		// the wave and survival selects cycle the same way (back on the main menu's first row)
		foreach(var (downs, select) in new[] { (0, GameState.GS_WAVES_SELECT), (2, GameState.GS_SURVIVAL_SELECT) }) {
			// Escape leaves the cursor on the main menu's top row, the waves select; two
			// DownArrows reach survival.
			Harness.Do("press Escape", "frames 30");
			Harness.Do(Enumerable.Repeat("press DownArrow", downs).Concat(new[] { "press Return", "frames 30" }).ToArray());
			Assert.Equal(select, g.game_state);
			foreach(int state in new[] { 1, 2, 0 }) {
				Harness.Do("press Tab");
				Assert.Equal(state, g.sb_state);
			}
		}
	}

	[Fact]
	public void PlayRaisesCountersCompletionShowsOnePopupAndScreenListsValues() {
		RGame g = Harness.AtMainMenu();
		Achievements a = g.achievements;
		int time = (int)AchieveType.COUNT_PLAYTIME;
		a.achieve_value[time] = 35999;
		// Entering wave 1 and playing 60 frames adds playtime past the goal of 36000, one above
		// the preset 35999.
		Harness.Do("press Return", "frames 30", "press Return", "frames 30", "press Return", "frames 30", "press Return", "frames 60");
		Assert.True(a.achieve_value[time] >= 36000);
		Assert.True(a.achieve_complete[time]);
		// Only ui_manager[1] is searched, and exactly one popup must be there.
		UIElement[] popups = g.ui_manager[1].ui_element.Where(e => e.alive && e.type == UIElementType.ACHIEVEMENT_ADD).ToArray();
		Assert.Single(popups);
		Assert.Equal("TIME PLAYED", popups[0].display_string);

		// surrender, back to the main menu, then the achievements screen
		Harness.Do("press Escape", "frames 10", "press DownArrow", "press Return", "frames 10", "press DownArrow", "press Return", "frames 30", "press Escape", "frames 30");
		Assert.Equal(GameState.GS_MAIN_MENU, g.game_state);
		// Three DownArrows from the top row reach the achievements screen.
		Harness.Do("press DownArrow", "press DownArrow", "press DownArrow", "press Return", "frames 30");
		Assert.Equal(GameState.GS_ACHIEVEMENTS, g.game_state);
		// every row draws its value: a longer number takes more quads on the top layer
		UnityRenderLayer top = Harness.Manager.render_layer_script[5];
		for(int i = 0; i < 17; i++) {
			// For each of 17 rows, a frame at value 0 and then at 100000000000 must draw more
			// quads, or that row's value is not drawn.
			a.achieve_value[i] = 0;
			Harness.Do("frames 1");
			int q = top.quadIndex;
			a.achieve_value[i] = 100000000000;
			Harness.Do("frames 1");
			Assert.True(top.quadIndex > q, a.achieve_names[i]);
		}
	}

	[Fact]
	public void StatsRankTiesFullBoardBestAndWorstRank() {
		Stats st = new Stats();
		const int B = 3;
		Assert.Equal(0, st.AddLocalScore(500, 5, "Ann", B));
		Assert.Equal(0, st.AddLocalScore(800, 2, "Ben", B));
		// Tie: Cid's 500 goes below Ann's equal 500, taking rank 2 after Ben's 800 and Ann's 500;
		// Ann is now at index 1.
		Assert.Equal(2, st.AddLocalScore(500, 9, "Cid", B));
		Assert.Equal("Ann", st.local_names[B * Stats.MAX_LOCALS + 1]);
		// A score of 0 is refused with -1.
		Assert.Equal(-1, st.AddLocalScore(0, 1, "Dan", B));
		Assert.Equal(3, st.AddLocalScore(100, 20, "Ann", B));
		// The worst rank equals the count of filled entries, 4.
		Assert.Equal(4, st.GetWorstScoreRank(B));
		Assert.Equal(500, st.GetPlayerBestScore("Ann", B));
		// 20 is the larger of Ann's two extras (5 and 20), not the one paired with her best score.
		Assert.Equal(20, st.GetPlayerBestExtra("Ann", B));
		// An unknown name, another board and an empty board each give 0.
		Assert.Equal(0, st.GetPlayerBestScore("Eve", B));
		Assert.Equal(0, st.GetPlayerBestScore("Ann", B + 1));
		Assert.Equal(0, st.GetWorstScoreRank(B - 1));

		// a full board: a score below the last is refused, one inside drops the last
		const int F = 7;
		for(int i = 1; i <= Stats.MAX_LOCALS; i++) {
			st.AddLocalScore(i * 1000, i, "N" + i, F);
		}
		Assert.Equal(Stats.MAX_LOCALS, st.GetWorstScoreRank(F));
		Assert.Equal(-1, st.AddLocalScore(999, 0, "Low", F));
		// Rank 25 means 25 scores above 25500, from 26000 upward.
		Assert.Equal(25, st.AddLocalScore(25500, 0, "Mid", F));
		// The lowest, 1000, drops off and 2000 becomes last.
		Assert.Equal(2000, st.local_scores[F * Stats.MAX_LOCALS + Stats.MAX_LOCALS - 1]);
		// The next board's first entry stays 0, so the insert does not spill across boards.
		Assert.Equal(0, st.local_scores[(F + 1) * Stats.MAX_LOCALS]);
		Assert.Equal(Stats.MAX_LOCALS, st.GetWorstScoreRank(F));
	}

	[Fact]
	public void ScoreboardPagesCountLocalFromWorstRankAndOnlineToTheLastPage() {
		RGame g = Harness.AtMainMenu("Pager");
		for(int i = 1; i <= 23; i++) {
			g.stats.AddLocalScore(i, 0, "L" + i, CORRIDOR);
		}
		// 25 scores on the online board, through the game's own sending
		Playtomic.Leaderboards.List("CORRIDOR", true, "alltime", 1, 10, false).MoveNext();
		// The reply's NumItems sets how many more sends are needed to reach 25.
		int have = Playtomic.Leaderboards.GetResponse("List").NumItems;
		for(int i = have; i < 25; i++) {
			Harness.Manager.LeaderboardSend("Pager" + i, CORRIDOR, 1000 + i, "0");
		}
		Harness.Do("press DownArrow", "press DownArrow", "press Return", "frames 30", "press UpArrow");
		Assert.Equal(GameState.GS_SURVIVAL_SELECT, g.game_state);
		// UpArrow from the first board row wraps to row 4, Corridor, the last survival board.
		Assert.Equal(4, g.menu_selection);

		// local: 23 scores, three pages
		Harness.Do("press LeftArrow");
		// Left from page 0 wraps to page 2; the 23 scores run 23 down to 1, so page 2 begins at
		// rank 20, score 3.
		Assert.Equal(2, g.sb_page);
		Assert.Equal(3, g.sb_scores[0]);
		Harness.Do("press RightArrow");
		Assert.Equal(0, g.sb_page);

		// online: 25 scores, three pages, the last one short
		Harness.Do("press Tab");
		Assert.Equal(1, g.sb_state);
		Harness.Do("press RightArrow", "press RightArrow");
		Assert.Equal(2, g.sb_page);
		// Page 2 holds ranks 20 to 24: index 4 is filled and index 5 is empty.
		Assert.True(g.sb_scores[4] > 0);
		Assert.Equal(0, g.sb_scores[5]);
		Harness.Do("press RightArrow");
		Assert.Equal(0, g.sb_page);
		Harness.Do("press LeftArrow");
		Assert.Equal(2, g.sb_page);

		// a row chosen by the mouse shows its own board
		Harness.Do("press Tab", "press Tab", "mouse 250 150");
		// Two Tabs bring sb_state back to 0; the mouse on row 0 chooses the first board, Hordes,
		// which has no local scores, and resets the page.
		Assert.Equal((0, 0, 0), (g.sb_state, g.menu_selection, g.sb_page));
		Assert.Equal(0, g.sb_scores[0]);
	}
}
