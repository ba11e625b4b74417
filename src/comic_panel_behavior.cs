/*
 * Shows a comic as a series of page tweens. Activating the panel resets every page to its start,
 * points the button highlight at the next button and runs the comic curtains backward. Each
 * next_page call then slides in one more page. Update sets done once the last page has started
 * moving in, or when skip is hit, and runs the curtains forward.
 */
using UnityEngine;

public class comic_panel_behavior : MonoBehaviour {
	
	/****  object refs  ****/ 
	public TweenPosition[] page;
	public button_behavior skip_button;
	public button_behavior next_button;
	
	/****  private  ****/
	private int current_page;
	private bool _done;
	
	public bool done {
		get {
			return _done;
		}
	}
	
	public bool active {
		get {
			return gameObject.active;
		}
		set {
			gameObject.SetActiveRecursively(value);
			if (value) {
				reset();
			}
		}
	}
	
	/// <summary>
	/// Runs on every activation. It rewinds each page tween to its start before any page is shown
	/// again, and replays the panel's own entry tween.
	/// </summary>
	void reset () {
		enabled = true;
		foreach (TweenPosition tween in page) {
			tween.Reset();
			tween.Play(false);
		}
		current_page = 0;
		_done = false;

		if (globals.button_highlight && next_button) {
			globals.button_highlight.current_button = next_button;
			globals.button_highlight.visible = true;
		}
		
		globals.main_game.comic_curtains.play(false);

		if (GetComponent<TweenPosition>()) {
			GetComponent<TweenPosition>().Reset();
			GetComponent<TweenPosition>().Play(true);
		}
	}

	public void hide_skip_button () {
		if (skip_button) {
			skip_button.active = false;
		}
	}
	
	void hide_next_button () {
		if (next_button) {
			next_button.active = false;
		}
	}
	
	/// <summary>
	/// Clicks are ignored while the panel's own entry tween is still below its end, so pages can't
	/// advance mid-slide. Calls after the last page do nothing.
	/// </summary>
	public void next_page () {
		if (GetComponent<TweenPosition>() && GetComponent<TweenPosition>().tweenFactor < 1.0f) {
			return;
		}
		
		if (current_page < page.Length) {
			page[current_page].Play(true);
			current_page++;
		}
	}

	void Update () {
		if (_done) {
			enabled = false;
			return;
		}
		
		// Fires once every page has been requested and the last page's tween has left its start.
		// Completion therefore comes when the final slide begins, not when it ends.
		if (current_page >= page.Length && page[page.Length - 1].tweenFactor > 0.0f) {
			hide_skip_button();
			hide_next_button();
			_done = true;
			globals.main_game.comic_curtains.play(true);
		} else if (skip_button && skip_button.hit) {
			globals.main_game.new_ui_impact(skip_button);
			// Skipping also hides the whole panel through the active setter, unlike normal
			// completion, which only hides the two buttons.
			active = false;
			_done = true;
			globals.main_game.comic_curtains.play(true);
		}
	}
}
