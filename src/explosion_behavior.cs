/*
 * Animates an explosion sprite that grows at a steady rate and fades out, deactivating its object
 * once alpha drops below zero. reset restores the starting scale and color so the same object can
 * be shown again. When ignore_timescale is set, frame time is measured from real clock deltas, so
 * the animation keeps running at normal speed even if the game's timescale changes.
 */
using UnityEngine;

public class explosion_behavior : MonoBehaviour {
	
	// Inspector stuff
	public float scale_speed;
	public float fade_speed;
	public float starting_scale;
	public bool ignore_timescale;
	
	// Private stuff
	protected Color _color;
	protected Color _starting_color;
	protected float last_real_time;

	public int depth
	{
		set { GetComponent<UISprite>().depth = value; }
	}
	
	// Properties
	public Color color
	{
		get { return GetComponent<UISprite>().color; }
		set { 
			GetComponent<UISprite>().color = value;
			_color = value;
		}
	}
	
	
	void Start () {
		transform.localScale = new Vector3( starting_scale, starting_scale, 1.0f );
		
		last_real_time = Time.realtimeSinceStartup;
		_starting_color = GetComponent<UISprite>().color;
		_color = _starting_color;
	}
	
	public void reset()
	{
		transform.localScale = new Vector3( starting_scale, starting_scale, 1.0f );
		last_real_time = Time.realtimeSinceStartup;
		_color = _starting_color;
		gameObject.SetActiveRecursively( true );
	}
	
	void Update () {
		
		// find time delta
		float time_delta = Time.deltaTime;
		if( ignore_timescale )
		{
			time_delta = Time.realtimeSinceStartup - last_real_time;
			last_real_time = Time.realtimeSinceStartup;
		}
		
		// scale and alpha changes
		float scale_delta = scale_speed * time_delta;
		// Alpha falls by one full unit every fade_speed seconds; for example, with fade_speed 0.5
		// an opaque sprite empties in half a second.
		_color.a -= time_delta/fade_speed;
		
		
		// apply changes
		transform.localScale += new Vector3( scale_delta, scale_delta, scale_delta );
		if( _color.a < 0.0f )
			gameObject.SetActiveRecursively( false );
		else
			GetComponent<UISprite>().color = _color;
	}
}
