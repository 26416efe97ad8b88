/*
 * Steers a helicopter that trails the player car, producing an input vector each call whose x
 * pushes it forward and whose z slides it sideways. A coroutine started in Start re-rolls a random
 * lateral offset at a fixed interval. GetInput adds that offset to the player's z, so the
 * helicopter aims beside the car rather than straight at it. Lane limits read from
 * PlayerController turn it back inward near either edge of the road.
 */
using UnityEngine;
using System.Collections;

public class HeliAI : MonoBehaviour {
	private PlayerController playerControl;
	private Vector3 lastInput;
	private float sightSide;
	public bool withdraw;
	
	private HeliAttributes heliAttr;
	
	private float speed;

	//use this for initialization
	void Start () {
		playerControl = SceneController.Instance.playerCtrl;
		heliAttr = gameObject.GetComponent<HeliAttributes>();
		StartCoroutine(ChangeSightSide());
	}
	
	public float Speed
	{
		get{ return speed;}
		set{speed = value;}
	}
	
	IEnumerator ChangeSightSide()
	{
		while(true)
		{
			// The float overload of Random.Range includes both ends, and the +2 on the upper bound
			// skews the offset toward positive z; for example, a max offset of 3 gives values from
			// -3 to 5.
			sightSide = Random.Range(-heliAttr.maxSightOffset, heliAttr.maxSightOffset + 2f);
			yield return new WaitForSeconds(heliAttr.sightChangeFrequency);
		}
	}
	
	public Vector3 GetInput()
	{
		Vector3 input = Vector3.zero;
		//x - forward
		if(playerControl != null)
		{
			// Forward input is given only while the helicopter is behind the player plus
			// carDistanceOffset. Once it passes that point, x stays zero and the car pulls ahead
			// again.
			if(gameObject.transform.position.x < playerControl.transform.position.x + heliAttr.carDistanceOffset)
			{
				if(!withdraw)
				{
					input.x = speed;
				}
				else
				{
					input.x = speed*0.9f;
				}
			}
		}
		
		if(SceneController.Instance != null && SceneController.Instance.isDead)
		{
			// On death this replaces the forward input with half the gap to a point 5 units behind
			// the player. For example, with the player at x=100 and the helicopter at 85, the
			// result is (100-5-85)*0.5 = 5. The value turns negative once the helicopter is past
			// that point.
			input.x = (SceneController.Instance.playerCtrl.transform.position.x - 5 - gameObject.transform.position.x);
			input.x *= 0.5f;
		}
		
		//z - turning
		if(playerControl != null)
		{
			// The z target is the player's z plus sightSide, with a 2-unit dead band on each side.
			// Steering toward it stops 4 units short of either outer lane.
			if(gameObject.transform.position.z < (playerControl.transform.position.z - 2) + sightSide && 
				gameObject.transform.position.z < PlayerController.lastLane - 4)
			{
				input.z = heliAttr.turnSpeed;
			}
			else
			if(gameObject.transform.position.z > (playerControl.transform.position.z + 2) + sightSide && 
				gameObject.transform.position.z > PlayerController.firstLane + 4)
			{
				input.z = -heliAttr.turnSpeed;
			}
			
			//to finish turning over lane considerably
			if(gameObject.transform.position.z < PlayerController.firstLane + 2)
			{
				input.z = heliAttr.turnSpeed;
			}
			else
			if(gameObject.transform.position.z > PlayerController.lastLane - 2)
			{
				input.z = -heliAttr.turnSpeed;
			}
			
			// Clamping to ±0.5 and lerping from the previous z by deltaTime smooths the steering,
			// so the sideways input changes gradually instead of jumping between ±turnSpeed.
			input.z = Mathf.Lerp(lastInput.z, Mathf.Clamp(input.z, -0.5f, 0.5f), Time.deltaTime);
			lastInput = input;
		}
		
		return input;
	}
}
