/*
 * Holds the pause menu's resume, restart and shop buttons; active shows or hides the whole object
 * tree.
 */
using UnityEngine;

public class pause_panel_behavior : MonoBehaviour {
	public button_behavior resume_button;
	public button_behavior restart_button;
	public button_behavior shop_button;
	
	public bool active {
		set {
			gameObject.SetActiveRecursively(value);
		}
	}

	void Start () {}
	void Update () {}
}
