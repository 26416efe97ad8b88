/*
 * Main menu panel polled in Update. The coin label is rewritten when TotalCoins changes, and each
 * button flag is handled: start shows the HUD and starts the game, options and shop switch panels,
 * and the news, games and like buttons open web pages. The processing flag lets only one page open
 * at a time, and the first like grants 500 coins.
 */
using UnityEngine;
using System.Collections;

public class MainMenu : PanelController
{
    public MyButtonNGUI start;
    public MyButtonNGUI options;
    public MyButtonNGUI shop;
    public MyButtonNGUI gameCenter;
    public MyButtonNGUI likeUs;
    public MyButtonNGUI weldedex;
    public MyButtonNGUI games;
    public UILabel coins;
    public UISlicedSprite likeSprite;
    public UISlicedSprite FbSprite;

    /// <summary>
    /// -1 differs from any non-negative coin count, so the first Update writes the label.
    /// </summary>
    int totalCoins = -1;
    bool leftApp = false;
    /// <summary>
    /// Set when a page is opened and cleared by the opening coroutine. Clicks in between only clear
    /// their flags.
    /// </summary>
    bool processing = false;

    public override void Show()
    {
        gameObject.SetActiveRecursively(true);

        if (DataFile.instance.LikeUs)
        {
            likeSprite.gameObject.SetActiveRecursively(false);
            FbSprite.gameObject.SetActiveRecursively(true);
        }
        else
        {
            likeSprite.gameObject.SetActiveRecursively(true);
            FbSprite.gameObject.SetActiveRecursively(false);
        }

        // SendMessage reaches the private CheckNews method by name.
        weldedex.GetComponent<WeldedexNews>().SendMessage("CheckNews");
    }

    // Update is called once per frame
    void Update()
    {
        if (totalCoins != DataFile.instance.TotalCoins)
        {
            totalCoins = DataFile.instance.TotalCoins;
            coins.text = totalCoins.ToString();
        }


        if (start.Clicked)
        {
            start.Clicked = false;

            // The HUD is shown and the challenges hidden before StartGame; the menu hides itself
            // last.
            mainController.HUD.Show();
            mainController.challenges.Hide();
            mainController.sceneControl.StartGame();
            Debug.Log("GameStart");

            Hide();
        }
        if (options.Clicked)
        {
            options.Clicked = false;

            mainController.options.Show();
            mainController.challenges.Hide();
            Hide();
        }
        if (shop.Clicked)
        {
            shop.Clicked = false;

            mainController.shop.Show();
            mainController.challenges.Hide();
            Hide();
        }
        if (weldedex.Clicked)
        {
            weldedex.Clicked = false;
            if (!processing)
            {
                processing = true;
                StartCoroutine(OpenWebsite("http://studio.example/news/"));
                weldedex.GetComponent<WeldedexNews>().SendMessage("NewsClicked");
            }
        }
        if( games.Clicked )
        {
            games.Clicked = false;
            if (!processing)
            {
                processing = true;
                StartCoroutine(OpenWebsite("http://studio.example/?page_id=9"));
            }
        }
        if (likeUs.Clicked)
        {
            likeUs.Clicked = false;
            if (!processing)
            {
                processing = true;
                StartCoroutine(OpenFacebookPage());

                // LikeUs is saved as true here, so the 500-coin reward and sprite swap happen
                // once; later clicks only open the page.
                if (!DataFile.instance.LikeUs)
                {
                    DataFile.instance.LikeUs = true;
                    likeSprite.gameObject.SetActiveRecursively(false);
                    FbSprite.gameObject.SetActiveRecursively(true);

                    DataFile.instance.TotalCoins += 500;
                }
            }
        }

        if (gameCenter.Clicked)
        {
            gameCenter.Clicked = false;
            HeyZap.CheckIn();
        }
    }

    /// <summary>
    /// Waits a frame and opens the URL. After one second it clears leftApp, which
    /// OnApplicationPause sets, and then processing, so presses during that second are ignored.
    /// </summary>
    IEnumerator OpenWebsite(string url)
    {
        yield return null;
        Application.OpenURL(url);
        yield return new WaitForSeconds(1f);
        if (leftApp)
        {
            leftApp = false;
        }
        processing = false;
    }

    IEnumerator OpenFacebookPage()
    {
        yield return null;
        Application.OpenURL("http://www.facebook.com/pages/ExampleStudio/000000000000000");
        // Clears processing right after opening, without OpenWebsite's one-second wait.
        processing = false;
    }

    void OnApplicationPause()
    {
        leftApp = true;
    }
}
