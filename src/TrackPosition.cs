/*
 * Records the object's world position at Awake so other code can read where it started.
 */
using UnityEngine;

public class TrackPosition : MonoBehaviour {
    public Vector3 initialPosition;

    void Awake() {
          this.initialPosition = this.transform.position;
    }
}
