/*
 * Spins two rings in opposite directions about z, at speed degrees per second each.
 */
using UnityEngine;

public class flat_fast_planet_ring_behavior : MonoBehaviour
{
	public GameObject ring1;
	public GameObject ring2;
	public float speed;
	
	void Start()
	{
		
	}
	

	void Update()
	{
		ring1.transform.Rotate( 0.0f, 0.0f, speed*Time.deltaTime );
		ring2.transform.Rotate( 0.0f, 0.0f, -speed*Time.deltaTime );
	}
}
