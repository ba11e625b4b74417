/*
 * Base for title screen panels that slide with a required TweenPosition. parent is the owning
 * title_screen, which subclasses use for state changes. tweening reports whether the tween is
 * still heading toward its end.
 */
using UnityEngine;

[RequireComponent(typeof(TweenPosition))]
public class title_base_panel_behavior : MonoBehaviour {	//for ease of use
	internal title_screen parent;
	private TweenPosition _tween;
	
	public bool active {
		get {
			return gameObject.active;
		}
		set {
			gameObject.SetActiveRecursively(value);
		}
	}
	
	public bool tweening {
		get {
			if(!_tween) {
				_tween = GetComponent<TweenPosition>();
			}
			// A disabled tween counts as finished.
			if(!_tween.enabled) {
				return false;
			}
			// Forward play ends at factor 1 and reverse play ends at 0.
			if(_tween.direction == AnimationOrTween.Direction.Forward) {
				return _tween.tweenFactor < 1;
			} else {
				return _tween.tweenFactor > 0;
			}
		}
	}
	
	public void play_tween(bool b) {
		if(!_tween) {
			_tween = GetComponent<TweenPosition>();
		}
		_tween.Play(b);
	}
}
