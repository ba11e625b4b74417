// Plain stand-in for the analytics and ads plug-in: events and ads go to the log.
using System.Collections.Generic;
using UnityEngine;

public enum FlurryAdPlacement
{
	RESULTS_PAGE,
}

public class FlurryAndroid
{
	public static void setLogEnabled(bool on)
	{
		Debug.Log("[flurry] setLogEnabled " + on);
	}

	/// <summary>
	/// The key is ignored, and nothing reaches the analytics service.
	/// </summary>
	public static void onStartSession(string key, bool ads, bool test, bool debug)
	{
		Debug.Log("[flurry] onStartSession ads=" + ads + " test=" + test + " debug=" + debug);
	}

	public static void logEvent(string name, bool timed)
	{
		Debug.Log("[flurry] logEvent " + name + (timed ? " (timed)" : ""));
	}

	public static void logEvent(string name, Dictionary<string, string> parameters)
	{
		logEvent(name, parameters, false);
	}

	public static void logEvent(string name, Dictionary<string, string> parameters, bool timed)
	{
		Debug.Log("[flurry] logEvent " + name + " " + Show(parameters) + (timed ? " (timed)" : ""));
	}

	public static void endTimedEvent(string name)
	{
		Debug.Log("[flurry] endTimedEvent " + name);
	}

	/// <summary>
	/// The timeout argument is ignored, and no ad is loaded or displayed.
	/// </summary>
	public static void displayAd(string space, FlurryAdPlacement placement, long timeout)
	{
		Debug.Log("[flurry] ad shown: " + space + " " + placement);
	}

	static string Show(Dictionary<string, string> parameters)
	{
		if (parameters == null) return "{}";
		List<string> parts = new List<string>();
		foreach (KeyValuePair<string, string> p in parameters)
		{
			parts.Add(p.Key + ": " + p.Value);
		}
		return "{" + string.Join(", ", parts) + "}";
	}
}
