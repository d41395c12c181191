using UnityEngine;
using UnityEngine.Advertisements;

public enum InGamePanels { START, PLAYING, MARKETPANEL, PURCHASEGEM, GIFTGAINED, GAMEWON }

/// <summary>
/// Drives the level's panels: one at a time, the spell panel first, no panel while playing. Grants the
/// gifts of the gift panel and of the rewarded video.
/// </summary>
public class InGameUIManager : MonoBehaviour
{
    public GameObject spellSelectionPanel;
    public GameObject marketPanel;
    public GameObject purchaseGemPanel;
    public GameObject purchaseLifePanel;
    public GameObject giftGainedPanel;
    public GameObject giftWatchAdButton;
    public GameObject gameWonPanel;

    public InGamePanels currentPanel;
    public InGamePanels previousPanel;
    public GiftType currentGiftType;

    private void Awake()
    {
        GameManager.Instance.inGameUIManager = this;
    }

    /// <summary>
    /// A spell chosen on the map starts play at once; otherwise the spell panel opens.
    /// </summary>
    private void Start()
    {
        GameManager.Instance.PrepareLevel();
        SoundManager.Instance.StopSound(BgSoundTypes.MENUBGMUSIC);
        SoundManager.Instance.PlaySound(BgSoundTypes.INGAMEBGMUSIC);
        ActivateInGamePanel(GameManager.Instance.isPreBonusSelected ? InGamePanels.PLAYING : InGamePanels.START);
    }

    public void ActivateInGamePanel(InGamePanels panel)
    {
        currentPanel = panel;
        spellSelectionPanel.SetActive(panel == InGamePanels.START);
        marketPanel.SetActive(panel == InGamePanels.MARKETPANEL);
        purchaseGemPanel.SetActive(panel == InGamePanels.PURCHASEGEM);
        purchaseLifePanel.SetActive(false);
        giftGainedPanel.SetActive(panel == InGamePanels.GIFTGAINED);
        gameWonPanel.SetActive(panel == InGamePanels.GAMEWON);

        if (panel == InGamePanels.PLAYING && !GameManager.Instance.isCountingTime)
        {
            GameManager.Instance.StartPlaying();
        }
        else if (panel == InGamePanels.GIFTGAINED)
        {
            currentGiftType = (GiftType)Random.Range(0, System.Enum.GetValues(typeof(GiftType)).Length);
            GrantGift();
        }
    }

    /// <summary>
    /// The gem shop's back button returns to the panel that opened it.
    /// </summary>
    public void ClosePurchaseGemPanel()
    {
        SoundManager.Instance.PlaySound(SoundTypes.BUTTONCLICK);
        ActivateInGamePanel(previousPanel);
    }

    public bool IsUnityAdsVideoReady()
    {
        return Advertisement.IsReady("rewardedVideo");
    }

    public void ShowRewardedAd()
    {
        if (Advertisement.IsReady("rewardedVideo"))
        {
            Advertisement.Show("rewardedVideo", new ShowOptions { resultCallback = HandleShowResult });
        }
        else
        {
            Debug.Log("Ads Is Not Ready");
        }
    }

    /// <summary>
    /// Watched or skipped, currentGiftType is granted and the video's offer closes; failed grants
    /// nothing.
    /// </summary>
    private void HandleShowResult(ShowResult result)
    {
        if (result == ShowResult.Failed)
        {
            Debug.LogError("The ad failed to be shown.");
            return;
        }
        GrantGift();
        purchaseLifePanel.SetActive(false);
        giftWatchAdButton.SetActive(false);
    }

    private void GrantGift()
    {
        GameConstants constants = GameConstants.Instance;
        switch (currentGiftType)
        {
            case GiftType.FIREAMMO: constants.FireAmmoInventory++; break;
            case GiftType.FIREBALL: constants.FireBallInventory++; break;
            case GiftType.SLOWDOWN: constants.SlowDownInventory++; break;
            case GiftType.GEM: constants.CurrentGem++; break;
            case GiftType.TRIPLEGEM: constants.CurrentGem += 3; break;
            case GiftType.MULTIPLEGEM: constants.CurrentGem += 5; break;
            case GiftType.LIFE: constants.CurrentLife++; break;
            case GiftType.PACKAGE:
                constants.FireAmmoInventory++;
                constants.FireBallInventory++;
                constants.SlowDownInventory++;
                constants.CurrentGem++;
                break;
        }
        Debug.Log("Gift : " + currentGiftType);
    }
}
