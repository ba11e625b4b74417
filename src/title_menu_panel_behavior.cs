/*
 * Title menu whose check_buttons turns one button hit into a game mode and a parent state change.
 * Frolic and credits stay clickable but locked until the frolic_unlocked preference is above zero.
 * While locked, they send the parent to show_info instead of starting a game.
 */
using UnityEngine;

public class title_menu_panel_behavior : title_base_panel_behavior {
	public described_button_behavior play_button;
	public described_button_behavior frolic_button;
	public described_button_behavior credits_button;
	public described_button_behavior options_button;
	public GameObject gamecenter_panel;
	public described_button_behavior achievements_button, leaderboards_button;
	
	private bool _frolic_unlocked = false;
	
	void Start () {
		// GetInt gives 0 for a missing key, so a fresh install starts locked.
		_frolic_unlocked = PlayerPrefs.GetInt("frolic_unlocked") > 0;
		if(_frolic_unlocked) {
			frolic_button.disabled = false;
			credits_button.disabled = false;
		} else {
			frolic_button.disabled_but_clickable();
			credits_button.disabled_but_clickable();
		}

	}
	
	public void check_buttons() {
		if(play_button.hit) {
			parent.new_ui_impact(play_button);
			globals.game_mode = game_mode_enum.normal;
			parent.state = title_state_enum.start_game;
		} else if(frolic_button.hit) {
			parent.new_ui_impact(frolic_button);
			if(_frolic_unlocked) {
				globals.game_mode = game_mode_enum.frolic;
				parent.state = title_state_enum.start_game;
			} else {
				parent.state = title_state_enum.show_info;
			}
		} else if(credits_button.hit) {
			parent.new_ui_impact(credits_button);
			if(_frolic_unlocked) {
				globals.game_mode = game_mode_enum.credits;
				parent.state = title_state_enum.start_game;
			} else {
				parent.state = title_state_enum.show_info;
			}
		} else if(options_button.hit) {
			parent.new_ui_impact(options_button);
			parent.state = title_state_enum.options;
			parent.play_button_click_sfx();
		} else if(achievements_button.clicked) {
			gamecenter_handler.show_achievements();
			parent.play_button_click_sfx();
		} else if(leaderboards_button.clicked) {
			gamecenter_handler.show_leaderboard();
			parent.play_button_click_sfx();
		}
		
		// The panel is switched on once it is usable and is never switched off here.
		if(!gamecenter_panel.active && globals.use_gamecenter && gamecenter_handler.available) {
			gamecenter_panel.SetActiveRecursively(true);
		}

	    //hidden debug shortcut: hit the f key for surprise unlock
	    if(Application.isEditor && Input.GetKeyDown(KeyCode.F)) {
			// The unlock lives only in memory and is not written to preferences.
			frolic_button.disabled = false;
			credits_button.disabled = false;
			_frolic_unlocked = true;
		}
	}
}
