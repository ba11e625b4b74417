using UnityEngine;

/// <summary>
/// Hint box whose label is shrunk to 75% when the text wraps past the line limit.
/// </summary>
public class hint_panel_behavior : MonoBehaviour {
	public UILabel hint_text;
	public UISprite image;
	public GameObject tap_finger;
	
	/// <summary>
	/// Zero means the label's original scale has not been read yet.
	/// </summary>
	private float _default_text_size = 0;
	
	public bool active {
		get {
			return gameObject.active;
		}
		set {
			gameObject.SetActiveRecursively(value);
			if(tap_finger) { tap_finger.SetActiveRecursively(false); }
		}
	}
	
	public void set_text(string t) {

		//determine default text size if we haven't done so already
		if(_default_text_size == 0) {
			_default_text_size =  hint_text.transform.localScale.x;
		}

		hint_text.text = t;

		//scale down if text has more lines than allowed
		float val;
		// Restore full size first, so a short hint after a long one is not left shrunk.
		if(hint_text.transform.localScale.x < _default_text_size) {
			val = _default_text_size;
			hint_text.transform.localScale = new Vector3(val, val, val);
            hint_text.Update();	//refresh so it changes right away
        }

        // Line count comes from the processed, wrapped text, so it is only correct after the
        // Update refresh above.
        if (hint_text.processedText.Split('\n').Length > globals.MAX_HINT_TEXT_LINES)
        {
			val = _default_text_size * 0.75f;
			hint_text.transform.localScale = new Vector3(val, val, val);
            hint_text.Update();	//refresh so it changes right away
        }
	}
	
	void Start () {
	}
	
	public void show_tap_finger(bool on) {
		if(tap_finger) { tap_finger.SetActiveRecursively(on); }
	}
	
	void Update () {
	}
}
