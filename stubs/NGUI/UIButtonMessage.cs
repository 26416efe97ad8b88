// Stand-in for NGUI's UIButtonMessage: a click sends a named message to a target object.
using UnityEngine;

public class UIButtonMessage : MonoBehaviour
{
	/// <summary>Object that receives the message (this object when null).</summary>
	public GameObject target;
	/// <summary>Name of the method called on the target.</summary>
	public string functionName;

	void OnClick()
	{
		if (!enabled || string.IsNullOrEmpty(functionName))
			return;
		GameObject receiver = target != null ? target : gameObject;
		receiver.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
	}
}
