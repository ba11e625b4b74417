// Stand-in for the NGUI kit's UISlicedSprite: a small working replacement, not NGUI.
using UnityEngine;

public class UISlicedSprite : UISprite
{
}
