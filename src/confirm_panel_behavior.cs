/*
 * Holds the yes and no buttons and the label of a confirmation prompt. Setting active shows or
 * hides the whole object tree.
 */
using UnityEngine;

public class confirm_panel_behavior : MonoBehaviour {
	
	public button_behavior yes_button;
	public button_behavior no_button;
	
	public UILabel confirm_text;
	
	public bool active {
		set {
			gameObject.SetActiveRecursively(value);
		}
	}
	
	void Start () {
	}
	
	void Update () {
	}
}
