// Stand-in for NGUI's TweenAlpha: tweens a plain alpha value, nothing is drawn.
public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;
	/// <summary>The current alpha.</summary>
	public float alpha = 1f;

	protected override void Sample(float factor)
	{
		alpha = from + (to - from) * factor;
	}
}
