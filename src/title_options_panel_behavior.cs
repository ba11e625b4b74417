/*
 * Title options panel: check_buttons handles back, reset, the music and sfx toggles and a privacy
 * page. load_mutes copies the saved mute flags into the toggles and the audio sources.
 */
using UnityEngine;

public class title_options_panel_behavior : title_base_panel_behavior {
	public check_button_behavior music_toggle;
	public check_button_behavior sfx_toggle;
	public described_button_behavior reset_button;
	public described_button_behavior privacy_button;
	public described_button_behavior back_button;
	
	public void check_buttons() {
		if(back_button.hit) {
			
			parent.new_ui_impact(back_button);
			parent.state = title_state_enum.main;
			parent.play_button_click_sfx();
		} else if(reset_button.hit) {
			
			parent.new_ui_impact(reset_button);
			parent.state = title_state_enum.show_reset;
		} else if(music_toggle.hit) {
			parent.new_ui_impact(music_toggle);
			// Toggling before reading isChecked stores the new state; checked means muted.
			music_toggle.toggle();
			globals.mute_music = music_toggle.isChecked;
			globals.music_jukebox.audio.mute = music_toggle.isChecked;
			parent.sfx_jukebox.play_by_name("SFX_Moon_Interface_Music_SFX_Toggle");
		} else if(sfx_toggle.hit) {
			parent.new_ui_impact(sfx_toggle);
			sfx_toggle.toggle();
			globals.mute_sfx = sfx_toggle.isChecked;
			// The confirm sound on the next line plays through this same source, so it is silent
			// when sfx is just muted.
			parent.sfx_jukebox.audio.mute = sfx_toggle.isChecked;
			parent.sfx_jukebox.play_by_name("SFX_Moon_Interface_Music_SFX_Toggle");
		} else if(privacy_button.hit) {
			// Opens the privacy page in a web view.
			EtceteraAndroid.showWebView("http://www.studio.example/privacy-plain.html");
		}
	}
	
	public void load_mutes() {
		
		// Loading first lets the toggles and audio sources reflect the stored flags.
		globals.load_mutes();
		
		sfx_toggle.isChecked = globals.mute_sfx;
		music_toggle.isChecked = globals.mute_music;
		globals.music_jukebox.audio.mute = music_toggle.isChecked;
		parent.sfx_jukebox.audio.mute = sfx_toggle.isChecked;
	}
}
