// Stand-in for NGUI's UITweener: moves a value between from and to over duration while enabled; nothing is drawn.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Style
	{
		Once,
		Loop,
		PingPong,
	}

	public Style style = Style.Once;
	/// <summary>Seconds for one run from start to end.</summary>
	public float duration = 1f;

	float mFactor;
	float mDirection = 1f;

	/// <summary>Plays the tween towards its end (forward) or back towards its start.</summary>
	public void Play(bool forward)
	{
		mDirection = forward ? 1f : -1f;
		enabled = true;
	}

	/// <summary>Advances the tween in real time (UI tweens run while the game is paused).</summary>
	protected void Update()
	{
		float delta = Time.timeScale > 0f ? Time.deltaTime / Time.timeScale : 0f;
		mFactor += duration > 0f ? mDirection * delta / duration : mDirection;

		bool finished = false;
		if (style == Style.Loop)
		{
			mFactor -= Mathf.Floor(mFactor);
		}
		else if (style == Style.PingPong)
		{
			if (mFactor > 1f)
			{
				mFactor = 2f - mFactor;
				mDirection = -1f;
			}
			else if (mFactor < 0f)
			{
				mFactor = -mFactor;
				mDirection = 1f;
			}
		}
		else
		{
			finished = (mDirection > 0f && mFactor >= 1f) || (mDirection < 0f && mFactor <= 0f);
		}
		mFactor = Mathf.Clamp01(mFactor);

		Sample(mFactor);
		if (finished)
			enabled = false;
	}

	/// <summary>Applies the value at the given point of the run (0 start, 1 end).</summary>
	protected abstract void Sample(float factor);
}
