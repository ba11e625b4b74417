// Stand-in for the Unity engine's PlayerPrefs (not the real engine), written from what the game calls.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	/// <summary>
	/// Ints, floats and strings by key, kept in prefs.txt in the data folder (written on every
	/// change, loaded by Engine.Reset). A missing key (or one of another kind) reads 0 or "".
	/// File lines: kind (i, f or s), tab, key, tab, value.
	/// </summary>
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, KeyValuePair<char, string>> values = new Dictionary<string, KeyValuePair<char, string>>();

		static string FilePath
		{
			get { return Path.Combine(Engine.dataPath, "prefs.txt"); }
		}

		public static int GetInt(string key)
		{
			string v = Get(key, 'i');
			return v == null ? 0 : int.Parse(v, CultureInfo.InvariantCulture);
		}

		public static void SetInt(string key, int value)
		{
			Set(key, 'i', value.ToString(CultureInfo.InvariantCulture));
		}

		public static void SetFloat(string key, float value)
		{
			Set(key, 'f', value.ToString("R", CultureInfo.InvariantCulture));
		}

		public static string GetString(string key)
		{
			return Get(key, 's') ?? "";
		}

		public static void SetString(string key, string value)
		{
			Set(key, 's', value ?? "");
		}

		public static void DeleteAll()
		{
			values.Clear();
			Save();
		}

		static string Get(string key, char kind)
		{
			KeyValuePair<char, string> v;
			return values.TryGetValue(key, out v) && v.Key == kind ? v.Value : null;
		}

		static void Set(string key, char kind, string value)
		{
			values[key] = new KeyValuePair<char, string>(kind, value);
			Save();
		}

		static void Save()
		{
			StringBuilder sb = new StringBuilder();
			foreach (KeyValuePair<string, KeyValuePair<char, string>> e in values)
			{
				sb.Append(e.Value.Key).Append('\t').Append(e.Key).Append('\t').Append(e.Value.Value).Append('\n');
			}
			File.WriteAllText(FilePath, sb.ToString());
		}

		/// <summary>Engine.Reset: forgets everything, then reads the data folder's file if any.</summary>
		internal static void Load()
		{
			values.Clear();
			if (!File.Exists(FilePath)) return;
			foreach (string line in File.ReadAllLines(FilePath))
			{
				string[] parts = line.Split('\t');
				if (parts.Length == 3 && parts[0].Length == 1) values[parts[1]] = new KeyValuePair<char, string>(parts[0][0], parts[2]);
			}
		}
	}
}
