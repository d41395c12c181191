using UnityEngine;

/// <summary>
/// The daily gift circle on the map: its button picks a random gift, hides the circle and grants the
/// gift, which then offers to double it.
/// </summary>
public class DailyGiftCircle : MonoBehaviour
{
    public SelectLevelManager selectLevelManager;

    public void CollectGiftButtonPressed()
    {
        selectLevelManager.currentGiftType = (GiftType)Random.Range(0, System.Enum.GetValues(typeof(GiftType)).Length);
        gameObject.SetActive(false);
        selectLevelManager.ExecuteGainedGift(true);
    }
}
