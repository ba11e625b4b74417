/*
 * Language picker that clones the first flag once per extra language, showing only the current
 * language's flag. Clicking a flag while collapsed fans all the flags out into a column. Clicking
 * the current flag collapses them again. Clicking any other flag switches the language, saves it
 * under the "language" preference and reloads the moon_title scene. Flags sliding back are
 * deactivated once their reverse tween reaches 0.
 */
using UnityEngine;
using System.Collections.Generic;

public class language_panel_behavior : MonoBehaviour {
	public List<language_button_holder_behavior> language_button;
	public int flag_spacing;
	
	private bool _expanded = false;
	
	public void Play(bool forward) {
		if(forward == false) {
			// Collapsing first makes the flags fold back in along with the panel's own tween.
			expand(false);
		}
		GetComponent<TweenPosition>().Play(forward);
	}
	
	private void expand(bool forward) {
		// Skips the work when already in the requested state, so the tweens are not replayed.
		if(_expanded == forward) {
			return;
		}
		for(int i=0; i < language_button.Count; i++) {
			TweenPosition t = language_button[i].tween;
			// Flag i goes to y i * -flag_spacing; with a spacing of 60 the third flag ends at y
			// -120.
			t.to = new Vector3(0, i * -flag_spacing, 0);

			if(forward == true) {
				language_button[i].active = true;
			}
			if(language_button[i].name == Localization.instance.currentLanguage) {
				// The current language's flag is drawn above the others (depth 3 against 2).
				language_button[i].button.background.depth = 3;
			} else {
				language_button[i].button.background.depth = 2;
			}
			
			t.Play(forward);
			t.Reset();
		}
		_expanded = forward;
	}
	
	void Start () {
		//create the other language buttons
		for(int i=1; i < Localization.instance.languages.Length; i++) {
			language_button_holder_behavior lang_button = Object.Instantiate(language_button[0]) as language_button_holder_behavior;
			lang_button.transform.parent = transform;
			lang_button.transform.localPosition = Vector3.zero;
			string lang_name = Localization.instance.languages[i].name;
			lang_button.button.background.spriteName = "lang_" + lang_name;
			lang_button.name = lang_name;
			if(Localization.instance.currentLanguage != lang_name) {
				lang_button.active = false;
			}
			language_button.Add(lang_button);
		}
		//hide other buttons at start
		if(Localization.instance.currentLanguage != Localization.instance.languages[0].name) {
			language_button[0].active = false;
		}
	}
	
	void Update () {
		foreach(language_button_holder_behavior i in language_button) {
			if(i.button.clicked) {
				if(_expanded == false) {
					expand(true);
				} else if(i.name == Localization.instance.currentLanguage) {
					expand(false);
				} else {
					Localization.instance.currentLanguage = i.name;
					PlayerPrefs.SetString("language", i.name);
					Application.LoadLevel("moon_title");
				}
			} else if(i.tween.tweenFactor == 0 && i.tween.direction == AnimationOrTween.Direction.Reverse && i.name != Localization.instance.currentLanguage) {
				// A flag is switched off only once its reverse tween is fully back at 0, so a
				// collapsing flag stays visible until its slide ends; the current flag is never
				// hidden here.
				i.active = false;
			}
		}
	}
}
