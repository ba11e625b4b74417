/*
 * Sits on the moon's model. It finds the moon_behavior on its parent when none is assigned, moves
 * the listed clips to animation layer 1, and forwards sound and omega_choo calls to that parent.
 */
using UnityEngine;

public class moon_model_behavior : MonoBehaviour {
	
	public moon_behavior parent;
	
	void Start () {
		if (!parent) {
			parent = transform.parent.GetComponent<moon_behavior>();
		}

		// Layer 1 clips take precedence over layer-0 clips playing at the same time. Each named
		// clip must exist or the indexer returns null.
		animation["sniffle"].layer = 1;
		animation["sneeze_enter"].layer = 1;
		animation["sneeze_idle"].layer = 1;
		animation["sneeze_exit"].layer = 1;
		animation["sneeze_laugh"].layer = 1;
		animation["startgame"].layer = 1;
		animation["frozen"].layer = 1;
		animation["thaw"].layer = 1;
		animation["pain_1"].layer = 1;
		animation["pain_2"].layer = 1;
		animation["caught"].layer = 1;
	}
	

	void play_sfx_from_set_by_name (string s) {
		parent.sfx_jukebox.play_from_set(s);
	}
	
	void omega_choo () {
		parent.omega_choo();
	}
	
	void Update () {
	}
}
