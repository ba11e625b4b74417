/*
 * Shows goal-complete toasts one at a time from the game's queue. A new toast is taken only when
 * the tween sits at its start, and it rewinds once the tween reaches its end.
 */
using UnityEngine;

public class goal_complete_toast_behavior : MonoBehaviour {
	
	public UILabel goal_text;
	
	private TweenPosition tween;
	private bool ready;

	void Start () {
		tween = GetComponent<TweenPosition>();
		tween.Reset();
		tween.Play(false);
		ready = true;
	}
	
	void Update () {
		// ready blocks a second dequeue in the frames after Play(true) while tweenFactor may still
		// read 0.
		if (globals.main_game.goal_complete_toast_queue.Count > 0 && ready && tween.tweenFactor == 0) {
			goal_text.text = globals.goal_description(globals.main_game.goal_complete_toast_queue[0]);
			
			globals.main_game.goal_complete_toast_queue.RemoveAt(0);
			ready = false;
			tween.Play(true);
			

			globals.main_game.sfx_jukebox.play_by_name("SFX_Interface_Goal_Achieved");
			globals.main_game.sfx_jukebox.play_by_name("SFX_Moon_Interface_Alien_Pass_By");
		} else if (tween.tweenFactor == 1) {
			// Reset rewinds the tween to factor 0, which lets the next queued goal slide in on a
			// later frame.
			ready = true;
			tween.Reset();
		}
	}
}
