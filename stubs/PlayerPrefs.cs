// Stand-in for the PreviewLabs PlayerPrefs plug-in (not the plug-in): a key/value store kept in a file.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace PreviewLabs
{
	/// <summary>
	/// Stand-in for the PreviewLabs PlayerPrefs plug-in: values live in prefs.json inside the folder
	/// named by RALVELIA_DATA (default ./data). The file is read on first use, and again whenever
	/// the variable names another folder; Flush writes it.
	/// </summary>
	public static class PlayerPrefs
	{
		private static string folder;
		private static Dictionary<string, string> values;

		private static Dictionary<string, string> Store {
			get {
				string f = Environment.GetEnvironmentVariable("RALVELIA_DATA") ?? Path.Combine(Directory.GetCurrentDirectory(), "data");
				if(values == null || f != folder) {
					folder = f;
					string path = Path.Combine(folder, "prefs.json");
					values = File.Exists(path) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path)) : new Dictionary<string, string>();
				}
				return values;
			}
		}

		public static bool HasKey(string key) { return Store.ContainsKey(key); }

		public static void Flush() {
			Dictionary<string, string> v = Store;
			Directory.CreateDirectory(folder);
			File.WriteAllText(Path.Combine(folder, "prefs.json"), JsonSerializer.Serialize(v));
		}

		public static string GetString(string key, string defaultValue = "") { return HasKey(key) ? Store[key] : defaultValue; }
		public static int GetInt(string key, int defaultValue = 0) { return HasKey(key) ? int.Parse(Store[key], CultureInfo.InvariantCulture) : defaultValue; }
		public static bool GetBool(string key, bool defaultValue = false) { return HasKey(key) ? bool.Parse(Store[key]) : defaultValue; }

		public static void SetString(string key, string value) { Store[key] = value; }
		public static void SetInt(string key, int value) { Store[key] = value.ToString(CultureInfo.InvariantCulture); }
		public static void SetBool(string key, bool value) { Store[key] = value.ToString(); }
	}
}
