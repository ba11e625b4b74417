/*
 * Keeps the moon's motion, sneeze, jump, freeze and animation state. animation_set_class groups
 * named clip lists from which one is picked at random. launch sets heading and raises speed.
 * Update steps the sneeze state machine, aims the eyes, applies drag while coasting, clamps speed
 * and plays idle-break animations. move eases pos toward the origin with SmoothDamp, and velocity
 * adds that easing rate dpos to the polar heading and speed. move also takes height from a
 * parabolic z arc per bounce. reset must run before a round so that upgrade values for drag,
 * gravity and free bounces are loaded.
 */
using UnityEngine;
using System;

[Serializable]
public class animation_set_class {
	public string name;
	public string[] animation;

	/// <summary>
	/// Returns null, with a log naming the set, when the list is null or empty.
	/// </summary>
	public string random_animation () {
		if (animation == null || animation.Length < 1) {
			Debug.Log ("empty animation set referenced: " + name);
			return null;
		}
		// The integer Random.Range excludes its maximum, so each index 0..Length-1 is equally
		// likely.
		return (animation[UnityEngine.Random.Range(0, animation.Length)]);
	}
}

public class moon_behavior : MonoBehaviour {
	/****  object refs  ****/
	public GameObject model;
	public GameObject eyes;
	public GameObject ice_cube;

	/****  gameplay  ****/
	// control
	public float base_launch_speed;			// speed after a launch
	
	// physics
	public Vector2 pos;						// position on XY plane
	public float speed;						// speed relative to ground
	public float heading;					// heading relative to ground, unless on a planet then it's relative to that
	public bool clockwise;
	
	// sneeze
	public sneeze_enum sneeze_state;		// \
	public int planet;						// | -1 if not on a planet otherwise id
	public int last_planet_orbited;			// | the planet orbited before the current planet or last planet if none
	public int last_planet_jumped;			// / the last planet to trigger a jump aah and jump

	public jump_state_enum jumping;			// whether jumping or not
	
	public bool started;					// if game has started after launch
	public float sneeze_timer;				// super sneeze spinning timer
	public bool second_aah;					// second aah sound used during super sneeze
	public bool caught;						// if the crab caught it or not
	public int free_bounce;					// number of free bounces left, -1 for infinite
	public bool freeze_proof;				// had trouble thawing out faster when the play animation was there and this fixed that


	public float idle_break_frequency;
	
	/****************************************************************/
	
	/****  objects  ****/
	public sfx_jukebox_behavior sfx_jukebox;


	public animation_set_class[] animation_set;	// because you don't get serialization in mobile, this needs to be set in the inspector of the prefab or this won't do anything



			
	/****  private  ****/	
	private float zpos;						// distance from mean planet surface
	private float last_bounce_time;			// used to calculate next z location
	/// <summary>
	/// Initial z rate of the current bounce arc; halved on each landing that isn't a free bounce.
	/// </summary>
	private float zspeed;
	/// <summary>
	/// Velocity state that SmoothDampAngle carries between frames when easing rot.
	/// </summary>
	private float drot;
	/// <summary>
	/// Velocity state that SmoothDamp carries between frames in move; it also adds into velocity.
	/// </summary>
	private Vector3 dpos;
	/// <summary>
	/// Speed lost per second while coasting, loaded from the wax upgrade.
	/// </summary>
	private float drag;
	/// <summary>
	/// z acceleration of the bounce arc, loaded from the jump upgrade.
	/// </summary>
	private float gravity;
	/// <summary>
	/// Thaw taps still needed to break the ice.
	/// </summary>
	private int freeze_strength;
	
	/// <summary>
	/// Seconds left during which ignore_clicks reports true.
	/// </summary>
	private float click_grace;
	
	private float time_since_last_idle_break;
	
	public bool active {
		get {
			return gameObject.active; 
		}
		set {
			gameObject.SetActiveRecursively(value);
		}
	}
	
	public float rot {
		get {
			return gameObject.transform.eulerAngles.z;
		}
		set {
			gameObject.transform.eulerAngles = new Vector3(0.0f, 0.0f, value);
		}
	}
	
	public Vector2 velocity {
		get {
			// Velocity is zero while on a planet, caught or spinning. When frozen, the full
			// velocity is scaled by ICE_VELOCITY_MULT.
			if (planet > -1 || caught || sneeze_state==sneeze_enum.spinning) {
				return Vector2.zero;
			} else if (frozen) {
				return (MathP.pol2cart(heading, speed) + (Vector2)dpos) * globals.ICE_VELOCITY_MULT;
			} else {
				return (MathP.pol2cart(heading, speed) + (Vector2)dpos);
			}
		}
	}
	
	public bool frozen {
		get {
			return ice_cube.active;
		}
	}
	
	public bool ignore_clicks {
		get {
			return (click_grace > 0.0f);	
		}
	}

	void Start () {
		// Moves every named clip in every set onto layer 1. Null or empty names are skipped, and
		// unknown clip names are only logged.
		for (int h=0; h<animation_set.Length; h++) {
			for (int i=0; i<animation_set[h].animation.Length; i++) {
				if (animation_set[h].animation[i] != null && animation_set[h].animation[i] != String.Empty) {
					if (model.animation.GetClip(animation_set[h].animation[i]) != null) {
						model.animation[animation_set[h].animation[i]].layer = 1;
					} else {
						Debug.Log("invalid clip name in moon animation set: " + animation_set[h].animation[i]);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Order matters here: play_animation also zeroes the idle-break timer. The upgrade values are
	/// read last from item_data.
	/// </summary>
	public void reset () {
		started = false;
		active = true;
		speed = 0.0f;
		heading = 0.0f;
		last_planet_orbited = -1;
		last_planet_jumped = -1;
		planet = -1;
		rot = 0.0f;
		zpos = 0.0f;
		zspeed = 0.0f;
		jumping = jump_state_enum.none;
		clockwise = true;
		
		pos = Vector2.zero;
		transform.position = Vector3.zero;
		
		ice_cube.SetActiveRecursively(false);
		freeze_strength = 0;
		
		caught = false;
		click_grace = 0.0f;
		time_since_last_idle_break = 0.0f;
		
		freeze_proof = false;
		
		play_animation("startgame");
		
		drag = globals.item_data[item_enum.wax].current_value;
		gravity = globals.item_data[item_enum.jump].current_value;
		
		// The float upgrade value is truncated to a whole bounce count.
		free_bounce = (int)globals.item_data[item_enum.bounce].current_value;
	}
	
	public void play_animation (string anim) {
		model.animation.Play(anim);
		time_since_last_idle_break = 0.0f;
	}

	/// <summary>
	/// Only the first set with a matching name is used. The idle-break timer restarts even when no
	/// set matched.
	/// </summary>
	public void play_animation_from_set (string n) {
		bool found=false;
		for (int i=0; i<animation_set.Length; i++) {
			if (animation_set[i] != null && animation_set[i].name == n) {
				String anim = animation_set[i].random_animation();
				if (anim != null && anim != String.Empty) {
					model.animation.Play(anim);
				}
				found = true;
				break;
			}
		}
		if (!found) {
			Debug.Log("no animation set found with name: "+n);
		}
		time_since_last_idle_break = 0.0f;
	}

	/// <summary>
	/// Returns the first matching set's clip list, or null when no set has that name.
	/// </summary>
	String[] animation_set_list (string n) {
		for (int i=0; i<animation_set.Length; i++) {
			if (animation_set[i].name == n) {
				return animation_set[i].animation;
			}
		}
		return null;
	}
	
	/// <summary>
	/// Hides the eyes during the listed full-face clips. Otherwise it offsets them 0.1 against the
	/// look direction: from the planet's centre out to the moon while on a planet, else the current
	/// velocity.
	/// </summary>
	public void update_eyes () {
		bool skip = false;
		if (model.animation.IsPlaying("sneeze_enter")) {
			skip = true;
		} else if (model.animation.IsPlaying("sneeze_exit")) {
			skip = true;
		} else if (model.animation.IsPlaying("sneeze_idle")) {
			skip = true;
		} else if (model.animation.IsPlaying("sneeze_laugh")) {
			skip = true;
		} else if (model.animation.IsPlaying("startgame")) {
			skip = true;
		} else if (model.animation.IsPlaying("caught")) {
			skip = true;
		} else if (model.animation.IsPlaying("thaw")) {
			skip = true;
		} else if (model.animation.IsPlaying("sneeze_mega")) {
			skip = true;
		} else if (model.animation.IsPlaying("bored_snore")) {
			skip = true;
		} else if (model.animation.IsPlaying("bored_yawn")) {
			skip = true;
		} else if (model.animation.IsPlaying("active_laugh")) {
			skip = true;
		}

		if (skip) {
			if (eyes.active)
				eyes.SetActiveRecursively(false);
		} else {
			if (!eyes.active)
				eyes.SetActiveRecursively(true);
			
			Vector2 look_dir;
			if (planet > -1) {
				look_dir = (Vector2)transform.position - globals.main_game.moon_planet_pos();
			} else {
				look_dir = velocity;
			}
			// A look direction of (3, 4) normalizes to (0.6, 0.8) and places the eyes at (-0.06,
			// -0.08). A zero velocity normalizes to zero, which centres them.
			eyes.transform.localPosition = (Vector3)look_dir.normalized * -.1f;
		}
	}
	
	/// <summary>
	/// Any sneeze in progress is dropped. The ice holds until STARTING_FREEZE_STRENGTH taps arrive
	/// through thaw_tap.
	/// </summary>
	public void freeze () {
		ice_cube.SetActiveRecursively(true);
		freeze_strength = globals.STARTING_FREEZE_STRENGTH;
		sneeze_state = sneeze_enum.none;
		play_animation("frozen");
	}
	
	/// <summary>
	/// Each tap lowers strength by one and picks sounds by what is left.
	/// </summary>
	public void thaw_tap () {
		freeze_strength--;
		// The tap that takes strength below 1 breaks the ice, starts the click grace and plays
		// thaw. A tap that leaves exactly 1 plays the penultimate sound.
		if (freeze_strength < 1) {
			ice_cube.SetActiveRecursively(false);
			click_grace = globals.CLICK_GRACE;
			globals.main_game.sfx_jukebox.play_from_set("ice_shatter");
			sfx_jukebox.play_by_name("Speech_FX_Moon_Sneeze_Gained_4");
			play_animation("thaw");
		} else if (freeze_strength == 1) {
			globals.main_game.sfx_jukebox.play_from_set("penultimate_thaw_tap");
			sfx_jukebox.play_from_set("ice_sneeze");
		} else {
			globals.main_game.sfx_jukebox.play_from_set("thaw_tap");
			sfx_jukebox.play_from_set("ice_sneeze");
		}
	}
	
	public void instant_thaw () {
		freeze_strength = 0;
		ice_cube.SetActiveRecursively(false);
	}
	
	/// <summary>
	/// Heading is always replaced, but speed is only ever raised by a launch. The sneeze timer and
	/// second ahh flag are cleared for the next spin.
	/// </summary>
	public void launch (float s, float r) {
		heading = r;
		if (s > speed) {
			speed = s;
		}
		sneeze_timer = 0.0f;
		second_aah = false;
	}
	
	public void start_sneeze () {
		sneeze_state = sneeze_enum.ahh;
		play_animation("sneeze_enter");
	}
	
	public void choo () {
		sneeze_state = sneeze_enum.choo;
		play_animation("sneeze_exit");
	}
	
	public void omega_choo () {
		sneeze_state = sneeze_enum.omega_choo;
		globals.main_game.new_vfx(transform.position, globals.main_game.omega_sneeze_vfx_prefab, rot);
	}
	
	/// <summary>
	/// ahh waits for sneeze_enter to finish, then spins if the aimed upgrade is owned or goes to
	/// forced. choo waits for sneeze_exit, then returns to none. none and omega_ahh ease rot toward
	/// 0 or OMEGA_SNEEZE_ANGLE.
	/// </summary>
	void update_sneeze () {
		switch (sneeze_state) {
		case sneeze_enum.ahh:
			if (!model.animation.IsPlaying("sneeze_enter")) {
				if (globals.item_data[item_enum.aimed].current_level > 0) {
					sneeze_timer = 0.0f;
					sneeze_state = sneeze_enum.spinning;
					play_animation("sneeze_idle");
				} else {
					sneeze_state = sneeze_enum.forced;
				}
			}
			break;
		case sneeze_enum.spinning:
			// Dividing by timeScale keeps the spin rate the same in slow motion. clockwise picks a
			// negative z rotation.
			rot = rot + globals.MOON_SPIN_SPEED / Time.timeScale * Time.deltaTime * (clockwise ? -1 : 1);
			sneeze_timer = sneeze_timer + globals.MOON_SPIN_SPEED / Time.timeScale * Time.deltaTime;
			// The timer counts in the same units as the spin, so SNEEZE_TIMER_MAX is an amount of
			// spin. Past half of it, the second ahh plays once.
			if (sneeze_timer > globals.SNEEZE_TIMER_MAX) {
				sneeze_state = sneeze_enum.forced;
			} else if (sneeze_timer > globals.SNEEZE_TIMER_MAX/2 && !second_aah) {
				sfx_jukebox.play_from_set("ahh");
				second_aah = true;
			}
			break;
		case sneeze_enum.choo:
			if (!model.animation.IsPlaying("sneeze_exit")) {
				if (jumping == jump_state_enum.none) {
					play_animation("idle");
				} else {
					play_animation("idle_travel");
				}
				sneeze_state = sneeze_enum.none;
			}
			break;
		case sneeze_enum.none:
			rot = Mathf.SmoothDampAngle(rot, 0.0f, ref drot, 0.5f);
			break;
		case sneeze_enum.omega_ahh:
			rot = Mathf.SmoothDampAngle(rot, globals.OMEGA_SNEEZE_ANGLE, ref drot, 0.25f);
			break;
		}
	}
	
	/// <summary>
	/// Marks the start time of a new z arc, used by apply_zgravity, and clears the planet that
	/// triggered the jump.
	/// </summary>
	public void start_jump () {
		zspeed = globals.JUMP_INITIAL_ZSPEED;
		last_bounce_time = Time.timeSinceLevelLoad;
		jumping = jump_state_enum.rising;
		last_planet_jumped = -1;
		rot = 0.0f;
	}
	
	/// <summary>
	/// Each landing restarts the arc clock.
	/// </summary>
	void land () {
		last_bounce_time = Time.timeSinceLevelLoad;
		// A free bounce keeps the same zspeed and rises again. The bounce that uses up the last
		// one plays last_bounce instead of bounce.
		if (free_bounce > 0) {
			jumping = jump_state_enum.rising;
			free_bounce--;

			if (free_bounce == 0) {
				globals.main_game.sfx_jukebox.play_from_set("last_bounce");		
			} else {
				globals.main_game.sfx_jukebox.play_from_set("bounce");		
			}
			globals.main_game.new_impact(pos);
		} else {
			// Without free bounces, zspeed halves and jumping ends. An impact plays only if the
			// moon was still mid-jump.
			zspeed = zspeed / 2.0f;
			if (jumping != jump_state_enum.none) {
				globals.main_game.sfx_jukebox.play_from_set("last_bounce");
				globals.main_game.new_impact(pos);
			} else if (zspeed > globals.MOON_MIN_ZSPEED) {
				zspeed = 0.0f;
				zpos = 0.0f;
			}
			jumping = jump_state_enum.none;
		}
	}
	
	/// <summary>
	/// Skips the arc entirely while both zspeed and zpos are zero.
	/// </summary>
	void apply_zgravity () {
		if (zspeed==0.0f && zpos==0.0f) {
			return;	
		}
		float t = Time.timeSinceLevelLoad - last_bounce_time;
		float oldz = zpos;
		// Height since the last bounce is zspeed·t + gravity·t²/2. For example, zspeed -10 and
		// gravity 20 give -2.5 at t = 0.5, 0 at t = 1, and a positive value just after.
		zpos = zspeed*t + gravity*t*t/2.0f;
		float dzpos = zpos - oldz;
		// While z is increasing, a positive z counts as landing. Otherwise a rising jump switches
		// to falling, which is what planet_bounce_check looks for.
		if (dzpos > 0.0f) {
			if (zpos > 0.0f) {
				land();
			} else if (jumping == jump_state_enum.rising) {
				jumping = jump_state_enum.falling;
			}
		}
	}
	
	/// <summary>
	/// Lets a planet contact end a falling jump early through the same landing rules.
	/// </summary>
	public void planet_bounce_check () {
		if (jumping == jump_state_enum.falling) {
			land();
		}
	}
	
	public void move () {
		if (planet < 0) {
			// Easing toward the origin happens only off planet. The smoothing time scales with
			// timeScale.
			pos = Vector3.SmoothDamp(pos, Vector2.zero, ref dpos, .25f*Time.timeScale);
		}
		apply_zgravity();
		transform.position = new Vector3(pos.x, pos.y, zpos);
	}
	
	public void play_an_active_animation () {
		play_animation_from_set("active");
		time_since_last_idle_break = 0.0f;
	}
	
	void Update () {
		update_sneeze();
		
		update_eyes();
		
		// Drag applies only while coasting: not jumping and not on a planet. The speed clamp below
		// runs in every state.
		if (jumping==jump_state_enum.none && planet<0) {
			speed = speed - drag * Time.deltaTime;
		}
		
		if (speed < globals.MOON_MIN_SPEED) {
			speed = globals.MOON_MIN_SPEED;
		} else if (speed > globals.MOON_MAX_SPEED) {
			speed = globals.MOON_MAX_SPEED;
		}
		
		// Keeps rot within -360..360 after the spin adds to it.
		rot %= 360.0f;
		
		
		
		if (click_grace > 0.0f) {
			click_grace -= Time.deltaTime;
		}
		
		// Idle breaks count only in play state while not frozen, caught or sneezing. An active
		// clip plays above minimum speed, and a bored clip at it.
		if (globals.main_game.gamestate == gamestate_enum.play && !frozen && !caught && sneeze_state == sneeze_enum.none) {
			time_since_last_idle_break = time_since_last_idle_break + Time.deltaTime;
			if (time_since_last_idle_break > idle_break_frequency) {
				if (speed != globals.MOON_MIN_SPEED) {
					play_animation_from_set("active");
				} else {
					play_animation_from_set("bored");
				}
				time_since_last_idle_break = 0.0f;
			}
		}
	}
}
