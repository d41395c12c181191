/*
 * Life shop panel shared by the in-game and level-select screens; whether inGameUIManager is
 * assigned decides which context's managers are used. On enable it dims and disables the video
 * pack when no rewarded video is ready, and shows the gem price of unlimited lives. Pack 1
 * requests a rewarded ad tagged as a life gift. Pack 2 spends gems to refill lives and start the
 * temporary unlimited-lives timer, or opens the gem shop when the player cannot afford it.
 */
using UnityEngine;
using UnityEngine.UI;

public class LifeMarketManager : MonoBehaviour
{
    public InGameUIManager inGameUIManager;
    public LevelSelectUIManager levelSelectUIManager;
    public SelectLevelManager selectLevelManager;

    public Text neededGemToFullLife;
    public CanvasGroup purchaseLifePanelPack1CanvasGroup;

    private void OnEnable()
    {
        // The in-game branch asks GameManager's UI manager for ad readiness rather than the
        // assigned field itself.
        if (inGameUIManager != null)
        {
            if (!GameManager.Instance.inGameUIManager.IsUnityAdsVideoReady())
            {
                // The Button is taken from the same object as the canvas group, so both must sit
                // on one GameObject. Half alpha marks the pack as unavailable.
                purchaseLifePanelPack1CanvasGroup.alpha = 0.5f;
                purchaseLifePanelPack1CanvasGroup.GetComponent<Button>().interactable = false;
            }
            else
            {
                purchaseLifePanelPack1CanvasGroup.alpha = 1;
                purchaseLifePanelPack1CanvasGroup.GetComponent<Button>().interactable = true;
            }
        }
        else
        {
            if (!levelSelectUIManager.IsUnityAdsVideoReady())
            {
                purchaseLifePanelPack1CanvasGroup.alpha = 0.5f;
                purchaseLifePanelPack1CanvasGroup.GetComponent<Button>().interactable = false;
            }
            else
            {
                purchaseLifePanelPack1CanvasGroup.alpha = 1;
                purchaseLifePanelPack1CanvasGroup.GetComponent<Button>().interactable = true;
            }
        }

        neededGemToFullLife.text = MarketItems.Instance.tempUnlimitedLivesPrice.ToString();
    }

    /// <summary>
    /// The action is chosen by the exact name of the pressed object; any other name only plays the
    /// click sound.
    /// </summary>
    public void PurchaseLifeElementsButton(GameObject button)
    {
        Debug.Log("Im here");
        SoundManager.Instance.PlaySound(SoundTypes.BUTTONCLICK);
        switch (button.name)
        {
            case "Pack1Button":
                Debug.Log("Pack1 selected");
                Debug.Log("Puchase Life Pack 1: Watch A video for extra life");

                if (inGameUIManager != null)
                {
                    inGameUIManager.currentGiftType = GiftType.LIFE;
                    inGameUIManager.ShowRewardedAd();
                }
                else if (levelSelectUIManager != null)
                {
                    // In level select the gift type is set on selectLevelManager, while the ad
                    // itself is shown through levelSelectUIManager.
                    selectLevelManager.currentGiftType = GiftType.LIFE;
                    levelSelectUIManager.ShowRewardedAd();
                }
                break;

            case "Pack2Button":
                Debug.Log("Puchase Life Pack 2: Purchase Life With Gems or Activate pruchase gem panel");

                // Affordability includes equality: with a price of 50 and 50 gems the purchase
                // goes through and leaves 0.
                if (MarketItems.Instance.tempUnlimitedLivesPrice <= GameConstants.Instance.CurrentGem)
                {
                    // Lives are refilled, gems deducted and the unlimited-lives timer set before
                    // the panel closes: in game it returns to the START panel, and in level select
                    // to NONE.
                    GameConstants.Instance.CurrentLife = GameConstants.Instance.MaxLife;
                    GameConstants.Instance.CurrentGem -= MarketItems.Instance.tempUnlimitedLivesPrice;
                    GameConstants.Instance.SetTemporaryUnlimitedLivesTime();
                    if (inGameUIManager != null)
                    {
                        inGameUIManager.ActivateInGamePanel(InGamePanels.START);
                    }
                    else
                    {
                        levelSelectUIManager.ActivatePanel(LevelSelectorUIPanels.NONE);
                    }
                }
                else
                {
                   
                    if (inGameUIManager != null)
                    {
                        // The current panel is recorded in previousPanel before switching; the
                        // level-select path records nothing.
                        inGameUIManager.previousPanel = inGameUIManager.currentPanel;
                        inGameUIManager.ActivateInGamePanel(InGamePanels.PURCHASEGEM);
                    }
                    else if (levelSelectUIManager != null)
                    {
                        levelSelectUIManager.ActivatePanel(LevelSelectorUIPanels.PURCHASEGEM);
                    }
                    
                }
                break;
    }

    }
}
