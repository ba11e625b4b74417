// Stand-in for the NGUI kit's UIButton: a small working replacement, not NGUI.
// Keeps its settings; the host sends the press and click messages itself.
using UnityEngine;

public class UIButton : MonoBehaviour
{
	public bool isEnabled = true;
	public GameObject tweenTarget;
	public Color disabledColor = Color.gray;
}
