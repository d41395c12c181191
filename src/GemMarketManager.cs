/*
 * Gem shop panel that fills the price and quantity texts once on Start from the in-app manager and
 * MarketItems, and refreshes the owned state of packs 7 and 8 on every enable. Pack buttons route
 * to purchases by the clicked object's name. Packs 7 and 8 are handled as one-time purchases: once
 * reported as purchased, both of their buttons are disabled and a purchased marker is shown.
 */
using UnityEngine;
using UnityEngine.UI;

public class GemMarketManager : MonoBehaviour
{
    public InGameUIManager inGameUIManager;
    public LevelSelectUIManager levelSelectUIManager;
    public GameObject restorePurchaseButton;
    public Text gemPack1PriceText;
    public Text gemPack1QuantityText;
    public Text gemPack2PriceText;
    public Text gemPack2QuantityText;
    public Text gemPack7PriceText;
    public Text gemPack8PriceText;

    public Button pack7Button;
    public Button pack8Button;
    public Button pack7MiniButton;
    public Button pack8MiniButton;

    public GameObject pack7PurchasedImage;
    public GameObject pack8PurchasedImage;

    /// <summary>
    /// Start runs only once, so the prices shown are whatever CheckItemPrice returns at that
    /// moment; re-enabling the panel does not refresh them.
    /// </summary>
    private void Start()
    {
        SetGemMarketPricesTexts();
    }

    private void OnEnable()
    {
        CheckPurchasedItems();

        // The restore button is hidden again on every enable.
        restorePurchaseButton.SetActive(false);
    }

    private void Update()
    {

    }

    public void RestorePuchases()
    {
        StanCustomInAppManager.Instance.RestorePuchases();
    }

    /// <summary>
    /// The purchase is chosen by the exact GameObject name; an unmatched name only plays the click
    /// sound. The product id is the enum member's name from ToString, such as "pack_1".
    /// </summary>
    public void PurchaseGemElementsButton(GameObject button)
    {
        SoundManager.Instance.PlaySound(SoundTypes.BUTTONCLICK);

        switch (button.name)
        {
            case "Pack1Button":
                Debug.Log("Puchase Gem Pack 1");
                StanCustomInAppManager.Instance.PurchaseItem(Items.pack_1.ToString());
                break;
            case "Pack2Button":
                Debug.Log("Puchase Gem Pack 2");
                StanCustomInAppManager.Instance.PurchaseItem(Items.pack_2.ToString());
                break;
          
            case "Pack7Button":
                Debug.Log("Puchase Gem Pack 7");
                StanCustomInAppManager.Instance.PurchaseItem(Items.pack_7.ToString());
                break;
            case "Pack8Button":
                Debug.Log("Puchase Gem Pack 8");
                StanCustomInAppManager.Instance.PurchaseItem(Items.pack_8.ToString());
                break;

        }
    }

    private void SetGemMarketPricesTexts()
    {
        Debug.Log("We will Recieve Prices Later");

        gemPack1PriceText.text = StanCustomInAppManager.Instance.CheckItemPrice(Items.pack_1.ToString());
        gemPack1QuantityText.text = MarketItems.Instance.gemPackage1Index.GemQuantity.ToString();

        gemPack2PriceText.text = StanCustomInAppManager.Instance.CheckItemPrice(Items.pack_2.ToString());
        gemPack2QuantityText.text = MarketItems.Instance.gemPackage2Index.GemQuantity.ToString();

        gemPack7PriceText.text = StanCustomInAppManager.Instance.CheckItemPrice(Items.pack_7.ToString());
        gemPack8PriceText.text = StanCustomInAppManager.Instance.CheckItemPrice(Items.pack_8.ToString());
    }

    /// <summary>
    /// Resets both packs to the unpurchased look first, so a state from an earlier enable cannot
    /// persist, then locks the full-size and mini buttons of each pack reported as owned.
    /// </summary>
    private void CheckPurchasedItems()
    {
        pack7PurchasedImage.SetActive(false);
        pack8PurchasedImage.SetActive(false);

        pack7Button.interactable = true;
        pack8Button.interactable = true;

        pack7MiniButton.interactable = true;
        pack8MiniButton.interactable = true;

        if (StanCustomInAppManager.Instance.CheckIfProductIsPurchased(Items.pack_7.ToString()))
        {
            pack7Button.interactable = false;
            pack7MiniButton.interactable = false;
            pack7PurchasedImage.SetActive(true);
        }

        if (StanCustomInAppManager.Instance.CheckIfProductIsPurchased(Items.pack_8.ToString()))
        {
            pack8Button.interactable = false;
            pack8MiniButton.interactable = false;
            pack8PurchasedImage.SetActive(true);
        }
    }
}
