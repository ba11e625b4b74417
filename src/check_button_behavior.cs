/*
 * Button with an on/off state that it shows by swapping toggle_sprite between on_name and
 * off_name.
 */
using UnityEngine;

[AddComponentMenu("Button/Check Button")]
public class check_button_behavior : button_behavior
{
	public UISprite toggle_sprite;
	public string on_name;
	public string off_name;
	public string description;
	
	private bool _isChecked = true;
	/// <summary>
	/// The stored value changes even when toggle_sprite is missing; only the sprite update is
	/// skipped.
	/// </summary>
	public bool isChecked
	{
		get { return _isChecked; }
		
		set 
		{
			_isChecked = value;
			if (!toggle_sprite)
			{
				Debug.LogWarning("no toggle sprite: " + globals.full_path(transform));
				return;
			}
			toggle_sprite.spriteName = value ? on_name : off_name;
			toggle_sprite.MakePixelPerfect();
		}
	}
	
	/// <summary>
	/// On activation, the stored state is applied to the sprite again.
	/// </summary>
	public bool active
	{
		set
		{
			gameObject.SetActiveRecursively(value);
			if (value)
				isChecked = _isChecked;
		}
	}
	
	public void toggle()
	{
		isChecked = !isChecked;
	}
}
