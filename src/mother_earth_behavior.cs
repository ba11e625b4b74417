/*
 * Drives the earth model and its shadow model in step. It spins a shine at 90 degrees per second
 * about z. reset hides the fake moon and plays idle_happy. reset_frolic reactivates the earth at a
 * fixed local spot with a look-up clip. move_frolic then lowers the earth each call by the crab's
 * speed.
 */
using UnityEngine;

public class mother_earth_behavior : MonoBehaviour {

	public GameObject shine;
	public GameObject model;
	
	public GameObject shadow_model;
	
	public GameObject fake_moon;

	public float local_y {
		get {
			return transform.localPosition.y;
		}
	}
	
	void Start () {
		reset();
	}
	
	public void play_animation (string anim) {
		model.animation.Play(anim);
		shadow_model.animation.Play(anim);
	}
	
	public void reset () {
		fake_moon.SetActiveRecursively(false);
		
		play_animation("idle_happy");
	}
	
	public void reset_frolic () {
		gameObject.SetActiveRecursively(true);
		fake_moon.SetActiveRecursively(false);
		// The earth starts the frolic at local (0, -5, 10) and only ever moves down from there in
		// move_frolic.
		transform.localPosition = new Vector3(0,-5,10);
		play_animation("idle_happy_lookup");
	}
	
	public void move_frolic () {
		if (!gameObject.active) return;
		
		// Moving down by crab speed × deltaTime makes the earth scroll past at the crab's pace.
		transform.position = transform.position - new Vector3(0,globals.main_game.crab.speed * Time.deltaTime, 0);
	}
	
	public void set_x (float x) {
		transform.position = new Vector3(x, transform.position.y, transform.position.z);
	}
	
	void Update () {
		shine.transform.eulerAngles = shine.transform.eulerAngles + new Vector3(0,0,-90 * Time.deltaTime);
	}
}
