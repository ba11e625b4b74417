/*
 * Sets the x rotation from a progress value, negated. It is multiplied by max_rotation when that
 * is positive, and used directly as degrees otherwise.
 */
using UnityEngine;

public class far_bg_wheel_behavior : MonoBehaviour
{

	public float max_rotation;

	public float progress
	{
		set {
			if(max_rotation > 0.0f)
				gameObject.transform.eulerAngles = new Vector3(-value*max_rotation,0,0);
			else
				gameObject.transform.eulerAngles = new Vector3(-value,0,0);
		}
	}
	
	void Start()
	{
		
	}
	

	void Update()
	{

	}
}
