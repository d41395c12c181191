/*
 * Drives the map's social, lives-gift and rewarded-video flows through Run commands and checks
 * prefs and panel states afterward. Sign-in gates the leaderboard buttons, friend lives arrive
 * once through app requests, and a rewarded video decides whether the daily gift doubles.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;
using static GameConstantPlayerPrefs;

/// <summary>
/// The outside services: the social sign-in, score and lives, and the rewarded video.
/// </summary>
public class ServicesTests : GameTest
{
    [Fact]
    public void Social_SignInShowsLeaderboardButtonsAndScoreOnlyRises()
    {
        PlainMap();
        Assert.False(Active("CustomLeaderBoardButtons"));
        Run("click LevelSelectUIPanel ConnectFBButtonPressed", "click Settings SignInButtonPressed");
        Assert.True(Active("CustomLeaderBoardButtons"));
        Assert.False(Active("SigninSettingsPanel"));
        // A score of 9 is posted; level 7 is lower so the stored score stays 9, while level 12
        // raises it.
        Run("click SelectLevelManager PostScore 9");
        GameManager.Instance.currentLevel = 7;
        Run("click SelectLevelManager GetUserScoreAndUpdateIfRequired");
        Assert.Equal("Score : 9", StoredScore());
        GameManager.Instance.currentLevel = 12;
        Run("click SelectLevelManager GetUserScoreAndUpdateIfRequired");
        Assert.Equal("Score : 12", StoredScore());
    }

    [Fact]
    public void FriendLives_CollectedOnceInvitesGiveNone()
    {
        Pref(CURRENTLIFE, 1);
        PlainMap();
        Run("click LevelSelectUIPanel GiveGift", "click Settings SignInButtonPressed"); // not signed in: none sent
        Run("click LevelSelectUIPanel AppInvite", "click LevelSelectUIPanel GiveGift", "click LevelSelectUIPanel GiveGift");
        Run("click LevelSelectUIPanel GetAppRequestsDatas");
        Assert.Equal(3, Pref(CURRENTLIFE)); // the two lives, not the invite
        // A second collection adds nothing, so requests are consumed once.
        Run("click LevelSelectUIPanel GetAppRequestsDatas");
        Assert.Equal(3, Pref(CURRENTLIFE));
    }

    [Fact]
    public void RewardedVideo_FinishedAndSkippedGrantFailedAndNotReadyDoNot()
    {
        // Each case is ad readiness, show result, expected gems and whether the double-gift panel
        // stays open: the gift's one gem doubles to two on a finished or skipped video, a failed
        // video keeps the panel open, and an unready ad closes it without doubling.
        var cases = new[] { (true, ShowResult.Finished, 2, false), (true, ShowResult.Skipped, 2, false),
            (true, ShowResult.Failed, 1, true), (false, ShowResult.Finished, 1, false) };
        foreach (var (ready, result, gems, stillOpen) in cases)
        {
            EngineHost.Reset();
            Advertisement.standInReady = ready;
            Advertisement.standInResult = result;
            UnityEngine.Random.InitState(7); // the daily gift: a gem
            Load("SelectLevelScene");
            Run("click DailyGift CollectGiftButtonPressed", "click LevelSelectUIPanel WatchVideoToDoubleGift");
            Assert.Equal((gems, stillOpen), (Pref(CURRENTGEM), Active("DoubleGiftPanel")));
        }
    }

    // The stored score, as the map reads it back when it checks whether to raise it.
    private static string StoredScore()
    {
        // Trimmed so the text compares exactly.
        return Output("click SelectLevelManager GetUserScoreAndUpdateIfRequired").Trim();
    }
}
