/*
 * Replaces the timed random driving with obstacle avoidance. This class's Start runs in place of
 * PlayerAI's, so the three-second coroutine is not started. Every 0.01 s, a ray 7 units ahead in
 * +x checks for a blocker. On a hit, the code picks a turn, tests the neighbouring lane, clamps at
 * the road edges, and resets laneDist so the inherited GetInput ends the turn after 2.4 units.
 */
using UnityEngine;
using System.Collections;

public class PlayerQuickStartAI : PlayerAI {

	// Use this for initialization
	void Start () {
		StartCoroutine(CheckCollision());
	}
	
	/// <summary>
	/// This parameterless method is separate from the virtual one, not an override, and can return
	/// only state values 1 or 2.
	/// </summary>
	CarState GetRandomState()
	{
		int state = Random.Range(1, 3);
		
		return (CarState)state;
	}
	
	IEnumerator CheckCollision()
	{
		yield return null;
		while(true)
		{
			if(Physics.Raycast(gameObject.transform.position, new Vector3(1,0,0), 7))
			{
				currentState = GetRandomState();
				
				// The side lane is probed one laneSpace away in z, starting 2 units behind the car
				// and reaching 10 ahead. If that lane is blocked, the turn direction is swapped.
				float offset = PlayerController.laneSpace;
				if(currentState == CarState.turningRight)
					offset = -PlayerController.laneSpace;
					
				if(Physics.Raycast(gameObject.transform.position + new Vector3(-2, 0, offset), new Vector3(1,0,0), 10))
				{
					if(currentState == CarState.turningLeft)
						currentState = CarState.turningRight;
					else
						currentState = CarState.turningLeft;
				}
				
				// The edge clamp comes last, so it wins over the side-lane check.
				laneDist = gameObject.transform.position.z;
				if(laneDist < PlayerController.firstLane + 3 && 
					currentState == CarState.turningRight)
					currentState = CarState.turningLeft;
				else if(laneDist > PlayerController.lastLane - 3 && 
					currentState == CarState.turningLeft)
					currentState = CarState.turningRight;
			}
			yield return new WaitForSeconds(0.01f);
		}
	}
}
