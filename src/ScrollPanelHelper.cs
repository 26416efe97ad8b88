/*
 * Clamps the transform's local y to panelMin..panelMax every frame. SetPanelVerticalPos jumps
 * straight to a y value, and the next Update clamps it if it is out of range.
 */
using UnityEngine;

public class ScrollPanelHelper : MonoBehaviour
{
    public float panelMin = -165.6f;
    public float panelMax = 5392.8f;


    void Update()
    {
        if (transform.localPosition.y < panelMin)
        {
            transform.localPosition = new Vector3(transform.localPosition.x, panelMin, transform.localPosition.z);    
        }
        if(transform.localPosition.y > panelMax)
        {
            transform.localPosition = new Vector3(transform.localPosition.x, panelMax, transform.localPosition.z);     
        }
    }

    public void SetPanelVerticalPos(float newPos)
    {
        transform.localPosition = new Vector3(transform.localPosition.x, newPos, transform.localPosition.z);
    }
}
