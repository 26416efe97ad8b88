/*
 * Holds references to every menu panel and exposes a static Instance set in Awake. Start stores
 * itself in PanelController.mainController so panels can reach one another. ShowBegin sets up the
 * start layout, and the Show methods toggle single panels.
 */
using UnityEngine;
using System.Collections;

public class MenuController : MonoBehaviour
{
    public SceneController sceneControl;
    static MenuController instance;
    public MainMenu mainMenu;
    public Options options;
    public Shop shop;
    public ShopScroll shop_scroll;
    public TryAgain tryAgain;
    public ChallengesPanel challenges;
    public ChallengeCompleted challengeCompleted;
    public TutorialsPanel tutorial;
    public ShopInfo shopInfo;
    public Pause pause;
    public HUD HUD;

    public static MenuController Instance
    {
        get { return instance; }
    }

    void Awake()
    {
        instance = this;
    }

    // Use this for initialization
    void Start()
    {
        PanelController.mainController = this;
    }

    /// <summary>
    /// Waits one frame, then shows the main menu, hides the other panels, shows the challenges with
    /// new entries and hides the HUD last.
    /// </summary>
    public IEnumerator ShowBegin()
    {
        yield return null;

        mainMenu.Show();
        options.Hide();
        shop.Hide();
        shop_scroll.Hide();
        tryAgain.Hide();

        tutorial.Hide();
        shopInfo.Hide();
        pause.Hide();

        challenges.Show();
        challengeCompleted.Show();
        ChallengesManager.Instance.ShowNew();

        HUD.Hide();
    }

    public void ShowHUD(bool show)
    {
        if (show)
            HUD.Show();
        else
            HUD.Hide();
    }

    public void ShowPause(bool show)
    {
        if (show)
            pause.Show();
        else
            pause.Hide();
    }

    public void ShowChallenges(bool show)
    {
        if(show)
            challenges.Show();
        else
            challenges.Hide();
    }

    public void ShowTryAgain(bool show)
    {
        if (show)
            tryAgain.Show();
        else
            tryAgain.Hide();
    }

    public void SetTryAgainStats(int dist, int c)
    {
        tryAgain.SetStats(dist, c);
    }

    public void ShowShopInfo(bool show)
    {
        if (show)
            shopInfo.Show();
        else
            shopInfo.Hide();
    }
}
