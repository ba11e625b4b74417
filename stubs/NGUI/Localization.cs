// Stand-in for the NGUI kit's Localization: a small working replacement, not NGUI.
// Reads the language files shipped beside the program (Localization/*.txt, one "key = value"
// a line, "\n" for a newline) and looks keys up in the current language.
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class Localization
{
	static Localization _instance;

	public static Localization instance
	{
		get
		{
			if (_instance == null) _instance = new Localization();
			return _instance;
		}
	}

	public TextAsset[] languages;

	Dictionary<string, Dictionary<string, string>> _tables = new Dictionary<string, Dictionary<string, string>>();
	string _current = "";

	public string currentLanguage
	{
		get { return _current; }
		set
		{
			if (value != null && _tables.ContainsKey(value)) _current = value;
		}
	}

	Localization()
	{
		List<TextAsset> found = new List<TextAsset>();
		string folder = Path.Combine(System.AppContext.BaseDirectory, "Localization");
		if (Directory.Exists(folder))
		{
			List<string> files = new List<string>(Directory.GetFiles(folder, "*.txt"));
			files.Sort(System.StringComparer.Ordinal);
			foreach (string file in files)
			{
				string name = Path.GetFileNameWithoutExtension(file);
				string text = File.ReadAllText(file);
				found.Add(new TextAsset(name, text));
				_tables[name] = Parse(text);
			}
		}
		else
		{
			Debug.Log("[localization] no language files in " + folder);
		}
		languages = found.ToArray();
		if (languages.Length > 0) _current = languages[0].name;
	}

	public string Get(string key)
	{
		Dictionary<string, string> table;
		string value;
		if (key != null && _tables.TryGetValue(_current, out table) && table.TryGetValue(key, out value))
		{
			return value;
		}
		return key;
	}

	static Dictionary<string, string> Parse(string text)
	{
		Dictionary<string, string> table = new Dictionary<string, string>();
		foreach (string line in text.Split('\n'))
		{
			int at = line.IndexOf(" = ");
			if (at >= 0) table[line.Substring(0, at)] = line.Substring(at + 3).TrimEnd('\r').Replace("\\n", "\n");
		}
		return table;
	}
}
