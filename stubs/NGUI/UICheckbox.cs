// Stand-in for NGUI's UICheckbox: plain state; a click toggles it and a change sends OnActivate(bool).
using UnityEngine;

public class UICheckbox : MonoBehaviour
{
	/// <summary>Object told of a change (this object when null).</summary>
	public GameObject eventReceiver;

	bool mChecked = true;

	public bool isChecked
	{
		get { return mChecked; }
		set
		{
			if (mChecked == value)
				return;
			mChecked = value;
			GameObject receiver = eventReceiver != null ? eventReceiver : gameObject;
			receiver.SendMessage("OnActivate", mChecked, SendMessageOptions.DontRequireReceiver);
		}
	}

	void OnClick()
	{
		if (enabled)
			isChecked = !isChecked;
	}
}
