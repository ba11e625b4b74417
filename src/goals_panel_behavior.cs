/*
 * Shows the end-of-run goal list as a small state machine that Update advances only while the game
 * is in show_goals. start_showing sets up the panel and picks the first state. If any current goal
 * is done, the panel waits for a click, then hides the done entries one at a time, granting each
 * reward as its hide starts, and repopulates the goals. It then refreshes the entries and counts
 * and slides every hidden entry back in. Otherwise it goes straight to showing. A second click
 * hides the panel and sets finished_showing.
 */
using UnityEngine;

public class goals_panel_behavior : MonoBehaviour {
	
	public GameObject goal_list, extra_pieces;
	public button_behavior goal_button;
	public UILabel goal_button_text;	//"collect" before clicking, "results" after
	public goal_entry_behavior goal_entry_prefab;
	public UILabel total_goals_complete_text;
	
	/// <summary>
	/// One entry per current goal slot; the index here matches the index into
	/// globals.main_game.current_goal, which hide_completed_entries relies on.
	/// </summary>
	private goal_entry_behavior[] goal_entry;
	private enum goal_panel_state_enum {start, hiding, resetting, showing, finished, };
	private goal_panel_state_enum goal_panel_state;
	private bool all_completed_entries_hidden = false;
	/// <summary>
	/// Makes the list sound play on the first activation only, not every time the panel is
	/// reopened.
	/// </summary>
	private bool shown_previously = false;
	public bool finished_showing = false;
	
	/// <summary>
	/// Only goal_list is toggled, not this object. Turning it on refreshes every entry from its
	/// goal before it is seen.
	/// </summary>
	public bool active { set {
		goal_list.gameObject.SetActiveRecursively(value);
		if(value == true) {
			update_entries();
			if(shown_previously == false) {
				shown_previously = true;
				globals.main_game.sfx_jukebox.play_by_name("SFX_Interface_Goal_After_Action_List");
			}
		}
	} }
	
	public bool extras_active { set {
		extra_pieces.gameObject.SetActiveRecursively(value);
		if(value == true) {
			update_total_goals_text();
		}
	} }
	
	void Start () {
		// Creates MAX_CURRENT_GOALS entries stacked 200 units apart downward, so entry 0 sits at y
		// 0 and entry 2 at y -400.
		goal_entry = new goal_entry_behavior[globals.MAX_CURRENT_GOALS];
		for(int i=0; i < globals.MAX_CURRENT_GOALS; i++) {
			goal_entry[i] = Object.Instantiate(goal_entry_prefab) as goal_entry_behavior;
			goal_entry[i].number = i;
			goal_entry[i].transform.parent = goal_list.transform;
			goal_entry[i].set_y(i * -200);
		}
		shown_previously = false;
		// Passing false skips the refresh and the sound, so shown_previously stays false until the
		// first real showing.
		active = false;
	}
	
	private void update_total_goals_text() {
		// Produces text such as "3 / 40 goals completed", with the suffix localized.
		total_goals_complete_text.text = 
			globals.main_game.completed_goals().ToString() + 
			" / " +
			globals.goal_data.Count.ToString() + 
			" " + 
			globals.localize("goals completed");
	}
	
	private void update_entries() {
		foreach(goal_entry_behavior i in goal_entry) {
			i.update_from_goal();
		}
	}
	
	/// <summary>
	/// Scans every current goal without stopping early and returns false for an empty list.
	/// </summary>
	public bool any_completed_goals() {
		bool ret = false;
		foreach(current_goal_class i in globals.main_game.current_goal) {
			if(i.is_done() == true)
				ret = true;
		}
		return ret;
	}
	
	public void start_showing() {
		active = true;
		extras_active = true;
		finished_showing = false;
		all_completed_entries_hidden = false;
		// With nothing done there is nothing to collect, so the button goes straight to its
		// "results" role.
		if(any_completed_goals() == true) {
			goal_panel_state = goal_panel_state_enum.start;
			goal_button_text.text = globals.localize("collect");
		} else {	//skip hiding & resetting if none of them are done
			goal_panel_state = goal_panel_state_enum.showing;
			goal_button_text.text = globals.localize("results");
		}
		if(globals.button_highlight) {
			globals.button_highlight.current_button = goal_button;
			globals.button_highlight.visible = true;
		}
	}
	
	/// <summary>
	/// Called once per frame while hiding. It stops at the first done entry whose tween is not yet
	/// at 0. At 1 (fully shown) it starts the reverse tween and requests that goal's reward.
	/// Between 0 and 1 it just waits. The flag stays true only when every done entry has reached 0,
	/// so the next frame moves on to resetting.
	/// </summary>
	private void hide_completed_entries() {
		all_completed_entries_hidden = true;
		for(int i=0; i < globals.MAX_CURRENT_GOALS; i++) {
			if(globals.main_game.current_goal[i].is_done() == true) {
				//not hidden yet?
				if(goal_entry[i].tween.tweenFactor > 0 ) {
					//finished hiding?
					if(goal_entry[i].tween.tweenFactor == 1) {
						goal_entry[i].tween.Play(false);
						globals.main_game.get_goal_reward(i);
					}
					all_completed_entries_hidden = false;
					// Pushing i past the end ends the loop, so done entries hide one after another
					// instead of together.
					i = globals.MAX_CURRENT_GOALS;	//if it's not finished, we don't process anything else
				}
			}
		}
	}
	
	/// <summary>
	/// Replays forward only entries sitting at 0, which are the ones just hidden; entries that
	/// stayed shown are left alone.
	/// </summary>
	private void show_all_entries() {
		for(int i=0; i < globals.MAX_CURRENT_GOALS; i++) {
			if(goal_entry[i].tween.tweenFactor == 0 )
				goal_entry[i].tween.Play(true);
		}
		globals.main_game.sfx_jukebox.play_by_name("SFX_Interface_Goal_After_Action_List_2");
	}
	
	/// <summary>
	/// Nothing happens outside the show_goals game state, even if the panel is active.
	/// </summary>
	void Update () {
		if(globals.main_game.gamestate ==  gamestate_enum.show_goals) {
			switch(goal_panel_state) {
			case goal_panel_state_enum.start:
				if(goal_button.clicked == true) {
					globals.main_game.new_ui_impact(goal_button);
					goal_panel_state = goal_panel_state_enum.hiding;
					goal_button.gameObject.SetActiveRecursively(false);
				}
				break;
			case goal_panel_state_enum.hiding:
				if(all_completed_entries_hidden == false) {
					hide_completed_entries();
				} else {
					goal_panel_state = goal_panel_state_enum.resetting;
				}
				break;
			// Runs in a single frame. The goals are repopulated before update_entries so the new
			// goals are in place before the entries slide back in.
			case goal_panel_state_enum.resetting:
				globals.main_game.repopulate_completed_goals();
				update_entries();
				update_total_goals_text();
				show_all_entries();
				goal_panel_state = goal_panel_state_enum.showing;
				goal_button_text.text = globals.localize("results");
				extras_active = true;
			// Reports the completed fraction, e.g. 10 of 40 goals gives 0.25.
			gamecenter_handler.report_achievement("all_goals",(float)globals.main_game.completed_goals() / (float)globals.goal_data.Count);
				break;
			case goal_panel_state_enum.showing:
				if(goal_button.clicked == true) {
					globals.main_game.new_ui_impact(goal_button);
					goal_panel_state = goal_panel_state_enum.finished;
					finished_showing = true;
					active = false;
					extras_active = false;
				}
				break;
			}
		}
	}
}
