// Stand-in for the NGUI kit's UIFilledSprite: a small working replacement, not NGUI.
// fillAmount is how much of the sprite shows, 0 to 1.
using UnityEngine;

public class UIFilledSprite : UISprite
{
	public float fillAmount = 1f;
}
