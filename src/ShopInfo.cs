/*
 * Decides after each call whether to show a hint panel steering the player toward the car shop or
 * the upgrade shop. The crashCheck counter limits how often a hint appears. Coin totals and owned
 * items from DataFile pick which hint is shown. Each button handler hides the panel and reports to
 * SceneController, with a flag and an index: 1 for cars, 0 for upgrades.
 */
using UnityEngine;

public class ShopInfo : PanelController
{
	public UIPanel infoCars;
	public UIPanel infoUpgrades;

	private int crashCheck;
	private bool wasUpgrade;

	public bool CheckToShow()
	{
		gameObject.SetActiveRecursively(true);
		infoCars.gameObject.SetActiveRecursively(false);
		infoUpgrades.gameObject.SetActiveRecursively(false);

		crashCheck++;
		// A hint can appear on the 5th and 10th calls, then on every 10th call (20, 30, and so
		// on). All other calls return false with both hints hidden.
		if((crashCheck <= 10 && crashCheck%5 == 0) || (crashCheck > 10 && crashCheck%10 == 0))
		{
			int coins = DataFile.Instance.TotalCoins;
			if(coins > 1000 && coins < 2000 && DataFile.Instance.UpgradesOwned() == 0)
			{
				//info upgrade
				infoUpgrades.gameObject.SetActiveRecursively(true);
				return true;
			}
			else if(coins >= 2000)
			{
				// With 2000 or more coins, no upgrades and one car, this toggle alternates between
				// the upgrade hint and the car hint. With upgrades owned and one car, the car hint
				// always shows. With several cars and no upgrades, the upgrade hint always shows.
				wasUpgrade = !wasUpgrade;
				if(DataFile.Instance.UpgradesOwned() == 0 && (wasUpgrade || (!wasUpgrade && DataFile.Instance.CarsOwned() > 1)))
				{
					//info upgrade
					infoUpgrades.gameObject.SetActiveRecursively(true);
					return true;
				}
				else if(DataFile.Instance.CarsOwned() == 1)
				{
					//info car	
					infoCars.gameObject.SetActiveRecursively(true);	
					return true;
				}
			}
		}
		
		return false;
	}
	
	void Cancel()
	{
		Debug.Log("ShopInfo Cancelled");
		gameObject.SetActiveRecursively(false);
		SceneController.Instance.AfterShopInfo(false, 0);
	}
	
	void GoToCars()
	{
		Debug.Log("Going To Cars");
		gameObject.SetActiveRecursively(false);
		SceneController.Instance.AfterShopInfo(true, 1);
	}
	
	void GoToUpgrades()
	{
		Debug.Log("Going To Upgrades");
		gameObject.SetActiveRecursively(false);
		SceneController.Instance.AfterShopInfo(true ,0);
	}
}
