/*
 * Base for menu panels. Show and Hide toggle the whole GameObject tree together with the visible
 * flag that subclasses poll. mainController is the static link set by MenuController.Start.
 */
using UnityEngine;

public class PanelController : MonoBehaviour
{
    public MyButtonNGUI back;
    public static MenuController mainController;
    protected bool visible;

    public virtual void Show()
    {
        visible = true;
        gameObject.SetActiveRecursively(true);
    }

    public virtual void Hide()
    {
        visible = false;
        gameObject.SetActiveRecursively(false);
    }

    public virtual void backButtonCheck()
    {
        // Back saves data, hides this panel and returns to the refreshed challenges view. On the
        // main menu the press is ignored and its flag stays set.
        if (back)
        {
            if (back.Clicked)
            {
                if (mainController.mainMenu != this)
                {
                    back.Clicked = false;
                    DataFile.instance.Save();
                    Hide();
                    mainController.ShowChallenges(true);
                    mainController.challenges.PerformUpdate(false);
                }
            }
        }
    }
}
