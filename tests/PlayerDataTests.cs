/*
 * Checks player data that GameConstants derives from PlayerPrefs: lives regained over time, daily
 * gift and rate-us checks, the star total, timed unlimited lives and mute settings kept across a
 * restart. Tests seed prefs, then read them back through GameConstants.Instance or the scene, with
 * EngineHost resetting the game or advancing engine time.
 */
using System.IO;
using UnityEngine;
using Xunit;
using static GameConstantPlayerPrefs;

/// <summary>
/// The player's data: lives, stars, the day checks and the sound settings kept in PlayerPrefs.
/// </summary>
public class PlayerDataTests : GameTest
{
    [Fact]
    public void Lives_ComeBackWhileClosedNeverAboveMax()
    {
        // Each case is starting lives, seconds since the stored next-life time, expected lives and
        // seconds left; the last two stop at five lives with nothing left to wait.
        foreach (var (life, ago, expected, remaining) in new[] { (1, 700, 3, 500), (4, 5000, 5, 0), (5, 5000, 5, 0) })
        {
            EngineHost.Reset();
            Pref(CURRENTLIFE, life);
            Pref(NEXTLIFETIME, Now - ago);
            Assert.Equal(expected, GameConstants.Instance.CurrentLife);
            // The one-second range allows the clock to tick during the test.
            Assert.InRange(GameConstants.Instance.remainingTimeToIncreaseLife, remaining - 1, remaining);
            // The stored next-life time is cleared exactly when lives are full.
            Assert.Equal(remaining == 0, Pref(NEXTLIFETIME) == 0);
        }
    }

    [Fact]
    public void DayChecks_GiftOnceADayRateUsOnceADayUntilRated()
    {
        GameConstants constants = GameConstants.Instance;
        Assert.True(constants.DayCheckForGift());
        Assert.False(constants.DayCheckForGift());
        Assert.True(constants.DayCheckForRateUs());
        Assert.False(constants.DayCheckForRateUs());
        Pref(LASTGIFTDAY, 20200101);
        Pref(LASTRATEUSDAY, 20200101);
        Assert.True(constants.DayCheckForGift());
        // Rating turns rate-us off even though its stored day was moved back too.
        Pref(ISRATED, 1);
        Assert.False(constants.DayCheckForRateUs());
    }

    [Fact]
    public void CurrentStars_SumsTheStoredStarsOfEveryLevel()
    {
        Stars(1, 3);
        Stars(2, 1);
        Stars(120, 2);
        // Level 121 is not counted: 3 + 1 + 2 = 6.
        Stars(121, 3);
        Assert.Equal(6, GameConstants.Instance.CurrentStars);
    }

    [Fact]
    public void UnlimitedLives_ExpireAfterTheirDurationOfEngineTime()
    {
        GameConstants constants = GameConstants.Instance;
        constants.SetTemporaryUnlimitedLivesTime();
        // One second short of the duration lives are unlimited; two more seconds pass the end.
        EngineHost.Run(constants.temporaryUnlimitedLivesDuration - 1);
        Assert.True(constants.CheckIfTemporaryUnlimitedLivesPuchased());
        EngineHost.Run(2);
        Assert.False(constants.CheckIfTemporaryUnlimitedLivesPuchased());
    }

    [Fact]
    public void SoundMute_RememberedAndMutedMusicSilencesBothSources()
    {
        string file = Path.GetTempFileName();
        PlayerPrefs.FilePath = file;
        Load("Level1");
        Run("activate PausePanel", "click PausePanel MuteMusicButtonPressed", "click PausePanel MuteSoundButtonPressed");
        EngineHost.Reset(); // the game closes, and starts again with the saved prefs
        PlayerPrefs.FilePath = file;
        PlayerPrefs.FilePath = null;
        File.Delete(file);
        PlainMap();
        Run("tap Level1"); // a click sound
        SoundManager sound = SoundManager.Instance;
        Assert.True(sound.menuBgMusic.mute && sound.inGameBgMusic.mute);
        Assert.False(sound.soundEffects.isPlaying);
    }
}
