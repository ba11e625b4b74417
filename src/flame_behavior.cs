/*
 * Darkens a flame sprite while alpha drops at half that rate, then destroys the object once alpha
 * goes below zero. A white, opaque start darkens in fade_speed seconds and vanishes after twice
 * that.
 */
using UnityEngine;

public class flame_behavior : MonoBehaviour
{
	public UISprite flame_sprite;
	public float fade_speed;
	public int count_max;

	Color color;

	void Start()
	{
		color = flame_sprite.color;
	}
	

	void Update()
	{
		color.r -= Time.deltaTime/fade_speed;
		color.g -= Time.deltaTime/fade_speed;
		color.b -= Time.deltaTime/fade_speed;
		color.a -= Time.deltaTime/fade_speed/2.0f;

		if( color.a < 0.0f )
			Destroy(gameObject);
		else
			flame_sprite.color = color;
	}
}
