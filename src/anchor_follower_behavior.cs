/*
 * Each frame, copies the world position of the assigned UIAnchor onto this object.
 */
using UnityEngine;

public class anchor_follower_behavior : MonoBehaviour {
	
	public UIAnchor anchor;
	
	void Start () {
	
	}
	
	void Update () {
		transform.position = anchor.transform.position;
	}
}
