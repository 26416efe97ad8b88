/*
 * Tracks a two-step challenge. A shop purchase of "SecondChance" moves currentStep from 0 to 1. A
 * later condition check that sees the scene in second-chance state moves it to 2 and finishes.
 */
using UnityEngine;

public class BuyAndUseSecondChance : Challenge {
	
	private int currentStep;
	
	public BuyAndUseSecondChance(int award)
		: base(award, "Buy and use second chance." ) { 
		SpriteName = "icon_buy";
	}
	
	public override bool CheckConditions()
	{
		if(SceneController.Instance.IsSecondChance && currentStep == 1)
		{
			currentStep = 2;
			SetFinished();
			return true;
		}
		return false;
	}

	public override bool ShopBuy(string item)
	{
		if(item == "SecondChance" && currentStep == 0)
			currentStep++;

		// The purchase only advances the step and reports no completion.
		return false;
	}
		
	public override void LoadCompletness ()
	{
		base.LoadCompletness ();
		currentStep = DataFile.instance.LoadIntValue(GetType().ToString() + ID);
	}
	
	public override void SaveCompletness ()
	{
		DataFile.instance.SaveIntValue(GetType().ToString() + ID, currentStep);
	}
	
	public override void Reset ()
	{
		base.Reset ();

		// Clears the stored step as well as the in-memory one, so a later load starts from 0.
		DataFile.instance.SaveIntValue(GetType().ToString() + ID, 0);
		currentStep = 0;
	}
}
