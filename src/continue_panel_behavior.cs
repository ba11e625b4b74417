/*
 * Offers to continue a run by spending one crab spray, or by buying more through IAP_handler when
 * none remain. Update polls the shared purchase result every frame. While no purchase is pending
 * it reads the buttons after a click grace. A success adds the item's increment, saves and logs
 * the purchase. Failure or cancel only clears the result. Showing the panel moves the button
 * highlight to yes, and hiding it returns the highlight to the press catcher.
 */
using UnityEngine;

public class continue_panel_behavior : MonoBehaviour {
	
	public button_behavior yes_button;
	public button_behavior no_button;
	
	public UILabel count_label;
	
	private float _click_grace;
	
	public bool active {
		get {
			return gameObject.active;
		}
		set {
			gameObject.SetActiveRecursively(value);
			if (globals.button_highlight) {
				if (value) {
					globals.button_highlight.current_button = yes_button;
				} else {
					globals.button_highlight.current_button = globals.main_game.press_catcher;
				}
			}
			// The grace restarts on both show and hide. For CLICK_GRACE seconds no button or
			// Escape press is read.
			_click_grace = globals.CLICK_GRACE;
		}
	}

	void Update () {
		// update current count
		count_label.text = "x " + globals.item_data[item_enum.crab_spray].current_level;
		
		// update progress indicator
		globals.main_game.payment_processing_indicator.SetActiveRecursively(IAP_handler.purchase_result == purchase_result_enum.waiting);
		
		// The purchase result stays set until reset_purchase_result is called. Each non-none case
		// clears it so its work runs only once.
		switch (IAP_handler.purchase_result) {
		case purchase_result_enum.none:
			// check for purchases
			if (_click_grace > 0.0f) {
				_click_grace -= Time.deltaTime;
			} else if (no_button.hit || Input.GetKeyDown(KeyCode.Escape)) {
				globals.main_game.sfx_jukebox.play_by_name("SFX_Moon_Interface_Button_Click_Pop");
				active = false;
			} else if (yes_button.hit) {				
				if (globals.item_data[item_enum.crab_spray].current_level > 0) {
					globals.item_data[item_enum.crab_spray].current_level--;
					
					globals.main_game.save_data();
					// Refills sneezes to the max_sneezes upgrade level plus one; for example,
					// level 2 gives 3 sneezes.
					globals.main_game.sneezes = globals.item_data[item_enum.max_sneezes].current_level + 1;
					
					globals.main_game.moon.caught = false;
					
					globals.main_game.moon.instant_thaw();
					globals.main_game.crab.play_animation("idle");
					globals.main_game.crab.play_animation("missed_grab");
					
					globals.main_game.sfx_jukebox.play_by_name("SFX_Moon_Interface_Sneeze_Counter_Threshold");
					
					active = false;
				} else {
					// With no spray left, yes starts a purchase instead. Its outcome arrives in a
					// later frame through the success, failed or cancelled case, not here.
					IAP_handler.purchase_product("crab_spray");
				}
			}
			break;
		case purchase_result_enum.success:
			// add increment to current level
			globals.item_data[item_enum.crab_spray].current_level += (int)globals.item_data[item_enum.crab_spray].increment;
			
			// save
			globals.main_game.save_data();
			
			// play retail sound
			globals.main_game.sfx_jukebox.play_by_name("SFX_Moon_Store_Purchase_A");
			
			// reset result
			IAP_handler.reset_purchase_result();
			
			// log purchase to analytics
			flurry_handler.log_IAP("crab_spray", globals.item_data[item_enum.crab_spray].current_price);
			
			break;
		case purchase_result_enum.failed:
			Debug.Log("purchase failed");
			
			// reset result
			IAP_handler.reset_purchase_result();
			
			break;
		case purchase_result_enum.cancelled:
			Debug.Log("purchase cancelled");
			
			// reset result
			IAP_handler.reset_purchase_result();
			
			break;
		}
	}
}
