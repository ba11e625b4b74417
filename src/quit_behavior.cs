/*
 * Quits the application one second after this object starts.
 */
using UnityEngine;

public class quit_behavior : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{
		Invoke("quit", 1.0f);
	}
	
	void quit()
	{
		Application.Quit();
	}
}
