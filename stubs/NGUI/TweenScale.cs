// Stand-in for the NGUI kit's TweenScale: a small working replacement, not NGUI.
// Scales the object from `from` to `to`.
using UnityEngine;

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	protected override void Apply(float value)
	{
		transform.localScale = from + (to - from) * value;
	}
}
