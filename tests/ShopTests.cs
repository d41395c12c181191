/*
 * Exercises the shops from the map and from inside a level by clicking through panels with Run,
 * then checking gems, inventories, lives and which panels are active. In these tests a buy that
 * costs more gems than the player has opens the gem panel and spends nothing, while gem packs are
 * granted only when AppStore is told to pay the next purchase.
 */
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;
using static GameConstantPlayerPrefs;

/// <summary>
/// The spell, life and gem shops and the store's payment.
/// </summary>
public class ShopTests : GameTest
{
    [Fact]
    public void SpellShop_PacksAndCustomMixForGemsOrGemShop()
    {
        Pref(CURRENTGEM, 100);
        PlainMap();
        // Pack1 costs 80 of the 100 gems, leaves three fire ammo and three slow-down, then closes
        // the market.
        Run("click LevelSelectUIPanel MarketPanelButton", "click MarketPanel BuyPackageButtonPressed Pack1Button");
        Assert.Equal((20, 3, 3), (Pref(CURRENTGEM), Pref(FIREAMMOINVENTORY), Pref(SLOWDOWNINVENTORY)));
        Assert.False(Active("MarketPanel"));
        Run("click LevelSelectUIPanel MarketPanelButton", "click MarketPanel DecCustomButtonPressed DecFireAmmo"); // stays 0
        // One fire ammo and one fireball price the custom mix at 15 gems, leaving 20 - 15 = 5.
        Run("click MarketPanel IncCustomButtonPressed IncFireAmmo", "click MarketPanel IncCustomButtonPressed IncFireBall");
        Assert.Equal(("1", "15"), (Text("FireAmmoCustomQuantity"), Text("CustomPrice")));
        Run("click MarketPanel BuyPackageButtonPressed BuyCustom");
        Assert.Equal((5, 4, 4), (Pref(CURRENTGEM), Pref(FIREAMMOINVENTORY), Pref(FIREBALLINVENTORY)));
        Run("click LevelSelectUIPanel MarketPanelButton");
        // Twenty-six presses stop at a quantity of 25, priced 500, far above the 5 gems held.
        for (int i = 0; i < 26; i++)
        {
            Run("click MarketPanel IncCustomButtonPressed IncSlowDown");
        }
        Assert.Equal(("25", "500"), (Text("SlowDownCustomQuantity"), Text("CustomPrice")));
        Run("click MarketPanel BuyPackageButtonPressed BuyCustom"); // gems short
        Assert.True(Active("PurchaseGemPanel"));
        // Neither gems nor slow-down stock change when the buy is refused.
        Assert.Equal((5, 3), (Pref(CURRENTGEM), Pref(SLOWDOWNINVENTORY)));
        Run("click LevelSelectUIPanel MarketPanelButton", "click MarketPanel CancelPurchaseSpells");
        Assert.False(Active("MarketPanel"));
    }

    [Fact]
    public void LifeShop_VideoForALifeOrUnlimitedLivesForGems()
    {
        Pref(CURRENTLIFE, 3);
        Pref(CURRENTGEM, 60);
        PlainMap();
        Run("click LevelSelectUIPanel PurchaseLifePanelButton");
        Assert.Equal("50", Text("NeededGemToFullLife"));
        Run("click PurchaseLifePanel PurchaseLifeElementsButton Pack1Button"); // the video
        Assert.Equal(4, Pref(CURRENTLIFE));
        // Pack2 spends 50 of 60 gems, fills lives to five, starts unlimited lives and closes the
        // panel.
        Run("click LevelSelectUIPanel PurchaseLifePanelButton", "click PurchaseLifePanel PurchaseLifeElementsButton Pack2Button");
        Assert.Equal((5, 10), (Pref(CURRENTLIFE), Pref(CURRENTGEM)));
        Assert.True(GameConstants.Instance.CheckIfTemporaryUnlimitedLivesPuchased());
        Assert.False(Active("PurchaseLifePanel"));
        // With only 10 gems left a second Pack2 opens the gem panel instead.
        Run("click LevelSelectUIPanel PurchaseLifePanelButton", "click PurchaseLifePanel PurchaseLifeElementsButton Pack2Button");
        Assert.True(Active("PurchaseGemPanel"));
        Assert.Equal(10, Pref(CURRENTGEM));
    }

    [Fact]
    public void GemShop_StorePricesOwnedPacksMarkedAndRestore()
    {
        PlainMap();
        Run("click LevelSelectUIPanel PurchaseGemPanelButton");
        Assert.Equal(("$0.99", "50"), (Text("GemPack1Price"), Text("GemPack1Quantity")));
        Assert.Equal(("$4.99", "300", "$9.99"), (Text("GemPack2Price"), Text("GemPack2Quantity"), Text("GemPack8Price")));
        // Only the next store purchase is paid; without this call the purchase is not granted.
        AppStore.PayNextPurchase();
        Run("click PurchaseGemPanel PurchaseGemElementsButton Pack7Button");
        Run("click LevelSelectUIPanel ConfirmWarning", "click LevelSelectUIPanel PurchaseGemPanelButton");
        // Once Pack7 is bought both its buttons are disabled and its purchased image shows, while
        // Pack8 stays buyable.
        Assert.False(Get<Button>("Pack7Button").interactable || Get<Button>("Pack7MiniButton").interactable);
        Assert.True(Active("Pack7PurchasedImage"));
        Assert.True(Get<Button>("Pack8Button").interactable);
        // Restoring lists the bought pack by its product id.
        Assert.Contains("pack_7", Output("click PurchaseGemPanel RestorePuchases"));
    }

    [Fact]
    public void GemPurchase_UnpaidByDefaultGrantedWhenPaid()
    {
        PlainMap();
        Run("click LevelSelectUIPanel PurchaseGemPanelButton", "click PurchaseGemPanel PurchaseGemElementsButton Pack1Button");
        // No gems arrive because no payment was set up.
        Assert.Equal(0, Pref(CURRENTGEM));
        AppStore.PayNextPurchase();
        Run("click PurchaseGemPanel PurchaseGemElementsButton Pack2Button");
        Assert.Equal(300, Pref(CURRENTGEM));
        Run("click PurchaseGemPanel PurchaseGemElementsButton Pack2Button"); // paid once only
        Assert.Equal(300, Pref(CURRENTGEM));
    }

    [Fact]
    public void LevelGemShop_BackReturnsToTheShopThatOpenedIt()
    {
        EnterLevel(1);
        // Selecting a spell in level 1 opens the market, and the unaffordable pack swaps it for
        // the gem panel; closing that panel must reopen the market.
        Run("click SpellSelectionPanel SpellSelected FireAmmo", "click MarketPanel BuyPackageButtonPressed Pack1Button"); // gems short
        Assert.True(Active("PurchaseGemPanel") && !Active("MarketPanel"));
        Run("click InGameUIManager ClosePurchaseGemPanel");
        Assert.True(Active("MarketPanel") && !Active("PurchaseGemPanel"));
    }
}
