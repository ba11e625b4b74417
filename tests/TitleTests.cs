using Xunit;

/// <summary>The init scene, the title screen and the quit scene.</summary>
public class TitleTests
{
	const string Menu = "wait 6; ";

	[Fact]
	public void Start_opens_the_title_with_music_menu_and_version()
	{
		Play p = Play.Run(Menu + "show");
		Assert.Contains("== moon_title ==", p.Out);
		Assert.Contains("[version label] v1.0", p.Out);
		Assert.Contains("play button,", p.Out);
		Assert.Contains("Music_Moon_Main_Menu", p.Out);
		Assert.Contains("SFX_PG_Main_Menu_Alien_Drop_Off", p.Out);
		Assert.Contains("[flurry] onStartSession", p.Err);
	}

	[Fact]
	public void Locked_frolic_opens_the_info_panel_and_play_starts_the_game()
	{
		Play p = Play.Run(Menu + "click frolic button; wait 1; show; click ok button; wait 1; show; click play button; wait 3; show");
		string[] screens = p.Out.Split("== ");
		Assert.Contains("[info text]", screens[1]);
		Assert.DoesNotContain("[info text]", screens[2]);
		Assert.Contains("moon_maingame", screens[3]);
		Assert.Contains("gamestate opening_comic", screens[3]);
	}

	[Fact]
	public void Unlocked_frolic_and_credits_start_their_modes()
	{
		Play p = Saved.With(Saved.Int("frolic_unlocked", 1));
		p.Again(Menu + "click frolic button; wait 3; show");
		Assert.Contains("gamestate frolic_comic", p.Out);
		p.Again(Menu + "click credits button; wait 3; show");
		Assert.Contains("gamestate credits", p.Out);
	}

	[Fact]
	public void Options_toggles_mute_and_are_saved_and_back_returns()
	{
		Play p = Play.Run(Menu + "click options button; wait 1.5; click music toggle; click sfx toggle; show; click back button; wait 1.5; show; click play button; wait 3");
		Assert.Contains("music toggle (checked), sfx toggle (checked)", p.Out);
		Assert.Contains("play button,", p.Out.Split("== ")[2]);
		Assert.Contains("mute_music\t1", p.File("prefs.txt"));
		Assert.Contains("mute_sfx\t1", p.File("prefs.txt"));
	}

	[Fact]
	public void Reset_yes_clears_progress_but_keeps_stars_language_and_mutes()
	{
		Play p = Saved.With(Saved.Int("frolic_unlocked", 1), Saved.Int("total_stars", 40), Saved.Int("best_distance", 300));
		p.Again(Menu + "click options button; wait 1.5; click reset button; wait 1; click yes button; wait 7; show");
		string prefs = p.File("prefs.txt");
		Assert.Contains("total_stars\t40", prefs);
		Assert.Contains("language\tEnglish", prefs);
		Assert.Contains("mute_sfx\t0", prefs);
		Assert.DoesNotContain("frolic_unlocked", prefs);
		Assert.DoesNotContain("best_distance", prefs);
		Assert.Contains("frolic button (disabled look)", p.Out);
	}

	[Fact]
	public void Reset_no_or_escape_goes_back_keeping_progress()
	{
		Play p = Saved.With(Saved.Int("frolic_unlocked", 1));
		p.Again(Menu + "click options button; wait 1.5; click reset button; wait 1; click no button; wait 1; show; click reset button; wait 1; key Escape; wait 1; show");
		Assert.DoesNotContain("yes button", p.Out);
		Assert.Contains("reset button", p.Out);
		Assert.Contains("frolic_unlocked\t1", p.File("prefs.txt"));
	}

	[Fact]
	public void Privacy_opens_the_web_view()
	{
		Play p = Play.Run(Menu + "click options button; wait 1.5; click privacy button");
		Assert.Contains("[web view] http", p.Out);
	}

	[Fact]
	public void Game_services_panel_shows_and_opens_the_overlays()
	{
		Play p = Play.Run(Menu + "show; click achievements button; click leaderboards button");
		Assert.Contains("achievements button, leaderboards button", p.Out);
		Assert.Contains("[gamecircle overlay] achievements", p.Out);
		Assert.Contains("[gamecircle overlay] leaderboards", p.Out);
	}

	[Fact]
	public void Another_flag_reloads_the_title_in_that_language_and_saves_it()
	{
		Play p = Play.Run(Menu + "click English; wait 1.5; show; click Spanish; wait 7; show", "--platform android_ouya");
		string[] screens = p.Out.Split("== ");
		Assert.Contains("English, Spanish", screens[1]);
		Assert.Contains("[button description] Empieza", screens[2]);
		Assert.Contains("language\tSpanish", p.File("prefs.txt"));
		// the scenes' own labels come up in it too: the menu, options and a run's results
		File.AppendAllLines(Path.Combine(p.Data, "prefs.txt"), new[] { Saved.Int("lifetime_runs", 31), Saved.AllHints });
		p.Again(Menu + "show; click options button; wait 1.5; show; click back button; wait 1; click play button; wait 3; click skip button; wait 25; show", "--platform android_ouya");
		screens = p.Out.Split("== ");
		Assert.Contains("[button description] Empieza", screens[1]);
		Assert.Contains("[play button] Jugar", screens[1]);
		Assert.Contains("[music toggle] Música | [sfx toggle] Sonido | [reset button] Borrar datos", screens[2]);
		Assert.Contains("[results title] Resultados", screens[3]);
		Assert.Contains("[results replay button] Otra vez | [results shop button] Tienda", screens[3]);
	}

	[Fact]
	public void Escape_on_the_menu_quits_a_second_later()
	{
		Play p = Play.Run(Menu + "key Escape; show; wait 0.5; show; wait 1; show");
		Assert.Contains("== moon_quit ==", p.Out);
		Assert.Contains("[host] the game quit", p.Out);
		Assert.Equal(2, p.Out.Split("== moon_quit ==").Length - 1);
	}

	[Fact]
	public void Controller_moves_the_highlight_along_the_links_and_describes_it()
	{
		Play p = Play.Run(Menu + "show; key RightArrow; show; key DownArrow; show; key Space; wait 1.5; show", "--platform android_ouya");
		string[] screens = p.Out.Split("== ");
		Assert.Contains("play button (highlighted)", screens[1]);
		Assert.Contains("credits button (disabled look) (highlighted)", screens[2]);
		Assert.Contains("[button description] Watch the credits.", screens[2]);
		Assert.Contains("options button (highlighted)", screens[3]);
		Assert.Contains("back button (highlighted)", screens[4]);
	}
}
