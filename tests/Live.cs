using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// A scene loaded in this process through the host's own code, for the game's rules:
/// the game's objects can be read and set up between frames. Each one starts from a fresh data
/// folder; the game mode is set first, as the title screen would.
/// </summary>
public class Live
{
	public GameHost Host;
	public string Data;

	public static Live Start(string scene = "moon_maingame", game_mode_enum mode = game_mode_enum.normal, params string[] prefs)
	{
		Live l = new Live();
		l.Data = Path.Combine(Path.GetTempPath(), "moon-live-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(l.Data);
		File.WriteAllLines(Path.Combine(l.Data, "prefs.txt"), prefs);
		globals.game_mode = mode;
		l.Host = new GameHost(l.Data, 1, null, scene);
		return l;
	}

	/// <summary>Runs host commands separated by ';' and returns what they print.</summary>
	public string Do(string commands)
	{
		StringWriter output = new StringWriter();
		foreach (string line in commands.Split(';'))
		{
			Host.Command(line, output);
		}
		Assert.Equal(0, Engine.Errors);
		return output.ToString();
	}

	public static maingame Game
	{
		get { return globals.main_game; }
	}

	/// <summary>A private field of the game's objects, as the inspector's debug view shows it.</summary>
	public static T Get<T>(object o, string name)
	{
		return (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o);
	}

	public static void Set(object o, string name, object value)
	{
		o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(o, value);
	}

	/// <summary>Calls a private method of the game's objects.</summary>
	public static object Call(object o, string name, params object[] args)
	{
		return o.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(o, args);
	}
}
