/*
 * Test rig that moves the moon with the main axes and the planet holder with the RstickH and
 * RstickV axes, at 5 units per second at full deflection.
 */
using UnityEngine;

public class planet_comparison : MonoBehaviour 
{
	public GameObject moon;
	public GameObject planet_holder;
	
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		moon.transform.position +=  new Vector3(Input.GetAxis("Horizontal"), Input.GetAxis("Vertical"), 0f) * 5f * Time.deltaTime;
		
		planet_holder.transform.position += new Vector3(Input.GetAxis("RstickH"), Input.GetAxis("RstickV"), 0f) * 5f * Time.deltaTime;
	}
}
