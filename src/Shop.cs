/*
 * Shop hub. Update handles back and keeps the coin label current. Each category button scrolls
 * shopScroll's panel to that section through ShowPanel, shows the scroll panel and hides the hub.
 */
using UnityEngine;

public class Shop : PanelController
{
    public MyButtonNGUI buyCars;
    public MyButtonNGUI buyCoins;
    public MyButtonNGUI buyPowerUps;
    public MyButtonNGUI buyUpgrades;
    public MyButtonNGUI buyGames;
    public ShopScroll shopScroll;
    public UILabel coins;
    /// <summary>
    /// -1 makes the first Update write the coin label.
    /// </summary>
    int totalCoins = -1;

    // Update is called once per frame
    void Update()
    {
        backButtonCheck();
        if (totalCoins != DataFile.instance.TotalCoins)
        {
            totalCoins = DataFile.instance.TotalCoins;
            coins.text = totalCoins.ToString();
        }
        if (buyCars.Clicked)
        {
            buyCars.Clicked = false;
            ShowPanel(0);
            shopScroll.Show();
            Hide();
        }
        if (buyCoins.Clicked)
        {
            buyCoins.Clicked = false;
            ShowPanel(3);
            shopScroll.Show();
            Hide();
        }
        if (buyPowerUps.Clicked)
        {
            buyPowerUps.Clicked = false;
            ShowPanel(1);
            shopScroll.Show();
            Hide();
        }
        if (buyUpgrades.Clicked)
        {
            buyUpgrades.Clicked = false;
            ShowPanel(2);
            shopScroll.Show();
            Hide();
        }
        if (buyGames.Clicked)
        {
            buyGames.Clicked = false;
            ShowPanel(4);
            shopScroll.Show();
            Hide();
        }

    }

    /// <summary>
    /// Index to section y: 0 cars, 1 power-ups, 2 upgrades, 3 coins, 4 games. With the default
    /// limits, 5900 is above panelMax 5392.8, so ScrollPanelHelper clamps it to 5392.8 on its next
    /// Update.
    /// </summary>
    public void ShowPanel(int panel)
    {
        switch (panel)
        {
            case 0:
                shopScroll.panelHelper.SetPanelVerticalPos(-165f);
                break;
            case 1:
                shopScroll.panelHelper.SetPanelVerticalPos(1610.5f);
                break;
            case 2:
                shopScroll.panelHelper.SetPanelVerticalPos(2866.1f);
                break;
            case 3:
                shopScroll.panelHelper.SetPanelVerticalPos(5179.2f);
                break;
            case 4:
                shopScroll.panelHelper.SetPanelVerticalPos(5900f);
                break;
        }
    }
}
