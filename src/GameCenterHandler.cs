/*
 * Tracks leaderboard records and achievements through the GameCircle service and keeps a list of
 * other players' distances. initialize subscribes the service events and starts GameCircle; once
 * the service reports ready, available becomes true and the global top "distance" scores are
 * requested, and they come back through load_friend_distances. That handler builds friend_distance
 * without the local player's alias and without zero scores. report_distance and report_stars
 * submit only values above the best seen this session, and report_achievement skips names already
 * completed this session. All state is static and shared by every caller.
 */
using UnityEngine;
using System.Collections.Generic;

public class friend_distance_class
{
	public string name;
	public int distance;
	
	public friend_distance_class(string n, int d)
	{
		name = n;
		distance = d;
	}
}

public class gamecenter_handler
{
	/// <summary>
	/// Stays null until the first score response arrives, and it is rebuilt on each response;
	/// record_placard_behavior reads it by index.
	/// </summary>
	static List<friend_distance_class> _friend_distance; //distances of recorded friends
	public static List<friend_distance_class> friend_distance
	{
		get{return _friend_distance;}
	}
	public static int friend_distance_count
	{
		get
		{
			// Returns 0 before the service is ready or before any scores load, so this is the
			// bound for indexing friend_distance.
			if(!available || _friend_distance == null)
			{
				return 0;
			}
			else
			{
				return _friend_distance.Count;
			}
		}
	}
	
	/// <summary>
	/// The starting value of -1 means the first report of 0 or more is always submitted.
	/// </summary>
	static int _distance = -1; //local record keeping - don't report it to game center unless it's a new record
	static int _most_stars = -1;
	
	static List<string> _completed_achievements; //don't report these to game center if they've been reported this session.
	
	public static bool available
	{
		// Requires both the service-ready callback and a prior call to initialize.
		get{return _available && _initialized;}
	}
	
	static string _playername; //local record of gamecircle player alias, for friend distances
	static string playername
	{
		get{return _playername;}
	}
	
	////// amazon gamecircle
	static bool _available = false;
	
	static void gamecircle_ready()
	{
		//gamecircle is ready to go baby!
		_available = true;
		// The response is delivered to load_friend_distances through requestScoresSucceededEvent,
		// which initialize subscribes.
		GameCircle.requestScores("distance", GameCircleLeaderboardScope.GlobalTopScores);
	}
	
	static void gamecircle_init_failed(string s)
	{
		//gamecircle just failed.
		Debug.Log("Gamecircle Init Failed: " + s);
	}
	
	public static void load_player_alias(string a)
	{
		_playername = a;
	}
	
	static int sort_friends_by_distance_asc(GameCircleScore a, GameCircleScore b)
	{
		// Ascending comparator on the score difference, so 500 sorts before 1200.
		return (int)(a.scoreValue - b.scoreValue);
	}
	
	public static void load_friend_distances(GameCircleLeaderboard leaderboard)
	{
		Debug.Log("friend distances loaded!");
		List<GameCircleScore> scores = leaderboard.scores;
		scores.Sort(sort_friends_by_distance_asc);
		
		_friend_distance = new List<friend_distance_class>();
		foreach(GameCircleScore score in scores)
		{
			// Drops the entry matching the alias received in load_player_alias, and drops scores
			// of 0 or less.
			if(score.playerAlias != playername && score.scoreValue > 0)
			{
				_friend_distance.Add(new friend_distance_class(score.playerAlias, (int)score.scoreValue));
				Debug.Log(score.playerAlias + ": " + ((int)score.scoreValue));
			}
		}
	}
	
	////// functions to be called from main_game or reinit_behavior
	static bool _initialized;
	public static void initialize()
	{
		// Without this guard, each extra call would subscribe the handlers again and each event
		// would run them twice.
		if(_initialized) return;
		_initialized = true;
		
		//amazon's gamecircle
		GameCircleManager.serviceReadyEvent += gamecircle_ready;
		GameCircleManager.serviceNotReadyEvent += gamecircle_init_failed;
		GameCircleManager.playerAliasReceivedEvent += load_player_alias;
		GameCircleManager.requestScoresSucceededEvent += load_friend_distances;
		GameCircle.init(false, true, true, false);
	}
	
	//report hi score and access records
	static public void report_distance(int d)
	{
		if(!available) return;
		
		// Only a strictly higher value is submitted. The local best updates on every platform, but
		// submission happens only on android_amazon.
		if(d > _distance)
		{
			//report to local memory and service for gamecircle
			switch(globals.platform)
			{
			case platform_enum.android_amazon:
				GameCircle.submitScore("distance", d);
			break;
			}
			
			_distance = d;
		}
	}
	
	//report total stars collected
	static public void report_stars(int n)
	{
		if(!available) return;
	    
		if(n > _most_stars)
		{
			//report to local memory and service for gamecircle
			switch(globals.platform)
			{
			case platform_enum.android_amazon:
				GameCircle.submitScore("most_stars", n);
			break;
			}
			
			_most_stars = n;
		}
	}
	
	static public void report_achievement(string name, float completion = 1f)
	{
		if(!available) return;
		
		bool already_done = false;
		
		//prevent spamming of game center quests
		if(_completed_achievements != null && _completed_achievements.Count > 0 &&
		   _completed_achievements.IndexOf(name) > -1)
		{
			already_done = true;
		} 
		
		if(!already_done)
		{
			//report to game center
			switch(globals.platform)
			{
			case platform_enum.android_amazon:
				// The fraction is converted to a percentage, so 0.35 is sent as 35.
				GameCircle.updateAchievementProgress(name, completion * 100f);
			break;
			}
			
			Debug.Log("reported achievement: " + name + ": " + completion);
			
			// A value of 1 or more marks the achievement done for this session and logs it once to
			// Flurry.
			if(completion >= 1f)
			{
				if(_completed_achievements == null) _completed_achievements = new List<string>();
				_completed_achievements.Add(name);
				flurry_handler.log_achievement(name);
			}
		}
	}
	
	static public void show_achievements()
	{
		GameCircle.showAchievementsOverlay();
	}
	
	static public void show_leaderboard()
	{
		GameCircle.showLeaderboardsOverlay();
	}
	
	public static void reset_achievements()
	{
		// Returns without doing anything whether or not the service is available.
		if(!available) return;
	}
}
