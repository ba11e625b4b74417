/*
 * Rotates the object by speed degrees per second on each axis, optionally timed in real seconds so
 * it keeps turning while Time.timeScale is 0.
 */
using UnityEngine;

public class constant_spin_behavior : MonoBehaviour
{
	public Vector3 speed;
	public bool ignoreTimescale;
	public bool randomStartRot;

	private float _previous_time;

	void Start ()
	{
		_previous_time = Time.realtimeSinceStartup;
		// With randomStartRot, each axis with nonzero speed starts at a random whole degree from 0
		// to 359; the other axes keep their angle.
		float rot_x = randomStartRot && speed.x != 0 ? Random.Range(0, 360) : transform.eulerAngles.x;
		float rot_y = randomStartRot && speed.y != 0 ? Random.Range(0, 360) : transform.eulerAngles.y;
		float rot_z = randomStartRot && speed.z != 0 ? Random.Range(0, 360) : transform.eulerAngles.z;
		transform.eulerAngles = new Vector3(rot_x, rot_y, rot_z);
	}
	
	void Update () 
	{
		float dt;
		if(ignoreTimescale)
		{
			// The gap since the previous frame, seeded in Start.
			dt = Time.realtimeSinceStartup - _previous_time;
			_previous_time = Time.realtimeSinceStartup;
		}
		else 
			dt = Time.deltaTime;
		
		gameObject.transform.Rotate(speed * dt);
	}
}
