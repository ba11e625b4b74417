/*
 * Its Start and Update methods do nothing.
 */
using UnityEngine;

public class test_moon_behavior : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
}
