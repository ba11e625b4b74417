/*
 * Shows the distance travelled. In normal game mode it also shows a vertical meter with moon and
 * crab icons, placed by distance as a fraction of mother earth's local y. The crab icon appears
 * with a particle burst and a sound on the first frame the crab has started.
 */
using UnityEngine;

public class distance_meter_behavior : MonoBehaviour {
	
	/****  object refs  ****/ 
	public UILabel distance_text;
	
	public UISprite meter;
	public UISprite moon_icon;
	public UISprite crab_icon;
	public UISprite earth_icon;

	public ParticleSystem crab_start_vfx;
	
	public bool active {
		get {
			return gameObject.active;
		}
		set {
			gameObject.SetActiveRecursively(value);
			// In non-normal modes, activation hides the meter and every icon. Otherwise the crab
			// icon is hidden while the crab has never started, on hide as well as show.
			if (value && globals.game_mode != game_mode_enum.normal) {
				meter.gameObject.active = false;
				moon_icon.gameObject.active = false;
				earth_icon.gameObject.active = false;
				crab_icon.gameObject.active = false;
			} else if (globals.main_game.crab.initially_started == false) {
				crab_icon.gameObject.active = false;
			}
		}
	}

	void Start () {
		crab_start_vfx.Stop();
	}
	
	void Update () {
		// update distance counter
		distance_text.text = globals.main_game.distance.ToString("#,###,##0");
		
		// update icon meter
		if (globals.game_mode == game_mode_enum.normal) {
			float x;
			// Lerp clamps the fraction to 0..1. For example, distance 500 with earth at y 2000 and
			// meter scale 400 gives 0.25 × 400 = 100.
			x = Mathf.Lerp(0.0f, meter.transform.localScale.x, globals.main_game.distance / globals.main_game.mother_earth.transform.localPosition.y);
			moon_icon.transform.localPosition = new Vector3(0.0f, x, 0.0f);
			
			// update crab?
			if (globals.main_game.crab.started && globals.game_mode == game_mode_enum.normal) {
				// The icon's inactive state doubles as a one-shot flag, so the burst and sound
				// play only on the frame the icon turns on.
				if (!crab_icon.gameObject.active) {
					crab_start_vfx.Play();
					globals.main_game.sfx_jukebox.play_by_name("SFX_Moon_Interface_Crab_Ready");
					crab_icon.gameObject.active = true;
				}
				
				x = Mathf.Lerp(0.0f, meter.transform.localScale.x, globals.main_game.crab_distance() / globals.main_game.mother_earth.transform.localPosition.y);
				crab_icon.transform.localPosition = new Vector3(0.0f, x, 0.0f);
			} else {
				crab_icon.gameObject.active = false;
			}
		}
	}
}
