/*
 * Countdown label panel; flash_text rewinds and replays the label's colour and scale tweens, so
 * every call restarts the flash from the beginning.
 */
using UnityEngine;

public class timer_panel_behavior : MonoBehaviour {
	public UILabel countdown_text;
	
	public bool active {
		get {
			return gameObject.active;
		}
		set {
			gameObject.SetActiveRecursively(value);
		}
	}
	
	void Start () {
	}
	
	public void flash_text() {
		countdown_text.GetComponent<TweenColor>().Reset();
		countdown_text.GetComponent<TweenScale>().Reset();
		
		countdown_text.GetComponent<TweenColor>().Play(true);
		countdown_text.GetComponent<TweenScale>().Play(true);
	}
	
	void Update () {
		
	}
}
