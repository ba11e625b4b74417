/*
 * Wraps the Flurry Android analytics plugin: it starts a session, forwards events, and builds
 * parameter dictionaries for wins, purchases, upgrades, goals, achievements and runs from
 * PlayerPrefs and main_game state. start_run opens a timed "run" event, and end_run closes it only
 * once, logging an "end run" event with the run's details. end_run also counts finished runs and
 * offers an ad between runs, which shows only if ads were enabled in initialize.
 */
using UnityEngine;
using System.Collections.Generic;

public class flurry_handler
{
	static bool _show_ads = false;
	static int _runs_since_last_ad = 0;
	
	static bool tracking_a_run = false;
	
	public static void initialize(bool show_ads, bool debug)
	{
		if(debug) FlurryAndroid.setLogEnabled(true);
	    FlurryAndroid.onStartSession("YOUR_FLURRY_API_KEY", show_ads, false, debug);
		_show_ads = show_ads;
		// Restarting the session also restarts the count of runs between ads.
		_runs_since_last_ad = 0;
	}
	
	public static void log_event(string name, Dictionary<string,string> d, bool timed)
	{
		FlurryAndroid.logEvent(name, d, timed);
	}
	
	public static void log_event(string name, bool timed)
	{
		FlurryAndroid.logEvent(name, timed);
	}
	
	public static void log_event(string s)
	{
		log_event(s, false);
	}
	
	public static void end_event(string s, Dictionary<string,string> d)
	{
		FlurryAndroid.endTimedEvent(s);
		// Ends the timed event, then logs a separate event named "end " plus the name that carries
		// the parameters, so run details land on "end run".
		FlurryAndroid.logEvent("end " + s, d);
	}
	
	public static void log_win()
	{
		Dictionary<string, string> d = new Dictionary<string, string>();
		d.Add("upgrades", PlayerPrefs.GetString("upgrade"));
		d.Add("lifetime runs", PlayerPrefs.GetInt("lifetime_runs").ToString());
		// "first time" stays TRUE until the frolic_unlocked pref is above 0.
		if(PlayerPrefs.GetInt("frolic_unlocked") > 0)
			d.Add("first time", "FALSE");
		else
			d.Add("first time", "TRUE");
			
		log_event("win", d, false);
	}
	
	public static void log_IAP(string name, int price)
	{
		Dictionary<string, string> d = new Dictionary<string, string>();
		d.Add("upgrades", PlayerPrefs.GetString("upgrade"));
		d.Add("lifetime runs", PlayerPrefs.GetInt("lifetime_runs").ToString());
		d.Add("purchase", name);
		d.Add("price", price.ToString());
		d.Add("total stars", globals.main_game.total_stars.ToString());
		d.Add("platform", globals.platform.ToString());
		
		log_event("IAP", d, false);
	}
	
	public static void log_upgrade(string name, int level)
	{
		Dictionary<string, string> d = new Dictionary<string, string>();
		d.Add("name", name);
		d.Add("level", level.ToString());
		d.Add("lifetime runs", PlayerPrefs.GetInt("lifetime_runs").ToString());
		d.Add("total stars", globals.main_game.total_stars.ToString());
		
		log_event("upgrade", d, false);
	}
	
	public static void log_goal(int n)
	{
		Dictionary<string, string> d = new Dictionary<string, string>();
		d.Add("number", n.ToString());
		// n indexes goal_data directly, so it must be a valid goal index.
		d.Add("type", globals.goal_data[n].type.ToString());
		d.Add("value", globals.goal_data[n].value.ToString());
		d.Add("lifetime runs", PlayerPrefs.GetInt("lifetime_runs").ToString());
		d.Add("completed goals", globals.main_game.completed_goals().ToString());
		
		log_event("goal complete", d, false);
	}
	
	public static void log_achievement(string n)
	{
		Dictionary<string, string> d = new Dictionary<string, string>();
		d.Add("name", n);
		log_event("achievement complete", d, false);
	}
	
	public static void start_run()
	{
		log_event("run", true);
		tracking_a_run = true;
	}
	
	public static void end_run(int stars, string end_condition)
	{
		// An end_run without a matching start_run, or a second call, logs nothing and does not
		// count toward ads.
		if(!tracking_a_run) return;
	    //only performs the run end logging once. 
		
		Dictionary<string, string> d = new Dictionary<string, string>();
	    
	    d.Add("upgrades", PlayerPrefs.GetString("upgrade"));
	    // Formats with at most two decimals, so 123.456 becomes "123.46" and 12.0 becomes "12".
	    d.Add("distance", globals.main_game.distance.ToString("0.##"));
		d.Add("stars", stars.ToString());
		d.Add("end condition", end_condition);
		d.Add("lifetime runs", PlayerPrefs.GetInt("lifetime_runs").ToString());
		
		end_event("run", d);
		tracking_a_run = false;
		
		_runs_since_last_ad ++;
		// The comparison is strictly greater, so with an AD_FREQUENCY of 3 the ad comes after the
		// fourth run. The counter resets even when ads are off, because show_ad returns early in
		// that case.
		if(_runs_since_last_ad > globals.AD_FREQUENCY)
		{
			//shows an ad between runs if running ads, and resets the runs since ad to zero.
			show_ad();
			_runs_since_last_ad = 0;
		}
	}
	
	public static void show_ad()
	{
		if(!_show_ads) return;
	    FlurryAndroid.displayAd("liquid ads", FlurryAdPlacement.RESULTS_PAGE, 1000L);
	}
}
