/*
 * Plays a set of curtain position tweens together. moving reports whether any curtain still has
 * distance to cover in its current direction.
 */
using UnityEngine;

public class curtains_behavior : MonoBehaviour {
	public TweenPosition[] curtain;
	
	public void play (bool forward) {
		foreach (TweenPosition tween in curtain) {
			tween.Play(forward);
		}
	}
	
	public bool moving () {
		// Only the first two curtains are checked, so the array must hold at least two tweens.
		for (int i=0; i<2; i++) {
			if (curtain[i].direction == AnimationOrTween.Direction.Forward && curtain[i].tweenFactor < 1) {
				return true;
			}
			if (curtain[i].direction == AnimationOrTween.Direction.Reverse && curtain[i].tweenFactor > 0) {
				return true;
			}
		}
		return false;
	}
}
