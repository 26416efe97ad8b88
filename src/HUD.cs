/*
 * The in-game HUD panel. Show starts the UpdateHUD coroutine, which runs once per frame and does
 * three jobs: it consumes button click flags, copies the pending values written by SetCoins,
 * SetDistance, SetNitro and SetHP into labels and the nitro slider, and spends coins on quick-buy
 * items. ShowQuickBuy offers those items for three seconds at the start of a run, depending on
 * TotalCoins. Pause records which overlays are active and then hides the panel. Unpause shows it
 * again, restores the slots and restarts the second-chance and update coroutines. SetDistance
 * starts a bounce of the distance label each time another 500 m is passed.
 */
using UnityEngine;
using System.Collections;

public class HUD : PanelController, IHUD {

    public MyButtonNGUI nitroPush;
    public MyButtonNGUI secondChance;
    public MyButtonNGUI buyMagnet;
    public MyButtonNGUI buyCoinMultiplier;
    public MyButtonNGUI buyHP;
    public MyButtonNGUI leftButton;
    public MyButtonNGUI rightButton;
    public MyButtonNGUI pause;
    public GameObject slots;
    public GameObject roller;
    public UIFilledSprite nitroSlider;
    public TweenAlpha nitroTween;
    public UILabel bonusLabel;
    public UILabel coins;
    public UILabel distance;
    public UILabel hp;
    public UILabel buyLabel;
    public UILabel useLabel;
    public UISprite tapLabel;
    public UITexture profilePic;
    public UIAnchor nitroSide;

    //Values
    private int coinsVal;
    private int distanceVal;
    private int hpVal;
    private float nitroVal;

    /// <summary>
    /// Pending values written by the Set methods. UpdateHUD copies each one into its displayed
    /// counterpart above, and into its widget, only when the two differ.
    /// </summary>
    private int newCoinsVal;
    private int newDistanceVal;
    private int newHpVal;
    private float newNitroVal;

    //Temporary state variables
    private int lastScaleUp = 0;
    /// <summary>
    /// True while the buy version of the second-chance offer is on screen. BuySecondChance checks
    /// it after its wait, and Unpause uses it to choose which coroutine to restart.
    /// </summary>
    private bool isSecondShown;
    /// <summary>
    /// Captured in Awake. Every bounce, Show, Unpause and PauseToMenu reset the distance label to
    /// this scale.
    /// </summary>
    private Vector3 distanceScaleStandard;
    /// <summary>
    /// Counts down from scaleTime, one frame's deltaTime per loop pass of ScaleUpDistance; time
    /// spent in its one-second hold is not subtracted.
    /// </summary>
    private float scalingTime;
    private float scaleTime = 1f;
    private float sineWave;

    //Variables for store initial state
    private bool showSecondChance;
    /// <summary>
    /// Written by Pause before the panel is deactivated. Unpause reads showSecondChance and
    /// showSlots back.
    /// </summary>
    private bool showSlots;
    private bool showLabel;
    private bool showBuyMagnet;
    private bool showBuyHP;
    private bool showBuyMultiplier;
    private bool showGCresult;

    private void Awake()
    {
        distanceScaleStandard = distance.gameObject.transform.localScale;
    }

    public override void Show()
    {
        base.Show();
        showGCresult = false;
        // Clears any quick-buy, second-chance, nitro-message or bounce coroutine left from the
        // previous run before UpdateHUD and ShowQuickBuy start for this one.
        StopAllCoroutines();
        StartCoroutine("UpdateHUD");
        StartCoroutine(ShowQuickBuy());
       
        // Removes any TweenScale and TweenPosition on the nitro anchor, so the side and offset set
        // below are not moved by a tween.
        Destroy(nitroSide.gameObject.GetComponent<TweenScale>());
        Destroy(nitroSide.gameObject.GetComponent<TweenPosition>());

        // With button controls, the left and right buttons follow the saved ButtonsVisible setting
        // and the nitro bar anchors left. With any other control type the buttons are hidden and
        // the bar anchors right.
        if (SceneController.Instance.playerCtrl.Controls == ControlType.Buttons)             
        {
            ShowButtons(DataFile.Instance.ButtonsVisible);
            nitroSide.side = UIAnchor.Side.Left;
            nitroSide.relativeOffset.x = 0.04f;
        }
        else
        {
            ShowButtons(false);
            nitroSide.side = UIAnchor.Side.Right;
            nitroSide.relativeOffset.x = -0.09f;
        }

        // Resetting lastScaleUp lets SetDistance count 500 m thresholds again from zero.
        distance.gameObject.transform.localScale = distanceScaleStandard; 
 lastScaleUp = 0;
        if (profilePic != null) profilePic.gameObject.SetActiveRecursively(false);
    }

    public void Pause()
    {
        // These must be read before base.Hide, because Hide deactivates the whole tree and every
        // child would then report inactive.
        showSecondChance = secondChance.gameObject.active;
        showSlots = slots.active;
        MenuController.Instance.challengeCompleted.Hide();
        showLabel = tapLabel.gameObject.active;
        showBuyMagnet = buyMagnet.gameObject.active;
        showBuyHP = buyHP.gameObject.active;
        showBuyMultiplier = buyCoinMultiplier.gameObject.active;
        showGCresult = false;
        
        // Sets visible to false, so the UpdateHUD loop ends at its next check.
        base.Hide();
    }

    /// <summary>
    /// Leaves the run from pause. It stops all HUD coroutines and shows the challenges. Finished
    /// challenges are checked before the challenge panel is refreshed.
    /// </summary>
    public void PauseToMenu()
    {
        Debug.Log("Stop coroutines");
        StopAllCoroutines();
        MenuController.Instance.ShowChallenges(true);
        ChallengesManager.Instance.CheckChallengesFinish();
        MenuController.Instance.challenges.PerformUpdate(false);
        distance.gameObject.transform.localScale = distanceScaleStandard;
    }

    public void Unpause()
    {
        // base.Show reactivates every child, so the lines below switch back off the overlays that
        // should not reappear.
        base.Show();
        buyMagnet.transform.parent.gameObject.SetActiveRecursively(false);
        secondChance.gameObject.SetActiveRecursively(false);
        slots.SetActiveRecursively(false);
        bonusLabel.gameObject.SetActiveRecursively(false);
        if (profilePic != null) profilePic.gameObject.SetActiveRecursively(false);

        distance.gameObject.transform.localScale = distanceScaleStandard;
        // With lastScaleUp back at 0, a later SetDistance(1200) starts a bounce on each of the
        // next two calls, until lastScaleUp reaches 2.
        lastScaleUp = 0;

        if (SceneController.Instance.playerCtrl.Controls == ControlType.Buttons)
            ShowButtons(DataFile.Instance.ButtonsVisible);       
        else         
            ShowButtons(false);            

        // The slots come back as they were before the pause. The tap label and quick-buy buttons
        // stay off, because their three-second window is not replayed.
        slots.SetActiveRecursively(showSlots);
        tapLabel.gameObject.SetActiveRecursively(false);
        buyMagnet.gameObject.SetActiveRecursively(false);
        buyHP.gameObject.SetActiveRecursively(false);
        buyCoinMultiplier.gameObject.SetActiveRecursively(false);
        // If the second-chance offer was up when pausing, its coroutine restarts from the
        // beginning, giving a fresh three-second window. isSecondShown picks buy or use.
        if (showSecondChance)
        {
            if (isSecondShown)
                StartCoroutine("BuySecondChance");
            else
                StartCoroutine("UseSecondChance");
        }
        
        StartCoroutine("UpdateHUD");
    }

    void ShowButtons(bool show )
    {
        leftButton.gameObject.SetActiveRecursively(show);
        rightButton.gameObject.SetActiveRecursively(show);
    }

    /// <summary>
    /// Waits one frame, then polls while visible is true. Each Clicked flag is cleared as it is
    /// handled, so one click acts once.
    /// </summary>
    IEnumerator UpdateHUD()
    {       
        yield return null;
        while (visible)
        {
            //Buttons

            if (secondChance.Clicked)
            {
                secondChance.Clicked = false;
                SceneController.Instance.SecondChance();
            }

            if (pause.Clicked)
            {
                pause.Clicked = false;
                SceneController.Instance.Pause();
            }

            //Labels
            if (newDistanceVal != distanceVal)
            {
                // Labels are rewritten only on change, for example distance 1200 becomes "1200 m".
                distanceVal = newDistanceVal;
                distance.text = distanceVal.ToString() + " m";
            }

            //Spirites
           
            if (newNitroVal != nitroVal)
            {
                nitroVal = newNitroVal;
                nitroSlider.fillAmount = newNitroVal;               
            }
            if (newHpVal != hpVal)
            {
                hpVal = newHpVal;
                hp.text = hpVal.ToString();
            }
            if (newCoinsVal != coinsVal)
            {
                coinsVal = newCoinsVal;
                coins.text = coinsVal.ToString();
            }

            // The else-if chain handles at most one quick-buy per frame. Each branch checks its
            // price (HP 100, multiplier 500, magnet 100), deducts it, applies the item, hides its
            // own button and lets UpdateQuickBuy hide what is no longer affordable. With too few
            // coins the click is cleared and nothing else happens.
            if (buyHP.Clicked)
            {
                buyHP.Clicked = false;
                if (DataFile.instance.TotalCoins >= 100)
                {
                    DataFile.Instance.TotalCoins -= 100;
                    SceneController.Instance.carCtrl.AddHP();
                    buyHP.gameObject.SetActiveRecursively(false);
                    UpdateQuickBuy();

                }
            }
            else if(buyCoinMultiplier.Clicked)
            {
                buyCoinMultiplier.Clicked = false;
                if (DataFile.instance.TotalCoins >= 500)
                {
                    DataFile.Instance.TotalCoins -= 500;
                    SceneController.Instance.carCtrl.AddCoinMultiplier();
                    buyCoinMultiplier.gameObject.SetActiveRecursively(false);
                    UpdateQuickBuy();
                }
            }
            else if (buyMagnet.Clicked)
            {
                buyMagnet.Clicked = false;
                if (DataFile.Instance.TotalCoins >= 100)
                {
                    DataFile.Instance.TotalCoins -= 100;
                    SceneController.Instance.carCtrl.StartMagnet();
                    buyMagnet.gameObject.SetActiveRecursively(false);
                    UpdateQuickBuy();
                }
            }

            // A new UseNitro coroutine is started on every frame the button is held, so one long
            // hold starts many.
            if (nitroPush.Hold)
            {
                StartCoroutine(SceneController.Instance.playerCtrl.UseNitro());
            }
                
            yield return null;
        }       
    }

    public void ResetButtons()
    {
        // Clears the held nitro state and any pending second-chance click, so an old press cannot
        // act later.
        nitroPush.Hold = false;
        secondChance.Clicked = false;
    }

    public void SetCoins(int c)
    {
        newCoinsVal = c;
    }

    public void SetDistance(int d)
    {
        newDistanceVal = d;
        // Integer division gives the number of 500 m steps passed. For example, d = 1499 gives 2,
        // so with lastScaleUp at 1 it becomes 2 and one bounce starts. The count rises by one per
        // call, so a jump across several thresholds bounces on consecutive calls.
        if (lastScaleUp < Mathf.FloorToInt(d / 500))
        {
            lastScaleUp++;
            StartCoroutine(ScaleUpDistance());
        }
    }

    public void SetNitro(float n)
    {
        // Clamped to 0..1 for the slider fill. Exactly 1 shows and plays nitroTween, and any lower
        // value hides it again. Checking nitroTween.enabled keeps repeated full values from
        // restarting the tween.
        n = Mathf.Clamp(n, 0.0f, 1.0f);
        newNitroVal = n;
        
        if (newNitroVal == 1.0f && false == nitroTween.enabled)
        {
                nitroTween.gameObject.active = true;
                nitroTween.enabled = true;
                nitroTween.Play(true);
                
        }
        else if (newNitroVal < 1.0f && true == nitroTween.enabled)
        {
            nitroTween.gameObject.active = false;
            nitroTween.enabled = false;
        }
    }

    public void SetHP(int h)
    {
        // HP is clamped to 0..100 before UpdateHUD displays it.
        h = Mathf.Clamp(h, 0, 100);
        newHpVal = h;
    }

    //QuickBuy
    void UpdateQuickBuy()
    {
        // Only hides buttons, never shows any. Below 500 coins the multiplier goes; below 100, HP
        // and magnet go too.
        if (DataFile.Instance.TotalCoins < 500)
        {
            buyCoinMultiplier.gameObject.SetActiveRecursively(false);
            
            if (DataFile.Instance.TotalCoins < 100)
            {
                buyHP.gameObject.SetActiveRecursively(false);
                buyMagnet.gameObject.SetActiveRecursively(false);
            }
        }
    }

    void HideQuickBuy()
    {
        // Turns off the tap label and all three quick-buy buttons.
        tapLabel.enabled = false;
        buyHP.gameObject.SetActiveRecursively(false);    
        buyCoinMultiplier.gameObject.SetActiveRecursively(false);
        buyMagnet.gameObject.SetActiveRecursively(false);                 
    }

    public IEnumerator ShowQuickBuy()
    {
        // With at least 100 coins it shows the tap label and HP. The magnet appears only when the
        // player owns no magnets, and the multiplier only at 500 coins or more. Everything hides
        // after three seconds. For example, 300 coins and 0 magnets shows HP and magnet but not
        // the multiplier. Below 100 coins it hides everything at once.
        if (DataFile.Instance.TotalCoins >= 100)
        {
            tapLabel.enabled = true;
            buyHP.gameObject.SetActiveRecursively(true);
            
            Debug.Log("Magnets: " + DataFile.instance.Magnets);
            if (DataFile.instance.Magnets > 0)
            {
                buyMagnet.gameObject.SetActiveRecursively(false);
            }
            else
            {
                buyMagnet.gameObject.SetActiveRecursively(true);               
            }

            if (DataFile.Instance.TotalCoins >= 500)
            {              
                buyCoinMultiplier.gameObject.SetActiveRecursively(true);              
            }
            else
            {
                buyCoinMultiplier.gameObject.SetActiveRecursively(false);
            }
        }
        else
        {
            HideQuickBuy();
            yield break;
        }
        yield return new WaitForSeconds(3.0f);
        HideQuickBuy();
    }

    //Effects
    public void ShowNitroPush(bool show)
    {
        nitroPush.gameObject.SetActiveRecursively(show);
    }

    public void ShowSecondChance(bool show)
    {
        secondChance.gameObject.SetActiveRecursively(show);
        buyLabel.gameObject.SetActiveRecursively(false);
        // Hiding the offer clears isSecondShown, which makes a waiting BuySecondChance skip its
        // Retry.
        if (!show)
            isSecondShown = false;
    }

    public void StartSecondchance(bool use)
    {
        // Using a stored second chance takes one from SecondChances before its coroutine starts.
        // Otherwise the buy offer runs.
        if (use)
        {
            DataFile.instance.SecondChances--;
            StartCoroutine("UseSecondChance");
        }
        else
            StartCoroutine("BuySecondChance");
    }

    /// <summary>
    /// After one frame it shows the button with buyLabel hidden for three seconds. It then calls
    /// Retry only if SceneController still reports isDead.
    /// </summary>
    IEnumerator UseSecondChance()
    {
        yield return null;
        isSecondShown = false;
        secondChance.gameObject.SetActiveRecursively(true);
        buyLabel.gameObject.SetActiveRecursively(false);
        yield return new WaitForSeconds(3.0f);
        secondChance.gameObject.SetActiveRecursively(false);

        if (SceneController.Instance.isDead)
        {
            Debug.Log("Seconds Chance back");
            SceneController.Instance.Retry();
        }       
        yield break;
    }

    /// <summary>
    /// Shows the button with useLabel hidden. After three seconds it hides the button and calls
    /// Retry only if isSecondShown is still true, that is, if nothing hid the offer meanwhile.
    /// </summary>
    IEnumerator BuySecondChance()
    {
        isSecondShown = true;
        secondChance.gameObject.SetActiveRecursively(true);
        useLabel.gameObject.SetActiveRecursively(false);
        yield return new WaitForSeconds(3.0f);
        if (isSecondShown)
        {
            Debug.Log("Seconds Chance back");
            secondChance.gameObject.SetActiveRecursively(false);
            SceneController.Instance.Retry();
        }
        yield break;
    }

    public void ShowSlots(bool show)
    {
        slots.SetActiveRecursively(show);
    }

    public void ShowBonusResult(bool show)
    {
        bonusLabel.gameObject.SetActiveRecursively(show);
    }

    public void SetBonusResult(string result)
    {
        bonusLabel.text = result;       
    }

    public void SetGCRecord(Texture2D picture)
    {
        // A null picture is ignored. ShowGCRecord then acts only once a texture is set, so without
        // one the image stays hidden.
        if (picture != null && profilePic != null)
            profilePic.mainTexture = picture;
    }

    public void ShowGCRecord(bool show)
    {
        if (profilePic != null && profilePic.mainTexture != null)
            profilePic.gameObject.SetActiveRecursively(show);           
    }

    public void ShowNitroMsg()
    {
        StartCoroutine("NitroMsg");
    }

    /// <summary>
    /// After one frame plus three seconds it puts the hint text in the bonus label, then hides it
    /// after another three seconds.
    /// </summary>
    IEnumerator NitroMsg()
    {
        yield return null;
        Debug.Log("Displaying nitro msg");
        yield return new WaitForSeconds(3f);
        SetBonusResult("Swipe up to use nitro!");
        ShowBonusResult(true);
        yield return new WaitForSeconds(3f);
        ShowBonusResult(false);
    }

    public void StartScaleUp()
    {
        StartCoroutine("ScaleUpDistance");
    }

    /// <summary>
    /// The label is scaled to standard × (1 + 0.22 × sineWave), where sineWave = 1 + sin(5t) runs
    /// from 0 to 2, so the scale ranges from 1× to 1.44×. When sineWave first passes 1.9 near the
    /// peak, the animation holds for one second. It ends once the 1 s of scaleTime has run out and
    /// sineWave is below 0.1: at 5t = 5 rad, sin is about −0.96, giving 0.04. Then the exact
    /// standard scale is restored.
    /// </summary>
    IEnumerator ScaleUpDistance()
    {
        yield return null;
        scalingTime = scaleTime;
        sineWave = 0;
        bool pauseUp = false;

        while (true)
        {
            scalingTime -= Time.deltaTime;
            sineWave = 1 + Mathf.Sin((scaleTime - scalingTime) * 5f);
            distance.gameObject.transform.localScale = distanceScaleStandard + distanceScaleStandard * sineWave * 0.22f;
            if (scalingTime < 0 && sineWave < 0.1)
            {
                break;
            }
            else if(!pauseUp && sineWave > 1.9f)
            {
                pauseUp = true;
                yield return new WaitForSeconds(1f);
            }
            else
            {
                yield return null;
            }                     
        }
        distance.gameObject.transform.localScale = distanceScaleStandard;
    }
}
