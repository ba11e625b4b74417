/*
 * Moves a butterfly smoothly toward target_pos each frame and snaps it there once close. It plays
 * a fast animation facing the direction of travel while moving quickly, and a slow one otherwise.
 * show_token reveals whichever child object matches a pickup type.
 */
using UnityEngine;

public class butterfly_behavior : MonoBehaviour
{
	public GameObject model;
	public GameObject dust;
	public GameObject time;
	public UILabel number;
	
	public Vector3 target_pos;
	public int planet;
	public bool takeoff;
	public float takeoff_y;
	
	private Vector3 dpos;
	
	public bool active
	{
		get { return gameObject.active; }
		set { gameObject.SetActiveRecursively(value); }
	}

	public Color color
	{
		set { number.color = value; }
	}

	void Start ()
	{
	
	}
	
	public void reset()
	{
		takeoff = false;
	}

	public void show_token(pickup_type_enum t)
	{
		// Any other pickup type hides both tokens.
		dust.SetActiveRecursively(t == pickup_type_enum.dust);
		time.SetActiveRecursively(t == pickup_type_enum.time);
	}

	void Update ()
	{
		// Snaps once the MathP.dist_sqr measure falls below 0.01.
		if (MathP.dist_sqr(transform.localPosition, target_pos) < 0.01f)
		{
			transform.localPosition = target_pos;
		}
		else
		{
			// dpos carries the velocity between frames; after a snap it is left unchanged, so the
			// check below still reads the last velocity.
			transform.localPosition = Vector3.SmoothDamp(transform.localPosition, target_pos, ref dpos, 0.5f);
		}
		
		if (dpos.magnitude > 0.5f) // flying
		{
			// Turns the model about z by the angle MathP.get_angle gives for the velocity.
			model.transform.eulerAngles = new Vector3(0, 0, MathP.get_angle(Vector2.zero, dpos));
			model.animation.Play("rapid");	
		}
		else
		{
			model.animation.Play("slow");	
		}
	}
}
