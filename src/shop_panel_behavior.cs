using UnityEngine;

/// <summary>
/// Shop with an upgrade grid, a single row of premium items, and keypad-style links between
/// buttons.
/// </summary>
public class shop_panel_behavior : MonoBehaviour {
	public button_behavior replay_button;
	public button_behavior buy_button;
	public UISprite selected_item_icon;
	public UILabel item_name;
	public UILabel item_description;
	public UILabel item_price;
	public UISprite hint_image;
	public GameObject upgrade_bar;
	public UILabel stock_label; //"stock: x" for crab spray
	public UIFilledSprite upgrade_fill;
	
	public shop_item_button_behavior item_button_prefab;
	public float item_spacing = 110;
	public int items_per_row = 5;
	public shop_item_button_behavior[] item_button;
	public Transform upgrades_holder, premiums_holder;
	
	
	/// <summary>
	/// -1 means no item info is shown, forcing the next main_loop to rebuild it.
	/// </summary>
	private int _current_item = -1;
	
	private TweenPosition _tween;
	
	private bool _initialized = false;
	
	/// <summary>
	/// Index of the first premium item; premiums are assumed to come after all upgrades in
	/// item_enum.
	/// </summary>
	private int _first_premium_index = -1;
	
	/// <summary>
	/// Shown only once the slide-in tween has fully finished.
	/// </summary>
	public bool showing {
		get {
			return _tween && _tween.tweenFactor == 1;
		}
		set {
			// First show builds the buttons lazily.
			if(!_initialized) { initialize(); }
			if(!_tween) {
				_tween = GetComponent<TweenPosition>();
			}
			_tween.Play(value);
			
			if(value == true) {

				//wait, did I buy max sneezes?
				if(globals.button_highlight) {
					// With max sneezes bought or affordable the highlight starts on the first
					// item, otherwise on replay.
					if(globals.item_data[item_enum.max_sneezes].current_level > 0 || can_afford_item(0)) {
						globals.button_highlight.current_button = item_button[0];
					} else {
						globals.button_highlight.current_button = replay_button;
					}
				}

				if(gameObject.active == false) {
					gameObject.SetActiveRecursively(true);
				}
			}
		}
	}
	
	public void initialize() {
		_initialized = true;
		gameObject.SetActiveRecursively(true);
		if(replay_button.next_button.Length < 4) {
			Debug.Log("replay_button.next_button is too short! Resetting it!");
			buy_button.next_button = new button_behavior[4];
		}
		
		//generate item buttons
		item_button = new shop_item_button_behavior[item_enum.GetNames(typeof(item_enum)).Length];
		for(int i=0; i < item_button.Length; i++) {
			item_button[i] = Object.Instantiate(item_button_prefab) as shop_item_button_behavior;
			item_button[i].name = "shop_button_" + i.ToString("00");

			//grid position based on its premium status
			int x,y;
			if(globals.item_data[(item_enum)i].premium == true) {
				item_button[i].transform.parent = premiums_holder;
				if(_first_premium_index < 0) { _first_premium_index = i; }
				// Premiums sit in one row starting at x 0.
				x = i - _first_premium_index;	//make sure the first premium has x=0
				y = 0;
			} else {
				item_button[i].transform.parent = upgrades_holder;
				x = i % items_per_row;
				// Upgrades fill rows of items_per_row; with 5 per row item 7 lands at x 2, y -1.
				y = -i / items_per_row;	//integer division here
			}
			item_button[i].affordable_indicator.active = can_afford_item(i);
			item_button[i].transform.localPosition = new Vector3(x,y,0) * item_spacing;
			
			if(i > globals.item_data.Count) {
				Debug.LogWarning("more shop buttons than upgrade data!");
			} else {
				item_button[i].background.spriteName = "item icon " + (item_enum)i;
				item_button[i].background.MakePixelPerfect();
				
				//item quantity label (stock for crab spray, nothing for most other premiums)
				if(globals.item_data[(item_enum)i].premium == true && i != (int)item_enum.crab_spray) {
					item_button[i].label.text = "";
				} else {
					item_button[i].label.text = globals.item_data[(item_enum)i].current_level.ToString();
				}
			}
			
			item_button[i].number = i;
		}
		
		//set proper nexting buttons for the items after "max sneezes"
		//the default set in the prefab should be for when no upgrades are bought
		//(begin sequence, link to first upgrade, back to replay button, return to begin sequence)
		if(globals.item_data[item_enum.max_sneezes].current_level > 0) {
			set_next_buttons();
		} else {
			//make sure crab spray has a full stock
			globals.item_data[item_enum.crab_spray].current_level = globals.STARTING_CONTINUES;
			item_button[(int)item_enum.crab_spray].label.text =
				globals.item_data[item_enum.crab_spray].current_level.ToString();
			
			//if no upgrades have been bought, set buttons accordingly
			item_button[0].next_button[1] = replay_button;
			replay_button.next_button[3] = item_button[0];
			// Only the first item is usable until an upgrade is bought.
			for(int i=1; i < item_button.Length; i++) {
				item_button[i].disabled = true;
			}
		}
		
		selected_item_icon.spriteName = item_button[0].background.spriteName;
	}
	
	/// <summary>
	/// Both partial achievements get the same ratio; half doubles it, so half the upgrades reads as
	/// 1.0.
	/// </summary>
	private void achievement_check() {
		float upgrade_ratio = (float)globals.total_upgrades_bought() / (float)globals.total_upgrades_available();
		
		gamecenter_handler.report_achievement("first_upgrade",1.0f);
		gamecenter_handler.report_achievement("all_upgrades", upgrade_ratio);
		gamecenter_handler.report_achievement("half_upgrades", upgrade_ratio * 2);
	}
	
	private void buy_item(int n) {
		item_data_class item = globals.item_data[(item_enum)n];
		
		if(item.premium == true) {
			// Premium purchases go through IAP; the result is handled in Update once it arrives.
			IAP_handler.purchase_product(((item_enum)n).ToString());
		} else {
			int price = item.current_price;
			if(price < 0 || price > globals.main_game.total_stars) {
				return;	//maxed, or more than the stars held
			}

			// Stars are spent and the level raised before logging, so the log records the new
			// level.
			globals.main_game.total_stars -= price;
			item.current_level += 1;
			globals.main_game.sfx_jukebox.play_by_name("SFX_Moon_Store_Purchase_A");

			globals.main_game.runs_since_last_upgrade = 0;
			achievement_check();
			
			
			flurry_handler.log_upgrade(
				((item_enum)n).ToString(),
				item.current_level
			);
			globals.main_game.data_tracker.writeUpgradePurchased(((item_enum)n).ToString(), item.current_level, price);

			//update label in the item button
			item_button[n].label.text = item.current_level.ToString();

			//needs to be reset so the item info is rebuilt
			_current_item = -1;

			// The first upgrade bought unlocks the other buttons and wires their navigation.
			if(_next_buttons_set == false) {
				set_next_buttons();
			}
		}
		if(globals.button_highlight) {
			globals.button_highlight.current_button = item_button[n];
		}
		// Every item's affordable marker is redone since the star total changed.
		for(int i=0; i < item_button.Length; i++) {
			item_button[i].affordable_indicator.active = can_afford_item(i);
		}
	}
	
	/// <summary>
	/// Premiums are always buyable except a star doubler already owned; upgrades need a price of at
	/// least 0 within the star total, -1 meaning maxed.
	/// </summary>
	private bool can_afford_item(int n) {
		item_data_class item_data = globals.item_data[(item_enum)n];
		if(item_data.premium == true) {
			if(item_data.type == item_enum.star_doubler && item_data.current_level > 0) {
				return false;
			}
			return true;
		} else {
			return (item_data.current_price <= globals.main_game.total_stars && item_data.current_price > -1);
		}
	}
	
	
	
	
	
	
	private bool _next_buttons_set = false;
	/// <summary>
	/// Grid links hard-code 5 per row, matching the default items_per_row.
	/// </summary>
	private void set_next_buttons() {
		_next_buttons_set = true;
		
		for(int i = 0; i < item_button.Length; i++) {
			item_button[i].disabled = false;
			
			//upgrade items
			if(i < _first_premium_index) {
				//4th: left item
				if(i % 5 != 0) {	//not for first item
					item_button[i].next_button[3] = item_button[i - 1];
				}

				
				
				//2nd: right item
				if(i % 5 == 4) {
					// The last column links right to replay, and replay links back left to it.
					item_button[i].next_button[1] = replay_button;
					replay_button.next_button[3] = item_button[i];
				} else if(i + 1 < _first_premium_index) {
					item_button[i].next_button[1] = item_button[i + 1];
				}


				
				
				//1st: upper item
				//not for same of top row, link these up to premium items instead
				if(i > 4) {	//not for first row
					item_button[i].next_button[0] = item_button[i - 5];
				} else {
					// Top-row upgrades link up to the premium at the same column; this needs at
					// least five premiums.
					item_button[i].next_button[0] =item_button[i + _first_premium_index];
					item_button[i + _first_premium_index].next_button[2] = item_button[i];
				}
				
				//3rd: lower item
				//do not set for higher-up items
				if(i + 5 < _first_premium_index) {
					item_button[i].next_button[2] = item_button[i + 5];
				}

			//premium items - only need to link to the next one
			//don't set next_button[0] or [2]; those are for going between rows of upgrade items
			} else if(i < item_button.Length - 1) {
				item_button[i].next_button[1] = item_button[i + 1];
				item_button[i + 1].next_button[3] = item_button[i];
			}
		}
		// Last upgrade links right to replay; needs at least one upgrade before the first premium.
		item_button[_first_premium_index - 1].next_button[1] = replay_button; //set button on last upgrade row
	}
	
	private void main_loop() {
		//show item stats
		if(globals.button_highlight && globals.button_highlight.current_button.GetComponent<shop_item_button_behavior>()) { //kinda messy
			int item = globals.button_highlight.current_button.GetComponent<shop_item_button_behavior>().number;
			item_data_class item_data = globals.item_data[(item_enum)item];
			
			//only change stuff if different from the last one
			if(_current_item != item) {
				_current_item = item;
				
				item_name.text = globals.localize("item name " + ((item_enum)item).ToString());
				if(item_data.current_level < 1 && item_data.zero_description == true) {
					item_description.text = globals.localize("item z_description " + ((item_enum)item).ToString());
				} else {
					item_description.text = globals.localize("item description " + ((item_enum)item).ToString());
				}
				
				selected_item_icon.spriteName = "item icon " + ((item_enum)item).ToString();
				
				hint_image.spriteName = item_data.hint_sprite;
				hint_image.MakePixelPerfect();
					
				
				
				//premium items: just show the price
				if(item_data.premium == true) {
					// Display price is one cent under the stored level 0 price, e.g. 1.00 shows as
					// $0.99.
					float premium_price = item_data.price_at_level(0) - 0.01f;
					if(item_data.current_price < 0) {
						item_price.text = "[ff0000]MAX![-]";
					} else {
						item_price.text = "[00ff00]$" + premium_price.ToString("0.00") + "[-]";
					}
					upgrade_bar.SetActiveRecursively(false);
					
					//stock indicator for crab spray
					if(item == (int)item_enum.crab_spray) {
						stock_label.text = globals.localize("stock") + ": " + item_data.current_level.ToString();
					} else {
						stock_label.text = "";
					}
					
				//normal items: show price and upgrade bar
				} else {
					
					if(item_data.current_price < 0) {
						item_price.text = "$star[ff0000]MAX![-]";
					} else if(can_afford_item(item)) {
						item_price.text = "$star[ffff00]" + item_data.current_price + "[-]";
					} else {
						item_price.text = "$star[888888]" + item_data.current_price + "[-]";
					}
					upgrade_bar.SetActiveRecursively(true);
					// Fill as a fraction, e.g. level 2 of 5 gives 0.4.
					upgrade_fill.fillAmount = (float)item_data.current_level / (float)item_data.max_level;
					
					stock_label.text = "";
				}
				
				
				
				//item button default nexting buttons
				replay_button.next_button[3] = item_button[item];
				buy_button.next_button[3] = item_button[item];

				//replay button points up to buy button unless the item is maxed out (else to null)
				if(item_data.current_price > -1) {
					replay_button.next_button[0] = buy_button;
				} else {
					replay_button.next_button[0] = null;
				}
			}
			
			//click item button to select item
			if(item_button[item].hit && item_data.current_price > -1) {
				globals.button_highlight.current_button = buy_button;
				globals.main_game.sfx_jukebox.play_by_name("SFX_Moon_Store_Highlight");
			}
		}

		//click buy button
		if(buy_button.hit && _current_item > -1) {
			buy_item(_current_item);
			
			
		}
	}
	
	void Update () {
		// Nothing happens, including IAP results, while the shop is not fully slid in.
		if(showing == false) {
			return;
		}
		
		globals.main_game.payment_processing_indicator.SetActiveRecursively(
			(IAP_handler.purchase_result == purchase_result_enum.waiting)
		);
		
		switch(IAP_handler.purchase_result) {
		case purchase_result_enum.none:
			main_loop();
			break;
		case purchase_result_enum.success:
			// Relies on _current_item still holding the item whose purchase started.
			item_enum item = (item_enum)_current_item;
			if(globals.item_data[item].premium) {
				
				flurry_handler.log_IAP(
					item.ToString(),
					globals.item_data[item].current_price
				);
				
				if(item == item_enum.star_doubler) {
					// Doubler is a one-time unlock and swaps all currency icons.
					globals.item_data[item].current_level = 1;
					for(int i=0; i < globals.main_game.currency_star_sprite.Length; i++) {
						globals.main_game.currency_star_sprite[i].spriteName = "doubled star";
					}
				} else if(item == item_enum.crab_spray) {
					globals.item_data[item].current_level += (int)globals.item_data[item].increment;
					item_button[(int)item].label.text = globals.item_data[item].current_level.ToString();
				} else {
					globals.main_game.total_stars += (int)globals.item_data[item].increment;
				}
				
				// Saved right after a paid purchase is applied.
				globals.main_game.save_data();
				globals.main_game.sfx_jukebox.play_by_name("SFX_Moon_Store_Purchase_A");
			}
			IAP_handler.reset_purchase_result();
			_current_item = -1;
			break;
		case purchase_result_enum.failed:
			Debug.Log("purchase failed");
			IAP_handler.reset_purchase_result();
			break;
		case purchase_result_enum.cancelled:
			Debug.Log("purchase cancelled");
			IAP_handler.reset_purchase_result();
			break;
		}
	}
}
