/*
 * Appends gameplay statistics as comma-separated rows to a file under the app's persistent data
 * path, creating it with a header row when it is absent. A run is bracketed by runStart, which
 * writes a blank separator row and clears the goal tallies, and runEnd, which stamps the end time.
 * goalCompleted accumulates goals in between, and writeRunSummary then derives the elapsed time
 * and per-minute rates from the stored times. Upgrade purchases go in as separate rows, shifted
 * into the later columns.
 */
using UnityEngine;
using System.IO;

public class data_tracking_class
{
	private static string TRACKING_FILE_NAME = "data_tracking.csv";

	private float  run_start_time;
	private float  run_end_time;
	private int    goals_completed_num;
	private string goals_completed_text;
	private int    goals_completed_reward;

	private string fpath;



	public data_tracking_class()
	{
		fpath = Application.persistentDataPath + "/" + TRACKING_FILE_NAME;
		initTrackingFile();
	}


	private void initTrackingFile()
	{
		
		if( !File.Exists( fpath ) )
		{
			File.AppendAllText( fpath, "Type,Time Start,Time End,Elapsed,Distance Traveled,Distance/Min,Max Combo,Stars,Stars/Min,Goals Completed,Goal Stars,Upgrade Purchase,Upgrade Cost,Bank\r\n" );
		}

	}


	public void write( string text )
	{
		File.AppendAllText( fpath, text + "\r\n" );
	}
	
	
	public void writeRunSummary( float distance, int max_combo, int stars )
	{
		float elapsed = run_end_time - run_start_time;
		// Rates divide by elapsed minutes: for example, 90 seconds and a distance of 300 give 300
		// / 1.5 = 200 per minute.
		float distance_per_min = distance/(elapsed/60.0f);
		float stars_per_min = stars/(elapsed/60.0f);
		
		string text =
			run_start_time.ToString() + "," +
			run_end_time.ToString() + "," +
			elapsed.ToString() + "," +
			distance.ToString() + "," +
			distance_per_min.ToString() + "," +
			max_combo.ToString() + "," +
			stars.ToString() + "," +
			stars_per_min.ToString() + "," +
			goals_completed_text + "," +
			goals_completed_reward.ToString() + "," +
			",," +
			globals.main_game.total_stars.ToString();//bank
		
		switch( globals.game_mode )
		{
		case( game_mode_enum.normal ):
			write( "normal," + text );
			break;
		case( game_mode_enum.frolic ):
			write( "frolic," + text );
			break;
		default:
			write( "other," + text );
			break;

		}

	}
	
	public void writeUpgradePurchased( string upgrade_name, int upgrade_lvl, int cost )
	{
		// Eleven leading commas leave the first eleven columns empty, so the entry, such as
		// "Speed[3]", falls under Upgrade Purchase.
		write( ",,,,,,,,,,," +
		      upgrade_name.Trim() +
		      "[" +
		      upgrade_lvl.ToString() +
		      "]," +
		      cost.ToString() + "," +
		      globals.main_game.total_stars.ToString() );
	}
	
	
	public void deleteTrackingFile()
	{
		File.Delete( fpath );
		initTrackingFile();
	}
	
	public void runStart()
	{
		write(string.Empty);//blank row to demarkate runs
		run_start_time = Time.time;
		goals_completed_num = 0;
		goals_completed_text = string.Empty;
		goals_completed_reward = 0;
	}
	public void runEnd()
	{
		run_end_time = Time.time;
	}
	public void goalCompleted( string goal_description, int goal_reward )
	{
		if( goals_completed_num > 0 )
			goals_completed_text = goals_completed_text + " / " + goal_description;
		else
			goals_completed_text = goal_description;

		goals_completed_reward += goal_reward;
		goals_completed_num ++;
	}
	
}
