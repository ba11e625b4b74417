// Stand-in for the NGUI kit's UITweener: a small working replacement, not NGUI.
// An enabled tween moves its factor toward 1 (forward) or 0 (reverse) by the frame's real time
// over duration each Update (tweens ignore the time scale), applies the eased value, and at the end stops there and disables itself.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Method { Linear, EaseIn, EaseOut, EaseInOut, BounceIn, BounceOut }

	public Method method = Method.Linear;
	public float duration = 1f;

	// Public so that a copied prefab keeps them: the factor (0..1) and the direction (1 or -1).
	public float mFactor = 0f;
	public int mDirection = 1;

	public float tweenFactor
	{
		get { return mFactor; }
	}

	public AnimationOrTween.Direction direction
	{
		get { return mDirection < 0 ? AnimationOrTween.Direction.Reverse : AnimationOrTween.Direction.Forward; }
	}

	// Applies the eased value to the object.
	protected abstract void Apply(float value);

	public void Update()
	{
		float step = duration > 0f ? Engine.FrameTime / duration : 1f;
		mFactor += mDirection < 0 ? -step : step;
		bool done = false;
		if (mDirection > 0 && mFactor >= 1f)
		{
			mFactor = 1f;
			done = true;
		}
		else if (mDirection < 0 && mFactor <= 0f)
		{
			mFactor = 0f;
			done = true;
		}
		Sample();
		if (done) enabled = false;
	}

	public void Play(bool forward)
	{
		mDirection = forward ? 1 : -1;
		enabled = true;
		Update();
	}

	// Back to the start of the current direction, without enabling or disabling.
	public void Reset()
	{
		mFactor = mDirection < 0 ? 1f : 0f;
		Sample();
	}

	void Sample()
	{
		Apply(Ease(System.Math.Clamp(mFactor, 0f, 1f)));
	}

	float Ease(float f)
	{
		const float pi = System.MathF.PI;
		switch (method)
		{
			case Method.EaseIn: return 1f - System.MathF.Cos(f * pi * 0.5f);
			case Method.EaseOut: return System.MathF.Sin(f * pi * 0.5f);
			case Method.EaseInOut: return 0.5f - 0.5f * System.MathF.Cos(f * pi);
			case Method.BounceIn: return 1f - Bounce(1f - f);
			case Method.BounceOut: return Bounce(f);
			default: return f;
		}
	}

	// Rises to 1 and bounces there three times, smaller each time.
	static float Bounce(float f)
	{
		if (f < 1f / 2.75f) return 7.5625f * f * f;
		if (f < 2f / 2.75f)
		{
			f -= 1.5f / 2.75f;
			return 7.5625f * f * f + 0.75f;
		}
		if (f < 2.5f / 2.75f)
		{
			f -= 2.25f / 2.75f;
			return 7.5625f * f * f + 0.9375f;
		}
		f -= 2.625f / 2.75f;
		return 7.5625f * f * f + 0.984375f;
	}
}
