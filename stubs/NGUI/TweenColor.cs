// Stand-in for the NGUI kit's TweenColor: a small working replacement, not NGUI.
// Tints the widget on the same object from `from` to `to`.
using UnityEngine;

public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;

	protected override void Apply(float value)
	{
		UIWidget w = GetComponent<UIWidget>();
		if (w == null) return;
		w.color = new Color(from.r + (to.r - from.r) * value, from.g + (to.g - from.g) * value,
			from.b + (to.b - from.b) * value, from.a + (to.a - from.a) * value);
	}
}
