/*
 * Finishes when the shop reports "UpgradeBought". It also finishes at construction and on
 * UpdateData when engine, magnet, quick, health and nitro levels all equal 3.
 */
using UnityEngine;

public class BuyAnyUpgrade : Challenge {
	
	public BuyAnyUpgrade(int award)
		: base(award, "Buy any car upgrade." ) { 
		SpriteName = "icon_buy";
		UpdateData();

	}


	public override void UpdateData()
	{
		if(DataFile.instance.EngineLevel == 3 && DataFile.instance.MagnetLevel == 3 && DataFile.instance.QuickLevel == 3 && DataFile.instance.HealthLevel == 3 && DataFile.instance.NitroLevel == 3)
			SetFinished();

	}


	public override bool ShopBuy(string item)
	{
		if(item == "UpgradeBought")
		{
			SetFinished();
			return true;
		}
		return false;
	}
}
