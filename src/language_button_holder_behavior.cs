/*
 * One language flag: at Start it finds the button among its children and its own position tween,
 * and active toggles the whole object.
 */
using UnityEngine;

public class language_button_holder_behavior : MonoBehaviour {
	[HideInInspector]
	public button_behavior button;
	[HideInInspector]
	public TweenPosition tween;
	
	public bool active { set {
		gameObject.SetActiveRecursively(value);
	} }
	
    void Start () {
		button = GetComponentInChildren<button_behavior>();
		tween = GetComponent<TweenPosition>();
	}
    void Update () {
	}
}
