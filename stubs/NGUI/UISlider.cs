// Stand-in for NGUI's UISlider: plain state (the value, 0 to 1), nothing is drawn.
using UnityEngine;

public class UISlider : MonoBehaviour
{
	float mValue = 1f;

	/// <summary>The slider's value, kept between 0 and 1.</summary>
	public float sliderValue
	{
		get { return mValue; }
		set { mValue = Mathf.Clamp01(value); }
	}
}
