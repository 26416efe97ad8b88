/*
 * A coin item that SceneController spawns 80 units ahead of the player on the middle line between
 * the first and last lanes. ControlCoin then moves it each frame along +x at speedPercentage of
 * the current speed while it weaves sideways, and Reset parks it at the origin once it falls 20
 * units behind. The disabled flag makes SpawnCoin ignore calls while the coin is in play.
 */
using UnityEngine;
using System.Collections;

public class Coins50 : MonoBehaviour
{
	
	public float speedPercentage = 0.9f;

	private bool disabled = true;
	
	public int amplitude;
	public int frequency;

	private float speed;
	private float zPos;


	private TrailRenderer trails;

	private void Awake ()
	{
		trails = gameObject.GetComponent<TrailRenderer>();
	}

	public void Reset ()
	{
		trails.enabled = false;
		transform.GetChild(0).animation.enabled = false;
		collider.enabled = false;
		gameObject.transform.position = Vector3.zero;
		StopCoroutine ("ControlCoin");
		disabled = true;
	}
	
	//used by scene controller to manually spawn the coin
	public void SpawnCoin ()
	{
		if (!disabled)
		{
			return;
		}
		
		disabled = false;
		speed = SceneController.Instance.CurrentSpeed * speedPercentage;
		collider.enabled = true;
		transform.GetChild(0).animation.enabled = true;
		// Midpoint of the lanes: first lane 0 and last lane 8 give 4.
		zPos = ((PlayerController.lastLane - PlayerController.firstLane) * 0.5f) + PlayerController.firstLane;
		gameObject.transform.position = new Vector3(SceneController.Instance.playerCtrl.transform.position.x + 80, SceneController.Instance.playerCtrl.transform.position.y, zPos);
		StartCoroutine ("ControlCoin");
		StartCoroutine(EnableTrails());
		
	}
	
	IEnumerator EnableTrails ()
	{
		yield return null;
		// The trail turns on one frame plus half a second after the coin is moved into place.
		yield return new WaitForSeconds(0.5f);
		trails.enabled = true;
	}
	
	IEnumerator ControlCoin ()
	{
		yield return null;
		// The loop also ends if disabled is set elsewhere, and Reset then runs.
		while (!disabled)
		{		
			Vector3 oldPos = gameObject.transform.position;
				//move coin forward and up-down
			gameObject.transform.position = new Vector3(oldPos.x + (speed * Time.deltaTime), oldPos.y, zPos + Mathf.Sin (Time.time * frequency) * amplitude);
			
			//disable if passed player by 20m and wait for scene to get it back from list
			if (gameObject.transform.position.x < SceneController.Instance.playerCtrl.transform.position.x - 20)
			{
				Reset ();
				yield break;
			}
			yield return null;
		}
		//disable by tracking
		Reset ();
	}
}
