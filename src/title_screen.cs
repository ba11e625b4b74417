/*
 * Runs the title menu. Assigning state plays the placard and panel tweens, moves the button
 * highlight and plays sounds for the new state. Update refreshes the description label, then waits
 * until the placard, both panels and the UFO have settled before it shows the highlight and
 * handles input for the current state. Start wires the panels to this screen, pins the side
 * anchors on wide screens, loads mutes and the saved star total, then enters init, which Update
 * turns into main.
 */
using UnityEngine;

public class title_screen : MonoBehaviour
{
	title_state_enum _state = title_state_enum.init;
	public title_state_enum state
	{
		get
		{
			return _state;
		}

		set
		{
			// Values with no case here, such as init, only hide the highlight and store the value.
			switch (value)
			{
				case title_state_enum.main:
					{
						tween_title_placard(true);
						main_panel.play_tween(true);
						options_panel.play_tween(false);

						if (globals.button_highlight)
						{
							globals.button_highlight.current_button = main_panel.play_button;
						}

						break;
					}

				case title_state_enum.options:
					{
						main_panel.play_tween(false);
						options_panel.play_tween(true);
						if (globals.button_highlight)
						{
							globals.button_highlight.current_button = options_panel.back_button;
						}

						break;
					}

				case title_state_enum.start_game:
					{
						tween_title_placard(false);
						main_panel.play_tween(false);
						curtains.play(false);
						sfx_jukebox.play_by_name("SFX_Moon_Store_Replay_Button_Press");
						sfx_jukebox.play_by_name("SFX_Moon_Interface_Press_Play_Scene_Change");
						break;
					}

				case title_state_enum.show_reset:
					{
						confirm_panel.active = true;
						if (globals.button_highlight)
						{
							globals.button_highlight.current_button = confirm_panel.no_button;
						}
						sfx_jukebox.play_by_name("SFX_Moon_Interface_Button_Click_Pop");
						break;
					}

				case title_state_enum.show_info:
					{
						info_panel.active = true;
						if (globals.button_highlight)
						{
							globals.button_highlight.current_button = info_panel.ok_button;
						}
						sfx_jukebox.play_by_name("SFX_Moon_Interface_Button_Click_Pop");

						break;
					}
					
			}
			// Hidden on every change; Update shows it again only when nothing is tweening and the
			// UFO has dropped.
			if (globals.button_highlight)
			{
				globals.button_highlight.visible = false;
			}
			_state = value;
		}
	}

	public TweenPosition title_placard;
	public title_menu_panel_behavior main_panel;
	public title_options_panel_behavior options_panel;
	public confirm_panel_behavior confirm_panel;
	public info_panel_behavior info_panel;
	public UILabel button_description_label;

	public title_ufo_behavior ufo;
	public curtains_behavior curtains;
	public sfx_jukebox_behavior sfx_jukebox;
	public explosion_behavior ui_impact;
	public string button_click_sfx = "SFX_Moon_Store_Highlight";

	public UILabel version_label;

	public UIAnchor left_anchor;
	public UIAnchor right_anchor;

	int total_stars = 0;

	// Use this for initialization
	void Start()
	{
		// In the editor, a missing music jukebox means the init scene has not run yet, so that
		// scene is loaded and the rest of Start is skipped.
		if (Application.isEditor && globals.music_jukebox == null)
		{
			Application.LoadLevel("moon_initialize");
			Debug.Log("loading init scene");
			return;
		}
		main_panel.parent = this;
		options_panel.parent = this;
		confirm_panel.active = false;
		info_panel.active = false;
		button_description_label.text = string.Empty;

		if (version_label)
		{
			version_label.text = "v" + BundleVersion.get();
		}

		// On screens wider than max_aspect_ratio, the anchors stop following the screen edges and
		// are pinned at plus or minus 600 times the ratio, e.g. 1.5 gives x = -900 and 900.
		if ((float)Screen.width / (float)Screen.height > globals.max_aspect_ratio)
		{
			float new_width = 600 * globals.max_aspect_ratio;

			left_anchor.enabled = false;
			right_anchor.enabled = false;

			left_anchor.transform.position = new Vector3(-new_width, 0f, 0f);
			right_anchor.transform.position = new Vector3(new_width, 0f, 0f);
		}

		options_panel.load_mutes();
		load_total_stars();

		tween_title_placard(true);
		sfx_jukebox.play_by_name("SFX_Moon_Interface_Quit_To_Front_End");
		globals.music_jukebox.fade_in(-1f);
		curtains.play(true);

		state = title_state_enum.init;
	}

	public void play_button_click_sfx()
	{
		sfx_jukebox.play_by_name(button_click_sfx);
	}

	/// <summary>
	/// Used during reset so the star total survives PlayerPrefs.DeleteAll.
	/// </summary>
	void save_total_stars()
	{
		PlayerPrefs.SetInt("total_stars", total_stars);
	}

	void load_total_stars()
	{
		// GetInt gives 0 when the key has never been saved.
		total_stars = PlayerPrefs.GetInt("total_stars");
	}

	/// <summary>
	/// True plays the placard forward with a bounce; false plays it back linearly.
	/// </summary>
	void tween_title_placard(bool t)
	{
		if (t)
		{
			title_placard.method = UITweener.Method.BounceIn;
		}
		else
		{
			title_placard.method = UITweener.Method.Linear;
		}
		title_placard.Play(t);
	}
	/// <summary>
	/// The placard is still moving while a forward tween is below factor 1 or a reverse tween is
	/// above 0.
	/// </summary>
	bool title_tweening()
	{
		if (title_placard.direction == AnimationOrTween.Direction.Forward)
		{
			return (title_placard.tweenFactor < 1f);
		}

		return (title_placard.tweenFactor > 0f);
	}

	public void new_ui_impact(button_behavior b)
	{
		ui_impact.gameObject.transform.position = b.gameObject.transform.position;
		// The integer Random.Range excludes its upper bound, so the angle is a whole degree from 0
		// to 359.
		ui_impact.gameObject.transform.eulerAngles = new Vector3(0f, 0f, Random.Range(0, 360));
		ui_impact.reset();
	}

	public void open_options_menu(bool b)
	{
		options_panel.play_tween(b);
		if (b && globals.button_highlight)
		{
			globals.button_highlight.current_button = options_panel.back_button;
		}
	}

	/// <summary>
	/// The text is the localized string for "button description " plus the description of the
	/// highlighted button's described or check component; it is empty when the highlight is missing
	/// or hidden or the button has neither component.
	/// </summary>
	public void set_description_text()
	{
		if ((globals.button_highlight == null) || !globals.button_highlight.visible)
		{
			button_description_label.text = string.Empty;
			return;
		}

		button_behavior b = globals.button_highlight.current_button;
		if (b == null)
		{
			button_description_label.text = string.Empty;
		}
		else if (b.GetComponent<described_button_behavior>())
		{
			string description = b.GetComponent<described_button_behavior>().description;

			button_description_label.text = globals.localize("button description " + description);
		}
		else if (b.GetComponent<check_button_behavior>())
		{
			string description = b.GetComponent<check_button_behavior>().description;

			button_description_label.text = globals.localize("button description " + description);
		}
		else
		{
			button_description_label.text = string.Empty;
		}
	}
	
	// Update is called once per frame
	void Update()
	{
		// Runs before the tween check, so the label clears while the highlight is hidden during
		// transitions.
		set_description_text();

		if (title_tweening() || main_panel.tweening || options_panel.tweening || !ufo.dropped)
		{
			return;
		}

		if (globals.button_highlight)
		{
			globals.button_highlight.visible = true;
		}

		switch (state)
		{
			case title_state_enum.init:
			{
				main_panel.play_tween(true);
				state = title_state_enum.main;
				break;
			}
			case title_state_enum.main:
			{
				main_panel.check_buttons();
				if (Input.GetKeyDown(KeyCode.Escape))
				{
					Application.LoadLevel("moon_quit");
					play_button_click_sfx();
				}
				break;
			}
			case title_state_enum.options:
			{
				options_panel.check_buttons();
				if (Input.GetKeyDown(KeyCode.Escape))
				{
					state = title_state_enum.main;
					play_button_click_sfx();
				}
				break;
			}
			case title_state_enum.start_game:
			{
				// The setter has already started the curtains and button sounds; mutes are saved
				// before the game scene loads.
				globals.save_mutes();
				globals.load_scene("moon_maingame");
				break;
			}
			case title_state_enum.show_reset:
			{
				if (confirm_panel.yes_button.hit)
				{
					new_ui_impact(confirm_panel.yes_button);
					sfx_jukebox.play_by_name("SFX_Moon_Store_Highlight");
					// DeleteAll wipes every key, so language, the in-memory star total and mutes
					// are written back straight after.
					PlayerPrefs.DeleteAll();
					PlayerPrefs.SetString("language", Localization.instance.currentLanguage);
					save_total_stars();
					globals.save_mutes();

					if (globals.reset_resets_achievements)
					{
						gamecenter_handler.reset_achievements();
					}

					flurry_handler.log_event("reset data");

					// Reloading the scene reruns Start against the cleared data.
					Application.LoadLevel(Application.loadedLevel);
					sfx_jukebox.play_by_name("SFX_Moon_Interface_Quit_To_Front_End");
				}
				else if (confirm_panel.no_button.hit || Input.GetKeyDown(KeyCode.Escape))
				{
					new_ui_impact(confirm_panel.no_button);
					play_button_click_sfx();
					confirm_panel.active = false;
					// No or Escape closes the confirm panel and returns to options, not main.
					state = title_state_enum.options;
				}

				break;
			}
			case title_state_enum.show_info:
			{
				if (info_panel.ok_button.hit)
				{
					new_ui_impact(info_panel.ok_button);
					play_button_click_sfx();
					info_panel.active = false;
					state = title_state_enum.main;
				}

				break;
			}
		}
	}

	void OnApplicationQuit()
	{
		IAP_handler.quit();
	}
}
