/*
 * Shows the global star total each frame and flashes the label on any change. An increase also
 * plays the particles and reports 10k_stars progress as total over 10000, so 2500 stars sends
 * 0.25, and submits the most-stars score.
 */
using UnityEngine;

public class total_stars_panel_behavior : MonoBehaviour 
{
	public UILabel total_star_count;
	public ParticleSystem vfx;
	
	int previous_star_count;
	
	void Start () 
	{
		// Starting at 0 makes a nonzero total on the first frame count as an increase and get
		// reported.
		previous_star_count = 0;
	}
	
	void flash_text()
	{
		// Resetting before Play restarts both tweens from the beginning on every change.
		total_star_count.GetComponent<TweenColor>().Reset();
		total_star_count.GetComponent<TweenScale>().Reset();
		total_star_count.GetComponent<TweenColor>().Play(true);
		total_star_count.GetComponent<TweenScale>().Play(true);
	}
	
	void Update() 
	{
		int tstars = globals.main_game.total_stars;
		total_star_count.text = tstars.ToString("#,###,##0");
		
		if(tstars != previous_star_count)
		{
			if(previous_star_count < tstars)
			{
				vfx.Play();
				gamecenter_handler.report_achievement("10k_stars", tstars / 10000f);
				gamecenter_handler.report_stars(tstars);
			}
			flash_text();
			previous_star_count = tstars;
		}
	}
}
