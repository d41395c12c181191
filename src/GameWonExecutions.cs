/*
 * Grades a finished level into zero to three stars when the object is enabled and plays an
 * animated reveal, then runs the ending sequence when the player confirms. Control runs OnEnable →
 * CalculateScore → SetStars → AnimateArmadilloAnimToLeaderBoard; separately, ConfirmGameWonButton
 * → EndGameExecutions sets flags that Update polls each frame to drive AnimateCanvasAlpha and
 * AnimateColor. When the white overlay is fully opaque, either a gift panel opens or the
 * level-select scene loads. isSkipAnimsPressed is shared between both paths, so starting the
 * ending stops a pending leaderboard reveal. Tweens come from DOTween.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameWonExecutions : MonoBehaviour
{
	public GameObject watchAdButton;
	public CanvasGroup whiteOutGroup;
	public CanvasGroup gameWonAnimGroup;
	public Image passingBgColor;
	public GameObject star1;
	public GameObject star2;
	public GameObject star3;
	public ParticleSystem star1Placed;
	public ParticleSystem star2Placed;
	public ParticleSystem star3Placed;
	public GameObject levelCompleteImage;
	public GameObject levelCompleteTimeLabel;
	public Text levelCompleteTimeText;
	public GameObject leaderBoard;
	public UserChecker lbChecker;
	public GameObject starBg;
	public GameObject gameWonBg;

	/// <summary>
	/// Once true, later enables skip star grading for normal and bonus levels; the endless branch
	/// and the score text update do not check it.
	/// </summary>
	private bool isScoreCalculationComplete = false;
	/// <summary>
	/// Polled by Update; while true the ending canvas fades in each frame.
	/// </summary>
	private bool isEndingCanvasFadeIn = false;
	/// <summary>
	/// Polled by Update; while true the white overlay fades in each frame. Cleared, together with
	/// the fade-in flag, when the overlay reaches full alpha.
	/// </summary>
	private bool isWhiteFadeoutBegin = false;

	/// <summary>
	/// Duration in seconds of the ending canvas fade, and also the wait before the skate clip
	/// starts, so both finish together.
	/// </summary>
	private float animTotalTime = .2f;
	private float canvasAlphaTimer = 0;
	private float fadeOutTimer = 0;
	/// <summary>
	/// Set to the skate clip's length, so the white fade lasts as long as that clip.
	/// </summary>
	private float fadeOutTotalTime = 0;

	private Color startingColor;
	private int randomGiftNumber;
	private bool isSkipAnimsPressed = false;

	/// <summary>
	/// Grading and the star animation start on every enable. lbChecker is replaced with the
	/// leaderboard's own component, whatever was assigned in the inspector.
	/// </summary>
	private void OnEnable()
	{
		CalculateScore();
		lbChecker = leaderBoard.GetComponent<UserChecker>();
	}

	private void Update()
	{
		if (isEndingCanvasFadeIn)
		{
			AnimateCanvasAlpha(gameWonAnimGroup);
		}

		if (isWhiteFadeoutBegin)
		{
			AnimateColor();
		}
	}

	/// <summary>
	/// Normal levels rank by elapsed time, lower being better: with hard 30 and medium 60, an end
	/// time of 25 gives 3 stars, 45 gives 2 and 90 gives 1. Bonus levels rank by score, higher
	/// being better: with hard 30 and medium 20, a score of 35 gives 3, 25 gives 2 and 10 gives 1.
	/// Both comparisons include equality. Endless levels hide the star holders and still run the
	/// title animation with zero stars.
	/// </summary>
	private void CalculateScore()
	{
		if (GameManager.Instance.isEndlessLevel)
		{
			star1.transform.parent.gameObject.SetActive(false);
			star2.transform.parent.gameObject.SetActive(false);
			star3.transform.parent.gameObject.SetActive(false);
			SoundManager.Instance.PlaySound(SoundTypes.GAMEWONHIGH);
			StartCoroutine(SetStars(0));
		}
		else
		{
			if (!isScoreCalculationComplete)
			{
				if (GameManager.Instance.isBonusLevel)
				{
					if (GameManager.Instance.bonusLevelManager.currentScoreOfBonusLevel >= GameManager.Instance.currentLevelHardTime)
					{
						SoundManager.Instance.PlaySound(SoundTypes.GAMEWONHIGH);
						StartCoroutine(SetStars(3));
					}
					else if (GameManager.Instance.bonusLevelManager.currentScoreOfBonusLevel >= GameManager.Instance.currentLevelMediumTime)
					{
						SoundManager.Instance.PlaySound(SoundTypes.GAMEWONLOW);
						StartCoroutine(SetStars(2));
					}
					else
					{
						SoundManager.Instance.PlaySound(SoundTypes.GAMEWONLOW);
						StartCoroutine(SetStars(1));
					}
				}
				else
				{
					if (GameManager.Instance.currentLevelEndTime <= GameManager.Instance.currentLevelHardTime)
					{
						SoundManager.Instance.PlaySound(SoundTypes.GAMEWONHIGH);
						StartCoroutine(SetStars(3));
					}
					else if (GameManager.Instance.currentLevelEndTime <= GameManager.Instance.currentLevelMediumTime)
					{
						SoundManager.Instance.PlaySound(SoundTypes.GAMEWONLOW);
						StartCoroutine(SetStars(2));
					}
					else
					{
						SoundManager.Instance.PlaySound(SoundTypes.GAMEWONLOW);
						StartCoroutine(SetStars(1));
					}
				}
			}
		}

		isScoreCalculationComplete = true;
		// The displayed score comes from GameManager's own calculation and does not depend on the
		// star count.
		levelCompleteTimeText.text = GameManager.Instance.CalculateScore().ToString();
	}

	/// <summary>
	/// Hides the stars, then grows the title and the time label from zero scale and punches each
	/// one halfway through its growth. Each earned star gets a sound, a fly-in, a title punch that
	/// grows per star (.12, .22, .32), a particle burst and a shake. For 3 stars the timing is 0.75
	/// s of intro plus 1.25 s of stars plus 1 s of hold, about 3 s before the leaderboard step.
	/// </summary>
	IEnumerator SetStars(int starCount)
	{
		star1.SetActive(false);
		star2.SetActive(false);
		star3.SetActive(false);
		levelCompleteImage.transform.localScale = Vector3.zero;
		levelCompleteTimeLabel.transform.localScale = Vector3.zero;

		levelCompleteImage.transform.DOScale(1, .25f);
		yield return new WaitForSeconds(.125f);
		levelCompleteImage.transform.DOPunchScale(new Vector3(.35f, .35f, .35f), 1, 7);
		yield return new WaitForSeconds(.25f);

		levelCompleteTimeLabel.transform.DOScale(1, .25f);
		yield return new WaitForSeconds(.125f);
		levelCompleteTimeLabel.transform.DOPunchScale(new Vector3(.15f, .15f, .15f), 1, 7);
		yield return new WaitForSeconds(.25f);

		switch (starCount)
		{
			// Zero stars, used for endless levels, still waits 1 s and then moves on to the
			// leaderboard.
			case 0:
				break;
			case 1:
				SoundManager.Instance.PlaySound(SoundTypes.STARGAINED);
				AnimateStar(star1);
				yield return new WaitForSeconds(.25f);
				levelCompleteImage.transform.DOPunchScale(new Vector3(.12f, .12f, .12f), .5f, 7);
				star1Placed.Play();
				ShakeStar(star1);
				break;
			case 2:
				SoundManager.Instance.PlaySound(SoundTypes.STARGAINED);
				AnimateStar(star1);
				yield return new WaitForSeconds(.25f);
				levelCompleteImage.transform.DOPunchScale(new Vector3(.12f, .12f, .12f), .5f, 7);
				star1Placed.Play();
				ShakeStar(star1);
				yield return new WaitForSeconds(.25f);
				SoundManager.Instance.PlaySound(SoundTypes.STARGAINED);
				AnimateStar(star2);
				yield return new WaitForSeconds(.25f);
				levelCompleteImage.transform.DOPunchScale(new Vector3(.22f, .22f, .22f), .5f, 7);
				star2Placed.Play();
				ShakeStar(star2);
				break;
			case 3:
				SoundManager.Instance.PlaySound(SoundTypes.STARGAINED);
				AnimateStar(star1);
				yield return new WaitForSeconds(.25f);
				levelCompleteImage.transform.DOPunchScale(new Vector3(.12f, .12f, .12f), .5f, 7);
				star1Placed.Play();
				ShakeStar(star1);
				yield return new WaitForSeconds(.25f);
				SoundManager.Instance.PlaySound(SoundTypes.STARGAINED);
				AnimateStar(star2);
				yield return new WaitForSeconds(.25f);
				levelCompleteImage.transform.DOPunchScale(new Vector3(.22f, .22f, .22f), .5f, 7);
				star2Placed.Play();
				ShakeStar(star2);
				yield return new WaitForSeconds(.25f);
				SoundManager.Instance.PlaySound(SoundTypes.STARGAINED);
				AnimateStar(star3);
				yield return new WaitForSeconds(.25f);
				levelCompleteImage.transform.DOPunchScale(new Vector3(.32f, .32f, .32f), .5f, 7);
				star3Placed.Play();
				ShakeStar(star3);
				break;
		}

		yield return new WaitForSeconds(1);

		StartCoroutine(AnimateArmadilloAnimToLeaderBoard());
	}

	/// <summary>
	/// Flattens the leaderboard's first child to zero height, then moves and shrinks the game-won
	/// animation within 0.1 s. If the ending has not started by then, it shows the leaderboard and
	/// unfolds that child over 0.25 s.
	/// </summary>
	public IEnumerator AnimateArmadilloAnimToLeaderBoard()
	{
		leaderBoard.transform.GetChild(0).localScale = new Vector3(1, 0, 1);
		GameManager.Instance.inGameAnims.armGameWonAnim.transform.DOScale(.5f, .1f);
		GameManager.Instance.inGameAnims.armGameWonAnim.transform.DOMove(new Vector3(0, .8f, -4f), .1f);
		yield return new WaitForSeconds(.1f);
		if (!isSkipAnimsPressed)
		{
			leaderBoard.SetActive(true);
			leaderBoard.transform.GetChild(0).DOScaleY(1, .25f);
		}

	}

	void ShakeStar(GameObject star)
	{
		star.transform.DOPunchScale(new Vector3(.25f, .25f, .25f), .5f, 10);
	}

	/// <summary>
	/// Moves the star 5000 local units off to the left, top or right depending on which star it is,
	/// sets its scale to 10, then tweens it back to its resting position and to scale 1 in 0.25 s.
	/// Any other object gets no offset and only shrinks in.
	/// </summary>
	void AnimateStar(GameObject star)
	{
		Vector3 choosenPos = Vector3.zero;
		if (star == star1)
		{
			choosenPos = new Vector3(-5000, 0, 0);
		}
		else if (star == star2)
		{
			choosenPos = new Vector3(0, 5000, 0);
		}
		else if (star == star3)
		{
			choosenPos = new Vector3(5000, 0, 0);
		}

		star.SetActive(true);
		Vector3 pos = star.transform.localPosition;
		star.transform.localPosition = pos + choosenPos;
		star.transform.localScale = new Vector3(10, 10, 10);
		star.transform.DOLocalMove(pos, .25f);
		star.transform.DOScale(1, .25f);
	}

	/// <summary>
	/// Public entry point that starts the ending sequence.
	/// </summary>
	public void ConfirmGameWonButton()
	{
		StartCoroutine(EndGameExecutions());
	}

	/// <summary>
	/// Swaps the game-won animation for the skate animation at the same local position. The
	/// game-won object's transform can still be read after it is deactivated.
	/// </summary>
	IEnumerator EndGameExecutions()
	{
		ActivateEndingPanel();
		GameManager.Instance.inGameAnims.armGameWonAnim.gameObject.SetActive(false);
		GameManager.Instance.inGameAnims.armSkateAnim.gameObject.SetActive(true);
		GameManager.Instance.inGameAnims.armSkateAnim.transform.localPosition = GameManager.Instance.inGameAnims.armGameWonAnim.transform.localPosition;
		GameManager.Instance.inGameAnims.armSkateAnim.transform.localScale = Vector3.one;

		yield return new WaitForSeconds(animTotalTime);

		GameManager.Instance.inGameAnims.armSkateAnim.Play("ArmSkateAnim");
		// Waiting one frame lets the state info read next report the newly played clip instead of
		// the previous state.
		yield return new WaitForEndOfFrame();

		fadeOutTotalTime = GameManager.Instance.inGameAnims.armSkateAnim.GetCurrentAnimatorStateInfo(0).length;
		startingColor = passingBgColor.color;
		isWhiteFadeoutBegin = true;
		SoundManager.Instance.PlaySound(SoundTypes.ARPEFFECT);
	}

	/// <summary>
	/// Setting isSkipAnimsPressed here keeps a star sequence that is still running from re-showing
	/// the leaderboard after it is hidden.
	/// </summary>
	private void ActivateEndingPanel()
	{
		gameWonAnimGroup.alpha = 0;
		isEndingCanvasFadeIn = true;
		starBg.SetActive(true);
		gameWonBg.SetActive(false);
		leaderBoard.SetActive(false);
		isSkipAnimsPressed = true;
	}

	/// <summary>
	/// The timer advances by deltaTime divided by the clip length: a 2 s clip at 60 fps adds about
	/// 0.0083 per frame and reaches 1 after about 120 frames. Lerp clamps, so alpha stops at 1, and
	/// this branch then clears both flags so it runs only once.
	/// </summary>
	private void AnimateColor()
	{
		fadeOutTimer += Time.deltaTime / fadeOutTotalTime;
		whiteOutGroup.alpha = Mathf.Lerp(0, 1, fadeOutTimer);

		if (whiteOutGroup.alpha >= 1)
		{
			GameManager.Instance.inGameAnims.armSkateAnim.gameObject.SetActive(false);
			isEndingCanvasFadeIn = false;
			isWhiteFadeoutBegin = false;
			if (!GameManager.Instance.isEndlessLevel)
			{
				// The integer Range excludes 100, giving values 0 to 99, so the check below gives
				// about a 15% chance of a gift on non-endless levels. In that case the gift panel
				// opens instead of the scene load, and the watch-ad button is hidden if no video
				// is ready.
				randomGiftNumber = UnityEngine.Random.Range(0, 100);
				if (randomGiftNumber < 15)
				{
					if (!GameManager.Instance.inGameUIManager.IsUnityAdsVideoReady())
					{
						watchAdButton.SetActive(false);
					}
					SoundManager.Instance.PlaySound(SoundTypes.GIFTGAINED);
					GameManager.Instance.inGameUIManager.ActivateInGamePanel(InGamePanels.GIFTGAINED);

				}
				else
				{
					DisplayAdsIfProperAndJumpToProperScene();
				}
			}
			else
			{
				DisplayAdsIfProperAndJumpToProperScene();
			}
		}
	}

	/// <summary>
	/// Shows an interstitial, stops the level timer, clears bonus effects and sets the time scale
	/// back to 1 before loading the level-select scene. The scene name must match a scene in the
	/// build.
	/// </summary>
	public void DisplayAdsIfProperAndJumpToProperScene()
	{
		CustomAdsManager.Instance.ShowInterstitial();
		GameManager.Instance.isCountingTime = false;
		GameManager.Instance.bonusManager.DeactivateBonusEffectsOnPlayerLose();
		Time.timeScale = 1f;
		SceneManager.LoadScene("SelectLevelScene");
	}

	/// <summary>
	/// With the 0.2 s duration, each frame adds deltaTime/0.2, so at 60 fps the fade takes 12
	/// frames. It keeps running until AnimateColor clears the flag; Lerp holds alpha at 1.
	/// </summary>
	private void AnimateCanvasAlpha(CanvasGroup currGroup)
	{
		canvasAlphaTimer += Time.deltaTime / animTotalTime;
		currGroup.alpha = Mathf.Lerp(0, 1, canvasAlphaTimer);
	}
}
