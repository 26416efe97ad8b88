/*
 * Two three-slot integer tables of engine speed and steering values.
 */
using UnityEngine;

public class UpgradeAttributes : MonoBehaviour {
    public int[] EngineSpeed = new int[3];
    public int[] EngineSteering = new int[3];
}
