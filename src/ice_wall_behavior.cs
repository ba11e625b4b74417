using UnityEngine;

// The ice wall that freezes the moon; maingame places it every WALL_FREQUENCY and moves it on.



public class ice_wall_behavior : MonoBehaviour
{
	public int next_distance = 1;	// number of the next wall, counted from 1

	public bool active
	{
		get{ return gameObject.active; }
		set{ gameObject.SetActiveRecursively( value ); }
	}

	/// <summary>
	/// Back to the start of a run: hidden, the first wall next.
	/// </summary>
	public void reset()
	{
		active = false;
		next_distance = 1;
	}
}
