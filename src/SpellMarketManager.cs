/*
 * Runs a spell shop that sells three fixed spell packages and a custom bundle built one spell at a
 * time, paid for in gems held on GameConstants.Instance. Each time the panel is enabled,
 * Initialize zeroes the custom counts and fills the package labels from MarketItems.Instance. The
 * increment and decrement handlers change one custom count and call CalculateCustomPrice, which
 * keeps calculatedCustomPrice and its label in step. BuyPackageButtonPressed then either spends
 * gems and credits the spell inventories or sends the player to a gem purchase panel, routing
 * through whichever UI manager is assigned.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpellMarketManager : MonoBehaviour
{
    /// <summary>
    /// Only one of the two managers needs to be assigned. Every navigation step checks
    /// inGameUIManager first and falls back to levelSelectUIManager, and changes no panel if both
    /// are null.
    /// </summary>
    public InGameUIManager inGameUIManager;
    public LevelSelectUIManager levelSelectUIManager;

    public Text pack1Quantitiy;
    public Text pack1Price;

    public Text pack2Quantitiy;
    public Text pack2Price;

    public Text pack3Quantitiy;
    public Text pack3Price;

    public Text fireAmmoCustomQuantity;
    public Text fireBallCustomQuantity;
    public Text slowDownCustomQuantity;
    public Text customPrice;

    /// <summary>
    /// Holds each custom count times its single-spell price. CalculateCustomPrice recomputes it
    /// after every count change, and the BuyCustom purchase reads it.
    /// </summary>
    private int calculatedCustomPrice;
    /// <summary>
    /// These are the custom counts the player chooses. The inc/dec handlers hold each in the range
    /// 0 to 25, and each OnEnable resets them to 0.
    /// </summary>
    private int currentCustomAmmo;
    private int currentCustomBall;
    private int currentCustomSlow;

    /// <summary>
    /// Runs every time the panel becomes active, so a reopened shop starts with an empty custom
    /// bundle instead of the counts from the last visit.
    /// </summary>
    void OnEnable()
    {
        Initialize();
    }

    // Update is called once per frame
    void Update()
    {

    }

    //----------------------Button Functions--------------------------------------------------------
    public void CancelPurchaseSpells()
    {
        SoundManager.Instance.PlaySound(SoundTypes.BUTTONCLICK);
        Debug.Log("Spell Package Purchase Canceled");

        // Closes the shop without touching gems or inventory. In game it returns to START; in
        // level select it hides all panels.
        if(inGameUIManager != null)
        {
            inGameUIManager.ActivateInGamePanel(InGamePanels.START);
        }
        else if(levelSelectUIManager != null)
        {
            levelSelectUIManager.ActivatePanel(LevelSelectorUIPanels.NONE);
        }
    }

    /// <summary>
    /// Dispatches on the clicked button's GameObject name, so scene button names must match these
    /// case labels exactly; any other name only plays the click sound. The gem check uses &gt;=, so
    /// a price equal to the balance is affordable and leaves 0 gems.
    /// </summary>
    public void BuyPackageButtonPressed(Button button)
    {
        SoundManager.Instance.PlaySound(SoundTypes.BUTTONCLICK);

        switch(button.gameObject.name)
        {
            case("Pack1Button"):
                // On success the price comes off CurrentGem, all three of package 1's spell
                // quantities are added to the inventories, and the shop closes.
                if(GameConstants.Instance.CurrentGem >= MarketItems.Instance.package1Price)
                {

                    GameConstants.Instance.CurrentGem -= MarketItems.Instance.package1Price;

                    GameConstants.Instance.FireAmmoInventory += MarketItems.Instance.package1Index.FireAmmoQuantitiy;
                    GameConstants.Instance.FireBallInventory += MarketItems.Instance.package1Index.FireBallQuantitiy;
                    GameConstants.Instance.SlowDownInventory += MarketItems.Instance.package1Index.SlowDownQuantity;

                    if(inGameUIManager != null)
                    {
                        inGameUIManager.ActivateInGamePanel(InGamePanels.START);
                    }
                    else if(levelSelectUIManager != null)
                    {
                        levelSelectUIManager.ActivatePanel(LevelSelectorUIPanels.NONE);   
                    }
                    
                }
                else
                {
                    // When there are not enough gems, nothing is deducted. In game, previousPanel
                    // is set to MARKETPANEL before PURCHASEGEM is activated. The level-select path
                    // opens its PURCHASEGEM panel without recording a previous panel.
                    if(inGameUIManager != null)
                    {
                        inGameUIManager.previousPanel = InGamePanels.MARKETPANEL;       
                        inGameUIManager.ActivateInGamePanel(InGamePanels.PURCHASEGEM);
                    }
                    else if(levelSelectUIManager != null)
                    {
                        levelSelectUIManager.ActivatePanel(LevelSelectorUIPanels.PURCHASEGEM);
                    }
                    

                }
            break;
            // Follows the same flow as Pack1Button, using package 2's price and quantities.
            case("Pack2Button"):
                if(GameConstants.Instance.CurrentGem >= MarketItems.Instance.package2Price)
                {


                    GameConstants.Instance.CurrentGem -= MarketItems.Instance.package2Price;

                    GameConstants.Instance.FireAmmoInventory += MarketItems.Instance.package2Index.FireAmmoQuantitiy;
                    GameConstants.Instance.FireBallInventory += MarketItems.Instance.package2Index.FireBallQuantitiy;
                    GameConstants.Instance.SlowDownInventory += MarketItems.Instance.package2Index.SlowDownQuantity;

                    if(inGameUIManager != null)
                    {
                        inGameUIManager.ActivateInGamePanel(InGamePanels.START);
                    }
                    else if(levelSelectUIManager != null)
                    {
                        levelSelectUIManager.ActivatePanel(LevelSelectorUIPanels.NONE);   
                    }
                }
                else
                {
                    if(inGameUIManager != null)
                    {
                        inGameUIManager.previousPanel = InGamePanels.MARKETPANEL;      
                        inGameUIManager.ActivateInGamePanel(InGamePanels.PURCHASEGEM);
                    }
                    else if(levelSelectUIManager != null)
                    {
                        levelSelectUIManager.ActivatePanel(LevelSelectorUIPanels.PURCHASEGEM);
                    }

                }
            break;
            // Follows the same flow as Pack1Button, using package 3's price and quantities.
            case("Pack3Button"):
                if(GameConstants.Instance.CurrentGem >= MarketItems.Instance.package3Price)
                {

                    GameConstants.Instance.CurrentGem -= MarketItems.Instance.package3Price;

                    GameConstants.Instance.FireAmmoInventory += MarketItems.Instance.package3Index.FireAmmoQuantitiy;
                    GameConstants.Instance.FireBallInventory += MarketItems.Instance.package3Index.FireBallQuantitiy;
                    GameConstants.Instance.SlowDownInventory += MarketItems.Instance.package3Index.SlowDownQuantity;

                    if(inGameUIManager != null)
                    {
                        inGameUIManager.ActivateInGamePanel(InGamePanels.START);
                    }
                    else if(levelSelectUIManager != null)
                    {
                        levelSelectUIManager.ActivatePanel(LevelSelectorUIPanels.NONE);   
                    }
                }
                else
                {
                    if(inGameUIManager != null)
                    {
                        inGameUIManager.previousPanel = InGamePanels.MARKETPANEL;
                        inGameUIManager.ActivateInGamePanel(InGamePanels.PURCHASEGEM);
                    }
                    else if(levelSelectUIManager != null)
                    {
                        levelSelectUIManager.ActivatePanel(LevelSelectorUIPanels.PURCHASEGEM);  
                    }

                }
            break;
            // Uses the cached calculatedCustomPrice, so it relies on CalculateCustomPrice having
            // run after the last count change. With all counts at 0 the price is 0, so any
            // non-negative balance buys nothing and closes the shop. Counts are not cleared after
            // buying; they reset on the next OnEnable.
            case("BuyCustom"):
                if(GameConstants.Instance.CurrentGem >= calculatedCustomPrice)
                {

                    GameConstants.Instance.CurrentGem -= calculatedCustomPrice;

                    GameConstants.Instance.FireAmmoInventory += currentCustomAmmo;
                    GameConstants.Instance.FireBallInventory += currentCustomBall;
                    GameConstants.Instance.SlowDownInventory += currentCustomSlow;
                    if(inGameUIManager != null)
                    {
                        inGameUIManager.ActivateInGamePanel(InGamePanels.START);
                    }
                    else if(levelSelectUIManager != null)
                    {
                        levelSelectUIManager.ActivatePanel(LevelSelectorUIPanels.NONE);   
                    }
                }
                else
                {
                    if(inGameUIManager != null)
                    {
                        inGameUIManager.previousPanel = InGamePanels.MARKETPANEL;
                        
                        inGameUIManager.ActivateInGamePanel(InGamePanels.PURCHASEGEM);
                    }
                    else if(levelSelectUIManager != null)
                    {
                        levelSelectUIManager.ActivatePanel(LevelSelectorUIPanels.PURCHASEGEM);
                    }

                }
            break;
        }
    }

    /// <summary>
    /// Adds one to the count the button names, clamps it to 0..25, rewrites its label and reprices.
    /// At 25 a further press leaves the count at 25.
    /// </summary>
    public void IncCustomButtonPressed(Button button)
    {
        SoundManager.Instance.PlaySound(SoundTypes.BUTTONCLICK);
        switch(button.gameObject.name)
        {
            case("IncFireAmmo"):
                currentCustomAmmo += 1;
                currentCustomAmmo = Mathf.Clamp(currentCustomAmmo, 0, 25);
                fireAmmoCustomQuantity.text = currentCustomAmmo.ToString();
                CalculateCustomPrice();
            break;
            case("IncFireBall"):
                currentCustomBall += 1;
                currentCustomBall = Mathf.Clamp(currentCustomBall, 0, 25);
                fireBallCustomQuantity.text = currentCustomBall.ToString();
                CalculateCustomPrice();
            break;
            case("IncSlowDown"):
                currentCustomSlow += 1;
                currentCustomSlow = Mathf.Clamp(currentCustomSlow, 0, 25);
                slowDownCustomQuantity.text = currentCustomSlow.ToString();
                CalculateCustomPrice();
            break;
        }
    }

    /// <summary>
    /// Mirrors IncCustomButtonPressed. Subtracting from 0 gives -1, which Mathf.Clamp returns to 0,
    /// so counts never go negative.
    /// </summary>
    public void DecCustomButtonPressed(Button button)
    {
        SoundManager.Instance.PlaySound(SoundTypes.BUTTONCLICK);
        switch(button.gameObject.name)
        {
            case("DecFireAmmo"):
                currentCustomAmmo -= 1;
                currentCustomAmmo = Mathf.Clamp(currentCustomAmmo, 0, 25);
                fireAmmoCustomQuantity.text = currentCustomAmmo.ToString();
                CalculateCustomPrice();
            break;
            case("DecFireBall"):
                currentCustomBall -= 1;
                currentCustomBall = Mathf.Clamp(currentCustomBall, 0, 25);
                fireBallCustomQuantity.text = currentCustomBall.ToString();
                CalculateCustomPrice();
            break;
            case("DecSlowDown"):
                currentCustomSlow -= 1;
                currentCustomSlow = Mathf.Clamp(currentCustomSlow, 0, 25);
                slowDownCustomQuantity.text = currentCustomSlow.ToString();
                CalculateCustomPrice();
            break;
        }
    }

    //----------------Other Functions---------------------------------------
    void CalculateCustomPrice()
    {
        // For example, 3 fire ammo, 1 fire ball and 0 slow down cost 3 × singleFireAmmoPrice + 1 ×
        // singleFireBallPrice. With prices of 10 and 25 that comes to 55, which is cached for
        // purchase and shown in customPrice.
        calculatedCustomPrice = (currentCustomAmmo * MarketItems.Instance.singleFireAmmoPrice) +
            (currentCustomBall * MarketItems.Instance.singleFireBallPrice) +
            (currentCustomSlow * MarketItems.Instance.singleSlowDownPrice);
        customPrice.text = calculatedCustomPrice.ToString();
    }

    /// <summary>
    /// Fills each package quantity label from that package's FireAmmoQuantitiy, and fills each
    /// price label from its package price.
    /// </summary>
    void Initialize()
    {
        //Initialize custom spells values
        currentCustomAmmo = 0;
        fireAmmoCustomQuantity.text = (0).ToString();

        currentCustomBall = 0;
        fireBallCustomQuantity.text = (0).ToString();

        currentCustomSlow = 0;
        slowDownCustomQuantity.text = (0).ToString();

        customPrice.text = (0).ToString();

        //Initialize package values
        pack1Quantitiy.text = MarketItems.Instance.package1Index.FireAmmoQuantitiy.ToString();
        pack1Price.text = MarketItems.Instance.package1Price.ToString();

        pack2Quantitiy.text = MarketItems.Instance.package2Index.FireAmmoQuantitiy.ToString();
        pack2Price.text = MarketItems.Instance.package2Price.ToString();

        pack3Quantitiy.text = MarketItems.Instance.package3Index.FireAmmoQuantitiy.ToString();
        pack3Price.text = MarketItems.Instance.package3Price.ToString();
        // The counts were just zeroed, so this yields 0 and rewrites customPrice with the value
        // already set above.
        CalculateCustomPrice();
    }
}
