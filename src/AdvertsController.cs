/*
 * Shows one advert image from a configured list, stepping to the next entry each time it is
 * displayed and storing the position in PlayerPrefs so the rotation carries on across sessions.
 * Return hides it, unloads its texture and hands control back to SceneController.
 */
using UnityEngine;
using System.Collections.Generic;

public class AdvertsController : MonoBehaviour {
	
	public GUITexture advert;
	public List<string> adImageNames = new List<string>();
	public List<string> adURL = new List<string>();
	public Button buyButton;
	/// <summary>
	/// The saved value is read into this field, and DisplayAdvert then steps it forward by one. A
	/// missing key reads as 0, so the first advert shown is index 1.
	/// </summary>
	private int currentAdvert = -1;

	
	void Start () {
		DontDestroyOnLoad(this);
		currentAdvert = PlayerPrefs.GetInt("OwnAdvert");
		DisplayAdvert();
	}
	
	public void DisplayAdvert() {
		// This needs at least one image name, because the modulo divides by zero on an empty list.
		// For example, with 3 names a stored 2 wraps to 0.
		currentAdvert = (currentAdvert+1) % adImageNames.Count;
		LoadAdvertImage();
		PlayerPrefs.SetInt("OwnAdvert", currentAdvert);
		advert.enabled = true;
		EnableButtons(true);
	}
	private void LoadAdvertImage() {
		string img = adImageNames[currentAdvert % adImageNames.Count];
		advert.texture = Resources.Load("Graphics/Adverts/"+ img) as Texture2D;
	}
	private void EnableButtons(bool enable) {
		if (buyButton != null) {
			buyButton.enabled = enable;
			buyButton.guiTexture.enabled = enable;
		}
	}
	
	/// <summary>
	/// This method is private, so it can be reached only by name. For example, a Button's
	/// SendMessage can call it, because SendMessage also calls private methods.
	/// </summary>
	private void Skip() {
		Debug.Log("Ads skipped");
		Return();
	}

	
	private void Buy() {
		// The URL is chosen by the same index as the image, so each advert is paired with its
		// link. If adURL is shorter than the image list, the index wraps around.
		Application.OpenURL(adURL[currentAdvert % adURL.Count]);
	}
	
	private void Return() {
		advert.enabled = false;
		EnableButtons(false);
		Resources.UnloadAsset(advert.texture);
		advert.texture = null;
		SceneController.Instance.AfterAds();	
	}
}
