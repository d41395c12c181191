using UnityEngine;
using UnityEngine.Purchasing;

public enum Items { pack_1, pack_2, pack_7, pack_8 }

/// <summary>
/// The gem shop's side of the app store: prices, purchases and restores. Packs 1 and 2 bring gems each
/// time they are bought; packs 7 and 8 are owned once bought.
/// </summary>
public class StanCustomInAppManager : Singleton<StanCustomInAppManager>
{
    public void PurchaseItem(string productId)
    {
        bool isConsumable = productId == Items.pack_1.ToString() || productId == Items.pack_2.ToString();
        AppStore.Purchase(productId, isConsumable, isPurchased => OnPurchaseDone(productId, isPurchased));
    }

    private void OnPurchaseDone(string productId, bool isPurchased)
    {
        if (!isPurchased)
        {
            Debug.Log("Purchase Failed : " + productId);
            return;
        }
        if (productId == Items.pack_1.ToString())
        {
            GameConstants.Instance.CurrentGem += MarketItems.Instance.gemPackage1Index.GemQuantity;
        }
        else if (productId == Items.pack_2.ToString())
        {
            GameConstants.Instance.CurrentGem += MarketItems.Instance.gemPackage2Index.GemQuantity;
        }
        Debug.Log("Purchase Complete : " + productId);
    }

    public string CheckItemPrice(string productId)
    {
        return AppStore.GetPrice(productId);
    }

    public bool CheckIfProductIsPurchased(string productId)
    {
        return AppStore.IsOwned(productId);
    }

    public void RestorePuchases()
    {
        AppStore.Restore(productId => Debug.Log("Purchase Restored : " + productId));
    }
}
