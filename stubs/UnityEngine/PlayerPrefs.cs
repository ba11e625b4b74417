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
	/// File lines: kind (i, f or s), tab, key, tab, value; tabs, newlines and backslashes escaped.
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
			return GetInt(key, 0);
		}

		public static int GetInt(string key, int defaultValue)
		{
			KeyValuePair<char, string> v;
			return values.TryGetValue(key, out v) && v.Key == 'i' ? int.Parse(v.Value, CultureInfo.InvariantCulture) : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			Set(key, 'i', value.ToString(CultureInfo.InvariantCulture));
		}

		public static float GetFloat(string key)
		{
			return GetFloat(key, 0f);
		}

		public static float GetFloat(string key, float defaultValue)
		{
			KeyValuePair<char, string> v;
			return values.TryGetValue(key, out v) && v.Key == 'f' ? float.Parse(v.Value, CultureInfo.InvariantCulture) : defaultValue;
		}

		public static void SetFloat(string key, float value)
		{
			Set(key, 'f', value.ToString("R", CultureInfo.InvariantCulture));
		}

		public static string GetString(string key)
		{
			return GetString(key, "");
		}

		public static string GetString(string key, string defaultValue)
		{
			KeyValuePair<char, string> v;
			return values.TryGetValue(key, out v) && v.Key == 's' ? v.Value : defaultValue;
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
				sb.Append(e.Value.Key).Append('\t').Append(Escape(e.Key)).Append('\t').Append(Escape(e.Value.Value)).Append('\n');
			}
			Directory.CreateDirectory(Engine.dataPath);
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
				if (parts.Length != 3 || parts[0].Length != 1) continue;
				values[Unescape(parts[1])] = new KeyValuePair<char, string>(parts[0][0], Unescape(parts[2]));
			}
		}

		static string Escape(string s)
		{
			return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
		}

		static string Unescape(string s)
		{
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] == '\\' && i + 1 < s.Length)
				{
					i++;
					sb.Append(s[i] == 't' ? '\t' : s[i] == 'n' ? '\n' : s[i] == 'r' ? '\r' : s[i]);
				}
				else
				{
					sb.Append(s[i]);
				}
			}
			return sb.ToString();
		}
	}
}
