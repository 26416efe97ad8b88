/*
 * Finishes when the shop reports "NitroCar"; there is no check of saved data.
 */
using UnityEngine;

public class BuyNitroCar : Challenge {

	public BuyNitroCar(int award)
		: base(award, "Buy car with nitro installed" ) { 
		SpriteName = "icon_buy";
	}

	public override bool ShopBuy(string item)
	{
		if(item == "NitroCar")
		{
			SetFinished();
			return true;
		}
		return false;
	}
}
