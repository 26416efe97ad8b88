// Stand-in for NGUI's UIAnchor: plain state (the screen side and offset it is anchored to), nothing is moved.
using UnityEngine;

public class UIAnchor : MonoBehaviour
{
	public enum Side
	{
		BottomLeft,
		Left,
		TopLeft,
		Top,
		TopRight,
		Right,
		BottomRight,
		Bottom,
		Center,
	}

	public Side side = Side.Center;
	/// <summary>Offset from the side, as a fraction of the screen size.</summary>
	public Vector2 relativeOffset = Vector2.zero;
}
