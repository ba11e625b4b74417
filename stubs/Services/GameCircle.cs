// Plain stand-in for the leaderboards and achievements plug-in: a local player, with the boards'
// scores kept in the data folder (leaderboards.txt, a line "board<TAB>player<TAB>score" each, so
// another player's best can be put there before a start) and achievement progress kept for the
// run of the program; the overlays print them.
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public enum GameCircleLeaderboardScope
{
	GlobalTopScores,
}

public class GameCircleScore
{
	public string playerAlias;
	public long scoreValue;
}

public class GameCircleLeaderboard
{
	public List<GameCircleScore> scores = new List<GameCircleScore>();
}

public class GameCircleManager
{
	public static event System.Action serviceReadyEvent;
	public static event System.Action<string> serviceNotReadyEvent;
	public static event System.Action<string> playerAliasReceivedEvent;
	public static event System.Action<GameCircleLeaderboard> requestScoresSucceededEvent;

	internal static void ServiceReady()
	{
		if (serviceReadyEvent != null) serviceReadyEvent();
	}

	internal static void PlayerAliasReceived(string alias)
	{
		if (playerAliasReceivedEvent != null) playerAliasReceivedEvent(alias);
	}

	internal static void RequestScoresSucceeded(GameCircleLeaderboard board)
	{
		if (requestScoresSucceededEvent != null) requestScoresSucceededEvent(board);
	}
}

public class GameCircle
{
	public const string LocalAlias = "player";

	// board -> player alias -> best score
	static Dictionary<string, Dictionary<string, long>> _scores = new Dictionary<string, Dictionary<string, long>>();
	// achievement id -> percent done
	static Dictionary<string, float> _achievements = new Dictionary<string, float>();

	static string FilePath
	{
		get { return Path.Combine(Application.persistentDataPath, "leaderboards.txt"); }
	}

	/// <summary>
	/// The four flags are ignored. Scores are reloaded from the file, replacing those in memory,
	/// and both events fire before this call returns.
	/// </summary>
	public static void init(bool a, bool b, bool c, bool d)
	{
		_scores.Clear();
		if (File.Exists(FilePath))
		{
			foreach (string line in File.ReadAllLines(FilePath))
			{
				string[] parts = line.Split('\t');
				long score;
				if (parts.Length == 3 && long.TryParse(parts[2], out score)) Keep(parts[0], parts[1], score);
			}
		}
		Debug.Log("[gamecircle] init: ready, player \"" + LocalAlias + "\"");
		GameCircleManager.PlayerAliasReceived(LocalAlias);
		GameCircleManager.ServiceReady();
	}

	public static void submitScore(string board, long score)
	{
		Debug.Log("[gamecircle] submitScore " + board + " " + score);
		// Only a higher score replaces the player's kept one, and the whole file is rewritten on
		// every submit.
		Keep(board, LocalAlias, score);
		List<string> lines = new List<string>();
		foreach (KeyValuePair<string, Dictionary<string, long>> b in _scores)
		{
			foreach (KeyValuePair<string, long> s in b.Value) lines.Add(b.Key + "\t" + s.Key + "\t" + s.Value);
		}
		File.WriteAllLines(FilePath, lines);
	}

	static void Keep(string board, string alias, long score)
	{
		Dictionary<string, long> kept;
		if (!_scores.TryGetValue(board, out kept))
		{
			kept = new Dictionary<string, long>();
			_scores[board] = kept;
		}
		long old;
		if (!kept.TryGetValue(alias, out old) || score > old) kept[alias] = score;
	}

	/// <summary>
	/// The scope is ignored. Every kept entry for the board comes back, best first, and success
	/// fires before returning, even for an unknown board, which gives an empty list.
	/// </summary>
	public static void requestScores(string board, GameCircleLeaderboardScope scope)
	{
		GameCircleLeaderboard result = new GameCircleLeaderboard();
		foreach (KeyValuePair<string, long> s in Sorted(board))
		{
			result.scores.Add(new GameCircleScore { playerAlias = s.Key, scoreValue = s.Value });
		}
		Debug.Log("[gamecircle] requestScores " + board + ": " + result.scores.Count + " scores");
		GameCircleManager.RequestScoresSucceeded(result);
	}

	public static void updateAchievementProgress(string id, float percent)
	{
		_achievements[id] = percent;
		Debug.Log("[gamecircle] achievement " + id + " " + percent + "%");
	}

	public static void showAchievementsOverlay()
	{
		System.Console.WriteLine("[gamecircle overlay] achievements");
		if (_achievements.Count == 0) System.Console.WriteLine("  (none yet)");
		foreach (KeyValuePair<string, float> a in _achievements)
		{
			System.Console.WriteLine("  " + a.Key + ": " + a.Value.ToString("0.#") + "%");
		}
	}

	public static void showLeaderboardsOverlay()
	{
		System.Console.WriteLine("[gamecircle overlay] leaderboards");
		if (_scores.Count == 0) System.Console.WriteLine("  (no scores yet)");
		foreach (string board in _scores.Keys)
		{
			System.Console.WriteLine("  " + board + ":");
			foreach (KeyValuePair<string, long> s in Sorted(board))
			{
				System.Console.WriteLine("    " + s.Key + " " + s.Value);
			}
		}
	}

	// A board's kept scores, best first.
	static List<KeyValuePair<string, long>> Sorted(string board)
	{
		List<KeyValuePair<string, long>> list = new List<KeyValuePair<string, long>>();
		Dictionary<string, long> kept;
		if (_scores.TryGetValue(board, out kept)) list.AddRange(kept);
		list.Sort((x, y) => y.Value.CompareTo(x.Value));
		return list;
	}
}
