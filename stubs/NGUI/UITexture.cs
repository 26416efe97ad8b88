// Stand-in for NGUI's UITexture: plain state, nothing is drawn.
using UnityEngine;

public class UITexture : MonoBehaviour
{
	/// <summary>The texture the widget shows.</summary>
	public Texture2D mainTexture;
}
