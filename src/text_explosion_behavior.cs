/*
 * Grows a UILabel's scale and fades its alpha every frame, then deactivates the object once alpha
 * falls below zero. reset puts back the starting scale and colour and reactivates it, so one
 * object can be replayed. starting_scale, scale_speed, fade_speed, ignore_timescale and
 * last_real_time come from explosion_behavior.
 */
using UnityEngine;

public class text_explosion_behavior : explosion_behavior
{
	public float max_scale;
	float _current_scale;

	public string text
	{
		set
		{
			GetComponent<UILabel>().text = value;
		}
	}
	public int depth
	{
		set
		{
			GetComponent<UILabel>().depth = value;
		}
	}
	public Color color
	{
		get
		{
			return GetComponent<UILabel>().color;
		}
		set
		{
			GetComponent<UILabel>().color = value;
			// Keeping _color in step means Update fades from the colour just set instead of
			// writing the old one back over it.
			_color = value;
		}
	}

	void Start()
	{
		transform.localScale = new Vector3(starting_scale, starting_scale, 1f);
		_current_scale = starting_scale;
		last_real_time = Time.realtimeSinceStartup;

		_starting_color = GetComponent<UILabel>().color;
		_color = _starting_color;
	}
	public void reset()
	{
		transform.localScale = new Vector3(starting_scale, starting_scale, 1f);
		_current_scale = starting_scale;
		last_real_time = Time.realtimeSinceStartup;

		_color = _starting_color;

		gameObject.SetActiveRecursively(true);
	}
	void Update()
	{
		float d = Time.deltaTime;
		if (ignore_timescale)
		{
			// Real elapsed time keeps the effect animating even when Time.timeScale is zero.
			d = Time.realtimeSinceStartup - last_real_time;
			last_real_time = Time.realtimeSinceStartup;
		}

		_current_scale += scale_speed * d;
		// A max_scale of zero or less leaves growth uncapped.
		if (max_scale > 0f && _current_scale > max_scale)
		{
			_current_scale = max_scale;
		}
		// Alpha drops by one per fade_speed seconds, e.g. from 1 it reaches zero after fade_speed
		// seconds.
		_color.a -= d / fade_speed;

		transform.localScale = new Vector3(_current_scale, _current_scale, 1f);
		if (_color.a < 0f)
		{
			gameObject.SetActiveRecursively(false);
		}
		else
		{
			GetComponent<UILabel>().color = _color;
		}
	}
}
