/*
 * Tuning values for a nitro boost: transfer time, capacity, refill rate and maximum.
 */
using UnityEngine;

public class NitroAttribute : MonoBehaviour {
    
    public float boostingTransferTime = 1.0f;
    public float boostCapacity = 300f;
    public float boostRefillRate = 20f;
    public float maxBoost = 20f;
}
