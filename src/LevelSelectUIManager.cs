/*
 * Runs the level-select screen's UI. Each frame it refreshes the life and gem counters, the
 * life-refill countdown, a white fade after a finished level, the leaderboard buttons by login
 * state, and an arrow that points toward the avatar. Button handlers go through ActivatePanel,
 * which records selectedPanel, hides the other panels and pops the chosen one in with a scale
 * tween. Several handlers ignore presses while selectedPanel is GIFTCIRCLE. Starting a level
 * stores flags in PlayerPrefs and then loads a scene named "Level" plus the number. A rewarded
 * video grants the gained gift through selectLevelManager and then closes all panels.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;
using UnityEngine.Advertisements;

public class LevelSelectUIManager : MonoBehaviour
{
    public SelectLevelManager selectLevelManager;
    public CanvasGroup whiteFadeOutGroup;
    /// <summary>
    /// Progress of the white fade, from 0 to 1. It grows by deltaTime / 0.5 each frame, so the fade
    /// lasts half a second.
    /// </summary>
    private float whiteFadeoutTimer;
    /// <summary>
    /// Set by StartWhiteFading and cleared once alpha reaches 0. Update runs AnimateWhiteFadeOut
    /// only while this is true.
    /// </summary>
    private bool isFading;

    public GameObject settingsButton;
    public SettingsPanel selectLevelSettings;

    public GameObject marketButton;
    public GameObject parkourButton;



    // Confirm Level Panel
    public GameObject purchaseLifePanel;
    public GameObject avatarLocaterButton;
    public Text confirmLevelText;
    public Text notEnoughStarsLevelText;
    public Text notEnoughStarsInfoText;
    /// <summary>
    /// This and notEnoughStarsLevel are read only when a panel case writes them into the
    /// not-enough-stars texts, so they must hold the wanted values before ActivatePanel is called.
    /// </summary>
    public int requiredStarsToEnterLevel;
    public int notEnoughStarsLevel;
    public GameObject confirmLevelEntrancePanel;
    public GameObject notEnoughStarsPanel;

    public GameObject purchaseGemPanel;
    public GameObject marketPanel;

    public GameObject rateUsPanel;

    public GameObject doubleGiftPanel;

    public GameObject parkourSelectorPanel;

    

    public GameObject purchaseLifeButton;
    public Text currentLifeInfoText;
    public Text currentLife;
    public Text currentGem;

    // Watch Video To Double Prize

    public Image gainedGiftImage;

    public GameObject watchAdButton;

    // Spell Package
    public GameObject packageGainedGift;
    public GameObject packageGainedEffects;


    /// <summary>
    /// The panel last passed to ActivatePanel. Handlers compare it with GIFTCIRCLE to decide
    /// whether to react.
    /// </summary>
    public LevelSelectorUIPanels selectedPanel = LevelSelectorUIPanels.NONE;
    /// <summary>
    /// Handle to the running pop-in, so that the next ActivatePanel can stop it before starting
    /// another.
    /// </summary>
    private Coroutine animatePanelCoroutine; 

    public GameObject leaderBoardPanel;
    public GameObject customLeaderBoardButtons;
    /// <summary>
    /// Once true, CheckLoginConditions no longer changes the leaderboard buttons.
    /// </summary>
    public bool isAfterLoginProcessDone;

    /// <summary>
    /// Caches the full state so that SetUIElements skips its life checks while lives stay at the
    /// maximum.
    /// </summary>
    private bool isLivesFull;

    private void Start()
    {
        // The fade plays only when the player returns from a finished level; otherwise the overlay
        // keeps its scene value.
        if (GameManager.Instance.isCurrentLevelFinished)
        {
            StartWhiteFading();
        }

        GameManager.Instance.isEndlessLevel = false;

        // The punch loop runs for as long as this component's coroutines keep running.
        StartCoroutine(AnimateParkourLevel());

    }

    private void Update()
    {
        // Counters refresh before the fade, login and locator checks in the same frame.
        SetUIElements();

        if (isFading)
        {
            AnimateWhiteFadeOut();
        }

        CheckLoginConditions();

        CheckCameraAndAvatarPosition();
    }

    public void ConnectFBButtonPressed()
    {
        if (selectedPanel != LevelSelectorUIPanels.GIFTCIRCLE)
        {
            SoundManager.Instance.PlaySound(SoundTypes.BUTTONCLICK);

            // The NONE case does not touch the settings panel, because only other panels close it.
            // The sign-in panel opened next therefore stays visible.
            ActivatePanel(LevelSelectorUIPanels.NONE);
            selectLevelSettings.ActivateSettingsPanel(SettingPanels.SigninSettingsPanel);
        }
    }

    public void RateUsButtonPressed()
    {
        if (selectedPanel != LevelSelectorUIPanels.GIFTCIRCLE)
        {
            ActivatePanel(LevelSelectorUIPanels.RATEUS);
        }
    }

    public void EndlessLevelButtonPressed()
    {
        if (selectedPanel != LevelSelectorUIPanels.GIFTCIRCLE)
        {
            SoundManager.Instance.PlaySound(SoundTypes.BUTTONCLICK);

            ActivatePanel(LevelSelectorUIPanels.PARKOURLEVEL);
        }
    }

    public void QuitButtonPressed()
    {
        SoundManager.Instance.PlaySound(SoundTypes.BUTTONCLICK);

        // Loads by scene name, so a scene called "MainMenu" has to be in the build.
        SceneManager.LoadScene("MainMenu");
    }

    public void WatchVideoToDoubleGift()
    {
        SoundManager.Instance.PlaySound(SoundTypes.BUTTONCLICK);

        Debug.Log("Video Watching Process");

       
       ShowRewardedAd();
    }

   

    public void ScrollCameraToAvatar()
    {
        selectLevelManager.ScrollCameraToAvatar();
    }

    /// <summary>
    /// The locator button is shown when the camera's centre is more than one orthographic size
    /// (half the view height) above or below the avatar, turned half round when below it.
    /// </summary>
    private void CheckCameraAndAvatarPosition()
    {
        // Example: camera at y 10 with orthographic size 5. An avatar at y 4 gives 10 > 9, so the
        // arrow is shown upright. An avatar at y 6 gives neither 10 > 11 nor 10 < 1, so the arrow
        // is hidden.
        if (Camera.main.transform.position.y > selectLevelManager.playerAvatar.transform.position.y + (Camera.main.orthographicSize))
        {
            avatarLocaterButton.transform.eulerAngles = new Vector3(0, 0, 0);
            avatarLocaterButton.SetActive(true);
        }

        else if (Camera.main.transform.position.y < selectLevelManager.playerAvatar.transform.position.y - (Camera.main.orthographicSize))
        {
            avatarLocaterButton.transform.eulerAngles = new Vector3(0, 0, 180);
            avatarLocaterButton.SetActive(true);
        }
        else
        {
            avatarLocaterButton.SetActive(false);
        }
    }

   

    /// <summary>
    /// Both branches store the last-entered level and load "Level" plus the number, so level 7
    /// loads "Level7". Only the first entry also writes "IsLevel7Entered" = 1, which
    /// CheckIfLevelEnteredBefore reads.
    /// </summary>
    public void ConfirmLevelAndPlay()
    {
        SoundManager.Instance.PlaySound(SoundTypes.BUTTONCLICK);
        SoundManager.Instance.PlaySound(SoundTypes.ARPEFFECT);
        if (!CheckIfLevelEnteredBefore(GameManager.Instance.currentLevel))
        {
            PlayerPrefs.SetInt("IsLevel" + GameManager.Instance.currentLevel + "Entered", 1);
            PlayerPrefs.SetInt(GameConstantPlayerPrefs.LASTLYENTEREDLEVEL.ToString(), GameManager.Instance.currentLevel);
            SceneManager.LoadScene("Level" + GameManager.Instance.currentLevel.ToString());
        }
        else
        {
            PlayerPrefs.SetInt(GameConstantPlayerPrefs.LASTLYENTEREDLEVEL.ToString(), GameManager.Instance.currentLevel);
            SceneManager.LoadScene("Level" + GameManager.Instance.currentLevel.ToString());
        }
        
    }

    public void PurchaseLifePanelButton()
    {
        // The click sound plays even when the gift-circle check then blocks the panel change. The
        // gem and market handlers behave the same way.
        SoundManager.Instance.PlaySound(SoundTypes.BUTTONCLICK);
        if (selectedPanel != LevelSelectorUIPanels.GIFTCIRCLE)
        {
            ActivatePanel(LevelSelectorUIPanels.PURCHASELIFE);
        }
    }

    public void PurchaseGemPanelButton()
    {
        SoundManager.Instance.PlaySound(SoundTypes.BUTTONCLICK);
        if (selectedPanel != LevelSelectorUIPanels.GIFTCIRCLE)
        {
            ActivatePanel(LevelSelectorUIPanels.PURCHASEGEM);
        }
    }

    public void MarketPanelButton()
    {
        SoundManager.Instance.PlaySound(SoundTypes.BUTTONCLICK);
        if (selectedPanel != LevelSelectorUIPanels.GIFTCIRCLE)
        {
            ActivatePanel(LevelSelectorUIPanels.MARKET);
        }
    }

    /// <summary>
    /// Runs every frame. The life timer runs until lives count as full, and again once lives are
    /// below the maximum with no unlimited lives left. The life and gem texts refresh every frame.
    /// </summary>
    public void SetUIElements()
    {
        // Trace: with lives 3 of 5 and no unlimited lives, the button is shown and the countdown
        // is written. When lives reach 5, the text becomes FULL and isLivesFull is set. The outer
        // test then fails while lives stay at 5, so the text is not rewritten every frame.
        if (!isLivesFull || GameConstants.Instance.CurrentLife < GameConstants.Instance.MaxLife)
        {
            if (GameConstants.Instance.CurrentLife >= GameConstants.Instance.MaxLife || GameConstants.Instance.isUnlimitedLivesPurchased == true || GameConstants.Instance.CheckIfTemporaryUnlimitedLivesPuchased() == true)
            {
                purchaseLifeButton.SetActive(false);
                // The countdown and this word share one text field, so whichever branch runs last
                // decides what is shown.
                currentLifeInfoText.text = LanguageLocalization.Instance.ConvertText("FULL");
                isLivesFull = true;
            }
            else
            {
                purchaseLifeButton.SetActive(true);
                isLivesFull = false;
                UpdateTime();
            }
        }

        UpdateUIElements();
    }

    public void UpdateUIElements()
    {
        // Plain counts, rewritten each frame by SetUIElements and callable directly by others.
        currentLife.text = GameConstants.Instance.CurrentLife.ToString();
        currentGem.text = GameConstants.Instance.CurrentGem.ToString();
    }

    /// <summary>
    /// The spell is picked by the pressed button's GameObject name, and each "Use" name acts the
    /// same as its "Buy" name. With stock, one item is spent, the bonus is stored in GameManager
    /// and the level starts. Without stock, the market opens instead. Example: FireBallInventory 2
    /// becomes 1, FIREBALL is preselected, and the current level loads.
    /// </summary>
    public void SpellSelected(Button button)
    {
        // The flag is raised first, so every path that does not start a level clears it again,
        // including unknown button names.
        GameManager.Instance.isPreBonusSelected = true;
        switch (button.name)
        {
            case "UseFireAmmo":
            case "FireAmmoBuy":            
                if(GameConstants.Instance.FireAmmoInventory>0)
                {
                    GameManager.Instance.preSelectedBonus = BonusTypes.FIREAMMO;
                    // The item is spent before ConfirmLevelAndPlay loads the scene, so the new
                    // count is already in GameConstants when the level starts.
                    GameConstants.Instance.FireAmmoInventory--;
                    Debug.Log("Spell Package Progress");
                    ConfirmLevelAndPlay();                   
                }

                else
                {
                    GameManager.Instance.isPreBonusSelected = false;
                    ActivatePanel(LevelSelectorUIPanels.MARKET);
                }
                break;
            case "UseFireBall":
            case "FireBallBuy":
                if (GameConstants.Instance.FireBallInventory > 0)
                {
                    GameManager.Instance.preSelectedBonus = BonusTypes.FIREBALL;
                    GameConstants.Instance.FireBallInventory--;
                    Debug.Log("Spell Package Progress");
                    ConfirmLevelAndPlay();                    
                }

                else
                {
                    GameManager.Instance.isPreBonusSelected = false;
                    ActivatePanel(LevelSelectorUIPanels.MARKET);
                }
                break;
            case "UseSlowDown":
            case "SlowDownBuy":
                if (GameConstants.Instance.SlowDownInventory > 0)
                {
                    GameManager.Instance.preSelectedBonus = BonusTypes.SLOWDOWN;
                    GameConstants.Instance.SlowDownInventory--;
                    Debug.Log("Spell Package Progress");
                    ConfirmLevelAndPlay();                    
                }

                else
                {
                    GameManager.Instance.isPreBonusSelected = false;
                    ActivatePanel(LevelSelectorUIPanels.MARKET);
                }
                break;
            default:
                GameManager.Instance.isPreBonusSelected = false;
                break;
        }
    }


    public void ConfirmWarning()
    {
        // Hides the package effects before closing the panels, in the same way as ShowRewardedAd.
        packageGainedEffects.SetActive(false);
        SoundManager.Instance.PlaySound(SoundTypes.BUTTONCLICK);

        ActivatePanel(LevelSelectorUIPanels.NONE);
    }

    #region PANEL_EVENTS
    /// <summary>
    /// First it resets state shared by all panels: it stops the pop-in, hides the leaderboard,
    /// shows the three top buttons and makes the parkour button interactable. It then closes
    /// settings unless the target is NONE, records the selection, and lets the matching case set
    /// each panel's visibility.
    /// </summary>
    public void ActivatePanel(LevelSelectorUIPanels currentPanel)
    {

        if (animatePanelCoroutine != null)
        {
            StopCoroutine(animatePanelCoroutine);
        }


        leaderBoardPanel.SetActive(false);

        settingsButton.SetActive(true);
        marketButton.SetActive(true);
        parkourButton.SetActive(true);

        if (currentPanel != LevelSelectorUIPanels.NONE)
        {
            selectLevelSettings.ActivateSettingsPanel(SettingPanels.None);
        }

        selectedPanel = currentPanel;
        parkourButton.GetComponent<Button>().interactable = true;

        switch (currentPanel)
        {
            
            case LevelSelectorUIPanels.MARKET:
                marketPanel.SetActive(true);

                purchaseGemPanel.SetActive(false);
                purchaseLifePanel.SetActive(false);
                doubleGiftPanel.SetActive(false);
                confirmLevelEntrancePanel.SetActive(false);
                notEnoughStarsPanel.SetActive(false);
                rateUsPanel.SetActive(false);


                parkourSelectorPanel.SetActive(false);

                animatePanelCoroutine = StartCoroutine(AnimatePanel(marketPanel));
                break;
            case LevelSelectorUIPanels.PURCHASEGEM:
                marketPanel.SetActive(false);
                purchaseGemPanel.SetActive(true);
                purchaseLifePanel.SetActive(false);
                doubleGiftPanel.SetActive(false);
                confirmLevelEntrancePanel.SetActive(false);
                notEnoughStarsPanel.SetActive(false);
                rateUsPanel.SetActive(false);


                parkourSelectorPanel.SetActive(false);

                animatePanelCoroutine = StartCoroutine(AnimatePanel(purchaseGemPanel));
                break;
            case LevelSelectorUIPanels.PURCHASELIFE:
                marketPanel.SetActive(false);
                purchaseGemPanel.SetActive(false);
                purchaseLifePanel.SetActive(true);
                doubleGiftPanel.SetActive(false);
                confirmLevelEntrancePanel.SetActive(false);
                notEnoughStarsPanel.SetActive(false);
                rateUsPanel.SetActive(false);

                parkourSelectorPanel.SetActive(false);

                animatePanelCoroutine = StartCoroutine(AnimatePanel(purchaseLifePanel));
                break;
            // The watch button shows only while a rewarded video is ready.
            case LevelSelectorUIPanels.DOUBLEYOURGIFT:
                watchAdButton.SetActive(IsUnityAdsVideoReady());
                // Called before the panel is shown, with the gift type held by selectLevelManager.
                DeclareGiftCircleImage();
                marketPanel.SetActive(false);
                purchaseGemPanel.SetActive(false);
                purchaseLifePanel.SetActive(false);
                doubleGiftPanel.SetActive(true);
                confirmLevelEntrancePanel.SetActive(false);
                notEnoughStarsPanel.SetActive(false);
                rateUsPanel.SetActive(false);


                parkourSelectorPanel.SetActive(false);

                animatePanelCoroutine = StartCoroutine(AnimatePanel(doubleGiftPanel));
                break;
            // This is the only case that hides the top buttons and shows the leaderboard. The
            // reset at the top of the next ActivatePanel call brings them back.
            case LevelSelectorUIPanels.CONFIRMLEVELENTRANCE:
                settingsButton.SetActive(false);
                marketButton.SetActive(false);
                parkourButton.SetActive(false);
                leaderBoardPanel.SetActive(true);

                marketPanel.SetActive(false);
                purchaseGemPanel.SetActive(false);
                purchaseLifePanel.SetActive(false);
                doubleGiftPanel.SetActive(false);
                confirmLevelEntrancePanel.SetActive(true);
                notEnoughStarsPanel.SetActive(false);
                rateUsPanel.SetActive(false);


                parkourSelectorPanel.SetActive(false);

                // Example: level 12 shows the localised word for "Level", a space, then 12.
                confirmLevelText.text = LanguageLocalization.Instance.ConvertText("Level") + " " + GameManager.Instance.currentLevel.ToString();

                animatePanelCoroutine = StartCoroutine(AnimatePanel(confirmLevelEntrancePanel));
                break;
            case LevelSelectorUIPanels.NOTENOUGHSTARS:
                marketPanel.SetActive(false);
                purchaseGemPanel.SetActive(false);
                purchaseLifePanel.SetActive(false);
                doubleGiftPanel.SetActive(false);
                confirmLevelEntrancePanel.SetActive(false);
                notEnoughStarsPanel.SetActive(true);
                rateUsPanel.SetActive(false);


                parkourSelectorPanel.SetActive(false);

                notEnoughStarsLevelText.text = LanguageLocalization.Instance.ConvertText("Level") + " " + notEnoughStarsLevel.ToString();
                notEnoughStarsInfoText.text = LanguageLocalization.Instance.ConvertText("Required Stars To Open Gate: ") + requiredStarsToEnterLevel.ToString();

                animatePanelCoroutine = StartCoroutine(AnimatePanel(notEnoughStarsPanel));
                break;
            
                case LevelSelectorUIPanels.RATEUS:
                    marketPanel.SetActive(false);
                    purchaseGemPanel.SetActive(false);
                    purchaseLifePanel.SetActive(false);
                    doubleGiftPanel.SetActive(false);
                    confirmLevelEntrancePanel.SetActive(false);
                    notEnoughStarsPanel.SetActive(false);
                    rateUsPanel.SetActive(true);


                    parkourSelectorPanel.SetActive(false);

                    notEnoughStarsLevelText.text = LanguageLocalization.Instance.ConvertText("Level") + " " + notEnoughStarsLevel.ToString();
                    notEnoughStarsInfoText.text = LanguageLocalization.Instance.ConvertText("Required Stars To Open Gate: ") + requiredStarsToEnterLevel.ToString();

                    animatePanelCoroutine = StartCoroutine(AnimatePanel(rateUsPanel));
                    break;


                // Opens without a pop-in tween. The parkour button stays disabled until the next
                // ActivatePanel call re-enables it.
                case LevelSelectorUIPanels.PARKOURLEVEL:
            marketPanel.SetActive(false);
            purchaseGemPanel.SetActive(false);
            purchaseLifePanel.SetActive(false);
            doubleGiftPanel.SetActive(false);
            confirmLevelEntrancePanel.SetActive(false);
            notEnoughStarsPanel.SetActive(false);
            rateUsPanel.SetActive(false);


            parkourButton.GetComponent<Button>().interactable = false;
            parkourSelectorPanel.SetActive(true);
            break;
            // Hides every panel and starts no animation, which leaves the screen bare.
            case LevelSelectorUIPanels.NONE:
                if (animatePanelCoroutine != null)
                {
                    StopCoroutine(animatePanelCoroutine);
                }
                marketPanel.SetActive(false);
                purchaseGemPanel.SetActive(false);
                purchaseLifePanel.SetActive(false);
                doubleGiftPanel.SetActive(false);
                confirmLevelEntrancePanel.SetActive(false);
                notEnoughStarsPanel.SetActive(false);
                rateUsPanel.SetActive(false);


                parkourSelectorPanel.SetActive(false);
                break;

        }
    }

    /// <summary>
    /// Scales the panel's first child from 0 up to 1.25 over 0.15 s, then back down to 1 over 0.15
    /// s, so the panel needs at least one child. The tweens run on their own; stopping this
    /// coroutine only keeps the second step from starting.
    /// </summary>
    private IEnumerator AnimatePanel(GameObject panel)
    {
        panel.transform.GetChild(0).localScale = Vector3.zero;
        panel.transform.GetChild(0).DOScale(1.25f, 0.15f);
        yield return new WaitForSeconds(0.15f);
        panel.transform.GetChild(0).DOScale(1f, 0.15f);
        yield return new WaitForSeconds(0.15f);
    }

    private void StartWhiteFading()
    {
        isFading = true;
        whiteFadeOutGroup.alpha = 1;
    }

    private void AnimateWhiteFadeOut()
    {
        // At 60 fps the timer grows by about 0.033 per frame, so it reaches 1 after roughly 30
        // frames. Mathf.Lerp clamps at 1, so alpha ends exactly at 0 and fading stops.
        whiteFadeoutTimer += Time.deltaTime / 0.5f;
        whiteFadeOutGroup.alpha = Mathf.Lerp(1, 0f, whiteFadeoutTimer);
        if (whiteFadeOutGroup.alpha <= 0f)
        {
            isFading = false;
        }
    }

    private IEnumerator WaitAndActivatePanel(LevelSelectorUIPanels nextPanel)
    {
        // Waits two seconds of scaled game time before opening the panel.
        yield return new WaitForSeconds(2f);

        ActivatePanel(nextPanel);
    }

    private void DeclareGiftCircleImage()
    {
        switch (selectLevelManager.currentGiftType)
        {
            case GiftType.FIREAMMO:
                break;
            case GiftType.FIREBALL:
                break;
            case GiftType.SLOWDOWN:
                break;
            case GiftType.GEM:
                break;
            case GiftType.LIFE:
                break;
            case GiftType.TRIPLEGEM:
                break;
            case GiftType.PACKAGE:
                break;
        }
    }
    #endregion

    #region LEADERBOARD_EVENTS
    /// <summary>
    /// The buttons show, and the check stops, only when the login type is FACEBOOK and FBManager
    /// reports a live session. Every other state hides the buttons and is checked again each frame,
    /// so a later Facebook login is still picked up.
    /// </summary>
    private void CheckLoginConditions()
    {
        if (!isAfterLoginProcessDone)
        {
            if (FBManager.Instance.IsFBLoggedIn() == true && GameConstants.Instance.currentLoginType == LoginType.FACEBOOK)
            {
                isAfterLoginProcessDone = true;
                customLeaderBoardButtons.SetActive(true);
            }
            else if (GameConstants.Instance.currentLoginType == LoginType.LOCAL)
            {
                customLeaderBoardButtons.SetActive(false);
            }
            else
            {
                customLeaderBoardButtons.SetActive(false);
            }
        }
    }
    #endregion

    #region HELPER_METHODS
    private void UpdateTime()
    {
        // The minutes and seconds both come from remainingTimeToIncreaseLife, read again for each
        // part.
        var minute = (GameConstants.Instance.remainingTimeToIncreaseLife / 60).ToString();

        string second;

        // Seconds below 10 get a leading zero, so 5 seconds shows as "05" after the colon.
        if (GameConstants.Instance.remainingTimeToIncreaseLife % 60 < 10)
        {
            second = "0" + (GameConstants.Instance.remainingTimeToIncreaseLife % 60).ToString();
        }

        else
        {
            second = (GameConstants.Instance.remainingTimeToIncreaseLife % 60).ToString();
        }

        currentLifeInfoText.text = minute + ":" + second;
    }

    public bool CheckIfLevelEnteredBefore(int currentLevel)
    {
        // PlayerPrefs.GetInt returns 0 for a missing key, so a level never entered reads as not
        // entered.
        if (PlayerPrefs.GetInt("IsLevel"+ currentLevel + "Entered") == 1)
        {
            return true;
        }

        else return false;
    }

    private IEnumerator AnimateParkourLevel()
    {
        while (true)
        {
            // Each punch lasts one second, the same as the wait, so the punches run back to back.
            // Each uses vibrato 3 and elasticity 1.
            parkourButton.transform.DOPunchScale(new Vector3(0.1f, 0.1f, 1), 1f, 3, 1f);            
            yield return new WaitForSeconds(1f);
        }
    }
    #endregion

    #region UNITY_ADS
    public bool IsUnityAdsVideoReady()
    {
        // Asks Unity Ads whether the "rewardedVideo" placement is ready. The double-gift panel
        // uses this to decide whether to show the watch button.
        if (Advertisement.IsReady("rewardedVideo"))
        {
            return true;
        }
        return false;
    }

    public void ShowRewardedAd()
    {
        packageGainedEffects.SetActive(false);
        // Readiness is checked again because it can change after the panel opened. If the ad is
        // not ready, all panels close and no gift is given.
        if (Advertisement.IsReady("rewardedVideo"))
        {
            var options = new ShowOptions
            {
                resultCallback = HandleShowResult
            };
            Advertisement.Show("rewardedVideo", options);
        }
        else
        {
            Debug.Log("Ads Is Not Ready");

            ActivatePanel(LevelSelectorUIPanels.NONE);
        }
    }

    /// <summary>
    /// Unity Ads calls this when the ad ends. Finished and Skipped both grant the gift through
    /// ExecuteGainedGift(false) and close the panels. Failed only logs, which leaves the current
    /// panel open.
    /// </summary>
    private void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("The ad was successfully shown.");                
                selectLevelManager.ExecuteGainedGift(false);
                ActivatePanel(LevelSelectorUIPanels.NONE);
                break;

            case ShowResult.Skipped:
                selectLevelManager.ExecuteGainedGift(false);
                ActivatePanel(LevelSelectorUIPanels.NONE);
                Debug.Log("The ad was skipped before reaching the end.");
                break;

            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                break;
        }
    }
    #endregion

    #region FACEBOOK_INVITE_AND_GIFT
    public void GetAppRequestsDatas()
    {
        // Passes straight through to FBManager, with no check on the selected panel.
        FBManager.Instance.GetAppRequestsDatas();
    }

    public void AppInvite()
    {
        // The invite here and the gift in GiveGift are both ignored while the gift circle is
        // selected.
        if (selectedPanel != LevelSelectorUIPanels.GIFTCIRCLE)
        {
            FBManager.Instance.AppInvite();
        }
    }

    public void GiveGift()
    {
        if (selectedPanel != LevelSelectorUIPanels.GIFTCIRCLE)
        {
            FBManager.Instance.SendGift();
        }
    }
    #endregion
}
