// Stand-in for NGUI's UILabel: plain state, nothing is drawn.
using UnityEngine;

public class UILabel : MonoBehaviour
{
	/// <summary>The text the label shows.</summary>
	public string text = "";
}
