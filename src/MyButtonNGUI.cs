/*
 * Turns NGUI press and click messages into flags that panels poll. A press sets Hold; the release
 * clears Hold and Clicked. OnClick then sets Clicked, which stays set until a reader clears it.
 */
using UnityEngine;

public class MyButtonNGUI : MonoBehaviour
{
    bool clicked;
    bool enable;
    bool hold;

    public bool Clicked
    {
        get { return clicked; }
        set { clicked = value; }
    }

    public bool Hold
    {
        get { return hold; }
        set 
        { 
            hold = value;
        }
    }

    public bool Enable
    {
        get { return enable; }
        set
        {
            // Also activates or deactivates the GameObject, and disabling drops any pending click.
            enable = value;
            gameObject.active = enable;            

            if (!enable)
            {
                Clicked = false;
            }
        }
    }

    void OnPress(bool isDown)
    {
        if (!isDown)
        {
            clicked = false;
            hold = false;
        }
        else
        {
            hold = true;
        }
    }

    void OnClick()
    {      
        clicked = true;
    }
}
