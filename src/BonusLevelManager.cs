using UnityEngine;

/// <summary>
/// The score of a bonus level, which the brick play raises.
/// </summary>
public class BonusLevelManager : MonoBehaviour
{
    public int currentScoreOfBonusLevel;

    private void Awake()
    {
        GameManager.Instance.bonusLevelManager = this;
    }
}
