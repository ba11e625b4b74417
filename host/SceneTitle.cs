using UnityEngine;

/// <summary>
/// Scene 1, moon_title: the title screen with its menu, options, confirm and info panels, the
/// ufo, the curtains, the language flags and the jukebox. Coordinates are screen pixels from
/// the centre (960x640); panels wait offscreen until their tweens bring them in.
/// </summary>
static class SceneTitle
{
	public static void Build()
	{
		GameObject root = B.Obj("title");
		title_screen title = root.AddComponent<title_screen>();

		UIAnchor left = B.Add<UIAnchor>(root, "left anchor", -480, 0);
		UIAnchor right = B.Add<UIAnchor>(root, "right anchor", 480, 0);
		title.left_anchor = left;
		title.right_anchor = right;

		// The placard drops in from above; the deluxe placard lands under it when the ufo drops it.
		UISprite placard = B.Sprite(root, "title placard", "title placard");
		title.title_placard = B.TweenPos(placard.gameObject, new Vector3(0, 600, 0), new Vector3(0, 180, 0));
		GameObject deluxe_spot = B.Sprite(root, "title deluxe placard", "deluxe placard", 0, 90).gameObject;
		deluxe_spot.SetActiveRecursively(false);

		title.sfx_jukebox = B.Jukebox(root, "title sfx", new string[] {
			"SFX_Moon_Store_Replay_Button_Press", "SFX_Moon_Interface_Press_Play_Scene_Change",
			"SFX_Moon_Interface_Button_Click_Pop", "SFX_Moon_Store_Highlight",
			"SFX_Moon_Interface_Quit_To_Front_End", "SFX_Moon_Interface_Music_SFX_Toggle",
			"SFX_PG_Main_Menu_Alien", "SFX_PG_Main_Menu_Alien_Drop_Off" },
			B.Set("happy giggle", "SFX_PG_Alien_Giggle_1", "SFX_PG_Alien_Giggle_2", "SFX_PG_Alien_Giggle_3"));

		// Main menu: frolic, play, credits in a row; the services' buttons beside options below.
		GameObject main = B.Obj("main panel", root);
		B.TweenPos(main, new Vector3(0, -700, 0), new Vector3(0, -60, 0));
		title_menu_panel_behavior menu = main.AddComponent<title_menu_panel_behavior>();
		menu.frolic_button = B.Described<described_button_behavior>(main, "frolic button", "frolic", "frolic", -220, 0);
		menu.play_button = B.Described<described_button_behavior>(main, "play button", "play", "play", 0, 0);
		menu.credits_button = B.Described<described_button_behavior>(main, "credits button", "credits", "credits", 220, 0);
		menu.options_button = B.Described<described_button_behavior>(main, "options button", "options", "options", 0, -110);
		menu.gamecenter_panel = B.Obj("gamecenter panel", main);
		menu.achievements_button = B.Described<described_button_behavior>(menu.gamecenter_panel, "achievements button", "achievements", "achievements", -220, -110);
		menu.leaderboards_button = B.Described<described_button_behavior>(menu.gamecenter_panel, "leaderboards button", "leaderboards", "leaderboards", 220, -110);
		menu.gamecenter_panel.SetActiveRecursively(false);
		title.main_panel = menu;
		// next_button slots: 0 up, 1 right, 2 down, 3 left.
		B.Link(menu.play_button, null, menu.credits_button, menu.options_button, menu.frolic_button);
		B.Link(menu.frolic_button, null, menu.play_button, menu.options_button, null);
		B.Link(menu.credits_button, null, null, menu.options_button, menu.play_button);
		B.Link(menu.options_button, menu.play_button, menu.leaderboards_button, null, menu.achievements_button);
		B.Link(menu.achievements_button, menu.frolic_button, menu.options_button, null, null);
		B.Link(menu.leaderboards_button, menu.credits_button, null, null, menu.options_button);

		// Options: the two toggles (checked = muted), reset and privacy, back.
		GameObject opt = B.Obj("options panel", root);
		B.TweenPos(opt, new Vector3(0, -700, 0), new Vector3(0, -40, 0));
		title_options_panel_behavior options = opt.AddComponent<title_options_panel_behavior>();
		options.music_toggle = B.Check(opt, "music toggle", "music", -150, 60);
		options.sfx_toggle = B.Check(opt, "sfx toggle", "sfx", 150, 60);
		options.music_toggle.GetComponentInChildren<UILabel>().text = Localization.instance.Get("music");
		options.sfx_toggle.GetComponentInChildren<UILabel>().text = Localization.instance.Get("sound");
		options.reset_button = B.Described<described_button_behavior>(opt, "reset button", "reset data", "reset", -150, -40);
		options.privacy_button = B.Described<described_button_behavior>(opt, "privacy button", "privacy", "privacy", 150, -40);
		options.back_button = B.Described<described_button_behavior>(opt, "back button", "back", "back", 0, -140);
		title.options_panel = options;
		B.Link(options.music_toggle, null, options.sfx_toggle, options.reset_button, null);
		B.Link(options.sfx_toggle, null, null, options.privacy_button, options.music_toggle);
		B.Link(options.reset_button, options.music_toggle, options.privacy_button, options.back_button, null);
		B.Link(options.privacy_button, options.sfx_toggle, null, options.back_button, options.reset_button);
		B.Link(options.back_button, options.reset_button, options.privacy_button, null, options.reset_button);

		// Reset confirmation (title_screen hides it at Start).
		GameObject confirm = B.Obj("confirm panel", root, 0, 0, -10);
		confirm_panel_behavior c = confirm.AddComponent<confirm_panel_behavior>();
		c.confirm_text = B.Label(confirm, "confirm text", "confirm reset", 0, 80);
		c.yes_button = B.Button<button_behavior>(confirm, "yes button", "yes", -120, -60);
		c.no_button = B.Button<button_behavior>(confirm, "no button", "no", 120, -60);
		B.Link(c.yes_button, null, c.no_button, null, null);
		B.Link(c.no_button, null, null, null, c.yes_button);
		title.confirm_panel = c;

		// Locked-mode info (hidden at Start).
		GameObject info = B.Obj("info panel", root, 0, 0, -10);
		info_panel_behavior i = info.AddComponent<info_panel_behavior>();
		B.Label(info, "info text", "locked", 0, 60);
		i.ok_button = B.Button<button_behavior>(info, "ok button", "ok", 0, -60);
		title.info_panel = i;

		title.button_description_label = B.Label(root, "button description", "", 0, -290);
		title.version_label = B.Label(right.gameObject, "version label", "", -70, -300);

		// The ufo crosses the screen (the tween stands in for its flight clip) carrying the deluxe
		// placard, and drops it when the placard passes the drop spot, or when tapped.
		title_ufo_behavior ufo = B.Button<button_behavior>(root, "ufo", "", 0, 0).gameObject.AddComponent<title_ufo_behavior>();
		B.Anim(ufo.gameObject, B.AnimClip("ufo_flight", 4f));
		B.TweenPos(ufo.gameObject, new Vector3(-1200, 230, 0), new Vector3(1200, 230, 0), true, 4f);
		ufo.deluxe_placard = B.Sprite(ufo.gameObject, "deluxe placard", "deluxe placard").gameObject;
		ufo.title_placard = title.title_placard;
		ufo.title_deluxe_placard = deluxe_spot;
		ufo.sfx_jukebox = title.sfx_jukebox;
		title.ufo = ufo;

		// Curtains start closed and open on play(true).
		title.curtains = B.Curtains(root, "curtains", false);

		// The burst shown on a pressed button.
		title.ui_impact = B.Explosion(root, "ui impact", "impact", 1f, 3f, 0.3f, false);

		// Language flags: the first flag is the template the panel copies for every other
		// language; its button and tween are its own.
		GameObject lang = B.Obj("language panel", left.gameObject);
		B.TweenPos(lang, new Vector3(-100, 260, 0), new Vector3(70, 260, 0), true);
		string first = Localization.instance.languages.Length > 0 ? Localization.instance.languages[0].name : "English";
		button_behavior flag = B.Button<button_behavior>(lang, first, "");
		flag.GetComponentInChildren<UISlicedSprite>().spriteName = "lang_" + first;
		language_button_holder_behavior holder = flag.gameObject.AddComponent<language_button_holder_behavior>();
		holder.tween = B.TweenPos(flag.gameObject, Vector3.zero, Vector3.zero);
		holder.button = flag;
		language_panel_behavior lp = lang.AddComponent<language_panel_behavior>();
		lp.flag_spacing = 60;
		lp.language_button = new System.Collections.Generic.List<language_button_holder_behavior> { holder };
	}
}
