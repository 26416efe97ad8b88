/*
 * Per-actor movement tuning set in the Inspector: turn and start speed, spawn offset from the
 * screen, and hit points.
 */
using UnityEngine;

public class MovementAttribute : MonoBehaviour {

	//max turning speed
	public float turnSpeed = 5.0f;
	
	//ignore turning speed and start moving at a startSpeed
	public float startSpeed = 15.0f;

	//how far away from the screen this actor spawns/disapears
	public float screenOffset = 2.0f;

	//hit points
	public int maxHealth = 100;
}
