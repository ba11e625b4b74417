/*
 * Each frame, sets the comet's flame visibility, color and sound from flame_color, and gives the
 * flame sound this object's mute setting.
 */
using UnityEngine;

public class comet_behavior : MonoBehaviour
{
	public UISpriteAnimation flame_anim;
	public GameObject eyes;
	
	private int _flame_color;
	public int flame_color
	{
		set { _flame_color = value; }
	}

	void Start ()
	{
		_flame_color = -1;
	}
	
	public void update_flame()
	{
		// 0 hides the flame and stops its sound. Positive values hide the eyes and start the sound
		// if it is silent. Negative values, including the -1 set in Start, show the flame without
		// sound.
		if(_flame_color != 0)
		{
			if(_flame_color > 0)
			{
				eyes.SetActiveRecursively(false);
				if(!flame_anim.audio.isPlaying)
					flame_anim.audio.Play();
			}
			else
				flame_anim.audio.Stop();
			
			flame_anim.gameObject.active = true;
		
			// 1 gives red, 2 yellow, and any other nonzero value green.
			switch(_flame_color)
			{
				case 1: flame_anim.namePrefix = "cometflame_red_"; break;
				case 2: flame_anim.namePrefix = "cometflame_yellow_"; break;
				default: flame_anim.namePrefix = "cometflame_green_"; break;
			}
		}
		else
		{
			flame_anim.gameObject.active = false;
			if(flame_anim.audio.isPlaying)
				flame_anim.audio.Stop();
		}
			
		
		flame_anim.audio.mute = audio.mute;
	}
	
	// Update is called once per frame
	void Update ()
	{		
		update_flame();
	}
}
