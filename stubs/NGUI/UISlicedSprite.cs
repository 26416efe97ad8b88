// Stand-in for NGUI's UISlicedSprite: a sprite, plain state, nothing is drawn.
public class UISlicedSprite : UISprite
{
}
