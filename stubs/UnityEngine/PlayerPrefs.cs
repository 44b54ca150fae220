// Stand-in for Unity's engine (UnityEngine): PlayerPrefs, kept in a file in the host's folder.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, string> values = new Dictionary<string, string>();
		static string File => World.folder == null ? null : Path.Combine(World.folder, "PlayerPrefs.json");

		internal static void Load()
		{
			values = File != null && System.IO.File.Exists(File)
				? JsonSerializer.Deserialize<Dictionary<string, string>>(System.IO.File.ReadAllText(File))
				: new Dictionary<string, string>();
		}

		public static void Save()
		{
			if (File == null) return;
			Directory.CreateDirectory(World.folder);
			System.IO.File.WriteAllText(File, JsonSerializer.Serialize(values));
		}

		public static void DeleteAll() { values.Clear(); Save(); }
		/// <summary>
		/// Each set writes the file at once in this stub. Unity keeps changes in memory until Save
		/// or quit.
		/// </summary>
		public static void SetString(string key, string value) { values[key] = "s" + value; Save(); }
		public static void SetInt(string key, int value) { values[key] = "i" + value; Save(); }
		public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out var v) && v[0] == 's' ? v.Substring(1) : defaultValue;
		public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out var v) && v[0] == 'i' ? int.Parse(v.Substring(1)) : defaultValue;
	}
}
