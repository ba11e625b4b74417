using UnityEngine;

// One of the goals being tracked in a run: its goal_data index and the progress toward it.



public class current_goal_class
{
	public int				data = -1;	// index in globals.goal_data, -1 for an empty slot
	public goal_type_enum	type;
	public float			progress;
	public bool				collected;	// reward paid out

	public bool is_done()
	{
		return data > -1 && progress >= globals.goal_data[data].value;
	}
}
