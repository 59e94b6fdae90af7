// Stand-in for the Playtomic online leaderboard service (not the service): tables kept in the process.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Stand-in for the Playtomic online leaderboard service: the tables are kept in this process and
/// each call finishes at once. No logging or level sharing happens.
/// </summary>
public static class Playtomic
{
	public static void Initialise(int swfid, string guid, string apikey) {
	}

	public static class Log
	{
		public static void View() {
		}
	}

	public static class Leaderboards
	{
		private static Dictionary<string, List<Playtomic_PlayerScore>> tables = new Dictionary<string, List<Playtomic_PlayerScore>>();
		private static Dictionary<string, Playtomic_Response> responses = new Dictionary<string, Playtomic_Response>();

		private static List<Playtomic_PlayerScore> Table(string table) {
			if(!tables.ContainsKey(table)) {
				tables[table] = new List<Playtomic_PlayerScore>();
			}
			return tables[table];
		}

		/// <summary>
		/// Without duplicates a name keeps one score per table: the better one (the higher when
		/// highest, else the lower).
		/// </summary>
		public static IEnumerator Save(string table, Playtomic_PlayerScore score, bool highest, bool allowduplicates) {
			List<Playtomic_PlayerScore> scores = Table(table);
			score.SDate = DateTime.Now;
			Playtomic_PlayerScore old = allowduplicates ? null : scores.Find(s => s.Name == score.Name);
			if(old == null) {
				scores.Add(score);
			}
			else if(highest ? score.Points > old.Points : score.Points < old.Points) {
				scores[scores.IndexOf(old)] = score;
			}
			responses["Save"] = new Playtomic_Response { Success = true };
			yield break;
		}

		/// <summary>
		/// mode is "alltime" or "last7days"; page counts from 1; NumItems is the filtered total.
		/// </summary>
		public static IEnumerator List(string table, bool highest, string mode, int page, int perpage, bool friendsonly) {
			IEnumerable<Playtomic_PlayerScore> scores = Table(table);
			if(mode == "last7days") {
				scores = scores.Where(s => s.SDate >= DateTime.Now.AddDays(-7));
			}
			scores = highest ? scores.OrderByDescending(s => s.Points) : scores.OrderBy(s => s.Points);
			List<Playtomic_PlayerScore> all = scores.ToList();
			responses["List"] = new Playtomic_Response { Success = true, NumItems = all.Count, Scores = all.Skip((page - 1) * perpage).Take(perpage).ToList() };
			yield break;
		}

		public static Playtomic_Response GetResponse(string action) {
			return responses.ContainsKey(action) ? responses[action] : new Playtomic_Response();
		}
	}

	public static class PlayerLevels
	{
		/// <summary>
		/// No level call is ever made, so every action reports failure.
		/// </summary>
		public static Playtomic_Response GetResponse(string action) {
			return new Playtomic_Response();
		}
	}
}

public class Playtomic_Response
{
	public bool Success;
	public List<Playtomic_PlayerScore> Scores = new List<Playtomic_PlayerScore>();
	public int NumItems;
}

public class Playtomic_PlayerScore
{
	public string Name;
	public long Points;
	public DateTime SDate;
	public Dictionary<string, string> CustomData = new Dictionary<string, string>();
}
