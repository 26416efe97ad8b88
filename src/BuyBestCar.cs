/*
 * Finishes when the shop reports "BestCar", or when DataFile reports car 7's status as set,
 * checked at construction and on UpdateData.
 */
using UnityEngine;

public class BuyBestCar : Challenge {
	
	public BuyBestCar(int award)
		: base(award, "Buy the best car in the game." ) { 
		SpriteName = "icon_buy";
		UpdateData();
	}

	public override void UpdateData()
	{
		if(DataFile.instance.GetCarStatus(7))
			SetFinished();
	}
	
	
	public override bool ShopBuy(string item)
	{
		if(item == "BestCar")
		{
			SetFinished();
			return true;
		}
		return false;
	}
}
