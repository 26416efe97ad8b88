/*
 * Holds one tunable speed value, set in the Inspector.
 */
using UnityEngine;

public class HummerAttributes : MonoBehaviour {

    public float speed = 10;
}
