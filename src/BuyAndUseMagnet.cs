/*
 * Finishes the challenge on the first condition check that finds the car controller holding an
 * active magnet.
 */
using UnityEngine;

public class BuyAndUseMagnet : Challenge {
	
	public BuyAndUseMagnet(int award)
		: base(award, "Use coins magnet." ) { 
		SpriteName = "icon_buy";
	}
	
	public override bool CheckConditions()
	{
		if(SceneController.Instance.carCtrl.HasMagnet)
		{
			SetFinished();
			return true;
		}
		return false;
	}
}
