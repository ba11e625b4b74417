/*
 * One row of the current-goals list, bound to a goal slot through number. set_y pins the row's
 * tween start and end to a given height. update_from_goal hides the row when its slot is empty
 * (negative data), or fills in the description, reward and colour-coded progress.
 */
using UnityEngine;

public class goal_entry_behavior : MonoBehaviour {
	
	public UILabel goal_text;
	public UILabel reward_text;
	public UILabel progress_text;
	
	public TweenPosition tween;

	private int _number;
	
	public int number {
		set {
			_number = value;
		}
	}
	
	public void set_y (float y) {
		if (!tween) {
			tween = GetComponent<TweenPosition>();
		}
		
		// Only y changes, so the tween keeps its x and z slide while the row sits at its own
		// height.
		tween.from = new Vector3(tween.from.x, y, tween.from.z);
		tween.to = new Vector3(tween.to.x, y, tween.to.z);
		transform.localPosition = tween.from;
	}
	
	public void update_from_goal () {
		current_goal_class goal = globals.main_game.current_goal[_number];
		if (goal.data < 0) {
			gameObject.SetActiveRecursively(false);
			return;
		}
		gameObject.SetActiveRecursively(true);
		
		int value = globals.goal_data[goal.data].value;
		goal_text.text = globals.goal_description(goal.data);
		reward_text.text = globals.goal_data[goal.data].reward.ToString();
		// Progress is red until it reaches the goal's value, then green. For example, 12.5 of 20
		// reads red "12.5[-] / 20", where "[-]" ends the colour.
		if (goal.progress < value) {
			progress_text.text = globals.color_to_rgb(Color.red);
		} else {
			progress_text.text = globals.color_to_rgb(Color.green);		
		}
		progress_text.text += goal.progress.ToString("#,###,##0.#") + "[-] / " + value.ToString("#,###,##0");
	}
	
	void Awake () {
		tween = GetComponent<TweenPosition>();
	}
	
	void Update () {
	}
}
