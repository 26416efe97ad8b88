// Stand-in for NGUI's UIFilledSprite: a sprite with a fill amount, plain state, nothing is drawn.
public class UIFilledSprite : UISprite
{
	/// <summary>How much of the sprite is shown, 0 to 1.</summary>
	public float fillAmount = 1f;
}
