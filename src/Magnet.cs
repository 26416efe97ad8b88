/*
 * Shows a magnet model under this object for a given number of seconds. Calling StartMagnet again
 * restarts the timer, because the running HideMagnet is stopped first.
 */
using UnityEngine;
using System.Collections;

public class Magnet : MonoBehaviour
{
	GameObject magnetModel;
	
	private float hideMagnetTime;
	
	private void Awake ()
	{
		magnetModel = (GameObject)Instantiate (Resources.Load ("Features/magnet"));
		magnetModel.transform.parent = gameObject.transform;
		magnetModel.transform.position = gameObject.transform.position;		
	}
	
	//called by scene controller
	public void StartMagnet (float duration)
	{
		hideMagnetTime = duration;
		magnetModel.gameObject.SetActiveRecursively (true);
		StopCoroutine ("HideMagnet");
		StartCoroutine ("HideMagnet");
	}
	
	IEnumerator HideMagnet ()
	{
		yield return null;
		// The wait starts one frame after StartMagnet.
		yield return new WaitForSeconds (hideMagnetTime);
		magnetModel.gameObject.SetActiveRecursively (false);
	}
}
