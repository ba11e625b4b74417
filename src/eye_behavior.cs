/*
 * Points the object's up axis at the moon plus a fixed z offset, and keeps looking up the moon
 * each frame until it exists.
 */
using UnityEngine;

public class eye_behavior : MonoBehaviour
{
	private GameObject moon_obj;
	
	
	void Start()
	{
		
	}
	

	void Update()
	{
		if( moon_obj == null )
		{
			if( globals.main_game.moon != null )
			{
				moon_obj = globals.main_game.moon.gameObject;
			}
		}
		else
			transform.up = moon_obj.transform.position - transform.position + new Vector3(0,0,-10);

	}
}
