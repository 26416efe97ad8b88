/*
 * Shows the end-of-run panel. SetStats fills the distance and coin labels while the panel is
 * visible. Update polls four buttons; the else-if chain handles at most one button per frame.
 * Update also keeps the total-coins label in step with DataFile.
 */
using UnityEngine;

public class TryAgain : PanelController {
	public MyButtonNGUI menu;
	public MyButtonNGUI shop;
	public MyButtonNGUI tryAgain;
	public MyButtonNGUI friendGC;
	
	public UILabel distance;
	public UILabel maxDistance;
	public UILabel coins;
	public UILabel totalCoins;
	private int displayedCoins;
	/// <summary>
	/// Using a period as the group separator makes "#,0" render 12345 as "12.345" whatever the
	/// device culture is.
	/// </summary>
	private System.Globalization.NumberFormatInfo nfi = new System.Globalization.NumberFormatInfo();
	
	private void Awake()
	{
		nfi.NumberGroupSeparator = ".";
		nfi.NumberDecimalSeparator = ".";
	}
	
	public override void Show ()
	{
		base.Show ();
	}

	public void SetStats(int dist, int c)
	{
		// Calls made while the panel is hidden are ignored, so the labels keep their previous
		// values.
		if(!visible)
			return;
		
		distance.text = dist.ToString("#,0", nfi) + "m";
		coins.text = c.ToString();
		maxDistance.text = DataFile.instance.MaxDistance.ToString("#,0", nfi) + "m";
		totalCoins.text = DataFile.instance.TotalCoins.ToString("0");
		// This stores the run's coins, not the total. The next Update compares it with the total
		// and rewrites the total label if they differ.
		displayedCoins = c;
	}

	void Update () {
		if(menu.Clicked)
		{
			menu.Clicked = false;
			// The menu and shop buttons both restart the scene before switching panels. Only
			// try-again calls TryAgain instead.
			SceneController.Instance.Restart();
			PanelController.mainController.mainMenu.Show();
			PanelController.mainController.ShowChallenges(true);
			Hide();
		}
		else if(tryAgain.Clicked)
		{
			tryAgain.Clicked = false;
			SceneController.Instance.TryAgain();
			Hide();
		}
		else if(shop.Clicked)
		{
			shop.Clicked = false;
			SceneController.Instance.Restart();
			PanelController.mainController.challenges.Hide();
			PanelController.mainController.shop.Show();
			Hide();
		}
		else if(friendGC.Clicked)
		{
			friendGC.Clicked = false;
			HeyZap.OpenLeaderboard("distance");
		}
		
		// Refreshes the total when coins change elsewhere, for example after a purchase.
		if(displayedCoins != DataFile.Instance.TotalCoins)
		{
			displayedCoins = DataFile.instance.TotalCoins;
			totalCoins.text = DataFile.instance.TotalCoins.ToString("0");
		}
	}
}
