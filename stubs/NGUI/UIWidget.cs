// Stand-in for the NGUI kit's UIWidget: a small working replacement, not NGUI.
// A widget only keeps its colour and depth; nothing is drawn.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
	public int depth;

	// Nothing is drawn, so there is no size to fit to the sprite.
	public void MakePixelPerfect()
	{
	}
}
