/*
 * Inspector tuning values for a helicopter's turning, sight shifts and car offset.
 */
using UnityEngine;

public class HeliAttributes : MonoBehaviour {

    public float turnSpeed = 2;
    public float maxSightOffset = 1.0f;
    public float sightChangeFrequency = 3.0f;
    public float carDistanceOffset = -10;
}
