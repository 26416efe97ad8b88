/*
 * Counts deaths caused by police across runs and finishes once the count reaches the required
 * number. CheckConditions is polled; catchCounted latches so each death counts once and resets
 * when the player is alive again. The count is stored under the type name plus ID, and GetTaskNote
 * shows how many remain.
 */
using UnityEngine;

public class CaughtByPolice : Challenge {

	private int policeCatchCount;
	private int currentCatch;
	private bool catchCounted;

	public CaughtByPolice(int award, int cougth)
		: base(award, "Get caught by police " + cougth + " times in the game.") { 
		policeCatchCount = cougth;
		SpriteName = "icon_police";
	}

	public override bool CheckConditions()
	{
		// Without the latch, every poll during the same death would add another catch.
		if(SceneController.Instance.isDead && SceneController.Instance.byPolice && !catchCounted)
		{
			currentCatch ++;
			catchCounted = true;
		}else if(!SceneController.Instance.isDead && catchCounted)
		{
			catchCounted = false;
		}
	
		if(currentCatch >= policeCatchCount)
		{
			SetFinished();
			return true;
		}
		return false;
	}

	public override string GetTaskNote()
	{
		if(policeCatchCount-currentCatch<=0)
		{
			return "Get caught by police " + policeCatchCount + " times in the game.";
		}
		// For example, 5 required with 2 caught gives "(3 to go)".
		return  "Get caught by police " + policeCatchCount + " times in the game (" + (policeCatchCount - currentCatch) + " to go).";
	}

	public override void LoadCompletness ()
	{
		base.LoadCompletness ();
		currentCatch = DataFile.instance.LoadIntValue(GetType().ToString() + ID);
	}
	
	public override void SaveCompletness ()
	{
		DataFile.instance.SaveIntValue(GetType().ToString() + ID, currentCatch);
	}

	public override void Reset ()
	{
		base.Reset ();
		
		// Clears the stored count as well, so a later load does not bring old catches back.
		DataFile.instance.SaveIntValue(GetType().ToString() + ID, 0);
		currentCatch = 0;
	}
}
