using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The level being played, kept across scenes: which level, its times and clock, the spell chosen
/// for it, and the level-won call.
/// </summary>
public class GameManager : Singleton<GameManager>
{
    public int currentLevel;
    public bool isBonusLevel;
    public bool isEndlessLevel;
    public bool isFreeToPlayLevel;
    public bool isPreBonusSelected;
    public BonusTypes preSelectedBonus;
    public bool isCurrentLevelFinished;
    public bool isNewLevelUnlocked;
    public bool isCountingTime;

    // Whole seconds of play so far, and the level's times from LevelParameters.
    public int currentLevelEndTime;
    public int currentLevelLowTime;
    public int currentLevelMediumTime;
    public int currentLevelHardTime;

    // The level scene's parts, each handed over by its own Awake.
    public InGameUIManager inGameUIManager;
    public BallController ballController;
    public InGameAnims inGameAnims;
    public BonusManager bonusManager;
    public BonusLevelManager bonusLevelManager;

    private float levelTimer;

    private void Update()
    {
        if (isCountingTime)
        {
            levelTimer += Time.deltaTime;
            currentLevelEndTime = (int)levelTimer;
        }
    }

    /// <summary>
    /// Called when a level scene starts: takes the level's times and resets the clock.
    /// </summary>
    public void PrepareLevel()
    {
        LevelParameters.Level level = LevelParameters.Instance.levels[currentLevel];
        currentLevelLowTime = level.LowTime;
        currentLevelMediumTime = level.MediumTime;
        currentLevelHardTime = level.HardTime;
        levelTimer = 0;
        currentLevelEndTime = 0;
        isCountingTime = false;
        isCurrentLevelFinished = false;
        isNewLevelUnlocked = false;
    }

    /// <summary>
    /// Play starts: the clock runs, a chosen spell becomes active, and a life is used unless the level
    /// is free to play, is a bonus stage or lives are unlimited.
    /// </summary>
    public void StartPlaying()
    {
        isCountingTime = true;
        if (isPreBonusSelected)
        {
            bonusManager.ActivateBonus(preSelectedBonus);
            isPreBonusSelected = false;
        }
        if (!isFreeToPlayLevel && !isEndlessLevel && !GameConstants.Instance.isUnlimitedLivesPurchased && !GameConstants.Instance.CheckIfTemporaryUnlimitedLivesPuchased())
        {
            GameConstants.Instance.CurrentLife--;
        }
    }

    public int GetBonusLevelTime()
    {
        return LevelParameters.Instance.levels[currentLevel].LowTime;
    }

    /// <summary>
    /// The score of the won panel: the bonus score on a bonus level, else the level's time in seconds.
    /// </summary>
    public int CalculateScore()
    {
        if (isBonusLevel)
        {
            return bonusLevelManager.currentScoreOfBonusLevel;
        }
        return currentLevelEndTime;
    }

    /// <summary>
    /// The level is won (the brick play calls this). The best stars are stored as IsLevel(N)Completed
    /// (endless stages store none), the armadillo zooms to the camera, then the won panel shows.
    /// </summary>
    public void GameWon()
    {
        isCountingTime = false;
        isCurrentLevelFinished = true;
        if (!isEndlessLevel)
        {
            string levelKey = "IsLevel" + currentLevel + "Completed";
            int storedStars = PlayerPrefs.GetInt(levelKey);
            isNewLevelUnlocked = storedStars == 0;
            PlayerPrefs.SetInt(levelKey, Math.Max(storedStars, CalculateStars()));
        }
        ballController.GetComponent<ZoomArmadilloToCamera>().StartZoom();
        StartCoroutine(ShowGameWonPanel());
    }

    /// <summary>
    /// As the won panel counts them: three at or under the hard time, two at or under the medium time,
    /// else one; on a bonus level the score against the same values, higher is better.
    /// </summary>
    private int CalculateStars()
    {
        if (isBonusLevel)
        {
            int score = bonusLevelManager.currentScoreOfBonusLevel;
            return score >= currentLevelHardTime ? 3 : score >= currentLevelMediumTime ? 2 : 1;
        }
        return currentLevelEndTime <= currentLevelHardTime ? 3 : currentLevelEndTime <= currentLevelMediumTime ? 2 : 1;
    }

    private IEnumerator ShowGameWonPanel()
    {
        // ZoomArmadilloToCamera shows the won animation when its zoom has ended.
        while (!inGameAnims.armGameWonAnim.gameObject.activeSelf)
        {
            yield return null;
        }
        inGameUIManager.ActivateInGamePanel(InGamePanels.GAMEWON);
    }
}
