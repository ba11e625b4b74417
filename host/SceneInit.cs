using UnityEngine;

/// <summary>
/// Scene 0, moon_initialize: the music jukebox that lasts across scenes (it keeps itself with
/// DontDestroyOnLoad), the joystick button highlight as its child so it lasts with it, and the
/// init script that starts the services and opens the title.
/// </summary>
static class SceneInit
{
	public static void Build()
	{
		GameObject jukebox = B.Obj("music jukebox");
		AudioSource source = B.Audio(jukebox, "Music_Moon_Main_Menu", 60f);
		source.loop = true;
		source.playOnAwake = true;
		music_jukebox_behavior music = jukebox.AddComponent<music_jukebox_behavior>();
		music.music = B.Clips("Music_Moon_Main_Menu", "Music_Moon_Gameplay_1", "Music_Moon_Victory_Loop");
		music.max_volume = 1f;
		music.fade_speed = 1f;

		GameObject highlight = B.Obj("button highlight", jukebox, 0, 0, -1);
		button_highlight_behavior h = highlight.AddComponent<button_highlight_behavior>();
		h.sprite = highlight.AddComponent<UISprite>();
		h.sprite.spriteName = "button highlight";
		B.Audio(highlight, "SFX_Moon_Interface_Highlight_Move", 0.2f);

		B.Obj("init").AddComponent<reinit_behavior>();
	}
}
