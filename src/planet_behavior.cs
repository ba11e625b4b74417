/*
 * Controls one pooled planet. Its public fields hold planet and orbit configuration, and active,
 * diameter, rot and pos set it up when it is placed. Deactivating first returns any pickups in its
 * children to none and then turns off the object tree. Activating randomizes spin direction and
 * angle and resets a comet's flame color. Each Update rotates the orbit ring and spins the model,
 * idly while the moon is elsewhere and settling back to facing forward while the moon orbits this
 * planet, which is matched by num. For fast planets it also drives an orbit loop sound whose pitch
 * follows moon speed.
 */
using UnityEngine;

public class planet_behavior : MonoBehaviour 
{
	//info from planet/orbit data
	public bool flat = true; //indicates whether the planet + moon is rendered in it's own plane, or if it lies in the z = 0 plane.
	
	public planet_type_enum type; //what type of planet is this?
	
	public int frequency;
	
	public int distance; //ideal distance from center of the moon's orbit
	
	public int_range size; //diameter of the planet
	public int_range stars; //selection of how many stars to put on the planet
	
	public float min_speed; //for planets with specific min speed
	public float drag; //how much do we reduce the moon's speed here?
	
	public float orbit_ring_rot_speed;
	public float spin_speed;
	
	public GameObject model; //model of the planet
	public GameObject shadow_model;
	
	public GameObject orbit_ring;
	public bool has_orbit_sfx_loop;
	
	//indicates what the planet should do when the active state is toggled
	public planet_pool_state_enum pool_state;
	
	//current size of planet
	int _num;
	/// <summary>
	/// Holds the unscaled diameter, while the model is scaled to 0.75 of it.
	/// </summary>
	float _diameter;
	float spin;
	float dspin;
	float target_spin;
	bool has_moon;
	bool spin_clockwise;
	
	public bool active
	{
		get
		{
			return gameObject.active;
		}
		
		set
		{
			if(value)
			{
				if(spin_speed != 0)
				{
					// Picks a random direction and a start angle from 0 to 360 degrees.
					spin_clockwise = (UnityEngine.Random.value > .5f)? true:false;
					spin = UnityEngine.Random.value * 360;
				}
				
				// Passing -1 sets the flame color without triggering the crash animation, which
				// only color 0 plays.
				if(type == planet_type_enum.comet) update_comet_flame_color(-1);
			}
			else
			{
				//query for any and all pickups on the planet
				//and remove them. This is in case it's revealing any stars/dust
				//that havn't been picked up yet.
			
				pickup_behavior[] pb = GetComponentsInChildren<pickup_behavior>();
				// The planet is still active here, so its pickups are found. Setting them to none
				// reparents them to main_game before the planet tree is switched off.
				foreach(pickup_behavior p in pb)
				{
					p.type = pickup_type_enum.none;
				}
			}
			
			gameObject.SetActiveRecursively(value);
		}
	}
	
	public int num
	{
		get{ return _num;}
		set{_num = value;}
	}
	
	public float rot
	{
		get{return gameObject.transform.eulerAngles.z;}
		set{gameObject.transform.eulerAngles = new Vector3(0f,0f,value);}
	}
	
	public Vector2 pos
	{
		get{return gameObject.transform.position;}
		set{gameObject.transform.position = value;}
	}
	
	public Vector2 local_pos
	{
		get{return gameObject.transform.localPosition;}
	}
	
	public float diameter
	{
		get{return _diameter;}
		set
		{
			//store the actual (unscaled) size
			_diameter = value;
			// For example, a diameter of 4 scales the model and shadow to 3.
			float d = value * 0.75f;
			
			//update the model and shadow scale to correspond
			if (flat)
			{
				model.transform.localScale = new Vector3(d, d, d);
				
				if(shadow_model) shadow_model.transform.localScale = new Vector3(d, d, d);
			}
			else
			{
				model.transform.localScale = new Vector3(d, d, d);
			}
			
			//new orbit rings
			d = value + globals.MOON_DIAMETER;
			if (flat)
			{
				orbit_ring.transform.localScale = new Vector3(d, d, d);
			}
			else
			{
				orbit_ring.transform.localScale = new Vector3(d, d, d);
			}
		}
	}
	
	public float planet_radius
	{
		// Derived from the model scale, so it is 0.75 times diameter over 2, which is 1.5 for a
		// diameter of 4.
		get { return model.transform.localScale.x / 2;}
	}
	
	public float orbit_ring_radius
	{
		get { return orbit_ring.transform.localScale.x / 2;}
	}
	
	void set_animation_layer(string s,  int l)
	{
		// Each object and clip is checked, so a missing animation or clip is skipped.
		if(model && model.animation && model.animation[s])
		{
			model.animation[s].layer = l;
		}
		
		if(shadow_model && shadow_model.animation && shadow_model.animation[s])
		{
			shadow_model.animation[s].layer = l;
		}
	}
	
	// Use this for initialization
	void Start () 
	{
		// gethit and attack go on layer 2, so they take priority over orbit and crash on layer 1.
		set_animation_layer("orbit", 1);
		set_animation_layer("gethit", 2);
		set_animation_layer("attack", 2);
		set_animation_layer("crash", 1);
	}
	
	void spin_model()
	{
		if(spin_speed == 0) return;
		
		if(globals.main_game.moon.planet == _num)
		{
			// DeltaAngle maps the y rotation into the range -180 to 180.
			float deg = Mathf.DeltaAngle(0, model.transform.eulerAngles.y);	
			if(!has_moon)
			{
				has_moon = true;
				// On the first frame with the moon, the target is a quarter turn opposite the
				// current angle's sign.
				target_spin = (deg > 0)? -90:90;
			}
			else if(Mathf.Abs(target_spin) < 1)
			{
				target_spin = 0;
			}
			else if(deg*target_spin > 0)
			{
				// Once the model passes the target, the target halves and flips sign (90, -45,
				// 22.5 and so on) until it drops under 1 and becomes 0, giving a damped wobble
				// that settles facing forward.
				target_spin /= -2;
			}
			// dspin is the SmoothDamp velocity here, with 0.25 s smoothing.
			spin = Mathf.SmoothDamp(spin, target_spin, ref dspin, .25f);
		}
		else
		{
			// Without the moon, dspin is instead a constant spin rate in degrees per second.
			dspin = (spin_clockwise == true)? spin_speed:-spin_speed;
			has_moon = false;
			spin += dspin * Time.deltaTime;
			// Keeps spin within -180 to 180 so SmoothDamp later starts from a near angle.
			if(spin > 180) spin -= 360; else if(spin < -180) spin += 360;
		}
		
		model.transform.localEulerAngles = new Vector3(0, spin, 0);
	}
	
	public void play_animation(string anim)
	{
		if(!model.animation) return;
		
		model.animation.Play(anim);
		if(shadow_model) shadow_model.animation.Play(anim);
	}
	
	public void stop_animation(string anim)
	{
		if(!model.animation) return;
		
		model.animation.Stop(anim);
		if(shadow_model) shadow_model.animation.Stop(anim);
	}
	
	public void queue_animation(string anim)
	{
		if(!model.animation) return;
		
		model.animation.PlayQueued(anim);
		if(shadow_model) shadow_model.animation.PlayQueued(anim);
	}
	
	public void get_hit()
	{
		if(type == planet_type_enum.sun)
		{
			play_animation("gethit");
		}
		else
		{
			// Non-sun planets also start orbit, which leave_orbit later stops.
			play_animation("gethit");
			play_animation("orbit");
		}
		
		if(has_orbit_sfx_loop)
		{
			orbit_ring.audio.Play();
		}
	}
	
	public void leave_orbit()
	{
		//stop flying toward moon
		stop_animation("orbit");
		if(has_orbit_sfx_loop)
		{
			orbit_ring.audio.Stop();
		}
	}
	
	public void update_comet_flame_color(int n)
	{
		//transfer color selection to the planet/comet behavior
		comet_behavior cb = GetComponent<comet_behavior>();
		cb.flame_color = n;
		
		//color 0 = bright red: switch to fly-straight animation
		if(n == 0)
		{
			play_animation("crash");
		}
	}
	
	void update_fast_planet_loop()
	{
		//if the moon is here, and there's a fast planet loop session, make the right pitch happen
		
		if(globals.main_game.moon.planet == _num)
		{
			if(!orbit_ring.audio.isPlaying)
			{
				orbit_ring.audio.Play();
			}
			// Pitch is half the moon speed over min_speed, so a speed of 10 with min_speed 5 gives
			// a pitch of 1.
			orbit_ring.audio.pitch = (globals.main_game.moon.speed / 2) / min_speed;
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		//spin the orbit ring around the planet.
		orbit_ring.transform.eulerAngles += new Vector3(0,0,-orbit_ring_rot_speed * Time.deltaTime);
		
		//manage spinning of this planet
		spin_model();
		
		if(type == planet_type_enum.fast)
		{
			update_fast_planet_loop();
		}
	}
}
