/*
 * Places a placard above its parent planet each frame. It shows a friend's name and distance when
 * main_game.friend_planet_friend is 0 or more, otherwise the player's best distance, and it clears
 * the text while the planet is inactive.
 */
using UnityEngine;

public class record_placard_behavior : MonoBehaviour 
{
	
	public UILabel record_text;
	
	planet_behavior planet;
	
	void Start () 
	{
		planet = transform.parent.GetComponent<planet_behavior>();
	}
	
	void Update () 
	{
		if(planet.active)
		{
			//update trasform/position relative to planet size
			transform.localPosition = new Vector3(0, planet.planet_radius * 2, -planet.planet_radius);
			
			//update record text based on whether the planet's been played or not.
			
			if(globals.main_game.friend_planet_friend > -1)
			{
				// The index must be below friend_distance_count, and the list is null until scores
				// load.
				friend_distance_class f = gamecenter_handler.friend_distance[globals.main_game.friend_planet_friend];
				if(f != null)
				{
					// Digits are grouped, so 1234567 shows as "1,234,567" and 0 shows as "0".
					record_text.text = "[00ffff]"
				   						+ f.name + "\n" 
					                    + f.distance.ToString("#,###,##0")
					                    + "[-]";
				}
				else
				{
					record_text.text = "bad friend index: " + globals.main_game.friend_planet_friend;
				}
			}
			else
			{
				record_text.text = globals.localize("Your Best:") + "\n"
				+ globals.main_game.best_distance.ToString("#,###,##0");
			}
		}
		else
		{
			record_text.text = string.Empty;
		}
	}
}
