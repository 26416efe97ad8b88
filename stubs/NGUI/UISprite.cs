// Stand-in for NGUI's UISprite: plain state, nothing is drawn.
using UnityEngine;

public class UISprite : MonoBehaviour
{
	/// <summary>The atlas sprite the widget shows.</summary>
	public string spriteName = "";
}
