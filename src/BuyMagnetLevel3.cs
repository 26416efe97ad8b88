/*
 * Finishes when the shop reports "MagnetLevel3", or at construction and on UpdateData when the
 * saved magnet level is already 3 or more.
 */
using UnityEngine;

public class BuyMagnetLevel3 : Challenge {
		
	public BuyMagnetLevel3(int award)
		: base(award, "Buy magnet Level 3 upgrade." ) { 
		SpriteName = "icon_buy";
		UpdateData();

	}

	public override void UpdateData()
	{
		if(DataFile.instance.MagnetLevel >= 3)
		SetFinished();
	}

	public override bool ShopBuy(string item)
	{
		if(item == "MagnetLevel3")
		{
			SetFinished();
			return true;
		}
		return false;
	}
}
