// Stand-in for NGUI's TweenScale: scales its transform from "from" to "to" over "duration" (scaled time).
using UnityEngine;

/// <summary>
/// Plays once with a linear step, without the animation curve or the loop and ping-pong styles of
/// NGUI's TweenScale.
/// </summary>
public class TweenScale : MonoBehaviour
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;
	public float duration = 1f;
	public float delay;
	public bool ignoreTimeScale;
	public float tweenFactor;
	bool forward = true;
	float waited;

	public void Play()
	{
		Play(true);
	}

	public void Play(bool forward)
	{
		this.forward = forward;
		waited = 0f;
		enabled = true;
	}

	public void ResetToBeginning()
	{
		tweenFactor = forward ? 0f : 1f;
		Sample();
	}

	void Update()
	{
		float dt = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		if (waited < delay)
		{
			waited += dt;
			return;
		}
		float step = duration > 0f ? dt / duration : 1f;
		tweenFactor += forward ? step : -step;
		if (forward ? tweenFactor >= 1f : tweenFactor <= 0f)
		{
			tweenFactor = forward ? 1f : 0f;
			Sample();
			enabled = false;
			return;
		}
		Sample();
	}

	void Sample()
	{
		transform.localScale = from + (to - from) * tweenFactor;
	}
}
