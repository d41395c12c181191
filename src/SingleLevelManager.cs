/*
 * Drives one level marker on the level-select map. On start it reads its level number from its own
 * object name, works out how many stars it still lacks, and shows its sprite and earned stars or
 * hides the sprite, based on saved PlayerPrefs progress. A tap on the marker re-checks the unlock
 * state, writes the chosen level into GameManager, and opens the entrance-confirm, buy-life or
 * not-enough-stars panel through the map's LevelSelectUIManager. The free-to-play flag set during
 * the unlock check decides whether lives matter. It can also read the player's Facebook score and
 * post the current level when the stored score is lower.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using UnityEngine.UI;
using Facebook.Unity;
using System.Collections.Generic;
using SimpleJSON;

public class SingleLevelManager : MonoBehaviour
{
	public SpriteRenderer levelImage;

	public Sprite normalLevelImage;

	public Sprite bonusLevelImage;

	public Sprite bossLevelImage;

	public GameObject star1;

	public GameObject star2;

	public GameObject star3;

	public GameObject starsImage;

	public TextMesh levelText;

	/// <summary>
	/// Stars still missing for this level: the level's requirement minus the player's current
	/// stars, so needing 30 with 24 gives 6. Zero or below means the star condition is met.
	/// </summary>
	public int requiredStars;

	private bool isLocked = true;

	private int thisLevel;

	private LevelSelectUIManager levelSelectUIManager;

	private SelectLevelManager selectLevelManager;

	/// <summary>
	/// Set as a side effect of CheckIfLevelUnlocked and read by the click handler and
	/// FreeToPlayLevel.
	/// </summary>
	private bool isLevelFreeToPlay;

	private bool isLevelUnlocked;

	private void Start()
	{
		this.Initialize();
	}

	private void Update()
	{
	}

	public void Initialize()
	{
		levelImage.sprite = null;
		levelSelectUIManager = GameObject.Find ("LevelSelectUIPanel").GetComponent<LevelSelectUIManager> ();
		selectLevelManager = GameObject.Find ("SelectLevelManager").GetComponent<SelectLevelManager> ();
		// Level number comes from the object name after its first five characters, so "Level12"
		// gives 12. A shorter or non-numeric name throws here.
		thisLevel = int.Parse (name.Substring (5));
		levelText.text = thisLevel.ToString ();
		// Must run before the coroutine starts, because it reaches CheckIfLevelUnlocked, which
		// sets the isLevelFreeToPlay flag that FreeToPlayLevel reads.
		CheckRequiredStars ();
		StartCoroutine (FreeToPlayLevel ());
	}

	public IEnumerator AnimateLevelUnlocked()
	{
		// Hides the marker, then pops it back to full size over 0.2 seconds after half a second.
		levelImage.transform.localScale = Vector3.zero;
		yield return new WaitForSeconds (0.5f);
		levelImage.transform.DOScale (1f, 0.2f);
	}

	private void OnMouseUpAsButton()
	{
		// Taps over UI elements, or while any map panel is open, are ignored.
		if (!CheckIsTouchOverUI () && levelSelectUIManager.selectedPanel == LevelSelectorUIPanels.NONE) {
			RaycastHit raycastHit;
			Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
			if (Physics.Raycast (ray, out raycastHit) && raycastHit.collider != null && raycastHit.collider.tag.Equals ("SelectableLevel")) {
				// Clamps the level number to the configured total; the clamped value stays in
				// thisLevel for later clicks.
				if (thisLevel > GameConstants.Instance.totalLevelCount) {
					thisLevel = GameConstants.Instance.totalLevelCount;
				}
				// Re-evaluates the unlock state on every click, which also refreshes
				// isLevelFreeToPlay.
				if (CheckIfLevelUnlocked (thisLevel)) {
					// A three-star level opens without checking lives.
					if (isLevelFreeToPlay) {
						GameManager.Instance.isFreeToPlayLevel = isLevelFreeToPlay;
						GameManager.Instance.currentLevel = thisLevel;
						if (LevelParameters.Instance.levels [thisLevel].IsBonusLevel) {
							GameManager.Instance.isBonusLevel = true;
						} else {
							GameManager.Instance.isBonusLevel = false;
						}
						SoundManager.Instance.PlaySound (SoundTypes.BUTTONCLICK);
						levelSelectUIManager.ActivatePanel (LevelSelectorUIPanels.CONFIRMLEVELENTRANCE);
					} else if (!CheckIfLevelEnteredBefore (thisLevel)) {
						if (GameConstants.Instance.CurrentLife <= 0) {
							SoundManager.Instance.PlaySound (SoundTypes.BUTTONCLICK);
							levelSelectUIManager.ActivatePanel (LevelSelectorUIPanels.PURCHASELIFE);
						} else {
							GameManager.Instance.isFreeToPlayLevel = isLevelFreeToPlay;
							GameManager.Instance.currentLevel = thisLevel;
							if (LevelParameters.Instance.levels [thisLevel].IsBonusLevel) {
								GameManager.Instance.isBonusLevel = true;
							} else {
								GameManager.Instance.isBonusLevel = false;
							}
							SoundManager.Instance.PlaySound (SoundTypes.BUTTONCLICK);
							levelSelectUIManager.ActivatePanel (LevelSelectorUIPanels.CONFIRMLEVELENTRANCE);
						}
					} else {
						if (GameConstants.Instance.CurrentLife <= 0) {
							SoundManager.Instance.PlaySound (SoundTypes.BUTTONCLICK);
							levelSelectUIManager.ActivatePanel (LevelSelectorUIPanels.PURCHASELIFE);
						} else {
							GameManager.Instance.isFreeToPlayLevel = isLevelFreeToPlay;
							GameManager.Instance.currentLevel = thisLevel;
							if (LevelParameters.Instance.levels [thisLevel].IsBonusLevel) {
								GameManager.Instance.isBonusLevel = true;
							} else {
								GameManager.Instance.isBonusLevel = false;
							}
							SoundManager.Instance.PlaySound (SoundTypes.BUTTONCLICK);
							levelSelectUIManager.ActivatePanel (LevelSelectorUIPanels.CONFIRMLEVELENTRANCE);
						}
					}
				} else if (requiredStars > 0) {
					// Locked by missing stars: the map says which level and how many stars it still
					// needs. A level locked only by an unplayed previous level does nothing.
					levelSelectUIManager.notEnoughStarsLevel = thisLevel;
					levelSelectUIManager.requiredStarsToEnterLevel = requiredStars;
					SoundManager.Instance.PlaySound (SoundTypes.BUTTONCLICK);
					levelSelectUIManager.ActivatePanel (LevelSelectorUIPanels.NOTENOUGHSTARS);
				}
			}
		}
	}

	private void CheckRequiredStars()
	{
		// Only levels with a star requirement overwrite requiredStars; other levels keep the value
		// set on the component.
		if (LevelParameters.Instance.levels [thisLevel].RequiredStars > 0) {
			this.requiredStars = (LevelParameters.Instance.levels [thisLevel].RequiredStars - GameConstants.Instance.CurrentStars);
		}
		SetLevelImage ();
	}
		

	public bool CheckIfLevelEnteredBefore(int currentLevel)
	{
		if (PlayerPrefs.GetInt ("IsLevel" + currentLevel + "Entered") == 1) {
			return true;
		} else {
			return false;
		}
	}

	private bool CheckIfLevelUnlocked(int currentLevel)
	{

		// The saved completion value is the star count earned, and 3 stars makes the level free to
		// play.
		if (PlayerPrefs.GetInt ("IsLevel" + currentLevel + "Completed") == 3) {
			this.isLevelFreeToPlay = true;
		} else {
			this.isLevelFreeToPlay = false;
		}

		// Level 1 is always open; any later level needs the previous level completed with at least
		// one star and no missing stars.
		if (currentLevel > 1) {
			if (PlayerPrefs.GetInt ("IsLevel" + (currentLevel - 1) + "Completed") > 0 && this.requiredStars <= 0) {
				this.isLevelUnlocked = true;
				return true;
			} else {
				this.isLevelUnlocked = false;
				return false;
			}
		} else {
			this.isLevelUnlocked = true;
			return true;
		}
	}

	private void CalculateStars()
	{
		// Maps the saved value to stars shown: 3 or more gives three, 2 gives two, 1 gives one,
		// otherwise none.
		if (PlayerPrefs.GetInt ("IsLevel" + thisLevel + "Completed") > 2) {
			SetStars (3);
		} else if (PlayerPrefs.GetInt ("IsLevel" + thisLevel + "Completed") > 1) {
			SetStars (2);
		} else if (PlayerPrefs.GetInt ("IsLevel" + thisLevel + "Completed") > 0) {
			SetStars (1);
		} else {
			SetStars (0);
		}
	}

	private void SetStars(int starCount)
	{
		// All stars are cleared first, so a count outside 0 to 3 leaves none shown.
		star1.SetActive (false);
		star2.SetActive (false);
		star3.SetActive (false);
		switch (starCount) {
		case 0:
			break;
		case 1:
			star1.SetActive (true);
			break;
		case 2:
			star1.SetActive (true);
			star2.SetActive (true);
			break;
		case 3:
			star1.SetActive (true);
			star2.SetActive (true);
			star3.SetActive (true);
			break;
		}
	}

	private bool CheckIsTouchOverUI()
	{

		// On touch devices the first finger's id is checked; otherwise the mouse pointer is
		// tested.
		if (Input.touchCount > 0) {
			if (UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject (Input.touches [0].fingerId)) {
				return true;
			} else {
				return false;
			}
		} else {
			if (UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject ()) {
				return true;
			} else {
				return false;
			}
		}
	}

	private void SetLevelImage()
	{
		this.levelImage.gameObject.SetActive (true);
		if (CheckIfLevelUnlocked (thisLevel)) {
			if (LevelParameters.Instance.levels [thisLevel].IsBossLevel) {
				levelImage.sprite = bossLevelImage;
				levelText.text = thisLevel.ToString ();
				CalculateStars ();
			} else if (LevelParameters.Instance.levels [thisLevel].IsBonusLevel) {
				levelImage.sprite = bonusLevelImage;
				levelText.text = thisLevel.ToString ();
				CalculateStars ();
			} else {
				levelImage.sprite = normalLevelImage;
				levelText.text = thisLevel.ToString ();
				CalculateStars ();
			}
		} else {
			// A locked level only hides its sprite, and the stars are not recalculated.
			this.levelImage.gameObject.SetActive (false);
		}
	}

	private IEnumerator FreeToPlayLevel()
	{
		// The life check runs once, when the coroutine starts. After that, a free level pulses
		// once a second until lives go above zero.
		if (GameConstants.Instance.CurrentLife <= 0 && isLevelFreeToPlay) {
			while (true) {
				if (GameConstants.Instance.CurrentLife > 0) {
					break;
				}
				transform.DOPunchScale (new Vector3 (0.2f, 0.2f, 1f), 1f, 2, 0.5f);
				yield return new WaitForSeconds (1f);
			}
		}
	}

	public void GetUserScoreAndUpdateIfRequired()
	{
		// Asks the Graph API for the user's scores, and the answer arrives in UserInfosCallback.
		FB.API ("me?fields=scores", HttpMethod.GET, UserInfosCallback);
	}

	void UserInfosCallback(IGraphResult response)
	{
		JSONNode jsonResponse = JSON.Parse (response.RawResult);
		Debug.Log ("Score : " + jsonResponse ["scores"]["data"][0]["score"]);
		// Uses the first score entry; the stored score is compared with the current level number,
		// so it tracks the highest level reached.
		int scoreFromFB = jsonResponse ["scores"] ["data"] [0] ["score"].AsInt;
		if (scoreFromFB < GameManager.Instance.currentLevel) {
			PostScore (GameManager.Instance.currentLevel);
		}
	}

	public void PostScore(int currentScore)
	{
		// Posting is handled entirely by FBManager.
		FBManager.Instance.PostScore (currentScore);
	}
}
