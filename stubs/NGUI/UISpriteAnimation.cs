// Stand-in for the NGUI kit's UISpriteAnimation: a small working replacement, not NGUI.
// Only keeps the prefix of the frames' sprite names; no frames are shown.
using UnityEngine;

public class UISpriteAnimation : MonoBehaviour
{
	public string namePrefix = "";
}
