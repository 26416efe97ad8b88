/*
 * Per-car chase tuning read by PoliceAI: turnSpeed drives Steering, aggressiveAttackTime sets the
 * strike wait, and the give-up fields set the distance and slowdown for a boost escape.
 */
using UnityEngine;

public class PoliceAttribute : MonoBehaviour {

    //max turning speed
	public float turnSpeed = 3.0f;
    public PoliceAI.PoliceBehaviour policeBehaviour = PoliceAI.PoliceBehaviour.Aggressive;
	public float giveUpSlowingRate = 0.05f;
	public int giveUpDistance = 3;
    /// <summary>
    /// GivingUp lowers slowRate from 0.95 until it is no longer above this value.
    /// </summary>
    public float giveUpSpeedRate = 0.9f;
	//how long to wait before getting bored
	public float giveUpTime = 10;
    public bool getBored = true;
	//after missing a car, how long to wait before chasing again
	public int aggressiveAttackTime = 20;
    //how quickly to break when chasing a car
    public float breakingRate = 0.1f;


}
