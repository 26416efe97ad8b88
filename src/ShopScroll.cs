/*
 * Runs the scrolling shop page. Show calls PreSetup, which hides buttons for the selected car and
 * for upgrade tiers already owned. Update then polls each button array's Clicked flag, clears it,
 * checks the coin balance in DataFile, applies the purchase, reports it to ChallengesManager and
 * deducts the price. The inspector arrays must hold at least as many entries as the loops use: 8
 * cars, 15 upgrades, 8 power-ups and 6 coin buttons.
 */
using UnityEngine;

public class ShopScroll : PanelController {
	public Shop shop;
	public ScrollPanelHelper panelHelper;
	/// <summary>
	/// Index of the car whose button is currently hidden as selected. SwitchCar re-enables that
	/// button before hiding the new one.
	/// </summary>
	private int lastCarId;
	
	public UILabel coins;
	public MyButtonNGUI[] cars = new MyButtonNGUI[8];
	public UISlicedSprite[] carSprites = new UISlicedSprite[8];
	public int[] carPrices = new int[8];
	
	public MyButtonNGUI[] powerUps = new MyButtonNGUI[8];
	public int[] powerUpPrices = new int[8];
	
	public MyButtonNGUI[] upgrades = new MyButtonNGUI[15];
	public int[] upgradePrices = new int[15];
	
	public MyButtonNGUI[] coinsBuy = new MyButtonNGUI[6];
	public MyButtonNGUI[] games = new MyButtonNGUI[2];
	
	public int noAdsPrice = 50000;
	/// <summary>
	/// Starts at -1 so the first Update finds a difference and writes the coin label.
	/// </summary>
	private int totalCoins = -1;

	void PreSetup()
	{
		for(int i = 0; i<8; i++)
		{
			// The selected car's button is hidden. Other owned cars show the select sprite, and
			// unowned cars show the buy sprite.
			if(i == DataFile.instance.SelectedCar)
			{
				cars[i].gameObject.SetActiveRecursively(false);
				carSprites[i].spriteName = "buy_select";
				lastCarId = i;
			}
			else if(DataFile.instance.GetCarStatus(i))
			{
				carSprites[i].spriteName = "buy_select";
			}
			else
				carSprites[i].spriteName = "buy_button";
		}
		
		// Upgrade buttons form five groups of three tiers, indexed as group*3 + tier. A tier is
		// hidden when it is below the current level; for example, magnet level 2 hides buttons 3
		// and 4 and leaves 5.
		for(int i = 0; i< 15; i++)
		{
			if(i < 3) //engine
			{
				if(i < DataFile.instance.EngineLevel)
				{
					upgrades[i].gameObject.SetActiveRecursively(false);
				}
			}
			else if( i >= 0 && i < 6) //magnet
			{
				if((i-3) < DataFile.instance.MagnetLevel)
				{
					upgrades[i].gameObject.SetActiveRecursively(false);
				}
			}
			else if(i >= 6 && i < 9) //health
			{
				if((i-6) < DataFile.instance.HealthLevel)
				{
					upgrades[i].gameObject.SetActiveRecursively(false);
				}
			}
			else if(i >= 9 && i < 12) //nitro
			{
				if((i-9) < DataFile.instance.NitroLevel)
				{
					upgrades[i].gameObject.SetActiveRecursively(false);
				}
			}
			else if(i >= 12 && i < 15) //quickstart
			{
				if((i-12) < DataFile.instance.QuickLevel)
				{
					upgrades[i].gameObject.SetActiveRecursively(false);
				}
			}
		}
		
		if(DataFile.instance.AdsDisabled)
			coinsBuy[5].gameObject.SetActiveRecursively(false);
	}

	public override void Show ()
	{
		gameObject.SetActiveRecursively(true);
		PreSetup();
	}
	
	void SwitchCar(int id)
	{
		// The new car's button is hidden and the previous one shown again, so exactly one car
		// button stays hidden.
		carSprites[id].spriteName = "buy_select";
		cars[id].gameObject.SetActiveRecursively(false);
		
		cars[lastCarId].gameObject.SetActiveRecursively(true);
		lastCarId = id;

		SceneController.Instance.playerCtrl.ChangeCar(id);
	}

	void Update () {
		backButtonCheck();
		if(totalCoins != DataFile.instance.TotalCoins)
		{
			totalCoins = DataFile.instance.TotalCoins;
			coins.text = totalCoins.ToString();
		}
		
		for(int i = 0; i<8; i++)
		{
			if(cars[i].Clicked)
			{
				cars[i].Clicked = false;
				// An owned car is only selected. An unowned car is bought only if affordable;
				// otherwise the click does nothing.
				if(DataFile.instance.GetCarStatus(i))
				{
					DataFile.instance.SelectedCar = i;
					SwitchCar(i);
				}
				else 
				{
					if(DataFile.instance.TotalCoins >= carPrices[i])
					{
						DataFile.instance.SetCarBought(i);
						// Challenge checks fire before the coins are deducted. Index 7 also counts
						// as the best car, and any index above 2 counts as a nitro car.
						ChallengesManager.Instance.CheckChallengesShop("CarBought");
						if(i == 7)
							ChallengesManager.Instance.CheckChallengesShop("BestCar");
						
						if(i > 2)
							ChallengesManager.Instance.CheckChallengesShop("NitroCar");
							
						DataFile.instance.TotalCoins -= carPrices[i];
						DataFile.instance.SelectedCar = i;
						SwitchCar(i);
					}
				}
			}
		}
		
		for(int i = 0; i<15; i++)
		{
			if(upgrades[i].Clicked)
			{
				upgrades[i].Clicked = false;
				if(DataFile.instance.TotalCoins >= upgradePrices[i])
				{
					bool purchased = false;
					
					if(i < 3) //engine
					{
						// Only the next tier can be bought, because the tier index must equal the
						// current level. For example, with engine level 1 only button 1 works, and
						// other clicks spend nothing.
						if(i == DataFile.instance.EngineLevel)
						{
							DataFile.instance.EngineLevel += 1;
							purchased = true;
						}
					}
					else if( i >= 3 && i < 6) //magnet
					{
						if((i-3) == DataFile.instance.MagnetLevel)
						{
							DataFile.instance.MagnetLevel += 1;
							purchased = true;
						}
					}
					else if(i >= 6 && i < 9) //health
					{
						if((i-6) == DataFile.instance.HealthLevel)
						{
							DataFile.instance.HealthLevel += 1;
							purchased = true;
						}
					}
					else if(i >= 9 && i < 12) //nitro
					{
						if((i-9) == DataFile.instance.NitroLevel)
						{
							DataFile.instance.NitroLevel += 1;
							purchased = true;
						}
					}
					else if(i >= 12 && i < 15) //quickstart
					{
						if((i-12) == DataFile.instance.QuickLevel)
						{
							DataFile.instance.QuickLevel += 1;
							purchased = true;
						}
					}
					
					if(purchased)
					{
						ChallengesManager.Instance.CheckChallengesShop("UpgradeBought");
						// Index 5 is the third magnet tier.
						if(i == 5)
							ChallengesManager.Instance.CheckChallengesShop("MagnetLevel3");
							
						DataFile.instance.TotalCoins -= upgradePrices[i];
						upgrades[i].gameObject.SetActiveRecursively(false);
					}
				}
			}
		}
		
		for(int i = 0; i<8; i++)
		{
			if(powerUps[i].Clicked)
			{
				powerUps[i].Clicked = false;
				if(DataFile.instance.TotalCoins >= powerUpPrices[i])
				{
					// Power-up indexes map to amounts as follows: 0 to 2 add 1, 10 or 25 magnets;
					// 3 to 5 add 1, 5 or 10 second chances; 6 and 7 add 1 or 3 quick starts.
					if(i > 2 && i < 6)
						ChallengesManager.Instance.CheckChallengesShop("SecondChance");
					else if(i > 5)
						ChallengesManager.Instance.CheckChallengesShop("QuickStart");
						
					if(i == 0)
						DataFile.instance.Magnets += 1;
					else if(i == 1)
						DataFile.instance.Magnets += 10;
					else if(i == 2)
						DataFile.instance.Magnets += 25;
					else if(i == 3)
						DataFile.instance.SecondChances += 1;
					else if(i == 4)
						DataFile.instance.SecondChances += 5;
					else if(i == 5)
						DataFile.instance.SecondChances += 10;
					else if(i == 6)
						DataFile.instance.QuickStarts += 1;
					else if(i == 7)
						DataFile.instance.QuickStarts += 3;
					
					DataFile.instance.TotalCoins -= powerUpPrices[i];
				}
			}
		}
		
		for(int i = 0; i<6; i++)
		{
			if(coinsBuy[i].Clicked)
			{
				coinsBuy[i].Clicked = false;
				// Buttons 0 to 3 start real-money coin purchases, each a product id paired with
				// its coin amount. Button 4 opens an offer wall, and button 5 removes ads for
				// noAdsPrice in-game coins.
				if(i == 0)
					BillingManager.PurchaseProduct("str_coins", 10000);
				else if(i == 1)
				     BillingManager.PurchaseProduct("str_coins_2", 50000);
				else if(i == 2)
				     BillingManager.PurchaseProduct("str_coins_3", 200000);
				else if(i == 3)
				     BillingManager.PurchaseProduct("str_coins_4", 1000000);
				
				if(i == 4)
				{
					TapjoyPlugin.ShowOffers();
				}
				else if(i == 5)
				{
					if(!DataFile.instance.AdsDisabled && DataFile.instance.TotalCoins >= noAdsPrice)
					{
						DataFile.instance.AdsDisabled = true;
						DataFile.instance.TotalCoins -= noAdsPrice;
						AdsManager.HideBanner();
						// The ad-removal button is also hidden by PreSetup once AdsDisabled is
						// set, so it stays gone on later visits.
						coinsBuy[i].gameObject.SetActiveRecursively(false);
					}
				}
			}
		}
		
		for(int i = 0; i < games.Length; i++)
		{
			if(games[i].Clicked)
			{
				games[i].Clicked = false;
				if(i == 0)
				{
					Application.OpenURL("http://publisher.example/MoreGames/android/flashout");
				}
				else if(i == 1)
				{
					Application.OpenURL("http://publisher.example/MoreGames/android/sis");
				}
			}
		}
	}
	
	public override void backButtonCheck()
	{
		// The back button returns to the parent Shop panel before hiding this one.
		if(back != null && back.Clicked)
		{
			back.Clicked = false;
			shop.Show();
			Hide();
		}
	}
}
