/*
 * Panel with an OK button; active shows or hides its whole object tree.
 */
using UnityEngine;

public class info_panel_behavior : MonoBehaviour {
	public button_behavior ok_button;
	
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
	void Update () {
	}
}
