/*
 * Acts as the single selection cursor for joystick and keyboard input. The first instance created
 * while joystick input is in use registers itself globally, and every later one destroys its
 * object. Each frame, arrow keys move current_button to a neighbor in next_button slots 0 to 3
 * (up, right, down, left). The cursor then follows that button, and the confirm key sets the
 * button's hit flag.
 */
using UnityEngine;

public class button_highlight_behavior : MonoBehaviour
{
	public UISprite sprite;
	
	public button_behavior current_button;
	
	internal bool button_pressed = false;
	
	public bool visible
	{
		get { return sprite.enabled; }
		set { sprite.enabled = value; }
	}
	
	void Awake()
	{
		if(globals.button_highlight == null && globals.using_joystick)
			globals.button_highlight = this;
		else
			Destroy(gameObject);
	}
	
	void Update ()
	{
		if(!current_button)
			return;
		
		button_behavior next_button = current_button;
		
		// Only one arrow key is handled per frame, checked in up, right, down, left order; a
		// missing or null slot leaves the selection unchanged.
		if(Input.GetKeyDown(KeyCode.UpArrow) && current_button.next_button.Length > 0 && current_button.next_button[0])
		{
			next_button = current_button.next_button[0];
		}
		else if(Input.GetKeyDown(KeyCode.RightArrow) && current_button.next_button.Length > 1 && current_button.next_button[1])
		{
			next_button = current_button.next_button[1];
		}
		else if(Input.GetKeyDown(KeyCode.DownArrow) && current_button.next_button.Length > 2 && current_button.next_button[2])
		{
			next_button = current_button.next_button[2];
		}
		else if(Input.GetKeyDown(KeyCode.LeftArrow) && current_button.next_button.Length > 3 && current_button.next_button[3])
		{
			next_button = current_button.next_button[3];
		}
		
		// An inactive neighbor is never selected, and the sound plays only when the selection
		// really changes.
		if(next_button.active && next_button != current_button)
		{
			current_button = next_button;
			if(!globals.mute_sfx)
				audio.Play();
		}
		
		transform.position = new Vector3(current_button.transform.position.x, current_button.transform.position.y, transform.position.z);
		
		// button_pressed reflects the held key for button_behavior.pressed, while hit is set only
		// on the frame the key goes down.
		button_pressed = Input.GetKey(KeyCode.JoystickButton0) || Input.GetKey(KeyCode.Space);
		
		if(Input.GetKeyDown(KeyCode.JoystickButton0) || Input.GetKeyDown(KeyCode.Space))
		{
			current_button.hit = true;
		}
		
	}
}
