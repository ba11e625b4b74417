/*
 * Runs the title-screen UFO. Once the title placard's tween finishes, it plays the object's
 * animation and sound once. It then checks each frame until the carried deluxe placard reaches the
 * title version's x position, or until the UFO button is hit, and then swaps the placards and
 * plays the drop sounds. A hit also deactivates the UFO.
 */
using UnityEngine;

public class title_ufo_behavior : MonoBehaviour
{
	public TweenPosition title_placard;
	
	public GameObject deluxe_placard;
	public GameObject title_deluxe_placard;
	
	public sfx_jukebox_behavior sfx_jukebox;
	
	bool _started = false;
	bool _dropped = false;
	button_behavior _button = null;
	
	void drop_deluxe_placard()
	{
		deluxe_placard.SetActiveRecursively(false);
		title_deluxe_placard.SetActiveRecursively(true);
		_dropped = true;
		
		sfx_jukebox.play_by_name("SFX_PG_Main_Menu_Alien_Drop_Off");
		sfx_jukebox.play_from_set("happy giggle");
	}
	
	public bool dropped{
		get{return _dropped;}
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(_button == null)
		{
			// Fetched on the first Update and handed to the button highlight as its current
			// button.
			_button = GetComponent<button_behavior>();
			if(globals.button_highlight != null)
				globals.button_highlight.current_button = _button;
		}
		
		//wait for the title to animate into view
		if(title_placard.tweenFactor < 1f) return;
		
		//run the animation once.
		if(!_started)
		{
			// The flag keeps the animation and sound from restarting on later frames.
			_started = true;
			animation.Play();
			
			sfx_jukebox.play_by_name("SFX_PG_Main_Menu_Alien");
		}
		
		//check to see if the deluxe placard has crashed down
		if(!_dropped)
		{
			
			
			//check to see if the alien has reached the deluxe placard's target destination
			if(deluxe_placard.transform.position.x >= title_deluxe_placard.transform.position.x)
			{
				drop_deluxe_placard();
			}
			//is the ship hit?
			else if(_button.hit)
			{
				// A hit drops the placard wherever it is. The UFO then hides, and _dropped stops
				// further checks.
				drop_deluxe_placard();
				gameObject.SetActiveRecursively(false);
			}
		}
		
	}
}
