/*
 * Offsets a pupil toward the moon, clamping the 2D distance to radius and applying it as local
 * position. The moon is looked up each frame until it exists.
 */
using UnityEngine;

public class flat_eye_behavior : MonoBehaviour
{
	public GameObject moon_obj;
	public float radius = 0.08f;
	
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
		{
			Vector3 offset = moon_obj.transform.position - transform.position;
			transform.localPosition = Vector2.ClampMagnitude( offset, radius );
		}
	}
}
