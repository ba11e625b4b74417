// Stand-in for the NGUI kit's UISprite: a small working replacement, not NGUI.
// A sprite is only the name of its picture.
using UnityEngine;

public class UISprite : UIWidget
{
	public string spriteName = "";
}
