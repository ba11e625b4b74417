/*
 * Holds the crab's per-round state. reset reactivates it, places it at x 0 and starting_y, plays
 * idle, zeroes speed and volume, reloads countdown from start_at_seconds and restores started from
 * initially_started. The animation helpers do nothing if the model or its Animation is missing.
 */
using UnityEngine;

public class crab_behavior : MonoBehaviour
{
	public GameObject model;
	public GameObject grabbed_spot;
	public float starting_y;
	
	public float max_speed;
	public float speed;
	public float dspeed;
	
	public float countdown;
	
	public bool initially_started;
	[HideInInspector]
	public bool started;
	
	public int start_at_stars = 300;
	public int start_at_distance = 450;
	public int start_at_seconds = 100;
	
	public bool active
	{
		get { return gameObject.active; }
		set { gameObject.SetActiveRecursively(value); }
	}
	
	void Start ()
	{
		// Putting missed_grab on layer 1 lets it play over the base-layer animations instead of
		// stopping them.
		model.animation["missed_grab"].layer = 1;
	}
	
	public void reset()
	{
		active = true;
		transform.position = new Vector3(0, starting_y, transform.position.z);
		play_animation("idle");
		speed = 0;
		audio.volume = 0;
		countdown = start_at_seconds;
		started = initially_started;
	}
	
	public bool is_grabbing()
	{
		return model.animation.IsPlaying("grab");
	}

	public void play_animation(string anim)
	{
		if(model && model.animation)
			model.animation.Play(anim);
	}
	
	public void stop_animation(string anim)
	{
		if(model && model.animation)
			model.animation.Stop(anim);
	}
	
	void Update ()
	{
		// Volume scales with speed, for example speed 3 with max_speed 6 gives 0.5.
		audio.volume = speed / max_speed;
	}
}
