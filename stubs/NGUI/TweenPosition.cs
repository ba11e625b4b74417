// Stand-in for the NGUI kit's TweenPosition: a small working replacement, not NGUI.
// Moves the local position from `from` to `to`.
using UnityEngine;

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void Apply(float value)
	{
		transform.localPosition = from + (to - from) * value;
	}
}
