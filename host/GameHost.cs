/*
 * Drives the game from a text script. The constructor checks its arguments, resets the engine,
 * registers one builder per scene name and loads the first scene. Command then takes one script
 * line at a time. Run splits a line into a command word and an argument and turns it into a wait,
 * key, axis or pointer input on a named active object, stepping the engine after each press and
 * each release. Show writes the loaded scene as text: its active on-screen labels and buttons, the
 * sounds it fetched, and, while a maingame exists, that game's status, some of it read from
 * private fields by reflection.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using UnityEngine;

/// <summary>
/// The engine's part and no more: builds the scenes the game loads, steps frames and passes on
/// input, one command line at a time (see README, "Play").
/// </summary>
public class GameHost
{
	/// <summary>
	/// A scene's index in this array is the number passed to Engine.LoadLevelNow, so the order must
	/// match the AddScene calls in the constructor. Index 0 is always loaded first.
	/// </summary>
	public static readonly string[] SceneNames = { "moon_initialize", "moon_title", "moon_maingame", "moon_quit", "planet_comparison" };

	/// <summary>
	/// Read once, when the class is first used and before any constructor writes globals.platform.
	/// A host built without a platform argument therefore gets this first value, not the previous
	/// host's choice.
	/// </summary>
	static readonly platform_enum DefaultPlatform = globals.platform;

	/// <summary>
	/// Makes Command print the quit notice only once, on the first command after
	/// Engine.QuitRequested turns true.
	/// </summary>
	bool _quit_reported = false;

	public bool Quit
	{
		get { return Engine.QuitRequested; }
	}

	/// <summary>Throws System.ArgumentException for an unknown platform or scene name.</summary>
	public GameHost(string dataDir, int seed, string platform = null, string scene = null)
	{
		int start = 0;
		// A null scene keeps start at 0. A name missing from SceneNames throws before the folder
		// is created or the engine is reset, and so does a bad platform below.
		if (scene != null)
		{
			start = System.Array.IndexOf(SceneNames, scene);
			if (start < 0)
			{
				throw new System.ArgumentException("unknown scene: " + scene + " (one of " + string.Join(", ", SceneNames) + ")");
			}
		}
		platform_enum p = DefaultPlatform;
		if (platform != null && !System.Enum.TryParse(platform, out p))
		{
			throw new System.ArgumentException("unknown platform: " + platform + " (one of " + string.Join(", ", System.Enum.GetNames(typeof(platform_enum))) + ")");
		}
		Directory.CreateDirectory(dataDir);
		Engine.Reset(dataDir, seed);
		globals.platform = p;
		// A fresh program starts in the first language (tests run several hosts in one process).
		if (Localization.instance.languages.Length > 0)
		{
			Localization.instance.currentLanguage = Localization.instance.languages[0].name;
		}
		Engine.AddScene(SceneNames[0], SceneInit.Build);
		Engine.AddScene(SceneNames[1], SceneTitle.Build);
		Engine.AddScene(SceneNames[2], SceneGame.Build);
		Engine.AddScene(SceneNames[3], SceneQuit.Build);
		Engine.AddScene(SceneNames[4], ScenePlanetComparison.Build);
		// Another start scene (developer use) comes after the init scene's first frame, so the
		// services, the saved language and the lasting jukebox are there as in a normal start.
		Engine.LoadLevelNow(0);
		// For example, scene "moon_title" gives start 1: scene 0 loads, one frame is stepped, then
		// scene 1 replaces it.
		if (start != 0)
		{
			Engine.Step();
			Engine.LoadLevelNow(start);
		}
	}

	public void Command(string line, TextWriter output)
	{
		// Blank lines and lines starting with # run nothing, but the quit check below still runs
		// for them.
		line = line.Trim();
		if (line.Length > 0 && !line.StartsWith("#"))
		{
			Run(line, output);
		}
		if (Engine.QuitRequested && !_quit_reported)
		{
			_quit_reported = true;
			output.WriteLine("[host] the game quit");
		}
	}

	void Run(string line, TextWriter output)
	{
		// "axis Horizontal -0.5" gives cmd "axis" and arg "Horizontal -0.5". A line without a
		// space gives an empty arg.
		int space = line.IndexOf(' ');
		string cmd = space < 0 ? line : line.Substring(0, space);
		string arg = space < 0 ? "" : line.Substring(space + 1).Trim();
		switch (cmd)
		{
			case "wait":
				float seconds;
				// With the invariant culture, "0.5" means one half whatever the machine's locale
				// is.
				if (!float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
				{
					output.WriteLine("wait needs seconds: " + line);
					break;
				}
				Engine.Wait(seconds);
				break;
			case "click":
			case "press":
			case "release":
				GameObject go = Engine.FindActive(arg);
				if (go == null)
				{
					output.WriteLine("no active object named " + arg);
					break;
				}
				// "click" sends both halves, "press" only the first and "release" only the second.
				// OnClick goes with the release, and each half is followed by its own engine step.
				if (cmd != "release")
				{
					go.SendMessage("OnPress", true);
					Engine.Step();
				}
				if (cmd != "press")
				{
					go.SendMessage("OnPress", false);
					go.SendMessage("OnClick");
					Engine.Step();
				}
				break;
			case "key":
			case "keydown":
			case "keyup":
				KeyCode k;
				// Key names are matched to KeyCode ignoring case, so "space" and "Space" both
				// work.
				if (!System.Enum.TryParse(arg, true, out k))
				{
					output.WriteLine("unknown key: " + arg);
					break;
				}
				if (cmd != "keyup")
				{
					Engine.KeyDown(k);
					Engine.Step();
				}
				if (cmd != "keydown")
				{
					Engine.KeyUp(k);
					Engine.Step();
				}
				break;
			case "axis":
				// The value is the last space-separated word and the name is everything before it,
				// so a name may contain spaces: "axis Mouse X 1" sets "Mouse X" to 1.
				int last = arg.LastIndexOf(' ');
				float v;
				if (last < 0 || !float.TryParse(arg.Substring(last + 1), NumberStyles.Float, CultureInfo.InvariantCulture, out v))
				{
					output.WriteLine("axis needs a name and a value: " + line);
					break;
				}
				Engine.SetAxis(arg.Substring(0, last).Trim(), v);
				break;
			case "show":
				// This is Write and not WriteLine because Show already ends every section with a
				// newline.
				output.Write(Show());
				break;
			default:
				output.WriteLine("unknown command: " + line);
				break;
		}
	}

	/// <summary>The screen as text: one line per section.</summary>
	public string Show()
	{
		StringBuilder sb = new StringBuilder();
		sb.Append("== " + Engine.LoadedSceneName + " ==\n");

		List<string> labels = new List<string>();
		List<string> buttons = new List<string>();
		int offscreen = 0;
		button_highlight_behavior h = globals.button_highlight;
		// Inactive objects are skipped entirely. A label or button is listed only when OnScreen
		// places its object within the screen bounds.
		foreach (GameObject go in Engine.SceneObjects)
		{
			if (!go.active)
			{
				continue;
			}
			UILabel l = go.GetComponent<UILabel>();
			if (l != null && l.enabled && !string.IsNullOrEmpty(l.text) && OnScreen(go))
			{
				string name = go.name;
				// A child named "label" is reported under its parent's name, so a button's caption
				// appears under that button's name.
				if (name == "label" && go.transform.parent != null)
				{
					name = go.transform.parent.name;
				}
				// Multi-line text becomes one line: "A\n\n B " gives "A / B". A label whose text
				// is only whitespace is dropped.
				string text = string.Join(" / ", l.processedText.Split('\n', System.StringSplitOptions.RemoveEmptyEntries | System.StringSplitOptions.TrimEntries));
				if (text.Length > 0)
				{
					labels.Add("[" + name + "] " + text);
				}
			}
			button_behavior b = go.GetComponent<button_behavior>();
			if (b != null)
			{
				// Offscreen buttons are counted but not listed. The continue skips the rest of
				// this object's checks.
				if (!OnScreen(go))
				{
					offscreen++;
					continue;
				}
				string s = go.name;
				if (!b.enabled)
				{
					s += " (disabled)";
				}
				else if ((bool)Private(b, typeof(button_behavior), "_disabled"))
				{
					s += " (disabled look)";
				}
				check_button_behavior c = b as check_button_behavior;
				if (c != null)
				{
					s += c.isChecked ? " (checked)" : " (unchecked)";
				}
				// Marks the button that globals.button_highlight points at and says whether the
				// highlight is visible.
				if (h != null && h.current_button == b)
				{
					s += h.visible ? " (highlighted)" : " (highlighted, hidden)";
				}
				buttons.Add(s);
			}
		}
		string more = offscreen > 0 ? " (+" + offscreen + " offscreen)" : "";
		sb.Append("labels: " + (labels.Count > 0 ? string.Join(" | ", labels) : "-") + "\n");
		sb.Append("buttons: " + (buttons.Count > 0 ? string.Join(", ", buttons) : "-") + more + "\n");
		// Sounds are fetched through Engine.TakeSounds on every Show. An empty list prints "-", as
		// the other sections do.
		List<string> sounds = Engine.TakeSounds();
		sb.Append("sounds: " + (sounds.Count > 0 ? string.Join(", ", sounds) : "-") + "\n");

		maingame g = globals.main_game;
		if (g != null)
		{
			string planet = "-";
			if (g.moon != null)
			{
				planet = g.moon.planet.ToString();
				List<planet_behavior> planets = Private(g, typeof(maingame), "planet") as List<planet_behavior>;
				// The planet's type is added only when the index is inside the private planet list
				// and that slot is not null. Index -1 prints "-1" with no type.
				if (g.moon.planet > -1 && planets != null && g.moon.planet < planets.Count && planets[g.moon.planet] != null)
				{
					planet += " (" + planets[g.moon.planet].type + ")";
				}
			}
			// Distance is floored, so 12.9 shows as 12. Sneezes show up to two decimals, so 1.5
			// prints as "1.5" and 2 as "2".
			sb.Append("status: gamestate " + g.gamestate
				+ " | distance " + (int)System.Math.Floor(g.distance)
				+ " | stars " + Private(g, typeof(maingame), "star_count")
				+ " | sneezes " + g.sneezes.ToString("0.##", CultureInfo.InvariantCulture)
				+ " | total stars " + g.total_stars
				+ " | planet " + planet + "\n");
		}
		return sb.ToString();
	}

	/// <summary>
	/// Whether the object's world position lies on the screen (origin at the centre, one unit a
	/// pixel): panels waiting offscreen don't count as shown.
	/// </summary>
	static bool OnScreen(GameObject go)
	{
		Vector3 p = go.transform.position;
		// Integer division applies: a 960-wide screen gives 960 / 2 + 1 = 481, so x from -481 to
		// 481 counts as on screen.
		return System.Math.Abs(p.x) <= Screen.width / 2 + 1 && System.Math.Abs(p.y) <= Screen.height / 2 + 1;
	}

	static object Private(object o, System.Type t, string field)
	{
		// Reads a non-public instance field declared on t. GetField returns null for a name that t
		// does not declare, and the GetValue call then throws.
		return t.GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
	}
}
