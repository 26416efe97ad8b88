/*
 * Makes a GUITexture or GUIText clickable. A mouse press or a fresh touch inside the element calls
 * the method named functionName on target, passing this button's GameObject as the argument.
 */
using UnityEngine;

[RequireComponent (typeof(GUIElement))]

public class Button : MonoBehaviour {
	/// <summary>
	/// GUITexture takes priority in Awake, and GUIText is used only when there is no texture.
	/// </summary>
	private GUIElement element;
	public GUIElement Element {
		get { return element; }
		set { element = value; }
	}	
	public GameObject target;
	public string functionName;
	
	public void Awake() {
		useGUILayout = false;
		if (transform.guiTexture != null) {
			element = transform.guiTexture;
		} else if (transform.guiText != null) {
			element = transform.guiText;
		}
	}

	public bool hitTest(Vector2 pos) {
		return element.HitTest(new Vector3(pos.x, pos.y, 0));
	}
	
	private void SendInput() {
        // A null functionName passes this check; only an empty string blocks it.
        // DontRequireReceiver means a missing method on the target is silently ignored.
        if (target != null && functionName != string.Empty) {
            target.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
        }
	}
	
	private void OnMouseDown() {
		// The hit test here only writes a log line, and input is sent whether or not it succeeds.
		if (hitTest(new Vector2(Input.mousePosition.x, Input.mousePosition.y))) {
			Debug.Log("Hit succeeded");
		}
		SendInput();
	}
	
	void Update() {
		if (!element.enabled || target == null)
			return;
		foreach (Touch touch in Input.touches) {
			// Only touches in the Began phase count, so a held finger does not repeat the call.
			// The break limits the button to one call per frame.
			if (element.HitTest(touch.position) && touch.phase == TouchPhase.Began) {
				SendInput();
				break;
			}
		}
	}
}
