/*
 * Builds the main game scene in code. Build calls small helpers that create the world objects, the
 * effects, the screen's panels and the prefabs. Each helper returns the component it made, and
 * Build holds these in locals until a final block copies every one into the maingame component.
 * Adding a maingame reference therefore needs both a helper result and an assignment line. Some
 * objects are deactivated inside their helper and others in Build's closing loop, so they start
 * hidden. The currency list is the only collection filled across more than one method: Build adds
 * to it and ShopPanel adds to it too.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Scene 2, moon_maingame: the world (moon, planets' holder, crab, mother earth, butterfly, ice
/// wall, effects), the prefabs maingame instantiates (a planet per type, pickups, flames, effects,
/// jukeboxes, background wheels) and the NGUI screen (headers, panels, comics, shop), wired to
/// the maingame object as a designer would in the inspector. World units are about a moon
/// diameter; the screen is 960x640 with one unit a pixel, its origin at the centre.
/// maingame is created last, so every other behaviour starts before it in the first frame.
/// </summary>
static class SceneGame
{
	/// <summary>
	/// The order of steps matters. Everything that maingame refers to exists before the maingame
	/// object is made. The hide loop comes after the assignments, so it can reach objects, such as
	/// goal_list, that exist only as fields of other components.
	/// </summary>
	public static void Build()
	{
		// the world
		GameObject cam = B.Obj("main camera", null, 0, 1, globals.CAMERA_MIN_DEFAULT_ZOOM / 2);
		Camera main_cam = cam.AddComponent<Camera>();
		// Only this camera is flagged as main. The UI camera made below is not.
		main_cam.isMain = true;
		GameObject listener = B.Obj("listener");

		moon_behavior moon = Moon();
		GameObject holder = B.Obj("planets holder");
		// Earth, crab, butterfly and ice wall all get the same holder object, which maingame
		// receives later as planets_holder.
		mother_earth_behavior earth = MotherEarth(holder);
		crab_behavior crab = Crab(holder);
		butterfly_behavior butterfly = Butterfly(holder);
		ice_wall_behavior ice = B.Obj("ice wall", holder).AddComponent<ice_wall_behavior>();
		ice.transform.localScale = new Vector3(40, 2, 2);
		B.Loop(ice.gameObject, "SFX_Moon_Ice_Wall_Loop", 4f);
		// The ice wall is stretched to 40 by 2 by 2, gets its loop, and is then deactivated with
		// its children.
		ice.gameObject.SetActiveRecursively(false);

		// The three world effects get a null parent and false as their last argument. Only
		// ui_impact, further down, gets the ui object and true.
		explosion_behavior sneeze_puff = B.Explosion(null, "sneeze puff", "sneeze puff", 1f, 3f, 0.4f, false);
		explosion_behavior comet_explosion = B.Explosion(null, "comet explosion", "comet explosion", 1.5f, 4f, 0.6f, false);
		explosion_behavior impact = B.Explosion(null, "impact", "impact star", 0.8f, 4f, 0.3f, false);
		text_explosion_behavior text_explosion = B.Label(null, "impact text").gameObject.AddComponent<text_explosion_behavior>();
		text_explosion.starting_scale = 0.5f;
		text_explosion.scale_speed = 1.5f;
		text_explosion.max_scale = 1.2f;
		text_explosion.fade_speed = 1f;
		// The text effect's fields are all set before it is deactivated, so it starts hidden but
		// already configured.
		text_explosion.gameObject.SetActiveRecursively(false);

		// the screen
		GameObject ui = B.Obj("ui root");
		Camera ui_cam = B.Add<Camera>(ui, "ui camera");
		// An orthographic size is half the view's height. With a 640-high screen the UI camera
		// covers 640 units from top to bottom.
		ui_cam.orthographicSize = Screen.height / 2;

		button_behavior press_catcher = B.Button<button_behavior>(ui, "press catcher");
		press_catcher.transform.localPosition = new Vector3(0, 0, 10); // behind the other buttons

		// The two anchors are given minus and plus half the screen width. Each Follower starts at
		// its anchor's local x and y and keeps a reference to that anchor.
		UIAnchor left_anchor = B.Add<UIAnchor>(ui, "left anchor", -Screen.width / 2);
		UIAnchor right_anchor = B.Add<UIAnchor>(ui, "right anchor", Screen.width / 2);
		GameObject left_side = Follower(ui, "left side", left_anchor);
		GameObject right_side = Follower(ui, "right side", right_anchor);
		// Both headers get the same tween start, end and duration. The left header carries the
		// stars and sneezes panels, and the right header carries the pause button and the distance
		// meter.
		TweenPosition left_header = B.TweenPos(B.Obj("left header", left_side), new Vector3(0, 200, 0), Vector3.zero, false, 0.5f);
		TweenPosition right_header = B.TweenPos(B.Obj("right header", right_side), new Vector3(0, 200, 0), Vector3.zero, false, 0.5f);
		// Collects every currency star sprite: one on the current stars panel, one on the total
		// stars panel and one added in ShopPanel. All three reach maingame as
		// currency_star_sprite.
		List<UISprite> currency = new List<UISprite>();

		GameObject current_stars_panel = B.Obj("current stars panel", left_header.gameObject, 90, 280);
		currency.Add(B.Sprite(current_stars_panel, "currency star", "star", -40, 0));
		UILabel stars_text = B.Label(current_stars_panel, "stars text", "x 0", 20, 0);
		sneezes_panel_behavior sneezes_panel = SneezesPanel(left_header.gameObject);

		button_behavior pause_button = B.Button<button_behavior>(right_header.gameObject, "pause button", "II", -50, 280);
		distance_meter_behavior distance_meter = DistanceMeter(right_header.gameObject);

		TweenPosition total_stars_panel = B.TweenPos(B.Obj("total stars panel", ui), new Vector3(0, 400, 0), new Vector3(0, 270, 0), false, 0.4f);
		total_stars_panel_behavior tsp = total_stars_panel.gameObject.AddComponent<total_stars_panel_behavior>();
		currency.Add(B.Sprite(total_stars_panel.gameObject, "currency star", "star", -60, 0));
		tsp.total_star_count = B.Label(total_stars_panel.gameObject, "total star count", "0", 10, 0);
		B.Flash(tsp.total_star_count.gameObject);
		tsp.vfx = B.Particles(total_stars_panel.gameObject, "total stars sparkle", 0.5f);
		// With playOnAwake off, the sparkle does not start on its own when the object wakes.
		tsp.vfx.playOnAwake = false;

		timer_panel_behavior timer_panel = B.Obj("timer panel", ui, 0, 280).AddComponent<timer_panel_behavior>();
		// The countdown starts with the text "60.0". The timer panel is deactivated in Build's
		// closing loop.
		timer_panel.countdown_text = B.Label(timer_panel.gameObject, "countdown text", "60.0");
		B.Flash(timer_panel.countdown_text.gameObject);

		TweenPosition frolic_mama_panel = B.TweenPos(B.Obj("frolic mama panel", ui), new Vector3(0, -500, 0), new Vector3(0, -200, 0), false, 0.8f);
		B.Sprite(frolic_mama_panel.gameObject, "mama", "frolic mama");

		goal_complete_toast_behavior toast = B.Obj("goal toast", ui).AddComponent<goal_complete_toast_behavior>();
		// slides in quickly and lingers; at its end the toast drops back out of sight
		B.TweenPos(toast.gameObject, new Vector3(0, 420, 0), new Vector3(0, 200, 0), false, 3f).method = UITweener.Method.EaseOut;
		B.Sprite(toast.gameObject, "toast background", "goal toast");
		B.Label(toast.gameObject, "goal toast title", "goal complete", 0, 30);
		toast.goal_text = B.Label(toast.gameObject, "goal toast text", "", 0, -10);

		hint_panel_behavior hint_panel = HintPanel(ui);
		pause_panel_behavior pause_panel = B.Obj("pause panel", ui).AddComponent<pause_panel_behavior>();
		B.Label(pause_panel.gameObject, "pause title", "paused", 0, 250);
		pause_panel.resume_button = B.Button<button_behavior>(pause_panel.gameObject, "resume button", "resume", 300, 100);
		pause_panel.restart_button = B.Button<button_behavior>(pause_panel.gameObject, "restart button", "restart", 300, 0);
		pause_panel.shop_button = B.Button<button_behavior>(pause_panel.gameObject, "shop button", "quit to shop", 300, -100);
		// The music and sfx toggles live on the pause panel, but their references go to maingame,
		// not to pause_panel.
		check_button_behavior music_toggle = B.Check(pause_panel.gameObject, "music toggle", "button description music", 250, -220);
		check_button_behavior sfx_toggle = B.Check(pause_panel.gameObject, "sfx toggle", "button description sfx", 350, -220);
		B.Link(pause_panel.resume_button, null, null, pause_panel.restart_button, null);
		B.Link(pause_panel.restart_button, pause_panel.resume_button, null, pause_panel.shop_button, null);
		B.Link(pause_panel.shop_button, pause_panel.restart_button, null, music_toggle, null);
		B.Link(music_toggle, pause_panel.shop_button, sfx_toggle, null, null);
		B.Link(sfx_toggle, pause_panel.shop_button, null, null, music_toggle);

		goals_panel_behavior goals_panel = GoalsPanel(ui);

		confirm_panel_behavior confirm_panel = B.Obj("confirm panel", ui).AddComponent<confirm_panel_behavior>();
		confirm_panel.confirm_text = B.Label(confirm_panel.gameObject, "confirm text", "", 0, 80);
		confirm_panel.confirm_text.lineWidth = 30;
		confirm_panel.yes_button = B.Button<button_behavior>(confirm_panel.gameObject, "yes button", "yes", -120, -60);
		confirm_panel.no_button = B.Button<button_behavior>(confirm_panel.gameObject, "no button", "no", 120, -60);
		B.Link(confirm_panel.yes_button, null, confirm_panel.no_button, null, null);
		B.Link(confirm_panel.no_button, null, null, null, confirm_panel.yes_button);
		confirm_panel.gameObject.SetActiveRecursively(false); // nothing hides it before its first question

		// Unlike the confirm panel, the continue panel is hidden by Build's closing loop, not
		// here.
		continue_panel_behavior continue_panel = B.Obj("continue panel", ui).AddComponent<continue_panel_behavior>();
		B.Label(continue_panel.gameObject, "continue text", "caught", 0, 120).lineWidth = 30;
		B.Sprite(continue_panel.gameObject, "spray icon", "item icon crab_spray", -60, 30);
		continue_panel.count_label = B.Label(continue_panel.gameObject, "spray count", "x 0", 40, 30);
		continue_panel.yes_button = B.Button<button_behavior>(continue_panel.gameObject, "continue yes button", "use spray", -120, -80);
		continue_panel.no_button = B.Button<button_behavior>(continue_panel.gameObject, "continue no button", "no thanks", 120, -80);
		B.Link(continue_panel.yes_button, null, continue_panel.no_button, null, null);
		B.Link(continue_panel.no_button, null, null, null, continue_panel.yes_button);

		// Only the opening and frolic comics get a skip button. Comic deactivates all four before
		// returning.
		comic_panel_behavior opening_comic = Comic(ui, "opening comic", 4, true);
		comic_panel_behavior crab_comic = Comic(ui, "crab comic", 2, false);
		comic_panel_behavior ending_comic = Comic(ui, "ending comic", 3, false);
		comic_panel_behavior frolic_comic = Comic(ui, "frolic comic", 2, true);
		credits_panel_behavior credits_panel = CreditsPanel(ui);

		results_panel_behavior results_panel = ResultsPanel(ui);
		// The payment group gets -5 as its last coordinate. It is deactivated in the closing loop
		// and reaches maingame as payment_processing_indicator.
		GameObject payment = B.Obj("payment processing", ui, 0, 0, -5);
		B.Sprite(payment, "payment shade", "shade");
		constant_spin_behavior spinner = B.Sprite(payment, "payment spinner", "spinner", 0, 40).gameObject.AddComponent<constant_spin_behavior>();
		spinner.speed = new Vector3(0, 0, -180);
		spinner.ignoreTimescale = true; // turns while the game waits
		B.Label(payment, "payment text", "processing payment", 0, -40);
		// ShopPanel adds the third currency sprite, so it must run before currency.ToArray below
		// or maingame gets only two.
		shop_panel_behavior shop_panel = ShopPanel(ui, ui_cam, currency);

		explosion_behavior ui_impact = B.Explosion(ui, "ui impact", "button impact", 60f, 200f, 0.3f, true);
		curtains_behavior comic_curtains = B.Curtains(ui, "comic curtains", true);
		curtains_behavior curtains = B.Curtains(ui, "curtains", false);

		// prefabs
		planet_behavior[] planet_prefab = PlanetPrefabs();
		// Like the planet prefabs, the pickup goes only to maingame.
		pickup_behavior pickup_prefab = PickupPrefab();

		// the game, last
		maingame g = B.Obj("maingame").AddComponent<maingame>();
		// The moon arrives with planet -1, which GameHost.Show prints as no planet.
		g.moon = moon;
		g.flame_prefab = FlamePrefab();
		g.thaw_vfx_prefab = Vfx("thaw vfx", 0.5f);
		g.breakout_vfx_prefab = Vfx("breakout vfx", 0.8f);
		g.butterfly_escape_vfx_prefab = Vfx("butterfly escape vfx", 0.8f);
		g.omega_sneeze_vfx_prefab = Vfx("omega sneeze vfx", 1.5f);
		g.star_collect_vfx_prefab = Vfx("star collect vfx", 0.3f);
		g.sneeze_collect_vfx_prefab = Vfx("sneeze collect vfx", 0.6f);
		g.comet_smoke_vfx_prefab = Vfx("comet smoke vfx", 1f);
		g.planets_holder = holder;
		g.pickup_prefab = pickup_prefab;
		g.normal_far_bg_wheel_prefab = WheelPrefab("far bg wheel normal", 60f, "far planets");
		g.frolic_far_bg_wheel_prefab = WheelPrefab("far bg wheel frolic", 0f, "frolic sky");
		g.sfx_jukebox_prefab = GameJukeboxPrefab();
		g.star_sfx_jukebox_prefab = StarJukeboxPrefab();
		g.planet_prefab = planet_prefab;
		g.sneeze_puff = sneeze_puff;
		g.comet_explosion = comet_explosion;
		g.text_explosion = text_explosion;
		g.impact = impact;
		g.ui_impact = ui_impact;
		g.listener = listener;
		g.press_catcher = press_catcher;
		g.camera = cam;
		g.stars_text = stars_text;
		g.pause_button = pause_button;
		g.curtains = curtains;
		g.comic_curtains = comic_curtains;
		g.results_panel = results_panel;
		g.shop_panel = shop_panel;
		g.left_header = left_header;
		g.right_header = right_header;
		g.total_stars_panel = total_stars_panel;
		g.current_stars_panel = current_stars_panel;
		g.sneezes_panel = sneezes_panel;
		g.hint_panel = hint_panel;
		g.pause_panel = pause_panel;
		g.goals_panel = goals_panel;
		g.confirm_panel = confirm_panel;
		g.continue_panel = continue_panel;
		g.opening_comic_panel = opening_comic;
		g.ending_comic_panel = ending_comic;
		g.frolic_comic_panel = frolic_comic;
		g.crab_comic_panel = crab_comic;
		g.credits_panel = credits_panel;
		g.distance_meter = distance_meter;
		g.timer_panel = timer_panel;
		g.frolic_mama_panel = frolic_mama_panel;
		g.music_toggle = music_toggle;
		g.sfx_toggle = sfx_toggle;
		// ToArray takes a copy of the list at this point, so any sprite added to currency
		// afterwards would not reach maingame.
		g.currency_star_sprite = currency.ToArray();
		g.left_anchor = left_anchor;
		g.right_anchor = right_anchor;
		g.crab = crab;
		g.mother_earth = earth;
		g.ice_wall = ice;
		g.butterfly = butterfly;
		g.payment_processing_indicator = payment;
		g.omega_sneeze_destination = new Vector3(0, 12, -6);

		// hidden until the game shows them (maingame.Start hides them too; this keeps the first
		// frame's screen clean)
		foreach (GameObject hidden in new GameObject[] { pause_panel.gameObject, hint_panel.gameObject, goals_panel.goal_list,
			goals_panel.extra_pieces, continue_panel.gameObject, results_panel.gameObject, timer_panel.gameObject, payment,
			butterfly.gameObject, distance_meter.gameObject })
		{
			// SetActiveRecursively(false) deactivates each object together with its children.
			// goal_list and extra_pieces are children of the goals panel, and the panel itself
			// stays active.
			hidden.SetActiveRecursively(false);
		}
	}

	// ---- the world ----

	static moon_behavior Moon()
	{
		GameObject go = B.Obj("moon");
		moon_behavior m = go.AddComponent<moon_behavior>();
		m.base_launch_speed = 10f;
		m.idle_break_frequency = 6f;
		// A planet index of -1 fails the "planet > -1" test in GameHost.Show, which then prints no
		// planet type.
		m.planet = -1;

		m.model = B.Obj("model", go);
		AnimationClip mega = B.AnimClip("sneeze_mega", 2f);
		// The event fires at 1.2 s of the 2 s sneeze_mega clip and calls omega_choo by name.
		// Renaming that method silently breaks the event.
		mega.AddEvent(new AnimationEvent { time = 1.2f, functionName = "omega_choo" });
		AnimationClip enter = B.AnimClip("sneeze_enter", 0.4f);
		// At time 0, sneeze_enter asks for the "ahh" sound set, which is one of the set names
		// given to the moon's jukebox below. The two names must stay the same.
		enter.AddEvent(new AnimationEvent { time = 0f, functionName = "play_sfx_from_set_by_name", stringParameter = "ahh" });
		B.Anim(m.model,
			B.AnimClip("idle", 2f, true), B.AnimClip("idle_travel", 1f, true), B.AnimClip("startgame", 1.5f),
			enter, B.AnimClip("sneeze_idle", 0.5f, true), B.AnimClip("sneeze_exit", 0.5f),
			B.AnimClip("sneeze_laugh", 1f), B.AnimClip("sniffle", 0.8f), B.AnimClip("frozen", 0.5f, true),
			B.AnimClip("thaw", 0.6f), B.AnimClip("pain_1", 0.8f), B.AnimClip("pain_2", 0.8f),
			B.AnimClip("caught", 1f), mega, B.AnimClip("bored_snore", 2.5f), B.AnimClip("bored_yawn", 2f),
			B.AnimClip("active_laugh", 1.5f), B.AnimClip("active_wink", 1f));
		// parent links the model's behaviour back to the moon behaviour that owns it.
		m.model.AddComponent<moon_model_behavior>().parent = m;
		B.Sprite(m.model, "moon face", "moon");

		m.eyes = B.Obj("eyes", go, 0, 0, -0.5f);
		B.Sprite(m.eyes, "eye left", "moon eye", -0.15f, 0.1f);
		B.Sprite(m.eyes, "eye right", "moon eye", 0.15f, 0.1f);
		m.ice_cube = B.Obj("ice cube", go, 0, 0, -0.6f);
		B.Sprite(m.ice_cube, "ice", "ice cube");
		// The ice cube starts inactive along with its sprite.
		m.ice_cube.SetActiveRecursively(false);

		// Every clip named in these sets, such as active_wink or pain_2, is also one of the clips
		// given to the moon model above.
		m.animation_set = new animation_set_class[] {
			AnimSet("active", "active_laugh", "active_wink"),
			AnimSet("bored", "bored_snore", "bored_yawn"),
			AnimSet("hurt", "pain_1", "pain_2"),
		};

		m.sfx_jukebox = B.Jukebox(go, "moon sfx jukebox",
			new string[] { "Speech_FX_Moon_Ice_Sun_Sizzle", "Speech_FX_Moon_Super_Sneeze", "Speech_FX_Moon_Sneeze_Gained_4" },
			B.Set("sneeze", "Speech_FX_Moon_Sneeze_0", "Speech_FX_Moon_Sneeze_1", "Speech_FX_Moon_Sneeze_2"),
			B.Set("jump", "Speech_FX_Moon_Jump_0", "Speech_FX_Moon_Jump_1"),
			B.Set("ahh", "Speech_FX_Moon_Ahh_0", "Speech_FX_Moon_Ahh_1"),
			B.Set("sneeze_gained", "Speech_FX_Moon_Sneeze_Gained_0", "Speech_FX_Moon_Sneeze_Gained_1", "Speech_FX_Moon_Sneeze_Gained_2", "Speech_FX_Moon_Sneeze_Gained_3"),
			B.Set("moving_fast", "Speech_FX_Moon_Moving_Fast_0", "Speech_FX_Moon_Moving_Fast_1"),
			B.Set("sun_burn", "Speech_FX_Moon_Sun_Burn_0", "Speech_FX_Moon_Sun_Burn_1"),
			B.Set("in_blackhole", "Speech_FX_Moon_Black_Hole_0", "Speech_FX_Moon_Black_Hole_1"),
			B.Set("ice_sneeze", "Speech_FX_Moon_Ice_Sneeze_0", "Speech_FX_Moon_Ice_Sneeze_1"));
		m.sfx_jukebox.one_at_a_time = true; // a sneeze stops the moon's voice before its own
		return m;
	}

	/// <summary>
	/// Puts a name and its clip names into an animation_set_class. The params array is stored as
	/// given, not copied.
	/// </summary>
	static animation_set_class AnimSet(string name, params string[] clips)
	{
		animation_set_class s = new animation_set_class();
		s.name = name;
		s.animation = clips;
		return s;
	}

	static mother_earth_behavior MotherEarth(GameObject holder)
	{
		// Earth is placed at globals.NORMAL_MODE_GOAL_DISTANCE on y, so moving that constant moves
		// the earth.
		GameObject go = B.Obj("mother earth", holder, 0, globals.NORMAL_MODE_GOAL_DISTANCE, 0);
		mother_earth_behavior e = go.AddComponent<mother_earth_behavior>();
		e.shine = B.Sprite(go, "shine", "earth shine").gameObject;
		e.shine.transform.localPosition = new Vector3(0, 0, 1);
		e.shine.transform.localScale = new Vector3(10, 10, 1); // planets keep out of the shine
		// The model and the shadow receive this same clip array, so both carry the same three
		// looping idle clips.
		AnimationClip[] clips = { B.AnimClip("idle_happy", 2f, true), B.AnimClip("idle_happy_lookup", 2f, true), B.AnimClip("idle_happy_lookdown", 2f, true) };
		e.model = B.Obj("model", go);
		// The model and the shadow both use scale 6. The shadow sits at z 0.5 and the fake moon at
		// z -0.5.
		e.model.transform.localScale = new Vector3(6, 6, 6);
		B.Anim(e.model, clips);
		e.shadow_model = B.Obj("shadow", go, 0, 0, 0.5f);
		e.shadow_model.transform.localScale = new Vector3(6, 6, 6);
		B.Anim(e.shadow_model, clips);
		e.fake_moon = B.Obj("fake moon", go, 0, -3.5f, -0.5f);
		B.Sprite(e.fake_moon, "fake moon face", "moon");
		return e;
	}

	static crab_behavior Crab(GameObject holder)
	{
		// The object is placed at y -15, the same value that starting_y gets below. Change the two
		// together.
		GameObject go = B.Obj("crab", holder, 0, -15, 0);
		crab_behavior c = go.AddComponent<crab_behavior>();
		c.starting_y = -15f;
		c.max_speed = 14f; // faster than a moon drifting between planets, slower than a good sneeze
		c.dspeed = 0.004f;
		c.start_at_seconds = 100;
		c.start_at_distance = 450;
		c.start_at_stars = 300;
		c.model = B.Obj("model", go);
		B.Anim(c.model, B.AnimClip("idle", 1f, true), B.AnimClip("grab", 1f), B.AnimClip("missed_grab", 1f));
		c.grabbed_spot = B.Obj("grabbed spot", go, 0, 0.8f, -0.5f);
		// The chase loop's AudioSource is limited to a maxDistance of 20.
		AudioSource a = B.Loop(go, "SFX_Moon_Crab_Chase_Loop", 4f);
		a.maxDistance = 20f;
		return c;
	}

	static butterfly_behavior Butterfly(GameObject holder)
	{
		GameObject go = B.Obj("butterfly", holder);
		butterfly_behavior b = go.AddComponent<butterfly_behavior>();
		// As with the moon, -1 is the planet index the butterfly starts with.
		b.planet = -1;
		b.model = B.Obj("model", go);
		B.Anim(b.model, B.AnimClip("slow", 1f, true), B.AnimClip("rapid", 0.3f, true));
		B.Sprite(b.model, "wings", "butterfly");
		b.dust = B.Sprite(go, "dust token", "sneeze dust", 0.6f, 0.4f).gameObject;
		// The dust token and the time token share the same spot at (0.6, 0.4).
		b.time = B.Sprite(go, "time token", "time token", 0.6f, 0.4f).gameObject;
		b.number = B.Label(go, "butterfly number", "1", 0, 0.6f);
		b.number.transform.localScale = new Vector3(0.5f, 0.5f, 1);
		return b;
	}

	// ---- prefabs ----

	/// <summary>
	/// One prefab per planet type. Frequency is how many of the type the pool holds (maingame sets
	/// the sun's and black hole's by distance, the upgrades' by level), distance is where the type
	/// starts to appear, size and stars are ranges (the stars' top is left out when drawn).
	/// </summary>
	static planet_behavior[] PlanetPrefabs()
	{
		// The rows follow the column header below. Reading the fast row: 1 in the pool from
		// distance 150, size 2 to 3, stars 3 to 6, min_speed 12, drag -2 (the only negative one),
		// ring 90, spin 120, with its own loop. Black hole and sun have 0 to 0 stars.
		List<planet_behavior> p = new List<planet_behavior>();
		//                          type                 freq dist size  stars  min_speed drag ring spin  orbit loop
		p.Add(Planet(planet_type_enum.basic,          8, 0,    2, 4,  3, 7,   6f,  0.5f, 30f, 45f, null));
		p.Add(Planet(planet_type_enum.star_cluster,   1, 50,   3, 4,  8, 13,  0f,  0f,   20f, 0f,  null));
		p.Add(Planet(planet_type_enum.gas,            0, 100,  4, 6,  5, 9,   6f,  0.5f, 25f, 30f, "SFX_Moon_Gas_Planet_Loop"));
		p.Add(Planet(planet_type_enum.smokey,         0, 100,  2, 4,  4, 7,   5f,  1f,   30f, 40f, "SFX_Moon_Smokey_Planet_Loop"));
		p.Add(Planet(planet_type_enum.fast,           1, 150,  2, 3,  3, 6,   12f, -2f,  90f, 120f, "SFX_Moon_Fast_Planet_Loop"));
		p.Add(Planet(planet_type_enum.comet,          0, 200,  1, 2,  3, 6,   5f,  0f,   40f, 0f,  null));
		p.Add(Planet(planet_type_enum.rich,           1, 250,  2, 3,  9, 12,  6f,  0.5f, 30f, 60f, null));
		p.Add(Planet(planet_type_enum.black_hole,     0, 300,  2, 3,  0, 0,   4f,  0f,   60f, 0f,  "SFX_Moon_Black_Hole_Loop"));
		p.Add(Planet(planet_type_enum.sun,            0, 350,  3, 5,  0, 0,   0f,  0f,   15f, 20f, null));
		// Record and friend get frequency 0 and distance 0, like gas, smokey, comet, black hole
		// and sun. Only basic, star cluster, fast and rich start with a frequency above 0.
		p.Add(Planet(planet_type_enum.record,         0, 0,    3, 4,  8, 12,  8f,  0.5f, 30f, 30f, null));
		p.Add(Planet(planet_type_enum.friend,         0, 0,    3, 4,  8, 12,  8f,  0.5f, 30f, 30f, null));
		return p.ToArray();
	}

	static planet_behavior Planet(planet_type_enum type, int frequency, int distance, int size_min, int size_max, int stars_min, int stars_max,
		float min_speed, float drag, float ring_speed, float spin_speed, string orbit_loop)
	{
		GameObject go = B.Obj("planet " + type);
		planet_behavior p = go.AddComponent<planet_behavior>();
		p.type = type;
		p.frequency = frequency;
		p.distance = distance;
		p.size = new int_range { min = size_min, max = size_max };
		p.stars = new int_range { min = stars_min, max = stars_max };
		p.min_speed = min_speed;
		p.drag = drag;
		p.orbit_ring_rot_speed = ring_speed;
		p.spin_speed = spin_speed;
		// Every prefab starts with the inactive pool state.
		p.pool_state = planet_pool_state_enum.inactive;

		p.model = B.Obj("model", go);
		p.shadow_model = B.Obj("shadow", go, 0, 0, 0.5f);
		// The model and the shadow get identical clip sets: three looping clips (idle, orbit,
		// crash) and two one-shot clips (gethit, attack).
		foreach (GameObject m in new GameObject[] { p.model, p.shadow_model })
		{
			B.Anim(m, B.AnimClip("idle", 2f, true), B.AnimClip("orbit", 1f, true), B.AnimClip("gethit", 0.5f),
				B.AnimClip("attack", 0.8f), B.AnimClip("crash", 1f, true));
		}
		B.Sprite(p.model, "surface", "planet " + type);
		p.orbit_ring = B.Obj("orbit ring", go);
		B.Sprite(p.orbit_ring, "ring", "orbit ring");
		// has_orbit_sfx_loop is true only for the types given a loop name: gas, smokey, fast and
		// black hole.
		if (orbit_loop != null)
		{
			B.Audio(p.orbit_ring, orbit_loop, 3f);
			p.has_orbit_sfx_loop = true;
		}

		switch (type)
		{
			case planet_type_enum.sun:
				// The sun's corona spins at -20 on z and the black hole's swirl at 90. The star
				// cluster spins its whole model at 15.
				Spin(B.Sprite(p.model, "corona", "sun corona").gameObject, 0, 0, -20);
				break;
			case planet_type_enum.black_hole:
				Spin(B.Sprite(p.model, "swirl", "black hole swirl").gameObject, 0, 0, 90);
				break;
			case planet_type_enum.star_cluster:
				Spin(p.model, 0, 0, 15);
				break;
			case planet_type_enum.fast:
				// The fast planet puts two speed-ring sprites on its orbit ring and gives them a
				// speed of 180.
				flat_fast_planet_ring_behavior r = go.AddComponent<flat_fast_planet_ring_behavior>();
				r.ring1 = B.Sprite(p.orbit_ring, "speed ring 1", "speed ring").gameObject;
				r.ring2 = B.Sprite(p.orbit_ring, "speed ring 2", "speed ring").gameObject;
				r.speed = 180f;
				break;
			case planet_type_enum.comet:
				comet_behavior c = go.AddComponent<comet_behavior>();
				B.Loop(go, "SFX_Moon_Comet_Idle_Loop", 3f);
				// The flame sprite starts on frame cometflame_green_0. namePrefix tells
				// UISpriteAnimation to cycle through the sprites whose names begin with
				// cometflame_green_.
				c.flame_anim = B.Sprite(go, "flame", "cometflame_green_0", 0, -0.8f).gameObject.AddComponent<UISpriteAnimation>();
				c.flame_anim.namePrefix = "cometflame_green_";
				B.Audio(c.flame_anim.gameObject, "SFX_Moon_Comet_Flame_Loop", 2f);
				// The comet's eyes are flat pupils. Its model gets no second pair, because comets
				// are excluded from the eye step below.
				c.eyes = Eyes(p.model, false);
				break;
			case planet_type_enum.record:
			case planet_type_enum.friend:
				record_placard_behavior placard = B.Obj("record placard", go).AddComponent<record_placard_behavior>();
				B.Sprite(placard.gameObject, "placard", "record placard");
				placard.record_text = B.Label(placard.gameObject, "record text", "", 0, 0);
				placard.record_text.transform.localScale = new Vector3(0.3f, 0.3f, 1);
				break;
		}
		// Star clusters, comets and suns get no eyes here. Round eyes go to gas, rich, record and
		// friend. Basic, smokey, fast and black hole get flat pupils.
		if (type != planet_type_enum.star_cluster && type != planet_type_enum.comet && type != planet_type_enum.sun)
		{
			// round, solid planets look at the moon with 3d eyes, the rest with flat pupils
			Eyes(p.model, type == planet_type_enum.gas || type == planet_type_enum.rich || type == planet_type_enum.record || type == planet_type_enum.friend);
		}
		B.Prefab(go);
		return p;
	}

	/// <summary>A pair of eyes on a model: 3d eyeballs turning to the moon, or flat pupils sliding toward it.</summary>
	static GameObject Eyes(GameObject model, bool round)
	{
		// The two whites sit at x -0.12 and 0.12. A round eye puts eye_behavior on the white
		// itself, while a flat eye adds a pupil child whose flat_eye_behavior has a radius of
		// 0.05.
		GameObject eyes = B.Obj("eyes", model, 0, 0.15f, -0.45f);
		for (int i = 0; i < 2; i++)
		{
			GameObject eye = B.Sprite(eyes, i == 0 ? "eye left" : "eye right", "eye white", i == 0 ? -0.12f : 0.12f, 0).gameObject;
			if (round)
			{
				eye.AddComponent<eye_behavior>();
			}
			else
			{
				B.Sprite(eye, "pupil", "pupil").gameObject.AddComponent<flat_eye_behavior>().radius = 0.05f;
			}
		}
		return eyes;
	}

	static void Spin(GameObject go, float x, float y, float z)
	{
		// Every spinner made here also gets randomStartRot.
		constant_spin_behavior s = go.AddComponent<constant_spin_behavior>();
		s.speed = new Vector3(x, y, z);
		s.randomStartRot = true;
	}

	static pickup_behavior PickupPrefab()
	{
		GameObject go = B.Obj("pickup");
		pickup_behavior p = go.AddComponent<pickup_behavior>();
		p.star_model = B.Sprite(go, "star", "star").gameObject;
		p.dust_model = B.Sprite(go, "dust", "sneeze dust").gameObject;
		p.time_model = B.Sprite(go, "time", "time token").gameObject;
		// The star, dust and time models are all scaled to 0.4 on x and y.
		foreach (GameObject m in new GameObject[] { p.star_model, p.dust_model, p.time_model })
		{
			m.transform.localScale = new Vector3(0.4f, 0.4f, 1);
		}
		B.Prefab(go);
		return p;
	}

	static flame_behavior FlamePrefab()
	{
		GameObject go = B.Obj("flame");
		flame_behavior f = go.AddComponent<flame_behavior>();
		f.flame_sprite = B.Sprite(go, "flame sprite", "flame");
		f.flame_sprite.color = new Color(1f, 0.6f, 0.2f, 1f);
		f.fade_speed = 0.5f;
		f.count_max = 10;
		B.Prefab(go);
		return f;
	}

	static ParticleSystem Vfx(string name, float duration)
	{
		// Every effect prefab made here gets vfx_autodestruct_behavior. The duration is passed
		// straight on to B.Particles.
		ParticleSystem p = B.Particles(null, name, duration);
		p.gameObject.AddComponent<vfx_autodestruct_behavior>();
		B.Prefab(p.gameObject);
		return p;
	}

	static far_bg_wheel_behavior WheelPrefab(string name, float max_rotation, string art)
	{
		// Both wheels are placed at z 150 and differ only in art and max_rotation: 60 for normal
		// play, 0 for frolic.
		GameObject go = B.Obj(name, null, 0, 0, 150);
		far_bg_wheel_behavior w = go.AddComponent<far_bg_wheel_behavior>();
		w.max_rotation = max_rotation;
		B.Sprite(go, "sky", art);
		Spin(B.Sprite(go, "far galaxy", "galaxy", 40, 30).gameObject, 0, 0, 2);
		B.Prefab(go);
		return w;
	}

	static sfx_jukebox_behavior GameJukeboxPrefab()
	{
		List<string> n = new List<string> {
			"Interface_Moon_Game_Paused", "Interface_Moon_Game_PausedUN", "Music_Stinger_Frolic_End", "Music_Stinger_Lose",
			"SFX_Interface_Goal_Achieved", "SFX_Interface_Goal_Achieved_Alt", "SFX_Interface_Goal_After_Action_List",
			"SFX_Interface_Goal_After_Action_List_2", "SFX_Interface_Moon_Comic_Swipe", "SFX_Moon_Interface_Alien_Pass_By",
			"SFX_Moon_Comet_Contact", "SFX_Moon_Comet_Explode", "SFX_Moon_Comet_Hop", "SFX_Moon_Comet_Out_Of_Gas",
			"SFX_Moon_Ice_Bounce", "SFX_Moon_Ice_Wall_Impact", "SFX_Moon_Interface_Button_Click_Pop",
			"SFX_Moon_Interface_Crab_Ready", "SFX_Moon_Interface_Frolic_Clock_Increase", "SFX_Moon_Interface_Frolic_Countdown",
			"SFX_Moon_Interface_Frolic_Countdown_Last", "SFX_Moon_Interface_Hint_Close", "SFX_Moon_Interface_Hint_Open",
			"SFX_Moon_Interface_Music_SFX_Toggle", "SFX_Moon_Interface_Sneeze_Counter_Threshold", "SFX_Moon_Store_Button Press",
			"SFX_Moon_Store_Highlight", "SFX_Moon_Store_Purchase_A", "SFX_Moon_Store_Replay_Button_Press",
			"SFX_Moon_Sun_Sizzle", "SFX_Moon_Top_Hat_Explosion", "SFX_Record_Planet_Hit",
			"Speech_FX_Comet_Contact", "Speech_FX_Comet_Crash", "Speech_FX_Comet_Crashing", "Speech_FX_Crab_Capture",
			"Speech_FX_Crab_Opening", "Speech_FX_Gas_Hat_Explode_0", "Speech_FX_Moon_Captured_0", "Speech_FX_Moon_Captured_1",
			"Speech_FX_Moon_Mama", "Speech_FX_Sun_Hit_0",
		};
		// Adds SFX_Moon_Hit_Planet_0 to _2, then Speech_FX_Comet_Idle_0 to _5.
		for (int i = 0; i < 3; i++)
		{
			n.Add("SFX_Moon_Hit_Planet_" + i);
		}
		for (int i = 0; i < 6; i++)
		{
			n.Add("Speech_FX_Comet_Idle_" + i);
		}
		// The combo clips run from 1 up to globals.SNEEZE_REFILL_COMBO inclusive. A value of 3,
		// for example, adds Combo_1, Combo_2 and Combo_3.
		for (int i = 1; i <= globals.SNEEZE_REFILL_COMBO; i++)
		{
			n.Add("SFX_Moon_Interface_Combo_" + i);
		}
		sfx_jukebox_behavior j = B.Jukebox(null, "maingame sfx jukebox", n.ToArray(),
			B.Set("basic_hit_sfx", "SFX_Moon_Basic_Hit_0", "SFX_Moon_Basic_Hit_1"),
			B.Set("basic_hit_speech", "Speech_FX_Basic_Hit_0", "Speech_FX_Basic_Hit_1", "Speech_FX_Basic_Hit_2"),
			B.Set("speed_hit_sfx", "SFX_Moon_Speed_Hit_0"),
			B.Set("speed_hit_speech", "Speech_FX_Speed_Hit_0", "Speech_FX_Speed_Hit_1"),
			B.Set("rich_hit_sfx", "SFX_Moon_Rich_Hit_0"),
			B.Set("rich_hit_speech", "Speech_FX_Rich_Hit_0", "Speech_FX_Rich_Hit_1"),
			B.Set("gas_hit_sfx", "SFX_Moon_Gas_Hit_0"),
			B.Set("gas_hit_speech", "Speech_FX_Gas_Hit_0", "Speech_FX_Gas_Hit_1"),
			B.Set("smoke_hit_sfx", "SFX_Moon_Smoke_Hit_0"),
			B.Set("smoke_hit_speech", "Speech_FX_Smoke_Hit_0", "Speech_FX_Smoke_Hit_1"),
			B.Set("sun_hit_speech", "Speech_FX_Sun_Hit_0", "Speech_FX_Sun_Hit_1"),
			B.Set("bounce", "SFX_Moon_Bounce_0", "SFX_Moon_Bounce_1"),
			B.Set("last_bounce", "SFX_Moon_Last_Bounce_0"),
			B.Set("thaw_tap", "SFX_Moon_Ice_Crack_0", "SFX_Moon_Ice_Crack_1"),
			B.Set("penultimate_thaw_tap", "SFX_Moon_Ice_Crack_Big"),
			B.Set("ice_shatter", "SFX_Moon_Ice_Shatter_0", "SFX_Moon_Ice_Shatter_1"));
		B.Prefab(j.gameObject);
		return j;
	}

	static sfx_jukebox_behavior StarJukeboxPrefab()
	{
		// Names the seven collect clips SFX_Moon_Star_Cer_Collect_0 to _6.
		string[] n = new string[7];
		for (int i = 0; i < n.Length; i++)
		{
			n[i] = "SFX_Moon_Star_Cer_Collect_" + i;
		}
		sfx_jukebox_behavior j = B.Jukebox(null, "star sfx jukebox", n);
		B.Prefab(j.gameObject);
		return j;
	}

	// ---- the screen ----

	static GameObject Follower(GameObject ui, string name, UIAnchor anchor)
	{
		// Only x and y are copied from the anchor, taken from its local position at build time.
		GameObject go = B.Obj(name, ui, anchor.transform.localPosition.x, anchor.transform.localPosition.y);
		go.AddComponent<anchor_follower_behavior>().anchor = anchor;
		return go;
	}

	/// <summary>Sets a button's highlight links: up, right, down, left.</summary>
	static sneezes_panel_behavior SneezesPanel(GameObject parent)
	{
		// The token prefab is made without a parent and passed to the panel as
		// sneeze_token_prefab. The panel's width is 200 and its max_spacing is 45.
		sneezes_panel_behavior s = B.Obj("sneezes panel", parent, 170, 230).AddComponent<sneezes_panel_behavior>();
		UISprite token = B.Sprite(null, "sneeze token", "SneezeFull");
		B.Flash(token.gameObject);
		B.Prefab(token.gameObject);
		s.sneeze_token_prefab = token;
		s.sneeze_token_pop = B.Explosion(s.gameObject, "sneeze token pop", "token pop", 30f, 120f, 0.3f, true);
		s.width = 200f;
		s.max_spacing = 45f;
		return s;
	}

	static distance_meter_behavior DistanceMeter(GameObject parent)
	{
		distance_meter_behavior d = B.Obj("distance meter", parent, -50, 0).AddComponent<distance_meter_behavior>();
		d.distance_text = B.Label(d.gameObject, "distance text", "0", -40, 220);
		d.meter = B.Sprite(d.gameObject, "meter", "meter bar", 0, -150);
		d.meter.transform.localScale = new Vector3(300, 12, 1); // its x scale is the meter's length
		GameObject icons = B.Obj("meter icons", d.gameObject, 0, -150, -1);
		d.moon_icon = B.Sprite(icons, "moon icon", "meter moon");
		d.crab_icon = B.Sprite(icons, "crab icon", "meter crab");
		// The moon and crab icons sit at the icons' origin, and the earth icon sits 300 above it.
		// The meter's x scale is also 300.
		d.earth_icon = B.Sprite(icons, "earth icon", "meter earth", 0, 300);
		d.crab_start_vfx = B.Particles(icons, "crab start vfx", 0.8f);
		d.crab_start_vfx.playOnAwake = false;
		return d;
	}

	static hint_panel_behavior HintPanel(GameObject ui)
	{
		hint_panel_behavior h = B.Obj("hint panel", ui, 0, -150).AddComponent<hint_panel_behavior>();
		B.Sprite(h.gameObject, "hint background", "hint box");
		h.image = B.Sprite(h.gameObject, "hint image", "", -300, 0);
		h.hint_text = B.Label(h.gameObject, "hint text", "", 60, 0);
		h.hint_text.transform.localScale = new Vector3(28, 28, 1);
		// The hint text is scaled by 28, and lineWidth 36 is set on that label.
		h.hint_text.lineWidth = 36;
		h.tap_finger = B.Sprite(h.gameObject, "tap finger", "tap finger", 0, 200).gameObject;
		return h;
	}

	static goals_panel_behavior GoalsPanel(GameObject ui)
	{
		goals_panel_behavior g = B.Obj("goals panel", ui).AddComponent<goals_panel_behavior>();
		g.goal_list = B.Obj("goal list", g.gameObject, -100, 200);
		g.extra_pieces = B.Obj("goal extras", g.gameObject);
		B.Label(g.extra_pieces, "goals title", "goals", -100, 290);
		g.total_goals_complete_text = B.Label(g.extra_pieces, "total goals text", "", -100, -220);
		g.goal_button = B.Button<button_behavior>(g.extra_pieces, "collect button", "collect", -100, -280);
		// GetComponentInChildren takes the first UILabel on the collect button or its children, so
		// the button's caption label must already exist when this runs.
		g.goal_button_text = g.goal_button.GetComponentInChildren<UILabel>();

		GameObject e = B.Obj("goal entry");
		// The goal entry is made without a parent and becomes goal_entry_prefab. The goals panel
		// gets only this template, not any entries.
		goal_entry_behavior entry = e.AddComponent<goal_entry_behavior>();
		entry.tween = B.TweenPos(e, new Vector3(-1200, 0, 0), Vector3.zero, true, 0.5f); // slides in when shown
		B.Sprite(e, "goal entry background", "goal box");
		entry.goal_text = B.Label(e, "goal text", "", -80, 20);
		entry.goal_text.lineWidth = 32;
		entry.reward_text = B.Label(e, "goal reward", "", 300, 20);
		entry.progress_text = B.Label(e, "goal progress", "", -80, -40);
		B.Prefab(e);
		g.goal_entry_prefab = entry;
		return g;
	}

	/// <summary>
	/// A comic: the panel slides in, its pages lie stacked and each tap slides the top one away.
	/// </summary>
	static comic_panel_behavior Comic(GameObject ui, string name, int pages, bool skip)
	{
		GameObject go = B.Obj(name, ui);
		comic_panel_behavior c = go.AddComponent<comic_panel_behavior>();
		B.TweenPos(go, new Vector3(0, -700, 0), Vector3.zero, false, 0.5f);
		c.page = new TweenPosition[pages];
		for (int i = 0; i < pages; i++)
		{
			UISprite art = B.Sprite(go, "page " + (i + 1), name + " " + (i + 1));
			// With 4 pages, the depths are 20, 19, 18 and 17.
			art.depth = 20 - i; // the first page on top
			GameObject p = art.gameObject;
			B.Label(p, "caption", name + ", page " + (i + 1) + " of " + pages, 0, -250);
			// Each page tweens from zero to -1200 on x in 0.4. Its caption reads, for example,
			// "crab comic, page 1 of 2".
			c.page[i] = B.TweenPos(p, Vector3.zero, new Vector3(-1200, 0, 0), false, 0.4f);
		}
		c.next_button = B.Button<button_behavior>(go, "next button", "next", 380, -270);
		if (skip)
		{
			c.skip_button = B.Button<button_behavior>(go, "skip button", "skip", -380, -270);
			B.Link(c.next_button, null, null, null, c.skip_button);
			B.Link(c.skip_button, null, c.next_button, null, null);
		}
		go.SetActiveRecursively(false); // maingame opens the comic its mode starts with
		return c;
	}

	static credits_panel_behavior CreditsPanel(GameObject ui)
	{
		credits_panel_behavior c = B.Obj("credits panel", ui).AddComponent<credits_panel_behavior>();
		// The credits get a scroll_time of 20 and a planet_holder_speed of 1. The text is one
		// label, joined with newlines and placed at y -400.
		c.scroll_time = 20f;
		c.planet_holder_speed = 1f;
		c.credits_text = B.Label(c.gameObject, "credits text", string.Join("\n", new string[] {
			"Credits", "", "Game Design", "The Moon Team", "", "Programming", "The Moon Team", "",
			"Art and Animation", "The Moon Team", "", "[credits additional art]", "Our Art Friends", "",
			"Music and Sound", "The Sound Studio", "", "[credits special thanks]", "Our Families", "Our Testers", "",
			"[credits also thank]", "Everyone who played along the way", "", "", "[credits end]" }), 0, -400);
		c.credits_text.transform.localScale = new Vector3(24, 24, 1);
		c.gameObject.SetActiveRecursively(false); // started by maingame.start_credits, once the game holds its wheel
		return c;
	}

	static results_panel_behavior ResultsPanel(GameObject ui)
	{
		results_panel_behavior r = B.Obj("results panel", ui).AddComponent<results_panel_behavior>();
		B.Label(r.gameObject, "results title", "results", 0, 240);
		r.distance_text = B.Label(r.gameObject, "results distance", "", 0, 140);
		r.combo_text = B.Label(r.gameObject, "results combo", "", 0, 50);
		r.stars_text = B.Label(r.gameObject, "results stars", "", 0, -40);
		r.replay_button = B.Button<button_behavior>(r.gameObject, "results replay button", "replay", -250, -200);
		r.shop_button = B.Button<button_behavior>(r.gameObject, "results shop button", "shop", 0, -200);
		r.goals_button = B.Button<button_behavior>(r.gameObject, "results goals button", "goals", 250, -200);
		B.Link(r.replay_button, null, r.shop_button, null, null);
		B.Link(r.shop_button, null, r.goals_button, null, r.replay_button);
		B.Link(r.goals_button, null, null, null, r.shop_button);
		// The shop highlight star and its particle effect sit near the shop button's spot at (0,
		// -200).
		r.shop_highlight_star = B.Sprite(r.gameObject, "shop highlight star", "star", 60, -160).gameObject;
		r.shop_highlight_vfx = B.Particles(r.gameObject, "shop highlight vfx", 1f);
		r.shop_highlight_vfx.transform.localPosition = new Vector3(0, -200, -1);
		return r;
	}

	static shop_panel_behavior ShopPanel(GameObject ui, Camera ui_cam, List<UISprite> currency)
	{
		GameObject go = B.Obj("shop panel", ui);
		shop_panel_behavior s = go.AddComponent<shop_panel_behavior>();
		B.TweenPos(go, new Vector3(0, -1000, 0), Vector3.zero, false, 0.6f); // waits offscreen below
		B.Label(go, "shop title", "shop", 0, 290);
		s.upgrades_holder = B.Obj("upgrades", go, -440, 200).transform;
		s.premiums_holder = B.Obj("premiums", go, -440, -200).transform;
		// The upgrade and premium holders both sit at x -440, one at y 200 and one at y -200. Each
		// row takes five items spaced 110 apart.
		s.item_spacing = 110;
		s.items_per_row = 5;

		s.selected_item_icon = B.Sprite(go, "selected item icon", "", 200, 200);
		s.item_name = B.Label(go, "item name", "", 300, 200);
		s.item_description = B.Label(go, "item description", "", 300, 120);
		s.item_description.lineWidth = 30;
		s.hint_image = B.Sprite(go, "item hint image", "", 300, 0);
		s.item_price = B.Label(go, "item price", "", 280, -100);
		currency.Add(B.Sprite(go, "currency star", "star", 220, -100));
		s.upgrade_bar = B.Obj("upgrade bar", go, 300, -60);
		B.Sprite(s.upgrade_bar, "upgrade bar background", "bar");
		s.upgrade_fill = B.Add<UIFilledSprite>(s.upgrade_bar, "upgrade fill");
		s.upgrade_fill.spriteName = "bar fill";
		s.stock_label = B.Label(go, "stock label", "", 300, -60);
		s.buy_button = B.Button<button_behavior>(go, "buy button", "buy", 300, -160);
		s.replay_button = B.Button<button_behavior>(go, "shop replay button", "replay", 380, -260);
		// These two next_button entries are written by index instead of through B.Link. Entry 0 of
		// replay points to buy, and entry 2 of buy points to replay.
		s.replay_button.next_button[0] = s.buy_button;
		s.buy_button.next_button[2] = s.replay_button;

		// a viewport camera shows the chosen item's 3d preview between two corners of the panel
		Camera view = B.Add<Camera>(go, "item preview camera", 0, 0, -50);
		UIViewport v = view.gameObject.AddComponent<UIViewport>();
		// The viewport reads its corners from two objects on the panel, at (200, 60) and (400,
		// -40), measured against the UI camera.
		v.sourceCamera = ui_cam;
		v.topLeft = B.Obj("preview top left", go, 200, 60).transform;
		v.bottomRight = B.Obj("preview bottom right", go, 400, -40).transform;
		v.fullSize = 1f;

		// The item button is built without a parent and kept only as item_button_prefab. Its
		// affordable star sits at (35, 35) on it.
		shop_item_button_behavior item = B.Button<shop_item_button_behavior>(null, "shop item button");
		item.affordable_indicator = B.Sprite(item.gameObject, "affordable", "affordable star", 35, 35).gameObject;
		B.Prefab(item.gameObject);
		s.item_button_prefab = item;
		return s;
	}
}
