/*
 * Drives one pooled collectible, a star, dust or time pickup, whose type setter does the pooling.
 * Setting none parks it inactive under main_game, and any other type activates it under
 * planets_holder and shows the matching model. PerformUpdate, called from outside each frame,
 * spins the models. It then either checks whether the moon's magnet range has caught the pickup,
 * or pulls a caught pickup into the moon, where get_a_pickup is called and the pickup goes back to
 * none.
 */
using UnityEngine;

public class pickup_behavior : MonoBehaviour 
{
	public GameObject star_model;
	public GameObject dust_model;
	public GameObject time_model;
	
	public planet_behavior parent_planet;
	
	bool caught = false;
		
	public bool active { get {return gameObject.active;} }
	
	pickup_type_enum _type = pickup_type_enum.none;
	
	// Use this for initialization
	void Start () 
	{
		
	}
	
	public pickup_type_enum type
	{
		get{return _type;}
		set
		{
			//update the type property
			_type = value;
			// Resetting caught lets a reused pickup start uncaught.
			caught = false;
			
			//if none, hide it
			if(value == pickup_type_enum.none)
			{
				name = "unused pickup";
				transform.parent = globals.main_game.transform;
				gameObject.SetActiveRecursively(false);
			}
			else
			{
				gameObject.active = true;
				transform.parent = globals.main_game.planets_holder.transform;
				
				//show only the appropriate graphic.
				star_model.active = value == pickup_type_enum.star;
				dust_model.active = value == pickup_type_enum.dust;
				time_model.active = value == pickup_type_enum.time;
			}
		}
	}
	
	void position_check()
	{
		//check to see if there's a need to update the pickup
		//like, is it being caught, or has it flown off screen?
		
		float mag = globals.item_data[item_enum.magnet].current_value;
		//first, see if the moon's nearby, to initiate magnet effect
		if(!globals.main_game.moon.caught && Vector3.Distance(transform.position, globals.main_game.moon.transform.position) < mag)
		{
			// The magnet radius is the current magnet item value. Reparenting to the moon makes
			// localPosition an offset from the moon that move_toward_moon can shrink.
			caught = true;
			transform.parent = globals.main_game.moon.transform;
		}
		//otherwise see if the parent planet's gone inactive, or if this guy's gone off screen.
		else if(parent_planet != null)
		{
			// A pickup sitting on a planet is released when that planet is deactivated.
			if(!parent_planet.active)
			{
				type = pickup_type_enum.none;
			}
		}
		//no parent so it's a full pickup on screen, just check bounds
		else if(globals.main_game.out_of_bounds(gameObject.transform.position))
		{
			type = pickup_type_enum.none;
		}
	}
	
	void move_toward_moon()
	{
		//zoom toward the moon and disappear
		float collect_step = Time.deltaTime * globals.STAR_COLLECT_SPEED;
		if(collect_step < 1f)
		{
			// Each frame the offset shrinks by the fraction collect_step. At 0.02 s and a speed of
			// 10, the step is 0.2, so the offset is multiplied by 0.8.
			transform.localPosition *= 1f-collect_step;
		}
		else
		{
			//it overshot... kinda hacking it instead.
			transform.localPosition = Vector3.zero;
		}
		
		// Within 0.25 units of the moon the pickup counts as collected and returns to the pool.
		if(Vector3.Distance(transform.position, globals.main_game.moon.transform.position) < .25f)
		{
			globals.main_game.get_a_pickup(this);
			type = pickup_type_enum.none;
		}
	}
	
	public void PerformUpdate () 
	{
		//rotate the pickup models.
		star_model.transform.Rotate(0,0,-globals.STARDUST_STAR_ROT_SPEED*Time.deltaTime);
		dust_model.transform.Rotate(0,0,-globals.STARDUST_STAR_ROT_SPEED*Time.deltaTime);
		time_model.transform.Rotate(0,0,-globals.STARDUST_STAR_ROT_SPEED*Time.deltaTime);
		
		if(caught) move_toward_moon();
		else position_check();
		
	}
}
