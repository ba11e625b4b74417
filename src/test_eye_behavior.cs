/*
 * Points this object's up axis from itself toward moon_obj, with the target shifted 8 units along
 * negative z.
 */
using UnityEngine;

public class test_eye_behavior : MonoBehaviour 
{
	
	public GameObject moon_obj;
	
	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
		//set up direction
		transform.up = moon_obj.transform.position - transform.position + new Vector3(0,0,-8);
	}
}
