using UnityEngine;

public enum BonusTypes { FIREAMMO, FIREBALL, SLOWDOWN }

/// <summary>
/// The spell active in play: it lasts bonusTime seconds, then ends. Slow down slows the ball while it
/// lasts.
/// </summary>
public class BonusManager : MonoBehaviour
{
    public float bonusTime;
    public float fireAmmoTime = 10;
    public float fireBallTime = 8;
    public float slowDownTime = 12;

    public bool isBonusActive;
    public BonusTypes activeBonus;
    private float remainingBonusTime;

    private void Awake()
    {
        GameManager.Instance.bonusManager = this;
    }

    private void Update()
    {
        if (isBonusActive)
        {
            remainingBonusTime -= Time.deltaTime;
            if (remainingBonusTime <= 0)
            {
                DeactivateBonusEffectsOnPlayerLose();
            }
        }
    }

    /// <summary>
    /// Each spell lasts its own time, also when it was chosen on the map.
    /// </summary>
    public void ActivateBonus(BonusTypes bonus)
    {
        bonusTime = bonus == BonusTypes.FIREAMMO ? fireAmmoTime : bonus == BonusTypes.FIREBALL ? fireBallTime : slowDownTime;
        activeBonus = bonus;
        remainingBonusTime = bonusTime;
        isBonusActive = true;
        if (bonus == BonusTypes.SLOWDOWN)
        {
            GameManager.Instance.ballController.isSlow = true;
        }
    }

    /// <summary>
    /// Ends the active spell at once.
    /// </summary>
    public void DeactivateBonusEffectsOnPlayerLose()
    {
        if (isBonusActive && activeBonus == BonusTypes.SLOWDOWN)
        {
            GameManager.Instance.ballController.isSlow = false;
        }
        isBonusActive = false;
    }
}
