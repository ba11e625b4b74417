/*
 * Row of sneeze tokens centred on the panel. reset(n) grows the token list to n and spreads the
 * tokens across width. Update marks the first globals.main_game.sneezes tokens full and the rest
 * empty each frame. tween_sneeze_token replays one token's colour and scale tweens, with an
 * optional pop effect.
 */
using UnityEngine;
using System.Collections.Generic;

public class sneezes_panel_behavior : MonoBehaviour {
	public UISprite sneeze_token_prefab;
	public explosion_behavior sneeze_token_pop;
	public float width;
	private List<UISprite> sneeze_token;
	public float max_spacing;
	
	void Start () {
		sneeze_token = new List<UISprite>();
	}
	
	public void reset(int n) {
		// A count of zero or less hides the whole panel and leaves the existing tokens untouched.
		if(n < 1) {	//turn it off and don't do anything else
			gameObject.SetActiveRecursively(false);
			return;
		} else {
			gameObject.SetActiveRecursively(true);
		}
		
		// Layout is recomputed only when tokens are added. A smaller or equal n keeps the earlier
		// positions and leaves any extra tokens in place.
		if(sneeze_token.Count < n) {
			while(sneeze_token.Count < n) {
				UISprite t = Object.Instantiate(sneeze_token_prefab) as UISprite;
				t.transform.parent = transform;
				t.name = "sneeze_token " + sneeze_token.Count;
				sneeze_token.Add(t);
			}
			
			float spacing;
			if(n == 1) {
				spacing = 0;
			} else {
				// Spreads tokens evenly across width, capped at max_spacing; e.g. width 300 and n
				// 4 gives 100.
				spacing = width / (n - 1);
			}
			
			if(spacing > max_spacing) { spacing = max_spacing; }
			
			for(int i=0; i < n; i++) {
				// Centres the row: with n 4, x is -1.5, so at spacing 100 the tokens sit at -150,
				// -50, 50 and 150.
				float x = -(n - 1) * 0.5f;
				sneeze_token[i].transform.localPosition = new Vector3((x + i) * spacing, 0, 0);
			
				// Earlier tokens are drawn over later ones.
				sneeze_token[i].depth = 10 - i;
			}
		}
	}
	
	private void new_sneeze_token_pop(Vector3 pos) {
		// Moving z by -1 places the pop in front of the token.
		sneeze_token_pop.transform.position = pos + new Vector3(0, 0, -1);
		sneeze_token_pop.transform.eulerAngles = new Vector3(0, 0, Random.Range(0, 360));
		sneeze_token_pop.reset();
	}
	
	public void tween_sneeze_token(int n, bool vfx = false) {
		// An index beyond the created tokens is ignored.
		if(n < sneeze_token.Count) {
			sneeze_token[n].GetComponent<TweenColor>().Reset();
			sneeze_token[n].GetComponent<TweenScale>().Reset();
			sneeze_token[n].GetComponent<TweenColor>().Play(true);
			sneeze_token[n].GetComponent<TweenScale>().Play(true);
			
			if(vfx) {
				new_sneeze_token_pop(sneeze_token[n].transform.position);
			}
		}
	}
	
	void Update () {
		// The int cast truncates, so a count of 2.7 fills two tokens.
		for(int i=0; i < (int)globals.main_game.sneezes; i++) {
			if(i < sneeze_token.Count)
				sneeze_token[i].spriteName = "SneezeFull";
		}
		for(int i = (int)globals.main_game.sneezes; i < sneeze_token.Count; i++) {
			sneeze_token[i].spriteName = "SneezeEmpty";
		}
	}
}
