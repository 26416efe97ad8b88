/*
 * Drives a computer-controlled car by choosing a random CarState every three seconds. GetInput
 * turns the state into a steering value of -1, 0 or 1. A turn ends once the car has moved 2.4
 * units in z from where the turn was chosen. At that point, a new state is drawn in which a direct
 * reversal of the turn is replaced by forward.
 */
using UnityEngine;
using System.Collections;


public class PlayerAI : MonoBehaviour {
	
	public CarState currentState;
	protected float laneDist;

	// Use this for initialization
	void Start () {
		StartCoroutine(ChangeBehaviour());
		currentState = CarState.forward;
	}
	
	IEnumerator ChangeBehaviour()
	{
		// Start launches the coroutine before setting forward, and the coroutine runs up to this
		// yield at once. Without the yield, the random first choice would be overwritten by
		// forward.
		yield return null;
		while(true)
		{
			currentState = GetRandomState(true);
			yield return new WaitForSeconds(3f);
		}
	}
	
	protected virtual CarState GetRandomState(bool backTurning)
	{
		// The int range excludes 3, so one of three states is drawn. laneDist records the z where
		// this choice was made, and GetInput measures turn progress from it.
		int state = Random.Range(0, 3);
		laneDist = gameObject.transform.position.z;
		
		// Turns that would run off the road are flipped. Left is flipped near the last lane and
		// right near the first lane, and the right check runs second.
		if(state == (int)CarState.turningLeft)
		{
			if(gameObject.transform.position.z > PlayerController.lastLane - 5.5f)
				state = (int)CarState.turningRight;
		}
		if(state == (int)CarState.turningRight)
		{
			if(gameObject.transform.position.z < PlayerController.firstLane + 3)
				state = (int)CarState.turningLeft;
		}
		
		// Mid-turn re-rolls pass false here, so a turn can't reverse straight into the opposite
		// direction; it falls back to forward instead.
		if(!backTurning)
		{
			if(currentState == CarState.turningLeft && state == (int)CarState.turningRight)
			{
				state = (int)CarState.forward;
			}
			if(currentState == CarState.turningRight && state == (int)CarState.turningLeft)
			{
				state = (int)CarState.forward;
			}
		}
		return (CarState)state;
	}
	
	public virtual float GetInput()
	{
		if(currentState == CarState.turningLeft)
		{
			// Turning left raises z. Once 2.4 units have been covered, a new state is drawn, and
			// this frame returns 0 unless the car keeps turning left.
			if(gameObject.transform.position.z - laneDist > 2.4f)
			{
				currentState = GetRandomState(false);
				if(currentState != CarState.turningLeft)
					return 0;
			}
				
			return -1;	
		}
		else
		if(currentState == CarState.turningRight)
		{
			if(laneDist - gameObject.transform.position.z > 2.4f)
			{
				currentState = GetRandomState(false);
				if(currentState != CarState.turningRight)
					return 0;
			}
				
			return 1;	
		}
		
		return 0;
	}
}
