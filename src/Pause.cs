/*
 * Pause panel. SetStats fills in the run and saved totals only while visible. Update routes a menu
 * or continue click to SceneController and hides the panel; menu wins when both are set in the
 * same frame.
 */
using UnityEngine;
using System.Globalization;

public class Pause : PanelController
{
    public MyButtonNGUI menu;
    public MyButtonNGUI continueBtn;
    public UILabel distance;
    public UILabel maxDistance;
    public UILabel coins;
    public UILabel totalCoins;
    int displayedCoins;

    public void SetStats(int dist, int c)
    {
        if (!visible) return;

        distance.text = dist.ToString() + "m";
        coins.text = c.ToString();
        // "#,0" with the invariant culture groups thousands with commas, so 12345 shows as
        // "12,345m".
        maxDistance.text = DataFile.instance.MaxDistance.ToString("#,0", CultureInfo.InvariantCulture) + "m";
        totalCoins.text = DataFile.instance.TotalCoins.ToString("0");
        displayedCoins = c;
    }

    void Update()
    {
        if (menu.Clicked)
        {
            menu.Clicked = false;
            SceneController.Instance.PauseToMenu();
            Hide();
        }
        else if (continueBtn.Clicked)
        {
            continueBtn.Clicked = false;
            SceneController.Instance.Unpause();
            Hide();
        }
    }
}
