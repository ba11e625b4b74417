/*
 * End-of-run results panel with distance, combo and star labels and replay, shop and goals
 * buttons. shop_highlight toggles a star sprite and a particle effect. Update spins the star at
 * STARDUST_STAR_ROT_SPEED degrees per second.
 */
using UnityEngine;

public class results_panel_behavior : MonoBehaviour {
	public UILabel distance_text;
	public UILabel combo_text;
	public UILabel stars_text;
	public button_behavior replay_button, shop_button, goals_button;
	
	public GameObject shop_highlight_star;
	public ParticleSystem shop_highlight_vfx;
	
	public bool shop_highlight {
		set {
			shop_highlight_star.active = value;
			shop_highlight_vfx.gameObject.SetActiveRecursively(value);
		}
	}
	
	public bool active {
		get {
			return gameObject.active;
		}
		set {
			gameObject.SetActiveRecursively(value);
		}
	}

	void Start () {}
	void Update () {
		//rotate shop highlight star
		shop_highlight_star.transform.Rotate(0, 0, -globals.STARDUST_STAR_ROT_SPEED * Time.deltaTime);
	}
}
