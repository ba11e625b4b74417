/*
 * Runs one scene of the moon game as a single MonoBehaviour: Start builds pools and UI state from
 * saved PlayerPrefs, and Update drives a gamestate machine that waits while the curtains move and
 * otherwise routes to menus, comics, hints or the per-frame go() step. During play, go() moves the
 * moon first (input, orbiting, collisions), then shifts planets_holder so the world scrolls under
 * the moon and derives distance from its y, then recycles planets, pickups, the ice wall, the crab
 * or frolic timer, the background, the camera and the time scale. Planets and pickups are pooled
 * lists whose pool_state or type marks which entries are free, placed, or used up for the run.
 * Goal progress, hints, records and star totals are shared fields that many steps update, and
 * save_data writes them back at run starts, results and quits.
 */
using System.Collections.Generic;
using UnityEngine;

public class maingame : MonoBehaviour
{

	public moon_behavior moon;
	public flame_behavior flame_prefab;
	public ParticleSystem thaw_vfx_prefab;
	public ParticleSystem breakout_vfx_prefab;
	public ParticleSystem butterfly_escape_vfx_prefab;
	public ParticleSystem omega_sneeze_vfx_prefab;
	public ParticleSystem star_collect_vfx_prefab;
	public ParticleSystem sneeze_collect_vfx_prefab;
	public ParticleSystem comet_smoke_vfx_prefab;
	public GameObject planets_holder;
	public pickup_behavior pickup_prefab;
	public far_bg_wheel_behavior normal_far_bg_wheel_prefab;
	public far_bg_wheel_behavior frolic_far_bg_wheel_prefab;
	[HideInInspector]
	public far_bg_wheel_behavior far_bg_wheel;
	public sfx_jukebox_behavior sfx_jukebox_prefab;
	[HideInInspector]
	public sfx_jukebox_behavior sfx_jukebox;
	public sfx_jukebox_behavior star_sfx_jukebox_prefab;
	[HideInInspector]
	public sfx_jukebox_behavior star_sfx_jukebox;
	/// <summary>
	/// Pooled planet instances; a planet's num equals its list index. active means placed in the
	/// world, while pool_state says whether the entry may be placed (active), is used up for this
	/// run (spent) or is parked (inactive).
	/// </summary>
	List<planet_behavior> planet;
	public planet_behavior[] planet_prefab;
	/// <summary>
	/// Pooled pickups; an entry whose type is none is free for next_available_pickup to reuse.
	/// </summary>
	List<pickup_behavior> pickup;
	/// <summary>
	/// Moon's angle around the planet it orbits, in degrees; advanced each frame in move_moon and
	/// used as the launch and puff angle when leaving orbit.
	/// </summary>
	float orbit_lat;
	/// <summary>
	/// Blend factor from 0 to 1 that eases the moon from its impact distance to the orbit distance
	/// over ORBIT_SPRING_DURATION seconds.
	/// </summary>
	float orbit_spring;
	public explosion_behavior sneeze_puff;		
	public explosion_behavior comet_explosion;
	public text_explosion_behavior text_explosion;
	public explosion_behavior impact;
	public explosion_behavior ui_impact;
	public GameObject listener;
	public button_behavior press_catcher;
	/// <summary>
	/// Camera x,y captured in Start; move_camera offsets from it and reset puts the camera back on
	/// it.
	/// </summary>
	Vector2 camera_xy_offset;
	float camera_closeup_z;
	public GameObject camera;
	/// <summary>
	/// Velocity state that SmoothDamp carries between frames for the camera.
	/// </summary>
	Vector3 camera_dpos;
	public gamestate_enum gamestate;
	/// <summary>
	/// pressed holds the press_catcher state seen on the previous frame; tap is true only on the
	/// frame a press begins. Both are set by press_check and read by sneeze_check.
	/// </summary>
	bool pressed;
	bool tap;
	public UILabel stars_text;
	public button_behavior pause_button;
	public curtains_behavior curtains;
	public curtains_behavior comic_curtains;
	public results_panel_behavior results_panel;
	public shop_panel_behavior shop_panel;
	public TweenPosition left_header;
	public TweenPosition right_header;
	public TweenPosition total_stars_panel;
	public GameObject current_stars_panel;
	public sneezes_panel_behavior sneezes_panel;
	public hint_panel_behavior hint_panel;
	public pause_panel_behavior pause_panel;
	public goals_panel_behavior goals_panel;
	/// <summary>
	/// Value given to pressed when a hint closes; false lets the closing press count as a new tap.
	/// </summary>
	bool hint_pressed;
	public confirm_panel_behavior confirm_panel;
	public continue_panel_behavior continue_panel;
	public comic_panel_behavior opening_comic_panel;
	public comic_panel_behavior ending_comic_panel;
	public comic_panel_behavior frolic_comic_panel;
	public comic_panel_behavior crab_comic_panel;
	public credits_panel_behavior credits_panel;
	public distance_meter_behavior distance_meter;
	public timer_panel_behavior timer_panel;
	public TweenPosition frolic_mama_panel;
	public check_button_behavior music_toggle;
	public check_button_behavior sfx_toggle;
	public UISprite [] currency_star_sprite;
	public UIAnchor left_anchor;
	public UIAnchor right_anchor;
	public data_tracking_class data_tracker;
	/// <summary>
	/// Stars this run; added to total_stars only when the run ends, restarts or quits to the shop.
	/// </summary>
	int star_count;
	public int total_stars;
	int best_star_count;
	public float sneezes;
	/// <summary>
	/// Stars collected since the moon last played an active animation; see get_a_pickup.
	/// </summary>
	int star_sfx_count;
	float time_last_star_collected;
	public float distance;
	public int best_distance;
	/// <summary>
	/// Consecutive butterfly planets caught; set back to 1 when a basic planet without the
	/// butterfly is hit.
	/// </summary>
	int combo;
	int best_combo_this_run;
	int best_combo;
	int lifetime_runs;
	/// <summary>
	/// Indexed by hint_enum; true once a hint has been shown, persisted as a y/n string.
	/// </summary>
	bool [] hint_shown;
	/// <summary>
	/// Indexed like globals.goal_data; true once a goal is completed, persisted as a y/n string.
	/// </summary>
	bool [] goal_done;
	public current_goal_class [] current_goal;
	public List<int> goal_complete_toast_queue;
	public crab_behavior crab;
	public mother_earth_behavior mother_earth;
	public ice_wall_behavior ice_wall;
	public butterfly_behavior butterfly;
	public GameObject payment_processing_indicator;
	bool goals_completed_this_run;
	/// <summary>
	/// Index into gamecenter_handler.friend_distance of the friend the friend planet currently
	/// stands for; -1 means none yet.
	/// </summary>
	public int friend_planet_friend = -1;
	public int runs_since_last_upgrade;
	/// <summary>
	/// SmoothDamp velocity for pulling a caught moon to the crab's grab spot.
	/// </summary>
	Vector3 caught_dpos;
	/// <summary>
	/// Flames emitted since the last sun hit; reset sets it to count_max so no flames appear until
	/// a sun sets it back to 0.
	/// </summary>
	int flame_count;
	float last_flame_time;
	/// <summary>
	/// Comet's z speed; set to JUMP_INITIAL_ZSPEED on contact and on each hop, and raised every
	/// frame in move_comet.
	/// </summary>
	float comet_dz;
	/// <summary>
	/// Comet's x,y speed, built up by each hop in sneeze_in_orbit and used both to move the comet
	/// and to scroll the world.
	/// </summary>
	Vector2 comet_velocity;
	/// <summary>
	/// Hops left on the current comet; at 0 further taps only sniffle and smoke starts trailing.
	/// </summary>
	int comet_countdown;
	float next_comet_smoke_time;
	/// <summary>
	/// Sun hits with no orbit in between; exactly five in a row reports an achievement.
	/// </summary>
	int suns_in_a_row;
	/// <summary>
	/// Type of the planet orbited on the latest orbit frame, used to detect a fast-to-rich
	/// sequence.
	/// </summary>
	planet_type_enum last_planet_type;

	/// <summary>
	/// Order matters here: the jukeboxes must exist before load_data mutes them, hint_shown,
	/// goal_done and current_goal must be sized before load_data and repopulate_completed_goals
	/// fill them, and load_data runs before the planet list exists, which is why mute_loops
	/// tolerates a null list. The method ends by choosing the starting gamestate from
	/// globals.game_mode.
	/// </summary>
	void Start ()
	{
		if (Application.isEditor && globals.music_jukebox == null) { // check if player came from moviescene, where jukeboxes are persistent and lazy-loaded				
			Application.LoadLevel ("moon_initialize");
			return;
		}

		globals.main_game = this;
		data_tracker = new data_tracking_class ();
		Time.timeScale = 1;
		
		if (globals.game_mode == game_mode_enum.frolic) {
			far_bg_wheel = (far_bg_wheel_behavior) Instantiate (frolic_far_bg_wheel_prefab);
		} else {
			far_bg_wheel = (far_bg_wheel_behavior)Instantiate (normal_far_bg_wheel_prefab);
		}

		far_bg_wheel.name = "far bg wheel";

		sfx_jukebox = (sfx_jukebox_behavior) Instantiate (sfx_jukebox_prefab);
		sfx_jukebox.name = "maingame sfx jukebox";
		sfx_jukebox.transform.parent = transform;

		star_sfx_jukebox = (sfx_jukebox_behavior) Instantiate (star_sfx_jukebox_prefab);
		star_sfx_jukebox.name = "star sfx jukebox";
		star_sfx_jukebox.transform.parent = transform;

		frolic_unlocked = false;

		gamestate = gamestate_enum.new_game;
			
		// One flag per hint_enum name, so adding an enum value grows the array; saved strings
		// shorter than this leave the new flags false.
		hint_shown = new bool [System.Enum.GetNames (typeof (hint_enum)).Length];
		goal_done = new bool [globals.goal_data.Count];

		current_goal = new current_goal_class [globals.MAX_CURRENT_GOALS];
		goal_complete_toast_queue = new List<int> ();
		for (int i = 0; i < current_goal.Length; i += 1) {
			current_goal [i] = new current_goal_class ();
		}
		load_data ();

		repopulate_completed_goals ();

		planet = new List<planet_behavior> ();			
		pickup = new List<pickup_behavior> ();

		// Pre-fills the pickup pool with disabled, typeless entries so early planets can reuse
		// them; next_available_pickup grows the pool when these run out.
		for (int i = 0; i < globals.STARTING_PICKUPS; i += 1) {
			pickup_behavior p = (pickup_behavior) Instantiate (pickup_prefab);
			p.type = pickup_type_enum.none;
			p.transform.parent = planets_holder.transform;
			p.gameObject.active = false;
			pickup.Add (p);
		}
		
		camera_xy_offset = camera.transform.position; // hack to make up for bug recentering
		camera_closeup_z = globals.CAMERA_MIN_DEFAULT_ZOOM / 2;
		// Screens taller than 3:2 in portrait, e.g. 1080x1920 giving 1.78, shrink the star counter
		// to 80 percent.
		if (Screen.height / (float)Screen.width > 1.5f) {
			current_stars_panel.transform.localScale = new Vector3 (0.8f, 0.8f, 1);
		} else {
			current_stars_panel.transform.localScale = Vector3.one;
		}

		// On screens wider than max_aspect_ratio the anchors are switched off and pinned at ±600
		// times that ratio, so the side headers stop following the screen edge; a ratio of 1.5
		// puts them at x = ±900.
		if (Screen.width / (float)Screen.height > globals.max_aspect_ratio) {
			float off = 600 * globals.max_aspect_ratio;
			left_anchor.enabled = false;
			right_anchor.enabled = false;
			left_anchor.transform.position = new Vector3 (-off, 0, 0); // hmm, seams like this should work for anchors, but doesn't
			right_anchor.transform.position = new Vector3 (off, 0, 0);
		}

		pause_panel.active = false;
		hint_panel.active = false;
		goals_panel.active = false;
		goals_panel.extras_active = false;
		results_panel.active = false;
		butterfly.active = false;
		ending_comic_panel.active = false;
		crab_comic_panel.active = false;
		timer_panel.active = false;
		play_headers (false);
		reset_crab ();

		frolic_mama_panel.Reset ();
		frolic_mama_panel.Play (false); // put it offscreen, but let it watch for IAP restore

		payment_processing_indicator.SetActiveRecursively (false);
		continue_panel.active = false;

		// With the star doubler owned, every currency star icon switches to the doubled sprite.
		if (globals.item_data [item_enum.star_doubler].current_level > 0) {
			for (int i = 0; i < currency_star_sprite.Length; i += 1) {
				currency_star_sprite [i].spriteName = "doubled star";
			}
		}

		// Joystick play hides the on-screen pause button; press_check still pauses on Escape or
		// Menu.
		if (globals.using_joystick) {
			pause_button.active = false;
		}
		runs_since_last_upgrade = 0;

		time_last_star_collected = 0;

		// Credits mode goes straight to the credits; normal and frolic modes build the first
		// planet list at distance 0 and wait in a comic state, which hands off to new_game and
		// then reset once the comic is done.
		switch (globals.game_mode) {
		case game_mode_enum.credits: // play credits
			shop_panel.showing = false;
			opening_comic_panel.active = false;
			frolic_comic_panel.active = false;
			distance_meter.active = false;
			curtains.play (true);
			total_stars_panel.Play (false);
			start_credits ();
			break;
		case game_mode_enum.normal: // starting normal game
			credits_panel.active = false;
			frolic_comic_panel.active = false;
			distance = 0;
			reset_planets ();
			update_planet_list ();
			shop_panel.showing = false;
			opening_comic_panel.active = true;
			gamestate = gamestate_enum.opening_comic;

			// A first-ever run can't skip the opening comic.
			if (lifetime_runs < 1) {
				opening_comic_panel.hide_skip_button ();
			}
			curtains.play (true);	
			distance_meter.active = false;
			total_stars_panel.Play (false);
			globals.music_jukebox.play_by_name ("Music_Moon_Gameplay_1");
			break;
		case game_mode_enum.frolic: // starting frolic mode
			credits_panel.active = false;
			shop_panel.showing = false;
			frolic_comic_panel.active = true;
			distance = 0;
			reset_planets ();
			update_planet_list ();
			gamestate = gamestate_enum.frolic_comic;
			curtains.play (true);
			distance_meter.active = false;
			total_stars_panel.Play (false);
			crab.active = false;
			break;
		}
	}

	/// <summary>
	/// Reads saved totals and flags into fields; missing keys yield PlayerPrefs defaults of 0 or an
	/// empty string, so a fresh install starts with zeros and every hint and goal false.
	/// </summary>
	void load_data ()
	{
		total_stars = PlayerPrefs.GetInt ("total_stars");
		best_distance = PlayerPrefs.GetInt ("best_distance");
		best_star_count = PlayerPrefs.GetInt ("best_star_count");
		best_combo = PlayerPrefs.GetInt ("best_combo");
		lifetime_runs = PlayerPrefs.GetInt ("lifetime_runs");

		globals.load_item_levels ();

		string s;
		s = PlayerPrefs.GetString ("hints");
		// Each character maps to one index, 'y' meaning true, e.g. "yny" sets indexes 0 and 2;
		// characters beyond the array are ignored and missing ones leave false.
		for (int i = 0; i < s.Length; i += 1) {
			if (i < hint_shown.Length) {
				hint_shown [i] = (s [i] == 'y') ? true : false;
			}
		}
	
		s = PlayerPrefs.GetString ("goals");
		for (int i = 0; i < s.Length; i += 1) {
			if (i < goal_done.Length) {
				goal_done [i] = (s [i] == 'y') ? true : false;
			}
		}

		// Toggles are set from saved ints first, then update_mutes copies them into globals only
		// where they differ.
		sfx_toggle.isChecked = PlayerPrefs.GetInt ("mute_sfx") > 0;
		music_toggle.isChecked = PlayerPrefs.GetInt ("mute_music") > 0;
		update_mutes ();
		// Applies the saved sfx mute directly as well, covering the case where update_mutes found
		// no change to act on.
		sfx_jukebox.audio.mute = star_sfx_jukebox.audio.mute = moon.sfx_jukebox.audio.mute = sfx_toggle.isChecked;
		mute_loops (sfx_toggle.isChecked);
	}

	/// <summary>
	/// Writes the same keys load_data reads; hints and goals become one y/n character per index, in
	/// array order.
	/// </summary>
	public void save_data ()
	{
		PlayerPrefs.SetFloat ("version", globals.VERSION);
		PlayerPrefs.SetInt ("total_stars", total_stars);
		PlayerPrefs.SetInt ("best_distance", best_distance);
		PlayerPrefs.SetInt ("best_star_count", best_star_count);
		PlayerPrefs.SetInt ("best_combo", best_combo);
		PlayerPrefs.SetInt ("lifetime_runs", lifetime_runs);

		globals.save_item_levels ();

		string s = string.Empty;
		for (int i = 0; i < hint_shown.Length; i += 1) {
			s += (hint_shown [i]) ? 'y' : 'n';
		}
		PlayerPrefs.SetString ("hints", s);
	
		s = string.Empty;
		for (int i = 0; i < goal_done.Length; i += 1) {
			s += (goal_done [i]) ? 'y' : 'n';
		}
		PlayerPrefs.SetString ("goals", s);

		globals.save_mutes ();
	}

	/// <summary>
	/// Slots with a negative data index (unassigned) or a finished goal get a new goal; a slot
	/// keeps its old goal when populate_goal finds nothing available. Clears
	/// goals_completed_this_run for the next run.
	/// </summary>
	public void repopulate_completed_goals ()
	{
		for (int i = 0; i < globals.MAX_CURRENT_GOALS; i += 1) {
			if (current_goal [i].data < 0 || current_goal [i].is_done ()) {
				populate_goal (i);
			}
		}
		goals_completed_this_run = false;
	}

	/// <summary>
	/// Progress and the collected flag are per run, so each run starts counting from zero.
	/// </summary>
	public void reset_goal_progress ()
	{
		for (int i = 0; i < globals.MAX_CURRENT_GOALS; i += 1) {
			current_goal [i].progress = 0;
			current_goal [i].collected = false;
		}
	}

	// to find out if a given goal would complete a type set,
	// all types need to be tracked for incomplete goal types, but only for active goals
	// for instance if milliondude is complete, and mega is active (and incomplete)
	// mega shouldn't be available, or distance, since these are both distance goals
	bool goal_data_is_available (int d)
	{
		if (goal_done [d]) {
			return false;
		} 
	
		// A goal type is blocked while any slot tracks a not-yet-done goal of that type; the slot
		// being refilled never blocks, because its goal is done or its index is negative.
		bool is_available = true;
		for (int t = 0; t < current_goal.Length; t += 1) {
			if (current_goal [t].data > -1
			    && !goal_done [current_goal [t].data]
			    && globals.goal_data [current_goal [t].data].type == globals.goal_data [d].type) {
				// this type is currently being tracked
				is_available = false;
			}
		}
		return is_available;
	}
	
	/// <summary>
	/// Counts completed goals across all of goal_data, not just the current slots.
	/// </summary>
	public int completed_goals ()
	{
		int c = 0;
		for (int i = 0; i < globals.goal_data.Count; i += 1) {
			if (goal_done [i]) {
				c += 1;
			}
		}
		return c;
	}

	/// <summary>
	/// Assigns the lowest-index available goal in goal_data order to slot g; setting i to Count
	/// ends the loop after the first match.
	/// </summary>
	void populate_goal (int g)
	{
		if (g < 0) {
			Debug.Log ("trying to populate a goal with a negative index!");
			return;
		}
		for (int i = 0; i < globals.goal_data.Count; i += 1) {		
			if (goal_data_is_available (i)) {
				current_goal [g].data = i;
				current_goal [g].progress = 0;
				current_goal [g].type = globals.goal_data [i].type;
				if (globals.goal_data [i].type == goal_type_enum.record) { // initialize to current best for initial basecamp
					// The target is the larger of this run's distance and the best, e.g.
					// best_distance 1200 with a run already at 1500 makes the record goal's value
					// 1500.
					globals.goal_data [i].value = (distance > best_distance) ? (int)distance : best_distance;
				}
				i = globals.goal_data.Count;
			}
		}
	}

	/// <summary>
	/// The collected flag makes a second call for the same slot a no-op, so the reward is paid once
	/// until reset_goal_progress clears the flag.
	/// </summary>
	public void get_goal_reward (int n)
	{
		if (!current_goal [n].collected) {
			total_stars += globals.goal_data [current_goal [n].data].reward;
			current_goal [n].collected = true;
			sfx_jukebox.play_by_name ("SFX_Interface_Goal_After_Action_List");
			flurry_handler.log_goal (current_goal [n].data);
		}
	}

	/// <summary>
	/// Marks the goal done for good, queues its index for a completion toast and sets
	/// goals_completed_this_run, which routes game_over to the goals panel before the results.
	/// Commas are removed from the description before it is passed to the tracker.
	/// </summary>
	void complete_goal (current_goal_class g)
	{
		goal_done [g.data] = true;
		goal_complete_toast_queue.Add (g.data);
		goals_completed_this_run = true;
		data_tracker.goalCompleted (globals.goal_description (g.data).Replace (",", ""), globals.goal_data [g.data].reward);
	}

	/// <summary>
	/// For counting goals: adds p to every tracked slot of type t. The goal_done check keeps
	/// complete_goal from firing again while progress keeps rising past the target.
	/// </summary>
	void increase_goal_progress (goal_type_enum t, float p)
	{
		for (int i = 0; i < current_goal.Length; i += 1) {
			if (current_goal [i].data > -1 && current_goal [i].type == t) {
				current_goal [i].progress += p;
				if (current_goal [i].is_done () && !goal_done [current_goal [i].data]) {
					complete_goal (current_goal [i]);
				}
			}
		}
	}

	/// <summary>
	/// For high-water goals such as distance, stars or combo: progress only moves up to p, never
	/// down, so a combo dropping from 7 to 1 leaves progress at 7.
	/// </summary>
	void set_goal_progress (goal_type_enum t, float p)
	{
		for (int i = 0; i < current_goal.Length; i += 1) {
			if (current_goal [i].data > -1 && current_goal [i].type == t) {
				if (current_goal [i].progress < p) {
					current_goal [i].progress = p;
				}
				if (current_goal [i].is_done () && !goal_done [current_goal [i].data]) {
					complete_goal (current_goal [i]);
				}
			}
		}
	}

	/// <summary>
	/// Writes upgrade levels into the planet prefabs, which configure every planet instantiated
	/// later, then patches planets already in the pool because Instantiate copies prefab values at
	/// creation time.
	/// </summary>
	void reset_planets ()
	{
		get_planet_prefab (planet_type_enum.fast).drag = globals.item_data [item_enum.fast_planet].current_value;
		int d = (int)globals.item_data [item_enum.rich_planet].current_value;
		// Rich planets hold between 75 percent of the upgrade value and the value itself; d = 20
		// gives min 15 and max 20.
		get_planet_prefab (planet_type_enum.rich).stars.min = (int)(d * 0.75f);
		get_planet_prefab (planet_type_enum.rich).stars.max = d;

		// need to update any existing planets for story progress, etc
		for (int i = 0; i < planet.Count; i += 1) {
			if (planet [i].type == planet_type_enum.fast) {
				planet [i].drag = globals.item_data [item_enum.fast_planet].current_value;
			} else if (planet [i].type == planet_type_enum.rich) {
				planet [i].stars.min = (int)(d * 0.75f);
				planet [i].stars.max = d;
			}
		}
		
		// Upgrade values enable or place the special types; a frequency of 0 keeps
		// update_planet_list from adding that type.
		get_planet_prefab (planet_type_enum.black_hole).distance = (int)globals.item_data [item_enum.black_hole].current_value;
		get_planet_prefab (planet_type_enum.smokey).frequency = (globals.item_data [item_enum.smokey_planet].current_level > 0) ? 1 : 0;
		get_planet_prefab (planet_type_enum.gas).frequency = (globals.item_data [item_enum.gas_planet].current_level > 0) ? 1 : 0;
		get_planet_prefab (planet_type_enum.comet).frequency = (globals.item_data [item_enum.comet].current_level > 0) ? 1 : 0;
		// The record planet only appears once the best distance reaches
		// MIN_RECORD_PLANET_DISTANCE, and it waits at that best distance.
		if (best_distance < globals.MIN_RECORD_PLANET_DISTANCE) {
			get_planet_prefab (planet_type_enum.record).frequency = 0;
		} else {
			get_planet_prefab (planet_type_enum.record).frequency = 1;
			get_planet_prefab (planet_type_enum.record).distance = best_distance;
		}

		if (gamecenter_handler.friend_distance_count < 1) {
			get_planet_prefab (planet_type_enum.friend).frequency = 0;
		} else {
			get_planet_prefab (planet_type_enum.friend).frequency = 1; // update_friend_planet takes care of distance
		}
		update_planet_list ();
	}

	/// <summary>
	/// Runs from the new_game state after the curtains stop: saves, clears per-run fields, rebuilds
	/// planet prefabs and pools, resets mode-specific actors, then sets gamestate to play and opens
	/// the curtains.
	/// </summary>
	void reset () // start a new game after game over
	{
		save_data ();
		System.GC.Collect ();
		orbit_lat = 0;

		moon.reset ();	
		pressed = false;
		set_time_scale ();

		// Each run starts with the full sneeze count from the max_sneezes upgrade.
		sneezes = globals.item_data [item_enum.max_sneezes].current_value;
		sneezes_panel.reset ((int)sneezes);

		distance = 0;
		star_count = 0;

		combo = 0;
		best_combo_this_run = 0;

		butterfly.planet = -1;
		butterfly.active = false;
		
		friend_planet_friend = -1;

		suns_in_a_row = 0;
		last_planet_type = planet_type_enum.basic;

		planets_holder.transform.position = Vector3.zero;
		reset_planets ();

		if (globals.game_mode == game_mode_enum.frolic) {
			mother_earth.reset_frolic ();
			frolic_timer = globals.FROLIC_START_TIME;
			total_frolic_time = 0;
			// Only rewinds the mama panel when its tween has moved from the start, i.e. after a
			// frolic run ended.
			if (frolic_mama_panel.tweenFactor > 0) {
				frolic_mama_panel.Reset ();
				frolic_mama_panel.Play (false);
				
			}
		} else {
			mother_earth.reset ();
			reset_crab ();
			credits_panel.reset ();
			timer_panel.active = false;
		}

		ice_wall.reset ();
		reset_goal_progress ();

		mute_loops (globals.mute_sfx);

		camera.transform.position = (Vector3)camera_xy_offset + new Vector3 (0, 0, camera_closeup_z);

		far_bg_wheel.progress = 0;

		// Flames stay off at the start of a run; a sun hit resets flame_count to 0 in move_moon.
		flame_count = flame_prefab.count_max;
		last_flame_time = 0;
		runs_since_last_upgrade += 1;
		// The shop hint is re-armed every run until something is bought; with one to five
		// purchases it is not re-armed here, and beyond five it returns only after more than
		// SHOW_SHOP_HINT_AT_RUNS runs without an upgrade while the cheapest upgrade is affordable,
		// restarting that counter.
		if (globals.total_upgrades_bought () < 1) {
			hint_shown [(int)hint_enum.shop] = false;
		} else if (runs_since_last_upgrade > globals.SHOW_SHOP_HINT_AT_RUNS
		          && globals.can_afford_cheapest_upgrade (total_stars)
		          && globals.total_upgrades_bought () > 5
		          ) {
			hint_shown [(int)hint_enum.shop] = false;
			runs_since_last_upgrade = 0;
		}
		
		distance_meter.active = true;

		if (globals.game_mode == game_mode_enum.frolic) {
			timer_panel.active = true;
		}

		results_panel.active = false;
		shop_panel.showing = false;
		ending_comic_panel.active = false;
		
		gamestate = gamestate_enum.play; // just have to wait for curtains to come up, now
		
		if (globals.button_highlight) {
			globals.button_highlight.current_button = press_catcher;
			globals.button_highlight.visible = false;
		}	
		open_curtains ();
	}

	void play_headers (bool d)
	{
		left_header.Play (d);
		right_header.Play (d);
	}

	/// <summary>
	/// Players with enough lifetime runs get crab.initially_started set: e.g. 12 runs at 50 stars
	/// per run make 600, which beats a start_at_stars of 500.
	/// </summary>
	void reset_crab ()
	{		
		if (lifetime_runs * globals.CRAB_START_STARS_PER_LIFETIME_RUN > crab.start_at_stars) {
			crab.initially_started = true;
		}
		crab.reset ();
	}
	
	/// <summary>
	/// Adds t seconds to the frolic countdown and flashes the timer.
	/// </summary>
	public void refill_timer (int t)
	{
		frolic_timer += t;
		timer_panel.flash_text ();
		sfx_jukebox.play_by_name ("SFX_Moon_Interface_Frolic_Clock_Increase");
	}

	/// <summary>
	/// Applies a collected pickup by its type; a none type does nothing.
	/// </summary>
	public void get_a_pickup (pickup_behavior s)
	{
		switch (s.type) {
		case pickup_type_enum.star:
			star_count += 1;
			// With the star doubler owned each star counts twice.
			if (globals.item_data [item_enum.star_doubler].current_level > 0) {
				star_count += 1;
			}
			new_vfx (moon.pos, star_collect_vfx_prefab, 0);
			// Throttles the collect sound so fast chains don't stack; the suffix comes from
			// Random.Range(0, 7), i.e. 0 to 6.
			if (Time.timeSinceLevelLoad - time_last_star_collected > globals.MIN_TIME_BETWEEN_STAR_PICKUP_SFX) {
				star_sfx_jukebox.play_by_name ("SFX_Moon_Star_Cer_Collect_" + Random.Range (0, 7));
				time_last_star_collected = Time.timeSinceLevelLoad;
			}
			set_goal_progress (goal_type_enum.stars, star_count);
			if (s.parent_planet != null && s.parent_planet.type == planet_type_enum.rich) {
				increase_goal_progress (goal_type_enum.rich, 1);
			}
			// The counter runs from 0 up to STAR_SFX_FREQUENCY, so with a value of 5 the moon
			// animates on every sixth star; dust pickups reset it.
			if (star_sfx_count >= globals.STAR_SFX_FREQUENCY) {
				if (!moon.frozen) {
					moon.play_an_active_animation ();
				}
				star_sfx_count = 0;
			} else {
				star_sfx_count += 1;
			}
			if (star_count >= globals.STAR_HINT_AT_STARS_COLLECTED) {
				show_hint (hint_enum.star);
			}
			break;
		case pickup_type_enum.dust:
			refill_sneezes (1);
			if (s.parent_planet != null && s.parent_planet.type == planet_type_enum.smokey) {
				// A smokey planet's dust can be taken once; spent keeps it out of add_next_planet
				// while still filling its frequency slot.
				s.parent_planet.pool_state = planet_pool_state_enum.spent;
				increase_goal_progress (goal_type_enum.smokey, 1);
			}
			star_sfx_count = 0;
			show_hint (hint_enum.refill);
			break;
		case pickup_type_enum.time:
			refill_timer (globals.SECONDS_PER_FROLIC_TOKEN);
			show_hint (hint_enum.time_token);
			break;
		}
	}

	/// <summary>
	/// Returns the index of a free pickup, growing the pool by one when all are in use; the
	/// returned entry is reset to type none and parented back under planets_holder, and callers set
	/// its type.
	/// </summary>
	int next_available_pickup ()
	{
		// returns index of pooled available pickup
		int index = -1;
		// An empty pool gets its first entry here, so the returned index is 0.
		if (pickup.Count < 1) {
			pickup.Add ((pickup_behavior)Instantiate (pickup_prefab));
			index = 0;
		} else {
			for (int i = 0; i < pickup.Count; i += 1) {
				if (pickup [i].type == pickup_type_enum.none) {
					index = i;
					i = pickup.Count;
				}
			}
			if (index < 0) {
				index = pickup.Count;
				pickup.Add ((pickup_behavior)Instantiate (pickup_prefab));
				Debug.Log ("new pickup created. count is now " + (index + 1));
			}
		}
		if (index > -1) {
			pickup [index].type = pickup_type_enum.none;
			pickup [index].transform.parent = planets_holder.transform;
		}
		return index;
	}

	// populate planets [p] with pickups around it
	void add_pickups_to_planet (int p)
	{
		// Random.Range on ints excludes max, so stars.min 15 and max 20 yield 15 to 19 pickups;
		// with min equal to max it yields min.
		int starcount = Random.Range (planet [p].stars.min, planet [p].stars.max);
		// A random starting angle within one slot keeps rings from lining up; 8 pickups sit 45
		// degrees apart with offset_offset between 0 and 45.
		float offset_offset = Random.value * 360f / starcount;

		bool max_sneezes_upgraded = globals.item_data [item_enum.max_sneezes].current_level > 0;
		for (int i = 0; i < starcount; i += 1) {
			float offset = 360f / starcount * i;
			int p_index = next_available_pickup ();

			if (planet [p].type == planet_type_enum.smokey && i == 0) { // first pickup is a sneezestar
				pickup [p_index].type = pickup_type_enum.dust;
				pickup [p_index].name = "dust_" + i;
			} else if (planet [p].type == planet_type_enum.record && i == 0 && max_sneezes_upgraded) {
				pickup [p_index].type = pickup_type_enum.dust;
				pickup [p_index].name = "dust_" + i;
			} else if (planet [p].type == planet_type_enum.friend && i == 0 && max_sneezes_upgraded) {
				pickup [p_index].type = pickup_type_enum.dust;
				pickup [p_index].name = "dust_" + i;
			} else {
				pickup [p_index].type = pickup_type_enum.star;
				pickup [p_index].name = "star_" + i;
			}
			pickup [p_index].parent_planet = planet [p];
			pickup [p_index].transform.parent = planet [p].transform;
			pickup [p_index].transform.localPosition = MathP.pol2cart (offset + offset_offset, planet [p].orbit_ring_radius);
		} 


		if (planet [p].type == planet_type_enum.star_cluster) { // add the center parts
			int cluster_index = next_available_pickup ();
			// Center pickup: a time token in frolic, a dust pickup in normal mode when sneezes are
			// upgraded and distance hasn't passed DUST_IN_CLUSTERS_END_DISTANCE, otherwise one
			// more star.
			if (globals.game_mode == game_mode_enum.frolic) {
				pickup [cluster_index].type = pickup_type_enum.time;			
				pickup [cluster_index].name = "time_x";
			} else if (distance > globals.DUST_IN_CLUSTERS_END_DISTANCE || !max_sneezes_upgraded) {
				pickup [cluster_index].type = pickup_type_enum.star;				
				pickup [cluster_index].name = "star_x";
			} else {
				pickup [cluster_index].type = pickup_type_enum.dust;
				pickup [cluster_index].name = "dust_x";
			}
			pickup [cluster_index].parent_planet = planet [p];
			pickup [cluster_index].transform.parent = planet [p].transform;
			pickup [cluster_index].transform.localPosition = Vector3.zero;
		}
	}

	/// <summary>
	/// Tries one random spot at distance dist; if it is rejected the planet stays unplaced and
	/// add_next_planet tries again on a later frame. A diam of 0 means pick a random size within
	/// the planet's size range.
	/// </summary>
	void add_planet (int p, float dist, float diam = 0)
	{
		if (diam == 0) {
			diam = Random.value * (planet [p].size.max - planet [p].size.min) + planet [p].size.min;
		} // else was passed an initial set size

		bool spot_is_good;
		// Heading is the moon's heading turned 180 degrees, plus a random spread of
		// ±NEW_PLANET_POS_VARIANCE degrees.
		float heading = Random.value * globals.NEW_PLANET_POS_VARIANCE * 2 - globals.NEW_PLANET_POS_VARIANCE + moon.heading + 180;
		Vector2 pos = MathP.pol2cart (heading, dist);

		spot_is_good = true;
		if (globals.game_mode == game_mode_enum.normal) { // don't allow from behind earth
			// Rejects spots whose y is above mother earth's y minus the height of her shine.
			if (pos.y > mother_earth.transform.position.y - mother_earth.shine.transform.localScale.y) {
				spot_is_good = false;
			}
		}
		if (spot_is_good) { // don't allow planets within ice wall
			if (ice_wall.active) {
				
				// Half the wall thickness plus half the planet size plus spacing keeps the planet
				// clear of the wall band in y.
				float padded_distance = (ice_wall.transform.localScale.y + diam) / 2 + globals.SPACE_BETWEEN_PLANETS;
				if (Mathf.Abs (pos.y - ice_wall.transform.position.y) < padded_distance) {
					spot_is_good = false;
				}
			}
		}
		if (spot_is_good) { // don't allow planets too close to other planets
			for (int i = 0; i < planet.Count; i += 1) {
				if (planet [i].active) {
					// Compares squared distances to avoid a square root; diameters 4 and 6 with
					// spacing 1 require centers at least 6 apart.
					float padded_distance = (diam + planet [i].diameter) / 2 + globals.SPACE_BETWEEN_PLANETS;
					if (MathP.dist_sqr (pos, planet [i].pos) < padded_distance * padded_distance) {
						spot_is_good = false;
						break;
					}
				}
			}
		}
		if (spot_is_good) {
			planet [p].pos = pos;
			planet [p].active = true;
			planet [p].diameter = diam;
			// Random tilt within ±PLANET_TILT_VARIANCE; gas planets compare orbit_lat with this
			// rot to decide a hat hit.
			planet [p].rot = Random.value * globals.PLANET_TILT_VARIANCE * 2 - globals.PLANET_TILT_VARIANCE;

			add_pickups_to_planet (p);

			// New placements pick up the current sfx mute.
			if (planet [p].audio) {
				planet [p].audio.mute = globals.mute_sfx;
			}
			if (planet [p].orbit_ring.audio) {
				planet [p].orbit_ring.audio.mute = globals.mute_sfx;
			}
		}
	}


	void add_next_planet () // add a one or two planets beyond the game's horizon
	{
		List<int> inactive = new List<int> ();
		for (int i = 0; i < planet.Count; i += 1) {
			// Candidates are pool entries allowed this run but not placed; spent and inactive
			// entries are skipped. One random candidate is tried per call.
			if (!planet [i].active && planet [i].pool_state == planet_pool_state_enum.active) {
				inactive.Add (i);
			}
		}

		if (inactive.Count > 0) {
			add_planet (inactive [Random.Range (0, inactive.Count)], globals.MAXDIST);
		}
	}

	public void moon_ricochet (planet_behavior p)
	{
		// get heading. of angle from planet center toward moon, rotated by twice moon's angle of approach
		float ricochet = 180 + MathP.get_angle (p.transform, moon.transform) * 2 - moon.heading;
		// Reflects the heading about the planet-to-moon direction: angle 90 with heading 270 gives
		// 180 + 180 - 270 = 90, a straight reversal.
		ricochet = ricochet % 360;
		
		moon.heading = ricochet;
	}

	void game_over ()
	{
		// With pressed cleared, sneeze_check sees the press as released, so a spinning or ahh
		// sneeze resolves before the run ends. Stars move into total_stars here, and the game_over
		// state in Update runs once the closing curtains stop.
		pressed = false;
		sneeze_check ();
		Time.timeScale = 1;
		globals.music_jukebox.audio.pitch = 1;
		total_stars += star_count;
		gamestate = gamestate_enum.game_over;
		globals.music_jukebox.fade_out ();
		close_curtains ();
	}

	/// <summary>
	/// True when p lies more than MAXDIST from the origin; compares squares.
	/// </summary>
	public bool out_of_bounds (Vector2 p)
	{
		return (MathP.dist_sqr (p, Vector2.zero) > globals.MAXDIST * globals.MAXDIST);
	}

	public bool planet_active (int p)
	{
		return planet [p].active;
	}

	// planet counting
	int count_of_planet_type (planet_type_enum t)
	{
		// Counts entries that are available or spent, so a spent planet still fills its type's
		// frequency slot and is not replaced during the run.
		int c = 0;
		for (int p = 0; p < planet.Count; p += 1) {
			if (planet [p].type == t &&
			   planet [p].pool_state != planet_pool_state_enum.inactive
			   ) {
				c += 1;
			}
		}
		return c;
	}

	/// <summary>
	/// Returns the last prefab of type t; an unknown type logs and falls back to prefab 0.
	/// </summary>
	planet_behavior get_planet_prefab (planet_type_enum t)
	{
		int d = -1;
		for (int i = 0; i < planet_prefab.Length; i += 1) {
			if (planet_prefab [i].type == t) {
				d = i;
			}
		}
		if (d < 0) {
			Debug.Log ("couldn't find planet type: " + t.ToString ());
			d = 0;
		}
		return planet_prefab [d];
	}

	void hide_all_planets () // and set them to inactive
	{
		// Parks every planet as inactive and frees every pickup, so update_planet_list reuses them
		// next run instead of instantiating.
		for (int i = 0; i < planet.Count; i += 1) {
			planet [i].active = false;
			planet [i].pool_state = planet_pool_state_enum.inactive;
			if (planet [i].audio) {
				planet [i].audio.mute = globals.mute_sfx;
			}
		}
		for (int i = 0; i < pickup.Count; i += 1) {
			pickup [i].type = pickup_type_enum.none;
		}
	}

	// this sets the frequency of random planet types based on total distance
	void set_bad_planet_frequency_by_distance ()
	{
		for (int i = 0; i < planet_prefab.Length; i += 1) {
			if (planet_prefab [i].type == planet_type_enum.sun 
			    || planet_prefab [i].type == planet_type_enum.black_hole
			    ) {
				// Sun and black hole counts grow with distance: a prefab distance of 500 at a run
				// distance of 1600 allows 3, and before the first multiple it is 0.
				planet_prefab [i].frequency = (int)(distance / planet_prefab [i].distance);
			}
		}
	}

	/// <summary>
	/// Steps friend_planet_friend through gamecenter_handler.friend_distance: the friend planet
	/// waits spent until the run passes the next friend's distance, then the index advances and the
	/// planet becomes available for placement. From -1, passing friend_distance[0] sets it to 0;
	/// once hit, the planet is spent again and waits for friend_distance[1].
	/// </summary>
	void update_friend_planet ()
	{
		for (int p = 0; p < planet.Count; p += 1) {
			if (planet [p].type == planet_type_enum.friend) {
				if (friend_planet_friend < 0) {
					// confussed about friends, shut it down
					friend_planet_friend = -1;
					planet [p].pool_state = planet_pool_state_enum.spent;
					planet [p].active = false;
				}

				if (!planet [p].active 
				    && planet [p].pool_state == planet_pool_state_enum.spent
				    && friend_planet_friend + 1 < gamecenter_handler.friend_distance.Count
				    && distance > gamecenter_handler.friend_distance [friend_planet_friend + 1].distance
				    ) {
					friend_planet_friend += 1;
					planet [p].pool_state = planet_pool_state_enum.active;
				}
			}
		}
	}

	/// <summary>
	/// Instances start available but unplaced; num is the list index they are appended at.
	/// </summary>
	planet_behavior make_planet (int t, int n)
	{
		planet_behavior new_planet = (planet_behavior)Instantiate (planet_prefab [t]);
		new_planet.name = "planet_" + n + "_" + planet_prefab [t].type.ToString ();
		new_planet.num = n;

		new_planet.transform.parent = planets_holder.transform;
		new_planet.pool_state = planet_pool_state_enum.active;
		new_planet.active = false;

		if (new_planet.audio) {
			new_planet.audio.mute = globals.mute_sfx;
		}

		return new_planet;
	}

	void activate_or_make_planet (int pp) // pp planet prefab
	{
		bool found = false;
		planet_type_enum t = planet_prefab [pp].type;

		if (planet.Count > 0) {
			for (int i = 0; i < planet.Count; i += 1) {
				// Reuses the first parked instance of the prefab's type; only when none exists is
				// a new one instantiated.
				if (!found && planet [i].type == t && planet [i].pool_state == planet_pool_state_enum.inactive) {
					planet [i].pool_state = planet_pool_state_enum.active;
					found = true;
				}
			}
		}
		if (!found) {
			planet.Add (make_planet (pp, planet.Count));
		}
	}

	/// <summary>
	/// Each prefab whose distance the run has reached and whose type is below its frequency gets
	/// one more pool entry per call, so counts fill up over successive frames.
	/// </summary>
	void update_planet_list ()
	{
		set_bad_planet_frequency_by_distance ();
		for (int p = 0; p < planet_prefab.Length; p += 1) {
			if (distance >= planet_prefab [p].distance 
			    && count_of_planet_type (planet_prefab [p].type) < planet_prefab [p].frequency) {
				activate_or_make_planet (p);
			} 
		}
	}

	/// <summary>
	/// Called every play frame; planets beyond MAXDIST are unplaced, and if the butterfly sat on
	/// one it leaves with it.
	/// </summary>
	void update_planets ()
	{
		update_planet_list ();
		update_friend_planet ();
		add_next_planet ();

		for (int i = 0; i < planet.Count; i += 1) {
			if (planet [i].active && out_of_bounds (planet [i].pos)) {
				planet [i].active = false;
				if (butterfly.planet == i) {
					butterfly.planet = -1;
					butterfly.active = false;
				}
			}
		}
	}

	/// <summary>
	/// Drives each active pickup's PerformUpdate once per play frame.
	/// </summary>
	void update_pickups ()
	{
		for (int i = 0; i < pickup.Count; i += 1) {
			if (pickup [i].active) {
				pickup [i].PerformUpdate ();
			}
		}
	}

	/// <summary>
	/// Finds the closest placed basic planet with a higher y than the orbited planet, or than the
	/// moon when free; returns -1 when none is ahead, which makes the butterfly fly off.
	/// </summary>
	int next_nearest_basic_planet ()
	{
		int t = -1;
		float d = 0f;
		Vector2 from_pos = new Vector2 ();
		if (this.moon.planet > -1) {
			from_pos = planet [this.moon.planet].transform.position;
		} else {
			from_pos = this.moon.pos;
		}
		for (int i = 0; i < planet.Count; i += 1) {
			if (planet [i].active && planet [i].type == planet_type_enum.basic) {
				if (planet [i].transform.position.y > from_pos.y) {
					float nd = MathP.dist_sqr (from_pos, planet [i].transform.position);
					if (t < 0 || nd < d) {
						t = i;
						d = nd;
					}
				}
			}
		}
		return t;
	}

	/// <summary>
	/// Angle from the moon to the closest placed planet of any type, or 0 when none is placed.
	/// </summary>
	public float angle_to_nearest_planet ()
	{
		int t = -1;
		float d = 0f;
		for (int i = 0; i < planet.Count; i += 1) {
			if (planet [i].active) {
				float nd = MathP.dist_sqr (moon.pos, planet [i].transform.position);
				if (t < 0 || nd < d) {
					t = i;
					d = nd;
				}
			}
		}
		if (t > -1) {
			return MathP.get_angle (moon.pos, planet [t].transform.position);
		}
		return 0;
	}

	/// <summary>
	/// impact, ui_impact, sneeze_puff and text_explosion are single reused instances: each call
	/// moves and restarts one, cutting off any earlier play.
	/// </summary>
	public void new_impact (Vector2 v)
	{
		impact.transform.position = v;
		impact.transform.eulerAngles = new Vector3 (0, 0, Random.Range (0, 360));
		impact.reset ();
	}

	public void new_ui_impact (button_behavior b)
	{
		ui_impact.transform.position = b.gameObject.transform.position;
		ui_impact.transform.eulerAngles = new Vector3 (0, 0, Random.Range (0, 360));
		ui_impact.reset ();
	}
	
	public void new_sneeze_puff (Vector3 v, float rot = 0)
	{
		sneeze_puff.transform.position = v;
		sneeze_puff.transform.eulerAngles = new Vector3 (0, 0, rot);
		sneeze_puff.reset ();
	}

	public void new_text_explosion (Vector2 v, float r, string t)
	{
		text_explosion.transform.position = v;
		text_explosion.transform.eulerAngles = new Vector3 (0, 0, r);
		text_explosion.text = t;
		text_explosion.reset ();
	}

	/// <summary>
	/// Unlike the effects above, each call instantiates a new particle system, parented to
	/// planets_holder so it scrolls with the world.
	/// </summary>
	public void new_vfx (Vector2 v, ParticleSystem p, float rot = 0)
	{
		ParticleSystem ps = (ParticleSystem)Instantiate (p);
		ps.transform.position = v;
		ps.transform.parent = planets_holder.transform;
		ps.transform.eulerAngles = new Vector3 (0, 0, rot);
		ps.name = "vfx";
	}
	
	/// <summary>
	/// Text sits one ring radius up and one to the left when left_side is true, otherwise to the
	/// right, tilted +30 or -30 degrees to match.
	/// </summary>
	public void new_planet_impact_text (planet_behavior p, bool left_side)
	{
		Vector2 tv = p.pos + new Vector2 (left_side ? -p.orbit_ring_radius : p.orbit_ring_radius, p.orbit_ring_radius);
		new_text_explosion (tv, left_side ? 30 : -30, globals.planet_impact_text [(int)p.type].random);
	}

	/// <summary>
	/// Emits at most one flame per FLAME_FREQUENCY seconds and stops after count_max flames until
	/// flame_count is reset.
	/// </summary>
	public void flame_check ()
	{
		if (flame_count >= flame_prefab.count_max
		    || Time.time < last_flame_time + globals.FLAME_FREQUENCY) {
			return;
		}    
		
		float heading;
		flame_behavior f = (flame_behavior)Instantiate (flame_prefab);
		f.transform.position = moon.transform.position + new Vector3 (0, 0, 0.5f);
		if (moon.planet < 0) {
			heading = moon.heading;
		} else {
			// In orbit the flame points along the orbit tangent: the angle toward the planet
			// turned 90 degrees one way or the other by orbit direction.
			heading = MathP.get_angle (moon.transform, planet [moon.planet].transform) + 90 * (moon.clockwise ? -1 : 1);
		}
		f.transform.eulerAngles = new Vector3 (0, 0, heading);
		f.transform.parent = planets_holder.transform;
		f.name = "flame";
		flame_count += 1;
		last_flame_time = Time.time;
	}

	/// <summary>
	/// The world moves instead of the moon; distance is the negated y of planets_holder, so it
	/// changes only while the moon flies free or rides a comet.
	/// </summary>
	public void move_planets_holder ()
	{
		if (moon.planet < 0) {	
			planets_holder.transform.position += (Vector3)moon.velocity * Time.deltaTime;
			distance = -planets_holder.transform.position.y;
		} else if (planet [moon.planet].type == planet_type_enum.comet) {
			move_comet ();

			if (comet_velocity != Vector2.zero) {
				planets_holder.transform.position -= (Vector3)comet_velocity * Time.deltaTime;
				distance = -planets_holder.transform.position.y;
			}
		} else if (MathP.dist_sqr (planet [moon.planet].pos, Vector2.zero) > 0.01f) {
			// While orbiting, the holder moves by -2 times the orbited planet's pos per second
			// until that pos lies within 0.1 of the origin.
			planets_holder.transform.position -= (Vector3)planet [moon.planet].pos * Time.deltaTime * 2;
		}

		// The start hint waits until the opening jump stops rising and free bounces are used up.
		if (moon.jumping != jump_state_enum.rising &&  moon.free_bounce < 1) {
			if (globals.game_mode == game_mode_enum.frolic) {
				show_hint (hint_enum.frolic_start);
			} else {
				show_hint (hint_enum.start);
			}
		}

		if (moon.jumping == jump_state_enum.none && sneezes > 0) {
			// Passes false so the press that closes the jump hint also counts as a tap.
			show_hint (hint_enum.jump, false);
		}

		// Distance and record goals keep only their highest value via set_goal_progress.
		set_goal_progress (goal_type_enum.distance, distance);
		set_goal_progress (goal_type_enum.record, distance);
	}

	/// <summary>
	/// go() calls set_time_scale after move_moon, so pausing from press_check freezes time in the
	/// same frame; Update then runs the pause menu instead of go.
	/// </summary>
	void pause ()
	{
		gamestate = gamestate_enum.pause;
		pause_panel.active = true;
		goals_panel.active = true;
		music_toggle.active = true;
		sfx_toggle.active = true;
		
		if (globals.button_highlight) {
			globals.button_highlight.visible = true;
			globals.button_highlight.current_button = pause_panel.resume_button;
		}
		sfx_jukebox.play_by_name ("Interface_Moon_Game_Paused");
	}

	/// <summary>
	/// tap is true only on the first frame of a press_catcher press, since pressed remembers the
	/// previous frame; held three frames gives tap true, false, false. Pausing takes priority, and
	/// a caught or click-ignoring moon clears both flags.
	/// </summary>
	void press_check ()
	{
		if (pause_button.clicked || Input.GetKeyDown (KeyCode.Escape) || Input.GetKeyDown (KeyCode.Menu)) {
			if (pause_button.active) {
				new_ui_impact (pause_button);
			}
			pause ();
		} else if (moon.caught || moon.ignore_clicks) {
			tap = false;
			pressed = false;
		} else if (press_catcher.pressed) {
			if (pressed) {
				tap = false;
			} else {
				tap = true;
			}
			pressed = true;
		} else {
			pressed = false;
			tap = false;		
		}
	}

	/// <summary>
	/// Handles a tap while orbiting. On a comet each tap is a hop that pushes the comet away from
	/// the moon's side and uses one of comet_countdown hops; on other planets the moon leaves orbit
	/// at orbit_lat.
	/// </summary>
	public void sneeze_in_orbit ()
	{
		planet_behavior p = planet [moon.planet];

		if (p.type == planet_type_enum.comet) {
			if (comet_countdown > 0) {
				comet_dz = globals.JUMP_INITIAL_ZSPEED;
				// Moon minus comet gives the push direction; hops add up, so several hops the same
				// way build speed.
				comet_velocity += (Vector2)(moon.transform.position - p.transform.position) * globals.COMET_FLY_SPEED;

				comet_countdown -= 1;
				p.update_comet_flame_color (comet_countdown);
				new_sneeze_puff (moon.transform.position, orbit_lat);
				moon.sfx_jukebox.play_from_set ("sneeze");
				moon.choo ();

				sfx_jukebox.play_by_name ("SFX_Moon_Comet_Hop");
				sfx_jukebox.play_by_name ("Speech_FX_Comet_Idle_" + Random.Range (0, 6));
				if (comet_countdown == 0) {
					sfx_jukebox.play_by_name ("SFX_Moon_Comet_Out_Of_Gas");
					sfx_jukebox.play_by_name ("Speech_FX_Comet_Crashing");
				}
			} else {
				moon.play_animation ("sniffle");
			}
		} else {
			moon.rot = orbit_lat;

			// A gas planet gives extra speed only when the moon is within GAS_GIANT_HAT_RANGE
			// degrees of the planet's tilt, and is then spent for the run.
			float delta_angle = Mathf.DeltaAngle (orbit_lat, p.rot);
			if (p.type == planet_type_enum.gas && Mathf.Abs (delta_angle) < globals.GAS_GIANT_HAT_RANGE) {
				p.pool_state = planet_pool_state_enum.spent;
				moon.speed += globals.GAS_GIANT_SPEED_BOOST;
				moon.start_jump ();
				increase_goal_progress (goal_type_enum.gas, 1);
				p.play_animation ("attack");
				sfx_jukebox.play_by_name ("SFX_Moon_Top_Hat_Explosion");
				sfx_jukebox.play_by_name ("Speech_FX_Gas_Hat_Explode_0");
				moon.sfx_jukebox.play_from_set ("moving_fast");
			} else {
				moon.sfx_jukebox.play_from_set ("sneeze");
			}
			moon.launch (0, orbit_lat);
			p.leave_orbit ();
			// Clearing moon.planet after leave_orbit puts move_moon back on its free-flight path.
			moon.planet = -1;
			new_sneeze_puff (moon.pos, moon.rot);
			moon.choo ();
		}
	}

	/// <summary>
	/// The (int) cast truncates the float count for the panel.
	/// </summary>
	void use_sneeze_token ()
	{
		sneezes -= 1;
		sneezes_panel.tween_sneeze_token ((int)sneezes, true);
	}

	/// <summary>
	/// Released while spinning: launches at the aimed upgrade's speed along moon.rot and spends a
	/// token.
	/// </summary>
	public void aimed_sneeze ()
	{
		new_sneeze_puff (moon.pos, moon.rot);
		moon.sfx_jukebox.audio.Stop ();
		moon.sfx_jukebox.play_from_set ("sneeze");
		moon.launch (globals.item_data [item_enum.aimed].current_value, moon.rot);
		use_sneeze_token ();
		moon.choo ();
	}

	/// <summary>
	/// Launches along heading 0 at base speed and spends a token; zeroing crab.speed makes the crab
	/// accelerate again from rest.
	/// </summary>
	public void jump_sneeze ()
	{
		new_sneeze_puff (moon.pos, 0);
		moon.sfx_jukebox.audio.Stop ();
		moon.sfx_jukebox.play_from_set ("jump");
		moon.launch (moon.base_launch_speed, 0);
		moon.start_jump ();
		use_sneeze_token ();
		moon.choo ();

		crab.speed = 0;
	}

	/// <summary>
	/// Runs after press_check each play frame and maps input to sneeze actions; nothing happens
	/// while a jump is in progress.
	/// </summary>
	public void sneeze_check ()
	{
		if (moon.jumping != jump_state_enum.none) {
			return;
		}
		if (tap) {
			if (globals.game_mode == game_mode_enum.frolic) {
				// hack to make mama hide behind frozen moon
				mother_earth.gameObject.SetActiveRecursively (false);
			}
			// A tap does the first matching action: leave orbit, chip at the ice, sniffle when out
			// of sneezes, or begin a sneeze.
			if (moon.planet > -1) {
				sneeze_in_orbit ();
			} else if (moon.frozen) {
				moon.thaw_tap ();
				// The vfx shows whether the tap freed the moon: a thaw puff while still frozen, a
				// breakout once thawed.
				if (moon.frozen) {
					new_vfx (moon.pos, thaw_vfx_prefab);
				} else {
					new_vfx (moon.pos, breakout_vfx_prefab);
				}
			} else if (sneezes < 1) {
				moon.play_animation ("sniffle");
				sneezes_panel.tween_sneeze_token (0, false);
			} else {
				moon.start_sneeze ();
			}
		} else if (!pressed) {
			if (moon.sneeze_state == sneeze_enum.spinning) {
				aimed_sneeze (); // release while spinning aims the sneeze
			} else if (moon.sneeze_state == sneeze_enum.ahh) {
				jump_sneeze ();
			}
		} else if (moon.sneeze_state == sneeze_enum.forced) {
			jump_sneeze ();
		}
	}

	/// <summary>
	/// Does nothing when already full; otherwise adds n, clamps to the upgrade maximum and tweens
	/// the token at index sneezes - 1. Goal progress counts n even when clamped, e.g. 2 of 3 plus 2
	/// records 2 but ends at 3.
	/// </summary>
	public void refill_sneezes (float n)
	{
		if (sneezes == globals.item_data [item_enum.max_sneezes].current_value) {
			return;
		}
		sneezes += n;
		increase_goal_progress (goal_type_enum.sneezes, n);
		if (sneezes > globals.item_data [item_enum.max_sneezes].current_value) {
			sneezes = globals.item_data [item_enum.max_sneezes].current_value;
		}
		sfx_jukebox.play_by_name ("SFX_Moon_Interface_Sneeze_Counter_Threshold");
		moon.sfx_jukebox.play_from_set ("sneeze_gained");
		moon.play_animation ("sneeze_laugh");
		new_vfx (moon.pos, sneeze_collect_vfx_prefab);
		sneezes_panel.tween_sneeze_token ((int)sneezes - 1, false);
	}

	/// <summary>
	/// Random point in a square of half-width m around zero.
	/// </summary>
	Vector2 random_xy (float m)
	{
		float x = Random.Range (-m, m);
		float y = Random.Range (-m, m);		
		return new Vector2 (x, y);
	}

	void move_comet ()
	{
		// only called when moon is orbiting them
		if (moon.planet < 0 || planet [moon.planet].type != planet_type_enum.comet) {
			Debug.Log ("move comet erroneously called on planet " + moon.planet);
			return;
		}	
		planet_behavior p = planet [moon.planet];

		// comet_dz grows by half the jump upgrade value per second; z moves only while comet_dz is
		// positive or z is above COMET_MAX_Z, otherwise the comet drifts in x and y alone.
		comet_dz += globals.item_data [item_enum.jump].current_value * Time.deltaTime / 2;
		if (comet_dz > 0 || p.transform.localPosition.z > globals.COMET_MAX_Z) {
			p.transform.localPosition += new Vector3 (comet_velocity.x, comet_velocity.y, comet_dz) * Time.deltaTime;
		} else {
			p.transform.localPosition += new Vector3 (comet_velocity.x, comet_velocity.y, 0) * Time.deltaTime;
		}
		// Ring spin follows comet speed, e.g. a speed of 3 gives 30.
		p.orbit_ring_rot_speed = comet_velocity.magnitude * 10;

		// Comet crash: the planet is unplaced, its drag and ring speed restored from the prefab
		// for the next use, and the moon launched along the comet's velocity.
		if (p.transform.localPosition.z > 0 && comet_dz > 0) {
			p.active = false;
			p.drag = get_planet_prefab (planet_type_enum.comet).drag;
			p.orbit_ring_rot_speed = get_planet_prefab (planet_type_enum.comet).orbit_ring_rot_speed;

			comet_explosion.transform.position = p.transform.position;
			comet_explosion.reset ();

			moon.launch (comet_velocity.magnitude, MathP.get_angle (Vector2.zero, comet_velocity));
			moon.start_jump ();
			moon.planet = -1;
			sfx_jukebox.play_by_name ("SFX_Moon_Comet_Explode");
			sfx_jukebox.play_by_name ("Speech_FX_Comet_Crash");
		} else if (comet_countdown < 1 && Time.timeSinceLevelLoad > next_comet_smoke_time) {
			new_vfx ((Vector2)p.transform.position + random_xy (1), comet_smoke_vfx_prefab);
			next_comet_smoke_time = Time.timeSinceLevelLoad + globals.COMET_SMOKE_FREQUENCY;
		}
	}

	/// <summary>
	/// Moves the butterfly target to the next basic planet ahead; with none, it takes off and
	/// records its y so a later basic hit at or above that point keeps the combo.
	/// </summary>
	void move_butterfly ()
	{
		butterfly.planet = next_nearest_basic_planet ();
		if (butterfly.planet > -1) {
			// Target sits in front of the planet by its radius in z.
			butterfly.target_pos = (Vector3)planet [butterfly.planet].local_pos + new Vector3 (0, 0, -planet [butterfly.planet].planet_radius);
		} else { // butterfly flies away, and didn't get caught
			butterfly.takeoff = true;
			butterfly.takeoff_y = butterfly.transform.localPosition.y;
			butterfly.active = false;
			new_vfx (butterfly.transform.position, butterfly_escape_vfx_prefab);
		}
	}

	/// <summary>
	/// Returns zero while free or before any planet exists.
	/// </summary>
	public Vector2 moon_planet_pos ()
	{
		if (moon.planet < 0 || planet.Count < 1) {
			return Vector2.zero;
		}
		return planet [moon.planet].transform.position;
	}

	/// <summary>
	/// Per-frame moon logic: caught handling, the first launch, orbit motion, sun bounces, capture
	/// by new planets, jump-over goals, then input and the final move. press_check and sneeze_check
	/// run after captures, so a tap acts on the state set up this frame.
	/// </summary>
	void move_moon ()
	{
		// Caught: frolic lerps the omega sneeze flight, otherwise the moon is pulled to the crab;
		// input is still polled so pause works.
		if (moon.caught) {
			if (globals.game_mode == game_mode_enum.frolic) {
				if (moon.sneeze_state == sneeze_enum.omega_choo) {
					// Progress rises by deltaTime, so the flight from start to destination lasts
					// about one second of scaled time before the run ends.
					omega_sneeze_progress += Time.deltaTime;
					moon.transform.position = Vector3.Lerp (omega_sneeze_start, omega_sneeze_destination, omega_sneeze_progress);
					if (omega_sneeze_progress > 1) {
						game_over ();
					}
				}
			} else {
				moon.transform.position = Vector3.SmoothDamp (moon.transform.position, crab.grabbed_spot.transform.position, ref caught_dpos, 0.5f);
			}
			press_check ();
			return;
		}

		// First play frame: an automatic jump sneeze that costs no token.
		if (!moon.started) {
			moon.launch (moon.base_launch_speed, 0);
			moon.start_jump ();
			moon.choo ();
			new_sneeze_puff (moon.pos, 0);
			moon.sfx_jukebox.play_from_set ("jump");
			moon.started = true;
			if (globals.game_mode == game_mode_enum.frolic) {
				// transition into song handled in frolic_comic_panel click
			} else {
				crab.play_animation ("missed_grab");
				sfx_jukebox.play_by_name ("Speech_FX_Crab_Opening");
			}
			globals.music_jukebox.play_by_name ("Music_Moon_Gameplay_1");
		}

		if (moon.planet > -1) {
			planet_behavior p = planet [moon.planet];

			// A sun holds no orbit: the moon is bounced back out, flames are re-armed by
			// flame_count = 0, and suns_in_a_row counts toward an achievement at exactly five.
			if (p.type == planet_type_enum.sun) {
				sfx_jukebox.play_by_name ("SFX_Moon_Sun_Sizzle");
				sfx_jukebox.play_by_name ("Speech_FX_Sun_Hit_" + Random.Range (0, 1));
				moon.play_animation_from_set ("hurt");
				moon.sfx_jukebox.play_from_set ("sun_burn");
				moon.launch (0, orbit_lat);
				moon.start_jump ();
				moon.planet = -1;
				flame_count = 0;
				if (moon.velocity.y < 0) {
					gamecenter_handler.report_achievement ("sun_up", 1);
				}
				suns_in_a_row += 1;
				if (suns_in_a_row == 5) {
					gamecenter_handler.report_achievement ("sun_bounce", 1);
				}
				increase_goal_progress (goal_type_enum.sun, 1);
				show_hint (hint_enum.sun);
			} else {
				// in orbit
				float diameter;

				if (p.type == planet_type_enum.black_hole) {
					diameter = globals.MOON_DIAMETER / 2; // /2 since .eq_dist for white hole is diameter of it's new big_planet
				} else {
					// Center-to-center orbit distance: half of moon diameter plus planet diameter.
					diameter = (globals.MOON_DIAMETER + p.diameter) / 2;
				}

				// orbit_lat advances by speed / diameter treated as radians per second and
				// converted to degrees: speed 10 on a planet of diameter 5 at 60 fps moves about
				// 1.9 degrees per frame, reversed when not clockwise. Drag then bleeds speed
				// linearly.
				orbit_lat += moon.speed / p.diameter * Mathf.Rad2Deg * Time.deltaTime * (moon.clockwise ? 1 : -1);
				moon.speed -= p.drag * Time.deltaTime;

				// orbit_spring blends from the current moon-to-planet distance to the orbit
				// distance so capture doesn't snap.
				if (orbit_spring < 1) {
					diameter = Mathf.Lerp (Vector2.Distance (moon.pos, p.pos), diameter, orbit_spring);
					orbit_spring += Time.deltaTime / globals.ORBIT_SPRING_DURATION;
				}
		
				// Any frame in a non-sun orbit breaks the sun streak.
				suns_in_a_row = 0;
				moon.pos = p.pos - MathP.pol2cart (orbit_lat, diameter);

				if (Mathf.Abs (Mathf.DeltaAngle (orbit_lat, 0)) < 15) {
					show_hint (hint_enum.orbit, false);
				}
				if (p.type == planet_type_enum.fast) {
					// The fast-planet goal counts seconds spent orbiting.
					increase_goal_progress (goal_type_enum.fast, Time.deltaTime);
				}
			}
			// last_planet_type updates every orbit frame, so this fires on the first frame of a
			// rich orbit that follows a fast one.
			if (p.type == planet_type_enum.rich && last_planet_type == planet_type_enum.fast) {
				gamecenter_handler.report_achievement ("fast_to_rich", 1);
			}
			last_planet_type = p.type;
			
		} else if (moon.jumping != jump_state_enum.rising) { // not in orbit, check if we hit a new planet
			bool on_a_planet = false;
			for (int i = 0; i < planet.Count; i += 1) {

				// Star clusters are excluded from capture.
				if (planet [i].active && planet [i].type != planet_type_enum.star_cluster) {
					float dist = Vector3.Distance (planet [i].transform.position, moon.transform.position);
					float delta_angle = Mathf.DeltaAngle (moon.heading, MathP.get_angle (moon.pos, planet [i].pos));
					float diameter;
					// Capture radius: suns and a frozen moon use planet_radius plus half the moon;
					// the butterfly planet gets extra reach from the basic_planet upgrade.
					if (planet [i].type == planet_type_enum.sun || moon.frozen) {
						diameter = planet [i].planet_radius + globals.MOON_DIAMETER / 2;
					} else if (i == butterfly.planet) { // feeling generous
						diameter = planet [i].diameter / 2 + globals.MOON_DIAMETER + globals.item_data [item_enum.basic_planet].current_value;
					} else {
						diameter = planet [i].diameter / 2 + globals.MOON_DIAMETER;
					}

					// delta_angle under 90 degrees means the moon is heading toward the planet
					// rather than away; its sign sets the orbit direction.
					if (dist < diameter) {
						// hit
						if (moon.free_bounce > 0) {
							// Free bounces use up the contact without orbiting.
							on_a_planet = true;
							moon.planet_bounce_check ();
						} else if (Mathf.Abs (delta_angle) < 90) {
							on_a_planet = true;
							// Touching a planet re-arms freezing, so the next ice wall can freeze
							// the moon again.
							moon.freeze_proof = false;
							if (moon.frozen && planet [i].type != planet_type_enum.black_hole) { // if you're stuck in a black_hole, you're screwed
								// A frozen moon bounces off instead of orbiting, and a sun also
								// thaws it.
								moon_ricochet (planet [i]);
								new_vfx (moon.pos, thaw_vfx_prefab);
								increase_goal_progress (goal_type_enum.frozen, 1);
								if (planet [i].type == planet_type_enum.sun) {
									moon.thaw_tap ();

									sfx_jukebox.play_by_name ("SFX_Moon_Sun_Sizzle");
									sfx_jukebox.play_from_set ("sun_hit_speech");
									moon.sfx_jukebox.play_by_name ("Speech_FX_Moon_Ice_Sun_Sizzle");
								}
								sfx_jukebox.play_by_name ("SFX_Moon_Ice_Bounce");

							} else {
								if (delta_angle < 0) {
									moon.clockwise = false;
								} else {
									moon.clockwise = true;
								}
								// Capture: the planet becomes the orbit target and the rest of the
								// loop is skipped by i = planet.Count below.
								moon.planet = i;
								moon.last_planet_orbited = i;
								planet [i].get_hit ();
								new_impact (moon.pos);
								// Impact text shows on about half of hits.
								if (Random.Range (0, 2) > 0) {
									new_planet_impact_text (planet [i], moon.pos.x > planet [i].pos.x);
								}
								moon.planet_bounce_check (); // does free_bounce
								moon.sneeze_state = sneeze_enum.none;

								// Each capture sets a floor on moon speed; a butterfly combo
								// raises it by the combo count, e.g. min_speed 5 at combo 3
								// becomes 8.
								float min_speed = planet [i].min_speed;
								switch (planet [i].type) {
								case planet_type_enum.basic : 
									if (i == butterfly.planet) { // find butterfly above
										combo += 1;
										// With a refill interval N, every N-th combo refills;
										// other combos play the sound numbered by combo mod N.
										if (globals.game_mode == game_mode_enum.frolic && combo % globals.TIME_REFILL_COMBO == 0) {
											refill_timer (globals.SECONDS_PER_FROLIC_TOKEN);
										}
										if (combo % globals.SNEEZE_REFILL_COMBO == 0) {
											refill_sneezes (1);
											sfx_jukebox.play_by_name ("SFX_Moon_Interface_Combo_10");
										} else {
											sfx_jukebox.play_by_name ("SFX_Moon_Interface_Combo_" + (combo % globals.SNEEZE_REFILL_COMBO));
										}
										if (combo > best_combo_this_run) {
											best_combo_this_run = combo;
										}
										
										min_speed += combo;
										move_butterfly ();

										set_goal_progress (goal_type_enum.combo, combo);

										if (globals.item_data [item_enum.max_sneezes].current_level > 0) {
											show_hint (hint_enum.combo_refill);
										} else {
											show_hint (hint_enum.combo);
										}
									} else { // basic planet doesn't have butterfly; spawn it
										// Combo restarts at 1 unless the butterfly had taken off
										// and this planet is at or above its takeoff y.
										if (!butterfly.takeoff || planet [i].transform.localPosition.y < butterfly.takeoff_y) {
											combo = 1;
										} // else it was a planet behind, they kept the same combo going
										butterfly.takeoff = false;
										butterfly.active = true;
										butterfly.transform.position = (Vector3)planet [i].pos + new Vector3 (0, 0, -planet [i].planet_radius);
										sfx_jukebox.play_by_name ("SFX_Moon_Interface_Combo_1");
										move_butterfly ();
									}
									sfx_jukebox.play_from_set ("basic_hit_speech");
									sfx_jukebox.play_from_set ("basic_hit_sfx");
						
									break; 
								case planet_type_enum.fast : 
									show_hint (hint_enum.fast);
									sfx_jukebox.play_from_set ("speed_hit_speech");
									sfx_jukebox.play_from_set ("speed_hit_sfx");
									break; 
								case planet_type_enum.rich : 
									show_hint (hint_enum.rich);
									sfx_jukebox.play_from_set ("rich_hit_speech");
									sfx_jukebox.play_from_set ("rich_hit_sfx");
									break; 
								case planet_type_enum.comet :
									planet [i].pool_state = planet_pool_state_enum.spent; // only one go-round per run
									comet_velocity = Vector2.zero;
									// Comet setup: fresh velocity and hop count; the moon rides it
									// until it crashes in move_comet.
									comet_dz = globals.JUMP_INITIAL_ZSPEED;
									comet_countdown = globals.COMET_COUNTDOWN_START;
									planet [i].update_comet_flame_color (comet_countdown);
									increase_goal_progress (goal_type_enum.comet, 1);
									show_hint (hint_enum.comet);
									sfx_jukebox.play_by_name ("Speech_FX_Comet_Contact");
									sfx_jukebox.play_by_name ("SFX_Moon_Comet_Contact");
									break; 
								case planet_type_enum.gas :
									show_hint (hint_enum.gas);
									sfx_jukebox.play_from_set ("gas_hit_speech");
									sfx_jukebox.play_from_set ("gas_hit_sfx");
									break; 
								case planet_type_enum.smokey :
									show_hint (hint_enum.smokey);
									sfx_jukebox.play_from_set ("smoke_hit_speech");
									sfx_jukebox.play_from_set ("smoke_hit_sfx");
									break; 
								case planet_type_enum.record :
									// Record and friend planets are one-shot per placement; the
									// friend is re-armed by update_friend_planet.
									planet [i].pool_state = planet_pool_state_enum.spent;
									show_hint (hint_enum.record);
									sfx_jukebox.play_by_name ("SFX_Record_Planet_Hit");
									break; 
								case planet_type_enum.friend :
									planet [i].pool_state = planet_pool_state_enum.spent;
									show_hint (hint_enum.record);
									sfx_jukebox.play_by_name ("SFX_Record_Planet_Hit");
									break; 
								case planet_type_enum.black_hole :
									show_hint (hint_enum.black_hole);
									moon.sfx_jukebox.play_from_set ("in_blackhole");
									moon.play_animation ("caught");
									break; 
								}	
								if (moon.speed < min_speed) {
									moon.speed = min_speed;
								}
								// Orbit starts from the angle between planet and moon at impact,
								// with the spring reset to 0.
								orbit_lat = MathP.get_angle (planet [i].pos, moon.pos);
								orbit_spring = 0; 
								moon.heading = 0;
								sfx_jukebox.play_by_name ("SFX_Moon_Hit_Planet_" + Random.Range (0, 3));

								i = planet.Count;
							}
						}
					}
				}
			}
			if (!on_a_planet) {
				moon.last_planet_orbited = -1;
			}
		}	

		// While jumping free, passing within a planet's radius counts one jump goal;
		// last_planet_jumped stops the same planet counting again on following frames.
		if (moon.jumping != jump_state_enum.none && moon.planet < 0) {
			for (int i = 0; i < planet.Count; i += 1) {
				if (planet [i].active && planet [i].type != planet_type_enum.star_cluster) {
					float dist = Vector2.Distance (planet [i].transform.position, moon.transform.position);
					if (dist < planet [i].planet_radius && moon.last_planet_jumped != i) {
						moon.last_planet_jumped = i;
						increase_goal_progress (goal_type_enum.jump, 1);
					}
				}
			}
		}

		press_check ();
		sneeze_check ();
		if (moon.planet > -1
		    && planet [moon.planet].type == planet_type_enum.comet) { // comet calcs moon pos
			// On a comet the moon's transform is set from pos at the comet's z instead of calling
			// moon.move.
			moon.transform.position = new Vector3 (moon.pos.x, moon.pos.y, planet [moon.planet].transform.position.z);
		} else {
			moon.move ();
		}

		flame_check ();

		// The listener follows the moon; it stays put while the moon is caught because of the
		// early return above, which move_crab relies on to end the chase.
		listener.transform.position = moon.transform.position;
	}

	/// <summary>
	/// Crab's y within its parent.
	/// </summary>
	public float crab_distance ()
	{
		return crab.transform.localPosition.y;
	}

	bool orbiting_a_comet ()
	{
		if (moon.planet > -1 && planet [moon.planet].type == planet_type_enum.comet) {			
			return true;
		}
		return false;
	}

	/// <summary>
	/// Pursuer logic for normal mode: the crab starts by time, distance or stars, accelerates
	/// toward max_speed, and catches the moon within one unit unless a sneeze is left.
	/// </summary>
	void move_crab ()
	{
		// if moon is caught, move slowly behind moon
		if (moon.caught) {
			// After a catch, once the grab ends and no continue panel is up, crab and moon slide
			// down at three times max speed until the crab falls beyond the listener's audio
			// range, which ends the run.
			if (!crab.is_grabbing () && !continue_panel.active) {
				crab.transform.position -= new Vector3 (0, crab.max_speed * 3 * Time.deltaTime);
				moon.transform.position -= new Vector3 (0, crab.max_speed * 3 * Time.deltaTime);
				if (crab.transform.position.y < listener.transform.position.y - crab.audio.maxDistance) {
					globals.music_jukebox.fade_out ();
					sfx_jukebox.play_by_name ("Music_Stinger_Lose");
					game_over (); // chase stops, you didn't make it
				}
			}
			return;
		}
		// The crab never sits above the moon: if it is, it snaps to the moon's position.
		if (crab.transform.position.y > moon.pos.y) {			
			// crab gets X position of moon if the moon gets far ahead in X
			crab.transform.position = new Vector3 (moon.pos.x, moon.pos.y, crab.transform.position.z);
		} else {
			if (!crab.started) {
				// see if the crab should start
				crab.countdown -= Time.deltaTime;
				if (crab.countdown < 0) {
					crab.started = true;
				} else if (distance > crab.start_at_distance) {
					crab.started = true;
				} else if (star_count + lifetime_runs * globals.CRAB_START_STARS_PER_LIFETIME_RUN > crab.start_at_stars) {
					crab.started = true;
				}

				// Starting shows the crab comic, at most once per save.
				if (crab.started) {
					show_crab_comic ();
				}
			} else if (crab.speed < crab.max_speed) {
				// Acceleration scales with distance but never below 100: dspeed 0.01 at distance
				// 50 adds 1 per second each second, at 400 it adds 4.
				float dspeed = distance > 100 ? distance : 100;
				crab.speed += crab.dspeed * dspeed * Time.deltaTime; // base acceleration [mps/s]
				if (crab.speed > crab.max_speed) {
					crab.speed = crab.max_speed; // cap speed
				}
			}
			Vector3 crab_pos = crab.transform.position;
			crab_pos += new Vector3 (0, crab.speed * Time.deltaTime, 0);
			crab.transform.position = new Vector3 (moon.pos.x, crab_pos.y, crab_pos.z);
		}

		// A catch needs the moon within 1 unit, z above -1, not rising and not riding a comet.
		if (Vector2.Distance (crab.transform.position, moon.pos) < 1) {	
			if (moon.transform.position.z > -1 && moon.jumping != jump_state_enum.rising && !orbiting_a_comet ()) {
				if (moon.planet > -1) {
					planet [moon.planet].leave_orbit ();
					moon.planet = -1;
				}
				// A spare sneeze escapes automatically and costs a token.
				if (sneezes > 0 && !moon.frozen) {
					crab.play_animation ("missed_grab");
					jump_sneeze ();
					gamecenter_handler.report_achievement ("auto_sneeze", 1);
				} else {
					sfx_jukebox.play_by_name ("Speech_FX_Moon_Captured_1");
					sfx_jukebox.play_by_name ("Speech_FX_Crab_Capture");
					moon.caught = true;
					moon.speed = 0;
					crab.play_animation ("grab");
					moon.play_animation ("caught");

					// The continue panel appears only with the max_sneezes upgrade; otherwise the
					// slide-away in the caught branch ends the run.
					if (globals.item_data [item_enum.max_sneezes].current_level > 0) {
						continue_panel.active = true;
						gamestate = gamestate_enum.show_continue;
						sfx_jukebox.play_by_name ("SFX_Moon_Interface_Hint_Open");
					}
				}
			}
		}
	}
	
	void show_ending_comic ()
	{
		mute_loops (true);
		ending_comic_panel.active = true;
		distance_meter.active = false;
		gamestate = gamestate_enum.ending_comic;
	}

	/// <summary>
	/// Normal-mode goal: reaching mother earth's y starts the ending comic.
	/// </summary>
	void move_mother_earth ()
	{
		mother_earth.set_x (moon.pos.x);
		if (mother_earth.transform.position.y <= moon.pos.y) {
			sfx_jukebox.play_by_name ("Speech_FX_Moon_Mama");
			globals.music_jukebox.play_by_name ("Music_Moon_Victory_Loop");
			show_ending_comic ();
		}
	}

	void ice_wall_remove_planets ()
	{
		for (int i = 0; i < planet.Count; i += 1) {
			if (planet [i].active && planet [i].num != moon.planet) {				
				float padded_distance = (ice_wall.transform.localScale.y + planet [i].diameter) / 2 + globals.SPACE_BETWEEN_PLANETS;
				if (Mathf.Abs (planet [i].transform.position.y - ice_wall.transform.position.y) < padded_distance ) {
					planet [i].active = false;			
				}
			}
		}
	}

	/// <summary>
	/// Comets stay usable while the wall count stays within the comet upgrade level: level 2 leaves
	/// them active when next_distance becomes 2 and spent at 3.
	/// </summary>
	void reactivate_comet () // reactivate comet after an ice wall, if upgrade is bought
	{	
		planet_pool_state_enum pool_state;
		if (ice_wall.next_distance > globals.item_data[item_enum.comet].current_level) {
			pool_state = planet_pool_state_enum.spent;
		} else {
			pool_state = planet_pool_state_enum.active;
		}
		for (int i = 0; i < planet.Count; i += 1) {
			if (planet [i].type == planet_type_enum.comet) { 
				planet [i].pool_state = pool_state;
			}
		}
	}

	void update_uncommon_planet_frequency ()
	{
		// allows smoke and gas planets after ice wall
		if (ice_wall.next_distance <= globals.item_data [item_enum.gas_planet].current_level) {
			// Each wall passed while next_distance is within an upgrade's level adds one more
			// slot; these increments last until reset_planets writes 0 or 1 again.
			get_planet_prefab (planet_type_enum.gas).frequency += 1;
		}
		if (ice_wall.next_distance <= globals.item_data [item_enum.smokey_planet].current_level) {
			get_planet_prefab (planet_type_enum.smokey).frequency += 1;
		}
	}

	/// <summary>
	/// Runs once the moon is MAXDIST past the wall; the next wall index then drives comet and gas
	/// or smokey frequencies.
	/// </summary>
	void move_ice_wall ()
	{
		ice_wall.active = false;
		ice_wall.next_distance += 1;
		reactivate_comet ();
		update_uncommon_planet_frequency ();
	}

	void update_ice_wall ()
	{
		// only called when not caught
		if (ice_wall.active) {
			// The wall follows the moon in x; the hit test uses only y and z.
			ice_wall.transform.position = new Vector3 (moon.pos.x, ice_wall.transform.position.y);
			if (Vector2.Distance (globals.yz (moon.transform.position), globals.yz (ice_wall.transform.position)) 
                < (ice_wall.transform.localScale.z + globals.MOON_DIAMETER) / 2) {
				// freeze_proof stops the same wall refreezing a freed moon until it touches a
				// planet.
				if (moon.jumping != jump_state_enum.rising && !moon.frozen && !moon.freeze_proof) {
					moon.freeze ();
					new_vfx (moon.pos, breakout_vfx_prefab);
					sfx_jukebox.play_by_name ("Speech_FX_Moon_Captured_0");
					sfx_jukebox.play_by_name ("SFX_Moon_Ice_Wall_Impact");
					moon.freeze_proof = true;
					show_hint (hint_enum.frozen);
				}
			} else if (distance > ice_wall.transform.localPosition.y + globals.MAXDIST) {
				move_ice_wall ();
			}
			// The wall faces the camera when within MAXDIST of the run distance, otherwise it
			// keeps a fixed rotation.
			if (Mathf.Abs (distance - ice_wall.transform.localPosition.y) < globals.MAXDIST) {
				ice_wall.transform.LookAt (camera.transform);
			} else {
				ice_wall.transform.eulerAngles = new Vector3 (0, 180, 0);
			}
		} else if (globals.game_mode == game_mode_enum.frolic
		   || ice_wall.next_distance * globals.WALL_FREQUENCY < mother_earth.local_y) {
			// Walls sit every WALL_FREQUENCY units and appear half a spacing early: WALL_FREQUENCY
			// 1000 with next_distance 2 activates at distance 1500 with the wall at 2000. In
			// normal mode no wall is placed at or beyond mother earth.
			if (distance > ice_wall.next_distance * globals.WALL_FREQUENCY - (globals.WALL_FREQUENCY / 2)) {
				ice_wall.active = true;
				ice_wall.transform.localPosition = new Vector3 (0, ice_wall.next_distance * globals.WALL_FREQUENCY, 0);
			}
		}
	}

	/// <summary>
	/// Normal mode maps distance to the 0..1 fraction of the way to mother earth, clamped by Lerp;
	/// frolic keeps growing with distance.
	/// </summary>
	void move_far_bg ()
	{
		float p;
		if (globals.game_mode == game_mode_enum.frolic) {
			p = distance / globals.FROLIC_FAR_BG_SPEED;
		} else {
			p = Mathf.Lerp (0, 1, distance / mother_earth.transform.localPosition.y);
		}
		far_bg_wheel.progress = p;
	}

	void open_curtains ()
	{
		curtains.play (true);
		play_headers (true);
	}

	void close_curtains ()
	{
		curtains.play (false);
		play_headers (false);
	}

	/// <summary>
	/// Aims and zooms the camera each frame, easing with SmoothDamp.
	/// </summary>
	void move_camera ()
	{
		Vector2 p = camera_xy_offset;
		float z;
		float move_time = 0.5f; // seconds from pt A to B
		if (moon.caught) {
			p = Vector2.zero;// center over crab
			z = globals.CAMERA_MIN_DEFAULT_ZOOM;
		} else {
			// Zoom widens from the min to the max default across NORMAL_MODE_GOAL_DISTANCE; Lerp
			// clamps beyond it.
			float z_closeup = Mathf.Lerp (globals.CAMERA_MIN_DEFAULT_ZOOM, globals.CAMERA_MAX_DEFAULT_ZOOM, distance / globals.NORMAL_MODE_GOAL_DISTANCE);

			if (moon.planet < 0 && moon.sneeze_state != sneeze_enum.spinning) {
				// in space, zoom out and point at moon
				z = z_closeup + Mathf.Lerp (0, globals.CAMERA_ZOOM_OUT, moon.speed / globals.MOON_MAX_SPEED);
				// divide velocity by 4 to cancel max zoom... only zoom to max looking ahead
				if ((moon.velocity / 4).magnitude < -z / 4) {					
					// Look-ahead is velocity / 4 capped at -z / 4: with z of -40 the cap is 10, so
					// velocity (0, 20) shifts 5 and (0, 80) shifts 10.
					p -= moon.velocity / 4;
				} else {
					p -= moon.velocity.normalized * -z / 4;
				}
			} else {
				// in orbit, just zoom out a little to show raider's position clearly
				z = z_closeup + globals.CAMERA_ZOOM_OUT;
			}
		}
		// The smoothing time scales with timeScale because SmoothDamp uses scaled deltaTime,
		// keeping the follow lag similar in real time during slow motion.
		camera.transform.position = Vector3.SmoothDamp (camera.transform.position, new Vector3 (p.x, p.y, z), ref camera_dpos, move_time * Time.timeScale);
	}

	/// <summary>
	/// The butterfly shows the combo its catch would reach, with a token preview when that number
	/// hits a time or sneeze refill multiple.
	/// </summary>
	void update_texts ()
	{
		stars_text.text = "x " + star_count.ToString ("#,###,##0");
		if (butterfly.active) {
			butterfly.number.text = (combo + 1).ToString ();

			if (globals.game_mode == game_mode_enum.frolic
			    && (combo + 1) % globals.TIME_REFILL_COMBO == 0) {
				butterfly.show_token (pickup_type_enum.time);
			} else if ((combo + 1) % globals.SNEEZE_REFILL_COMBO == 0 && globals.item_data [item_enum.max_sneezes].current_level > 0) {
				butterfly.show_token (pickup_type_enum.dust);
			} else {
				butterfly.show_token (pickup_type_enum.none);
			}
		}

		if (globals.game_mode == game_mode_enum.frolic) {
			// Under FINAL_COUNTDOWN_TIME the timer text is wrapped in red color markup.
			if (frolic_timer < globals.FINAL_COUNTDOWN_TIME) {
				timer_panel.countdown_text.text = "[ff0000]" + frolic_timer.ToString ("0.0") + "[-]";
			} else {
				timer_panel.countdown_text.text = frolic_timer.ToString ("0.0");
			}
		}
	}

	string localize (string key)
	{
		return globals.localize (key);
	}

	/// <summary>
	/// Builds the three result lines, replacing each best with this run's value when beaten, then
	/// saves. The 10k achievement gets best_distance / 10000 as progress, e.g. 2500 reports 0.25.
	/// </summary>
	void update_results ()
	{		
		results_panel.distance_text.text = localize ("Distance:") + " " + distance.ToString ("#,###,##0") + "\n";
		if (distance > best_distance) {
			results_panel.distance_text.text += globals.color_to_rgb (Color.magenta) + localize ("new record") + "[-]";
			best_distance = (int)distance;
			gamecenter_handler.report_distance (best_distance);
		} else {
			results_panel.distance_text.text += globals.color_to_rgb (Color.gray) + "(" + localize ("Best:") + " " + best_distance.ToString ("#,###,##0") + ")[-]";
		}

		results_panel.combo_text.text = localize ("Best Combo:") + " " + best_combo_this_run.ToString ("#,###,##0") + "\n";
		if (best_combo_this_run > best_combo) {
			results_panel.combo_text.text += globals.color_to_rgb (Color.magenta) + localize ("new record") + "[-]";
			best_combo = best_combo_this_run;
		} else {
			results_panel.combo_text.text += globals.color_to_rgb (Color.gray) + "(" + localize ("Best:") + " " + best_combo.ToString ("#,###,##0") + ")[-]";
		}
		
		results_panel.stars_text.text = localize ("Stars Collected:") + " " + star_count.ToString ("#,###,##0") + "\n";
		if (star_count > best_star_count) {
			results_panel.stars_text.text += globals.color_to_rgb (Color.magenta) + localize ("new record") + "[-]";
			best_star_count = star_count;
		} else {
			results_panel.stars_text.text += globals.color_to_rgb (Color.gray) + "(" + localize ("Best:") + " " + best_star_count.ToString ("#,###,##0") + ")[-]";
		}

		save_data ();
		if (distance < 0) {
			gamecenter_handler.report_achievement ("negative_distance", 1);
		} else {
			gamecenter_handler.report_achievement ("10k_distance", (float)best_distance / 10000);
		}
	}

	/// <summary>
	/// Priority order: pause freezes, a black hole slows (more when spinning), free bounces speed
	/// up after the start, spinning alone slows, else normal. Free bounce 2 with BOUNCE_TIME_SCALE
	/// 0.5 gives 2.
	/// </summary>
	void set_time_scale ()
	{
		if (gamestate == gamestate_enum.pause) {
			Time.timeScale = 0;
		} else if (moon.planet > -1
		    && planet [moon.planet].type == planet_type_enum.black_hole
		    ) {
			if (moon.sneeze_state == sneeze_enum.spinning) {
				Time.timeScale = globals.AHH_TIME_DILATION * globals.BLACK_HOLE_TIME_SCALE;
				globals.music_jukebox.audio.pitch = 1;
			} else {
				Time.timeScale = globals.BLACK_HOLE_TIME_SCALE;
				globals.music_jukebox.audio.pitch = 1.5f;
			}
		} else if (moon.free_bounce > 0 && moon.started) { // don't scale speed up until raider has started
			Time.timeScale = 1 + moon.free_bounce * globals.BOUNCE_TIME_SCALE;
			globals.music_jukebox.audio.pitch = 1;
		} else if (moon.sneeze_state == sneeze_enum.spinning) {
			Time.timeScale = globals.AHH_TIME_DILATION;
			globals.music_jukebox.audio.pitch = 0.75f;
		} else {
			Time.timeScale = 1;
			globals.music_jukebox.audio.pitch = 1;
		}
	}

	/// <summary>
	/// Shows each hint at most once per save and only when no hint is open; p becomes pressed on
	/// close, so false lets the closing press act as a tap. The hint state blocks play, and
	/// _hint_click_grace keeps an immediate press from dismissing it.
	/// </summary>
	public void show_hint (hint_enum n, bool p = true)
	{		
		if (hint_shown [(int)n] 
		    || hint_panel.active == true) {
			return;
		}
		hint_panel.set_text (globals.hint [(int)n].text);
		
		hint_panel.image.spriteName = globals.hint [(int)n].image;
		hint_panel.image.MakePixelPerfect ();
		
		hint_panel.active = true; // will be made inactive when raider gets tapped
		hint_shown [(int)n] = true;
		hint_pressed = p;
		_hint_click_grace = globals.CLICK_GRACE;
		gamestate = gamestate_enum.show_hint;
		sfx_jukebox.play_by_name ("SFX_Moon_Interface_Hint_Open");
		
		if (n == hint_enum.jump || n == hint_enum.orbit) {
			hint_panel.show_tap_finger (true);
		}
	}

	/// <summary>
	/// Seconds left before a press can close the open hint.
	/// </summary>
	float _hint_click_grace;

	void show_crab_comic ()
	{
		// The crab hint doubles as the "crab comic seen" flag, so the comic shows once per save.
		if (hint_shown [(int)hint_enum.crab] || crab_comic_panel.active) {
			return;
		}
		crab_comic_panel.active = true;
		sfx_jukebox.play_by_name ("SFX_Interface_Moon_Comic_Swipe");
		gamestate = gamestate_enum.crab_comic;
	}

	/// <summary>
	/// Set when the credits unlock frolic, so the results screen offers the frolic hint.
	/// </summary>
	bool frolic_unlocked;

	/// <summary>
	/// Ends frolic by marking the moon caught, so move_moon takes the omega path and the timer
	/// doesn't fire again, and starts the omega sneeze from the moon's current spot.
	/// </summary>
	void end_frolic ()
	{
		frolic_mama_panel.Play (true);
		moon.caught = true;
		moon.speed = 0;
		if (moon.planet > -1) {
			planet [moon.planet].leave_orbit ();
		} 
		moon.planet = -1;
		moon.play_animation ("sneeze_mega");
		moon.sfx_jukebox.play_by_name ("Speech_FX_Moon_Super_Sneeze");
		moon.sneeze_state = sneeze_enum.omega_ahh;
		omega_sneeze_start = moon.transform.position;
		omega_sneeze_progress = 0;
	}

	/// <summary>
	/// Seconds left in frolic; total_frolic_time counts elapsed seconds for the five-minute
	/// achievement.
	/// </summary>
	float frolic_timer;
	float total_frolic_time;

	void update_frolic_timer ()
	{
		// Integer part before the tick; crossing an integer boundary, e.g. 4.02 to 3.99, plays one
		// countdown tick once the old value is within FINAL_COUNTDOWN_TIME.
		int old_frolic_timer = (int)frolic_timer;

		frolic_timer -= Time.deltaTime;
		total_frolic_time += Time.deltaTime;
		if (frolic_timer < 0) {
			frolic_timer = 0;
			if (!moon.caught) { // in case flight is interrupted by crab
				globals.music_jukebox.fade_out ();
				sfx_jukebox.play_by_name ("SFX_Moon_Interface_Frolic_Countdown_Last");
				sfx_jukebox.play_by_name ("Music_Stinger_Frolic_End");
				end_frolic ();
			}
		} else if (frolic_timer < old_frolic_timer && old_frolic_timer <= globals.FINAL_COUNTDOWN_TIME) {
			// last five ticks
			sfx_jukebox.play_by_name ("SFX_Moon_Interface_Frolic_Countdown");
			timer_panel.flash_text ();
		}
		if (total_frolic_time >= 300) {
			gamecenter_handler.report_achievement ("5_minute_frolic", 1);
		}
	}

	/// <summary>
	/// Where the omega sneeze flight ends; omega_sneeze_start and omega_sneeze_progress drive the
	/// lerp.
	/// </summary>
	public Vector3 omega_sneeze_destination;

	Vector3 omega_sneeze_start;
	float omega_sneeze_progress;

	/// <summary>
	/// One play frame. The moon moves first so captures and input update moon.planet before the
	/// world scroll reads it, and set_time_scale runs last so this frame's state sets the next
	/// frame's speed.
	/// </summary>
	void go ()
	{
		move_moon ();
		move_planets_holder ();
		update_planets ();
		update_pickups ();
		update_ice_wall ();
		if (globals.game_mode == game_mode_enum.frolic) {
			if (moon.free_bounce < 1) {		
				// Frolic time is frozen during free bounces.
				update_frolic_timer ();
			}
			mother_earth.move_frolic ();
		} else {
			move_crab ();
			move_mother_earth ();
		}				
		move_far_bg ();
		move_camera ();
		set_time_scale ();
	}

	void quit ()
	{
		// go back to title screen		
		Time.timeScale = 1;
		// Saves before the scene changes; timeScale was reset first because it is global and
		// outlives the scene.
		save_data ();
		flurry_handler.show_ad ();
		globals.load_scene ("moon_title");
	}

	/// <summary>
	/// Called every frame; plays only from a fully closed or fully open tween so it isn't restarted
	/// mid-slide.
	/// </summary>
	void show_total_stars_panel (bool on)
	{
		if (on && total_stars_panel.tweenFactor == 0) {
			total_stars_panel.Play (true);
		} else if (!on && total_stars_panel.tweenFactor == 1) {
			total_stars_panel.Play (false);
		}
		
	}

	void open_shop ()
	{
		shop_panel.showing = true; // turn off games panel, results
		gamestate = gamestate_enum.shop;
		sfx_jukebox.play_by_name ("SFX_Moon_Store_Button Press");
	}

	/// <summary>
	/// Persists the unlock in PlayerPrefs at once, apart from save_data.
	/// </summary>
	void unlock_frolic_mode ()
	{
		PlayerPrefs.SetInt ("frolic_unlocked", 1);
		frolic_unlocked = true;
	}

	/// <summary>
	/// Puts the scene at mother earth: the world is shifted by her negated local position, planets
	/// and butterfly are hidden and frolic is unlocked.
	/// </summary>
	void start_credits ()
	{
		credits_panel.active = true;
		distance_meter.active = false;
		crab.active = false;
		moon.active = false;
		mother_earth.fake_moon.SetActiveRecursively (true);

		mother_earth.play_animation ("idle_happy_lookdown");
		globals.main_game.planets_holder.transform.position = new Vector3 (-mother_earth.transform.localPosition.x, -mother_earth.transform.localPosition.y);
		far_bg_wheel.progress = 1;

		hide_all_planets ();
		butterfly.active = false;
		unlock_frolic_mode ();

		globals.music_jukebox.play_by_name ("Music_Moon_Victory_Loop");
		if (globals.button_highlight) {
			globals.button_highlight.current_button = press_catcher;
			globals.button_highlight.visible = false;
		}
		gamestate = gamestate_enum.credits;
	}

	#region util

	/// <summary>
	/// Mutes looping sources on the crab, ice wall, planets and orbit rings. The null check matters
	/// because load_data calls this before Start creates the planet list.
	/// </summary>
	void mute_loops (bool m)
	{
		crab.audio.mute = m;
		ice_wall.audio.mute = m;
		if (this.planet == null || this.planet.Count < 1) {
			return;
		}
		for (int i = 0; i < this.planet.Count; i += 1) {
			if (planet [i].audio) {
				this.planet [i].audio.mute = m;
			}
			if (planet [i].orbit_ring.audio) {
				this.planet [i].orbit_ring.audio.mute = m;
			}
		}
	}
	
	/// <summary>
	/// Runs each frame and acts only when a toggle differs from globals, so the click sound plays
	/// once per change.
	/// </summary>
	void update_mutes ()
	{
		if (globals.mute_sfx != sfx_toggle.isChecked) {
			globals.mute_sfx = sfx_toggle.isChecked;
			sfx_jukebox.audio.mute = globals.mute_sfx;
			star_sfx_jukebox.audio.mute = globals.mute_sfx;
			moon.sfx_jukebox.audio.mute = globals.mute_sfx;

			mute_loops (globals.mute_sfx);
			sfx_jukebox.play_by_name ("SFX_Moon_Interface_Music_SFX_Toggle");
		}

		if (globals.mute_music != music_toggle.isChecked) {
			globals.mute_music = music_toggle.isChecked;
			globals.music_jukebox.audio.mute = globals.mute_music;

			sfx_jukebox.play_by_name ("SFX_Moon_Interface_Music_SFX_Toggle");
		}
	}

	/// <summary>
	/// Outside the shop, a successful purchase result on android_play jumps straight to the shop
	/// and closes any comic.
	/// </summary>
	void google_play_IAP_check ()
	{
		if (gamestate == gamestate_enum.shop) {
			return;
		}

		if (globals.platform == platform_enum.android_play
		    && IAP_handler.purchase_result == purchase_result_enum.success) {
			open_shop ();
			curtains.play (false);
			total_stars_panel.Play (true);
			opening_comic_panel.active = false;
			frolic_comic_panel.active = false;
		}
	}

	/// <summary>
	/// With a button highlight and a next button, only that button turns pages; otherwise any new
	/// tap does, via press_check.
	/// </summary>
	void comic_next_page_check (comic_panel_behavior comic)
	{
		bool hit;
		if (globals.button_highlight && comic.next_button) {
			hit = comic.next_button.hit;
		} else {		
			press_check ();
			hit = tap; 
		}
		if (hit) {
			comic.next_page ();
			sfx_jukebox.play_by_name ("SFX_Interface_Moon_Comic_Swipe");
		}
	}

	#endregion

	/// <summary>
	/// While the curtains move no state logic runs, so curtain transitions act as the handoff
	/// between states such as game_over or new_game and the next screen. Panels, mutes, texts and
	/// the purchase check still update every frame.
	/// </summary>
	void Update ()
	{
	
		if (!curtains.moving ()) {
			switch (gamestate) {
			case gamestate_enum.pause:
				bool continuing = false;
				// The pause button toggles back to play; Menu resumes, while Escape in pause asks
				// to quit to the shop.
				if (pause_button.clicked) {
					continuing = true;
					new_ui_impact (pause_button);
				} else if (pause_panel.resume_button.clicked || Input.GetKeyDown (KeyCode.Menu)) {
					continuing = true;
					new_ui_impact (pause_panel.resume_button);
				}
				if (continuing) {
					gamestate = gamestate_enum.play;
					pause_panel.active = false;
					goals_panel.active = false;
					// pressed = true stops the resuming press from being read as a tap.
					pressed = true;
					if (globals.button_highlight) {
						globals.button_highlight.visible = false;
						globals.button_highlight.current_button = press_catcher;
					}
					sfx_jukebox.play_by_name ("Interface_Moon_Game_PausedUN");
				} else if (pause_panel.shop_button.clicked || Input.GetKeyDown (KeyCode.Escape)) {
					new_ui_impact (pause_panel.shop_button);
					gamestate = gamestate_enum.confirm_quit_to_shop;
					pause_panel.active = false;
					goals_panel.active = false;
					confirm_panel.confirm_text.text = globals.localize ("confirm shop");
					confirm_panel.active = true;
					if (globals.button_highlight) {
						globals.button_highlight.current_button = confirm_panel.no_button;
					}
					sfx_jukebox.play_by_name ("SFX_Moon_Interface_Button_Click_Pop");
				} else if (pause_panel.restart_button.clicked) {
					new_ui_impact (pause_panel.restart_button);
					gamestate = gamestate_enum.confirm_restart;
					pause_panel.active = false;
					goals_panel.active = false;
					confirm_panel.confirm_text.text = globals.localize ("confirm restart");
					confirm_panel.active = true;
					if (globals.button_highlight) {
						globals.button_highlight.current_button = confirm_panel.no_button;
					}
					sfx_jukebox.play_by_name ("SFX_Moon_Interface_Button_Click_Pop");
				} else if (music_toggle.hit) {
					music_toggle.toggle ();
				} else if (sfx_toggle.hit) {
					sfx_toggle.toggle ();
				}

				break;
			case gamestate_enum.confirm_restart:
				if (confirm_panel.yes_button.clicked) {	
					new_ui_impact (confirm_panel.yes_button);
					confirm_panel.active = false;
					sfx_jukebox.play_by_name ("SFX_Moon_Store_Replay_Button_Press");

					// Restart ends the run like game_over: stars banked, tracking closed, curtains
					// closed; new_game then resets once they stop.
					Time.timeScale = 1;
					globals.music_jukebox.audio.pitch = 1;
					total_stars += star_count;
					gamestate = gamestate_enum.new_game;
					flurry_handler.end_run (star_count, "restart");
					data_tracker.runEnd ();
					data_tracker.writeRunSummary (distance, best_combo_this_run, star_count);
					if (globals.button_highlight) {
						globals.button_highlight.current_button = press_catcher;
						globals.button_highlight.visible = false;
					}
					close_curtains ();
				} else if (confirm_panel.no_button.clicked) {	

					new_ui_impact (confirm_panel.no_button);
					confirm_panel.active = false;
					pause ();
				}
				break;
			case gamestate_enum.confirm_quit_to_shop:
				if (confirm_panel.yes_button.clicked) {
					new_ui_impact (confirm_panel.yes_button);
					confirm_panel.active = false;
					mute_loops (true);
					Time.timeScale = 1;
					total_stars += star_count;
					globals.music_jukebox.fade_out ();
					close_curtains ();
					globals.music_jukebox.play_by_name ("Music_Moon_Main_Menu");
					flurry_handler.end_run (star_count, "shop");
					data_tracker.runEnd ();
					data_tracker.writeRunSummary (distance, best_combo_this_run, star_count);
					open_shop ();
				} else if (confirm_panel.no_button.clicked) {
					new_ui_impact (confirm_panel.no_button);
					confirm_panel.active = false;
					pause ();
				}
				break;
			case gamestate_enum.game_over:
				// hide all planets
				hide_all_planets ();
		
				// Runs for one frame, since the state changes below; completed goals show before
				// the results.
				mute_loops (true);
				globals.music_jukebox.play_by_name ("Music_Moon_Main_Menu");
				if (goals_completed_this_run) {
					gamestate = gamestate_enum.show_goals;
					goals_panel.start_showing ();
				} else {
					update_results ();
					gamestate = gamestate_enum.show_results;
				}
				flurry_handler.end_run (star_count, "game_over");
				data_tracker.runEnd ();
				data_tracker.writeRunSummary (distance, best_combo_this_run, star_count);
				break;
			case gamestate_enum.show_hint:
				if (results_panel.active) { // check for shop button press
					// A hint over the results leaves only the shop button active.
					results_panel.replay_button.gameObject.SetActiveRecursively (false);
					results_panel.goals_button.gameObject.SetActiveRecursively (false);
					if (globals.button_highlight) {
						globals.button_highlight.current_button = results_panel.shop_button;
					}
					if (results_panel.shop_button.hit) {
						new_ui_impact (results_panel.shop_button);

						results_panel.active = false;
						hint_panel.active = false;
						open_shop ();
						sfx_jukebox.play_by_name ("SFX_Moon_Interface_Hint_Close");
					}
				} else if (_hint_click_grace > 0) {
					_hint_click_grace -= Time.deltaTime;
				} else if (press_catcher.pressed || pause_button.pressed) { 
					gamestate = gamestate_enum.play;
					hint_panel.active = false;
					pressed = hint_pressed;
					sfx_jukebox.play_by_name ("SFX_Moon_Interface_Hint_Close");
				}
				break;
			
			case gamestate_enum.show_continue:
				// The continue panel closes itself; play resumes once it is inactive.
				if (!continue_panel.active) {
					gamestate = gamestate_enum.play;
				}
				break;
			case gamestate_enum.show_goals: // wait for panel to finish
				if (goals_panel.finished_showing == true) {
					if (globals.button_highlight) {
						globals.button_highlight.visible = true;
					}
					update_results ();
					gamestate = gamestate_enum.show_results;
					sfx_jukebox.play_by_name ("SFX_Interface_Goal_Achieved_Alt");
				}
				break;
			case gamestate_enum.show_results:
				// Runs every frame in results; show_hint returns early after the first time, so
				// the unlocked or shop hint appears once.
				if (globals.button_highlight && !results_panel.active) {
					globals.button_highlight.current_button = results_panel.replay_button;
					globals.button_highlight.visible = true;
				}
				results_panel.active = true; // in case it wasn't activated by goals
				bool upgrade = globals.can_afford_cheapest_upgrade (total_stars);
				results_panel.shop_highlight = upgrade;
				if (frolic_unlocked) {
					show_hint (hint_enum.frolic_unlocked);
				} else if (upgrade) {
					show_hint (hint_enum.shop);
				}
				if (results_panel.replay_button.clicked) {
					new_ui_impact (results_panel.replay_button);
					gamestate = gamestate_enum.new_game;
					if (globals.button_highlight) {
						globals.button_highlight.current_button = press_catcher;
						globals.button_highlight.visible = false;
					}
					sfx_jukebox.play_by_name ("SFX_Moon_Store_Replay_Button_Press");
				} else if (results_panel.shop_button.clicked) {
					new_ui_impact (results_panel.shop_button);
					results_panel.active = false;
					open_shop ();
				} else if (results_panel.goals_button.clicked) {
					new_ui_impact (results_panel.goals_button);
					results_panel.active = false;
					gamestate = gamestate_enum.show_goals;
					sfx_jukebox.play_by_name ("SFX_Moon_Interface_Button_Click_Pop");
					goals_panel.start_showing ();
				}
				break;
			case gamestate_enum.shop:
				if (shop_panel.replay_button.clicked) {
					gamestate = gamestate_enum.new_game;
					new_ui_impact (shop_panel.replay_button);
					if (globals.button_highlight) {
						globals.button_highlight.current_button = press_catcher;
						globals.button_highlight.visible = false;
					}
					sfx_jukebox.play_by_name ("SFX_Moon_Store_Replay_Button_Press");
				} else if (Input.GetKeyDown (KeyCode.Escape)) {
					quit ();
					sfx_jukebox.play_by_name ("SFX_Moon_Interface_Button_Click_Pop");
				}
				break;
			case gamestate_enum.new_game: // come back here after game_over
				hide_all_planets ();
				globals.music_jukebox.fade_out ();
				// Each run start counts toward lifetime_runs, reported as a fraction of 100.
				lifetime_runs += 1;
				gamecenter_handler.report_achievement ("100_runs", lifetime_runs / 100f);
				flurry_handler.start_run ();
				data_tracker.runStart ();
				reset ();
				break;
			case gamestate_enum.opening_comic:
				if (opening_comic_panel.done) {
					gamestate = gamestate_enum.new_game;
				} else {
					comic_next_page_check (opening_comic_panel);
				}
				if (Input.GetKeyDown (KeyCode.Escape)) {
					quit ();
				}
				break;
			case gamestate_enum.frolic_comic:
				if (frolic_comic_panel.done) {
					gamestate = gamestate_enum.new_game;
				} else {
					comic_next_page_check (frolic_comic_panel);		
				}
				break;
			case gamestate_enum.crab_comic:
				if (crab_comic_panel.done) {
					gamestate = gamestate_enum.play;
					if (globals.button_highlight) {
						globals.button_highlight.current_button = press_catcher;
						globals.button_highlight.visible = false;
					}
					show_hint (hint_enum.crab);
				} else {
					comic_next_page_check (crab_comic_panel);	
				}
				break;
			case gamestate_enum.ending_comic:
				if (ending_comic_panel.done) {
					gamecenter_handler.report_achievement ("finished_normal", 1);					
					flurry_handler.log_win ();
					start_credits ();
				} else {
					comic_next_page_check (ending_comic_panel);	
				}									
				break;
			case gamestate_enum.credits:
				// tap to speed credits up
				if (credits_panel.done_scrolling) {
					// Credits-only mode closes the curtains and quits once they stop; after a
					// normal ending it falls into game_over.
					if (globals.game_mode == game_mode_enum.credits) {
						close_curtains ();
						if (!curtains.moving ()) {
							quit ();
						}
					} else {
						credits_panel.active = false;
						game_over ();
					}
				} else {
					credits_panel.scroll ();
					// Holding a press scrolls the credits four times faster.
					if (press_catcher.pressed) {
						Time.timeScale = 4;
					} else {
						Time.timeScale = 1;
					}
				}		
				break;
			// play and any other state run go.
			default:				
				go ();
				break;
			}
		}

		// The total star counter is shown only on the shop, goals and results screens.
		if (gamestate == gamestate_enum.shop || gamestate == gamestate_enum.show_goals || gamestate == gamestate_enum.show_results) {
			show_total_stars_panel (true);
		} else {
			show_total_stars_panel (false);
		}

		update_mutes ();
		update_texts ();

		google_play_IAP_check ();

		// Editor-only keys: C starts credits, R zeroes total_stars, T logs the time scale.
		if (Application.isEditor) {
			if (Input.GetKeyDown (KeyCode.C)) {
				start_credits ();
			}
			if (Input.GetKeyDown (KeyCode.R)) {
				total_stars = 0;
			}
			if (Input.GetKeyDown (KeyCode.T)) {
				Debug.Log ("timescale = " + Time.timeScale);
			}
		}

	}

	void OnApplicationQuit ()
	{
		IAP_handler.quit ();
	}
}
