/*
 * Shows control tutorials at the start of a run, each limited to displayTutorialAmount showings by
 * counters stored in DataFile. Only the tutorial for the active control type is chosen, and each
 * Show method increments its counter. ShowItem then waits displayTutorialTime and deactivates the
 * whole panel.
 */
using UnityEngine;
using System.Collections;

public class TutorialsPanel : PanelController {
	public GameObject nitroTap;
	public GameObject swipe;
	public GameObject button;
	public GameObject accelerometer;
	public float displayTutorialTime = 3;
	public float displayTutorialAmount = 3;
	
	public void CheckTutorialToDisplay()
	{
		gameObject.SetActiveRecursively(true);

		// The nitro hint goes through the HUD. ShowNitro(false) hides this panel's own nitro
		// overlay and, with show false, does not increment NitroTutorial.
		if( DataFile.instance.NitroTutorial < displayTutorialAmount )
		{
			MenuController.Instance.HUD.ShowNitroMsg();
		}
		ShowNitro(false);
		
		// With the default amount of 3, each control tutorial appears on three runs and then
		// stops.
		if( DataFile.instance.AccelTutorial < displayTutorialAmount && SceneController.Instance.playerCtrl.Controls == ControlType.Accelerometer)
		{
			ShowAccelerometer();
		}
		else if( DataFile.instance.ButtonTutorial < displayTutorialAmount && SceneController.Instance.playerCtrl.Controls == ControlType.Buttons)
		{
			ShowButton();
		}
		else if( DataFile.instance.SwipeTutorial < displayTutorialAmount && SceneController.Instance.playerCtrl.Controls == ControlType.Swipe )
		{
			ShowSwipe();
		}
		
		// Each Show method leaves only one overlay active. All three can be active here only when
		// no branch ran, and this check hides them.
		if(swipe.active && button.active && accelerometer.active)
		{
			HideAll();
		}
		
		// Each call starts a separate timer coroutine that later deactivates the panel.
		StartCoroutine(ShowItem());
	}
	
	private void HideAll()
	{
		swipe.SetActiveRecursively(false);
		button.SetActiveRecursively(false);
		accelerometer.SetActiveRecursively(false);
	}
	
	private void ShowNitro(bool show)
	{
		nitroTap.SetActiveRecursively(show);
		if(show)
			DataFile.instance.NitroTutorial++;
	}
	
	private void ShowSwipe()
	{
		swipe.SetActiveRecursively(true);
		button.SetActiveRecursively(false);
		accelerometer.SetActiveRecursively(false);
		
		DataFile.instance.SwipeTutorial++;
	}
	
	private void ShowButton()
	{
		swipe.SetActiveRecursively(false);
		button.SetActiveRecursively(true);
		accelerometer.SetActiveRecursively(false);
		
		DataFile.instance.ButtonTutorial++;
	}
	
	private void ShowAccelerometer()
	{
		swipe.SetActiveRecursively(false);
		button.SetActiveRecursively(false);
		accelerometer.SetActiveRecursively(true);
		
		DataFile.instance.AccelTutorial++;
	}
	
	private IEnumerator ShowItem()
	{
		// Waits one frame before the timer starts. WaitForSeconds uses scaled time, so the delay
		// stretches while the game is paused or slowed.
		yield return null;
		
		yield return new WaitForSeconds(displayTutorialTime);
		gameObject.SetActiveRecursively(false);
	}
}
