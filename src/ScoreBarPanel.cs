/*
 * Drives a vertical time bar during play. Normal levels drain from full at time 0 to empty at the
 * level's low time, with a sparkle following the fill and markers at the hard and medium times.
 * Bonus levels drain over the bonus time and hide the markers and the sparkle. Setup runs through
 * Invoke 0.1 s after Start, and Update recomputes the bar every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreBarPanel : MonoBehaviour
{
	public RectTransform bonusBar;
	public Image bonusBarImage;
	public GameObject bonusBarSparkle;

	/// <summary>
	/// Equals 1 divided by the low time once setup runs; until then it is 0 and the normal bar
	/// reads full.
	/// </summary>
	private float decreaseRate;

	public GameObject star1Limit;
	public GameObject star2Limit;
	public GameObject star3Limit;
	private float bonusBarLenght;

	private int bonusLevelTime;

	private void Start()
	{
		// The level times are read here 0.1 s after Start rather than in Start itself.
		Invoke("PlaceStarLimitImagesToScorePanel", .1f);
	}

	private void Update()
	{
		DecreaseBonusBar();
	}

	private void DecreaseBonusBar()
	{
		if (GameManager.Instance.isBonusLevel)
		{
			// Bonus levels drain linearly over the bonus time. Example: 60 s total, 15 s elapsed
			// gives 0.75.
			// The bar stays full until the delayed setup has read the bonus time.
			bonusBarImage.fillAmount = bonusLevelTime > 0 ? ((bonusLevelTime - GameManager.Instance.currentLevelEndTime * 1f) / bonusLevelTime) : 1;
		}
		else
		{
			// With a low time of 120 and 30 s elapsed, the fill is 0.75. The sparkle sits at
			// star1Limit plus length × (1 − elapsed/low), so on a 400-high bar it is 300 above
			// star1Limit, reaching star1Limit at the low time.
			bonusBarImage.fillAmount = (1 - GameManager.Instance.currentLevelEndTime * decreaseRate);
			bonusBarSparkle.transform.localPosition = star1Limit.transform.localPosition +
														new Vector3(0, bonusBarLenght, 0) -
														new Vector3(0, (GameManager.Instance.currentLevelEndTime * bonusBarLenght / GameManager.Instance.currentLevelLowTime), 0);
		}
	}

	private void PlaceStarLimitImagesToScorePanel()
	{
		if (GameManager.Instance.isBonusLevel)
		{
			bonusLevelTime = GameManager.Instance.GetBonusLevelTime();
			star1Limit.SetActive(false);
			star3Limit.SetActive(false);
			star2Limit.SetActive(false);
			
			bonusBarSparkle.SetActive(false);
		}
		else
		{
			decreaseRate = 1f / GameManager.Instance.currentLevelLowTime;
			bonusBarLenght = bonusBar.rect.height;
			// Markers use the same formula as the sparkle, with star1Limit as the bottom anchor.
			// With length 400 and low 120, a hard time of 40 puts star3 about 266.7 above it, and
			// a medium time of 80 puts star2 about 133.3 above it.
			star3Limit.transform.localPosition = star1Limit.transform.localPosition + new Vector3(0, bonusBarLenght, 0) - new Vector3(0, (GameManager.Instance.currentLevelHardTime * bonusBarLenght / GameManager.Instance.currentLevelLowTime), 0);
			star2Limit.transform.localPosition = star1Limit.transform.localPosition + new Vector3(0, bonusBarLenght, 0) - new Vector3(0, (GameManager.Instance.currentLevelMediumTime * bonusBarLenght / GameManager.Instance.currentLevelLowTime), 0);
		}
	}

	
}
