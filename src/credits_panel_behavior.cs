/*
 * Scrolls the credits upward over scroll_time seconds, after Start swaps bracketed placeholders
 * for localized strings. The caller invokes scroll once per frame. It places the panel by the
 * elapsed fraction of height, winds the far background wheel's progress from 1 toward 0, and
 * drifts the planets holder upward at planet_holder_speed. It sets done_scrolling once the time is
 * up. reset must run first so that far_bg_wheel and height are set.
 */
using UnityEngine;

public class credits_panel_behavior : MonoBehaviour {
	
	public float scroll_time;
	public float planet_holder_speed;

	public UILabel credits_text;
	
	
	public bool done_scrolling;
	
	private float scroll_time_elapsed;
	
	/// <summary>
	/// Stays unset if globals.main_game didn't exist when reset ran.
	/// </summary>
	private far_bg_wheel_behavior far_bg_wheel;
	
	private float height;
	
	public bool active {
		set {
			gameObject.SetActiveRecursively(value);
		}
	}
	
	void Start () {
		credits_text.text = credits_text.text.Replace("[credits additional art]", globals.localize("credits additional art"));
		credits_text.text = credits_text.text.Replace("[credits special thanks]", globals.localize("credits special thanks"));
		credits_text.text = credits_text.text.Replace("[credits also thank]", globals.localize("credits also thank"));
		credits_text.text = credits_text.text.Replace("[credits end]", globals.localize("credits end"));
		
		reset();
	}
	
	public void reset () {
		if (globals.main_game) {
			far_bg_wheel = globals.main_game.far_bg_wheel;
		}

		transform.position = Vector3.zero;
		
		done_scrolling = false;
		scroll_time_elapsed = 0.0f;
		
		// Height in world units is the label's relative height times its scale. For example, 10 ×
		// 40 = 400, plus the 1200 below, gives 1600.
		height = credits_text.relativeSize.y * credits_text.transform.localScale.y;
		height = height + 1200.0f;											// slight fudge to put more background at the end
	}
	
	public void scroll () {
		scroll_time_elapsed = scroll_time_elapsed + Time.deltaTime;
		
		float percent_complete = scroll_time_elapsed / scroll_time;
		
		// With that 1600 height, half the scroll time puts the panel at y = 800. The fraction
		// isn't clamped, so the last frame can overshoot slightly.
		transform.position = new Vector3(0, percent_complete * height, 0);
		
		far_bg_wheel.progress = 1.0f - percent_complete;
		
		globals.main_game.planets_holder.transform.position = globals.main_game.planets_holder.transform.position + new Vector3(0, Time.deltaTime * planet_holder_speed, 0);
		
		if (scroll_time_elapsed >= scroll_time) {
			done_scrolling = true;
		}
	}
	
	void Update () {
	}
}
