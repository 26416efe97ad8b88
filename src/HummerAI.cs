/*
 * Drives a hummer straight along negative x at the speed from HummerAttributes, which is fetched
 * once in Awake; each call returns a fresh vector with only x set.
 */
using UnityEngine;

public class HummerAI : MonoBehaviour {
	private HummerAttributes attributes;
	private Vector3 input = Vector3.zero;
	// Use this for initialization
	void Awake () {
		attributes = gameObject.GetComponent<HummerAttributes>();
	}
	
	public Vector3 GetInput()
	{
		input = Vector3.zero;
		input.x = -attributes.speed;
		return input;
	}
}
