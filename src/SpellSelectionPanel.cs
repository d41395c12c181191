/*
 * Shows how many of each of the three spells the player holds and lets them spend one before play.
 * For each spell, SetSpellTextElements shows either a count, by toggling the parent of its Text,
 * or a buy object, depending on whether the GameConstants inventory is above zero. SpellSelected
 * records the chosen spell and its duration on GameManager, takes one from the inventory,
 * refreshes the display and moves the in-game UI to PLAYING. When none are left, it opens the
 * market panel instead.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpellSelectionPanel : MonoBehaviour
{

    public InGameUIManager inGameUIManager;

    public Text fireAmmoSpellText;
    public Text fireBallSpellText;
    public Text slowDownSpellText;

    public GameObject fireBallBuy;
    public GameObject fireAmmoBuy;
    public GameObject slowDownBuy;

    //--------------------GameFlow--------------------------------------
    void OnEnable()
    {
        // Refreshes the display 0.2 seconds after the panel is enabled. Invoke finds the method by
        // its string name, so renaming SetSpellTextElements breaks this call without a compile
        // error.
        Invoke("SetSpellTextElements", 0.2f);

    }

    public void SetSpellTextElements()
    {
        // A count of zero or below takes the else branch, which hides the count and shows the buy
        // object. The count text is rewritten only when it is shown.
        if (GameConstants.Instance.FireAmmoInventory > 0)
        {
            fireAmmoBuy.SetActive(false);
            fireAmmoSpellText.transform.parent.gameObject.SetActive(true);

            fireAmmoSpellText.text = GameConstants.Instance.FireAmmoInventory.ToString();
        }
        else
        {
            fireAmmoBuy.SetActive(true);
            fireAmmoSpellText.transform.parent.gameObject.SetActive(false);
        }
        if (GameConstants.Instance.FireBallInventory > 0)
        {
            fireBallBuy.SetActive(false);
            fireBallSpellText.transform.parent.gameObject.SetActive(true);

            fireBallSpellText.text = GameConstants.Instance.FireBallInventory.ToString();
        }
        else
        {
            fireBallBuy.SetActive(true);
            fireBallSpellText.transform.parent.gameObject.SetActive(false);
        }
        if (GameConstants.Instance.SlowDownInventory > 0)
        {
            slowDownBuy.SetActive(false);
            slowDownSpellText.transform.parent.gameObject.SetActive(true);


            slowDownSpellText.text = GameConstants.Instance.SlowDownInventory.ToString();
        }
        else
        {
            slowDownBuy.SetActive(true);
            slowDownSpellText.transform.parent.gameObject.SetActive(false);
        }
    }

    public void SpellSelected(Button button)
    {
        SoundManager.Instance.PlaySound(SoundTypes.BUTTONCLICK);
        switch (button.name)
        {
            case ("FireAmmo"):
                // Only with at least one in stock, this sets the pre-bonus flag, the bonus type
                // and bonusTime (copied from the bonus manager's fireAmmoTime). It then consumes
                // one and refreshes the counts before switching to PLAYING.
                if (GameConstants.Instance.FireAmmoInventory > 0)
                {
                    GameManager.Instance.isPreBonusSelected = true;
                    GameManager.Instance.preSelectedBonus = BonusTypes.FIREAMMO;
                    GameManager.Instance.bonusManager.bonusTime = GameManager.Instance.bonusManager.fireAmmoTime;

                    GameConstants.Instance.FireAmmoInventory--;
                    SetSpellTextElements();

                    Debug.Log("Spell Package Progress");
                    inGameUIManager.ActivateInGamePanel(InGamePanels.PLAYING);
                }
                else
                {
                    // With none in stock, the pre-bonus flag is cleared so a selection left from
                    // before does not stay set, and the market panel opens.
                    GameManager.Instance.isPreBonusSelected = false;
                    inGameUIManager.ActivateInGamePanel(InGamePanels.MARKETPANEL);
                }
                break;

            // Works like FireAmmo, but with FIREBALL, fireBallTime and the fire ball inventory.
            case ("FireBall"):
                if (GameConstants.Instance.FireBallInventory > 0)
                {
                    GameManager.Instance.isPreBonusSelected = true;
                    GameManager.Instance.preSelectedBonus = BonusTypes.FIREBALL;
                    GameManager.Instance.bonusManager.bonusTime = GameManager.Instance.bonusManager.fireBallTime;

                    GameConstants.Instance.FireBallInventory--;
                    SetSpellTextElements();

                    Debug.Log("Spell Package Progress");
                    inGameUIManager.ActivateInGamePanel(InGamePanels.PLAYING);
                }
                else
                {
                    GameManager.Instance.isPreBonusSelected = false;
                    inGameUIManager.ActivateInGamePanel(InGamePanels.MARKETPANEL);
                }


                break;

            case ("SlowDown"):
                if (GameConstants.Instance.SlowDownInventory > 0)
                {
                    GameManager.Instance.isPreBonusSelected = true;
                    GameManager.Instance.preSelectedBonus = BonusTypes.SLOWDOWN;
                    GameManager.Instance.bonusManager.bonusTime = GameManager.Instance.bonusManager.slowDownTime;

                    GameConstants.Instance.SlowDownInventory--;
                    SetSpellTextElements();

                    Debug.Log("Spell Package Progress");
                    inGameUIManager.ActivateInGamePanel(InGamePanels.PLAYING);
                }
                else
                {
                    GameManager.Instance.isPreBonusSelected = false;
                    inGameUIManager.ActivateInGamePanel(InGamePanels.MARKETPANEL);
                }

                break;

            // An unrecognised button name clears the pre-bonus flag and leaves the panel
            // unchanged.
            default:
                GameManager.Instance.isPreBonusSelected = false;
                break;
        }
    }


}
