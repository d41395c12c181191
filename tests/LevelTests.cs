/*
 * Level tests drive each scene with the same text commands a player's input would use, then read
 * PlayerPrefs and live objects to check the results. Most tests enter through the map via
 * EnterLevel, so lives, spells and star rules apply as in play. The rest load a level scene
 * directly and set GameManager fields before the game is won. Timed checks depend on "wait"
 * advancing the engine clock, and several loops call EngineHost.Frame one frame at a time to prove
 * an animation moves gradually rather than jumping.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;
using static GameConstantPlayerPrefs;

/// <summary>
/// A level: its start, score bar, pause panel, the level won, the camera zoom, the
/// armadillo and the tutorial; and the rules of stars, lives and spells in play.
/// </summary>
public class LevelTests : GameTest
{
    [Fact]
    public void LevelStart_SpellPanelShowsStockAndSpellStartsPlay()
    {
        // One star on level 1 lets the map enter level 2, which has no stars of its own.
        Stars(1, 1);
        Pref(SLOWDOWNINVENTORY, 2);
        EnterLevel(2);
        Run("wait 0.3");
        GameManager game = GameManager.Instance;
        // Level 2's star times are 102 s for the whole bar, 61 s for two stars and 31 s for three.
        Assert.Equal((102, 61, 31), (game.currentLevelLowTime, game.currentLevelMediumTime, game.currentLevelHardTime));
        Assert.Equal("2", Text("SlowDownText"));
        // The panel shows either a stock count or a buy button per spell: SlowDown has stock and
        // FireAmmo has none.
        Assert.False(Active("SlowDownBuy") || Active("FireAmmoStock"));
        Assert.True(Active("SlowDownStock") && Active("FireAmmoBuy"));
        Run("click SpellSelectionPanel SpellSelected FireAmmo"); // none left
        Assert.True(Active("MarketPanel"));
        Run("click MarketPanel CancelPurchaseSpells", "click SpellSelectionPanel SpellSelected SlowDown", "wait 2");
        // Choosing the spell spends one of the two, and entering level 2 costs a life. The level
        // clock counts from the spell choice, so two seconds of waiting read as 2.
        Assert.Equal((1, 4, 2), (Pref(SLOWDOWNINVENTORY), Pref(CURRENTLIFE), game.currentLevelEndTime));
        Assert.Equal(12, game.bonusManager.bonusTime);
        Assert.True(game.bonusManager.isBonusActive && game.ballController.isSlow);
    }

    [Fact]
    public void ScoreBar_DrainsWithClockAndMarksStarTimes()
    {
        Pref(SLOWDOWNINVENTORY, 2);
        Stars(14, 1);
        EnterLevel(1);
        Run("click SpellSelectionPanel SpellSelected SlowDown", "wait 10");
        // Level 1's bar is 400 units tall, with its top at y 200, over 101 seconds. The three-star
        // mark at 30 s sits at 200 - 30*400/101 ≈ 81.19, and the two-star mark at 60 s at ≈
        // -37.62.
        Assert.Equal(200 - 30 * 400 / 101f, Find("Star3Limit").transform.localPosition.y, 0.01);
        Assert.Equal(200 - 60 * 400 / 101f, Find("Star2Limit").transform.localPosition.y, 0.01);
        // After ten of the 101 seconds, the fill is 1 - 10/101 ≈ 0.901.
        Assert.Equal(1 - 10 / 101f, Get<Image>("BonusBarFill").fillAmount, 0.0001);
        EnterLevel(15); // bonus level: 60 s of play
        Run("click SpellSelectionPanel SpellSelected SlowDown", "wait 15");
        // A quarter of the 60 seconds has gone, so the fill is 1 - 15/60 = 0.75. The bonus level
        // has no two-star time mark.
        Assert.Equal(0.75, Get<Image>("BonusBarFill").fillAmount, 0.0001);
        Assert.False(Active("Star2Limit"));
    }

    [Fact]
    public void PausePanel_ShowsLivesAndMuteSwitchesMoveRememberedKnobs()
    {
        Pref(CURRENTLIFE, 3);
        // The next life is due 125 s from now.
        Pref(NEXTLIFETIME, Now + 125);
        Load("Level1");
        Run("activate PausePanel");
        Assert.Equal("3", Text("PauseLife"));
        // 125 s shows as 2:05, or 2:04 if a second ticks before the panel reads the clock.
        Assert.Matches("^2:0[45]$", Text("PauseLifeInfo"));
        // An unmuted music switch has its knob at x 60, and muting moves it to -60.
        Assert.Equal(60, Find("MusicKnob").transform.localPosition.x, 0.001);
        Run("click PausePanel MuteMusicButtonPressed", "click PausePanel MuteSoundButtonPressed");
        Assert.True(SoundManager.Instance.inGameBgMusic.mute);
        Assert.Equal((1, 1), (Pref(MUSICMUTE), Pref(SOUNDMUTE)));
        Assert.Equal(new Vector3(-60, 0, 0), Find("MusicKnob").transform.localPosition);
        Assert.Equal(new Vector3(-60, -100, 0), Find("SoundKnob").transform.localPosition);
        // The knobs are set again from MUSICMUTE and SOUNDMUTE after the scene reloads, so the
        // muted positions persist.
        Run("deactivate PausePanel", "scene Level1", "activate PausePanel");
        Assert.Equal(new Vector3(-60, 0, 0), Find("MusicKnob").transform.localPosition);
        Assert.Equal(new Vector3(-60, -100, 0), Find("SoundKnob").transform.localPosition);
    }

    [Fact]
    public void LevelWon_StoresStarsShowsPanelGiftAndWalksToNextLevel()
    {
        Pref(FIREAMMOINVENTORY, 1);
        EnterLevel(1);
        Run("click SpellSelectionPanel SpellSelected FireAmmo", "wait 35", "click GameManager GameWon");
        // Finishing in 35 s is over the 30 s three-star time but within 60 s, so two stars are
        // stored.
        Assert.Equal(2, Stars(1));
        // The loop steps one frame at a time until the ball has grown to scale 6, checking each
        // step grows it by only 0.1 to 0.2.
        for (float scale = Find("Ball").transform.localScale.x; scale < 6; scale = Find("Ball").transform.localScale.x)
        {
            EngineHost.Frame();
            Assert.InRange(Find("Ball").transform.localScale.x - scale, 0.1f, 0.2f); // no jump to the end
        }
        Assert.Equal(new Vector3(0, 0, -5), Position("Ball")); // zoomed to the camera
        Run("wait 4");
        Assert.Equal(new[] { true, true, false }, new[] { "Star1", "Star2", "Star3" }.Select(Active));
        Assert.Equal("35", Text("LevelCompleteTimeText"));
        Assert.True(Active("LeaderBoard"));
        UnityEngine.Random.InitState(353); // 14 of 100: the gift panel, with a gem
        Run("click GameWonPanel ConfirmGameWonButton", "wait 0.5");
        // After the win panel is confirmed, the armadillo skating animation plays before the gift
        // panel appears.
        Assert.Equal("ArmSkateAnim", Get<Animator>("ArmSkateAnim").currentState);
        Run("wait 2");
        Assert.True(Active("GiftGainedPanel"));
        Run("click InGameUIManager ShowRewardedAd");
        // Watching the rewarded ad leaves the player with two gems.
        Assert.Equal(2, Pref(CURRENTGEM));
        Run("click GameWonPanel DisplayAdsIfProperAndJumpToProperScene", "wait 0.5"); // continue
        Assert.Equal(("SelectLevelScene", 2), (Scene, Advertisement.shownCount)); // the video and the interstitial
        Assert.True(Get<SelectLevelManager>("SelectLevelManager").isAvatarAnimating); // no scrolling while it walks
        Run("wait 2.5");
        Assert.False(Get<SelectLevelManager>("SelectLevelManager").isAvatarAnimating);
        Assert.True(Get<SingleLevelManager>("Level2").levelImage.gameObject.activeSelf);
        Assert.Equal(Position("Level2").x, Position("PlayerAvatar").x, 0.01);
        // Level 1 holds two stars from this win. Levels 2 to 8 give 7 × 2 = 14, and levels 9 to 19
        // give 11 × 1 = 11. With level 20's three below, 2 + 14 + 11 + 3 = 30.
        for (int level = 2; level <= 19; level++)
        {
            Stars(level, level <= 8 ? 2 : 1);
        }
        Stars(20, 3); // exactly the 30 stars that level 21 requires
        Pref(LASTLYENTEREDLEVEL, 20);
        // With the level marked finished and level 20 last entered, the map walks the avatar on to
        // the next level, 21.
        GameManager.Instance.isCurrentLevelFinished = true;
        Load("SelectLevelScene");
        Run("wait 2.5");
        Assert.True(Get<SingleLevelManager>("Level21").levelImage.gameObject.activeSelf);
        // The avatar stands 0.75 above its level and one unit nearer the camera.
        Assert.Equal(Position("Level21") + new Vector3(0, 0.75f, -1), Position("PlayerAvatar"));
    }

    [Fact]
    public void CameraZoom_StopsTimePlaysWonAnimationReversesAndZoomsBack()
    {
        Load("Level1");
        Run("click MainCamera StartZoom");
        // Zooming slows time gradually instead of stopping it at once.
        Assert.InRange(Time.timeScale, 0.01f, 0.99f);
        // The camera's orthographic size shrinks from 5 to 2 by 0.05 to 0.11 per frame.
        for (float size = Camera.main.orthographicSize; size > 2; size = Camera.main.orthographicSize)
        {
            EngineHost.Frame();
            Assert.InRange(size - Camera.main.orthographicSize, 0.05f, 0.11f); // no jump to the end
        }
        Assert.Equal((0f, 2f), (Time.timeScale, Camera.main.orthographicSize));
        // At full zoom, time is stopped and the camera is centred at (0.5, -3) with size 2.
        Assert.Equal(new Vector3(0.5f, -3, -10), Camera.main.transform.position);
        Assert.True(Active("ArmGameWonAnim"));
        Run("wait 1.7");
        // After 1.7 s of the won animation, the armadillo plays its reverse state. One more second
        // restores normal time, size 5 and the camera's origin.
        Assert.Equal("ArmReverse", Get<Animator>("ArmGameWonAnim").currentState);
        Run("wait 1");
        Assert.Equal((1f, 5f), (Time.timeScale, Camera.main.orthographicSize));
        Assert.Equal(new Vector3(0, 0, -10), Camera.main.transform.position);
        Assert.False(Active("ArmGameWonAnim"));
    }

    [Fact]
    public void ArmadilloSwipes_PlayUpDownOrTouchAnimations()
    {
        Load("Level1");
        Animator armadillo = Get<Animator>("Armadillo");
        // A vertical swipe of 1100 pixels up plays ArmUp, and the same swipe down plays ArmDown.
        Run("drag 540 400 540 1500");
        Assert.Equal("ArmUp", armadillo.currentState);
        Run("drag 540 1500 540 400");
        Assert.Equal("ArmDown", armadillo.currentState);
        // This drag moves 800 pixels sideways and 1100 up, yet plays a touch animation instead of
        // ArmUp.
        Run("drag 100 400 900 1500"); // sideways counts before up
        Assert.StartsWith("ArmTouch", armadillo.currentState);
        // A tap after a down swipe also gives a touch animation.
        Run("drag 540 1500 540 400", "tap Armadillo");
        Assert.StartsWith("ArmTouch", armadillo.currentState);
    }

    [Fact]
    public void Tutorial_LoopsFramesEveryEightyMilliseconds()
    {
        Load("Level1");
        List<string> frames = new List<string>();
        for (int frame = 0; frame < 40; frame++)
        {
            frames.Add(Get<Image>("TutorialImage").sprite.name);
            EngineHost.Frame();
        }
        // Frames of 1/60 s: each picture holds for the 5 frames that cover 0.08 s, then the first comes back.
        string expected = string.Concat(Enumerable.Range(0, 8).SelectMany(i => Enumerable.Repeat(i % 4, 5)));
        // Substring(9) keeps only the frame digit at the end of each sprite name.
        Assert.Equal(expected, string.Concat(frames.Select(name => name.Substring(9))));
    }

    [Fact]
    public void Stars_ByTimeAndByBonusScore()
    {
        // Each case is level, value and expected stars. On level 1 the value is the end time: up
        // to 30 s earns three stars, up to 60 s two, and more earns one. On bonus level 15 it is
        // the score: below 30 earns one, 30 to 49 two, and 50 or more three.
        var cases = new[] { (1, 61, 1), (1, 60, 2), (1, 31, 2), (1, 30, 3), (15, 29, 1), (15, 30, 2), (15, 49, 2), (15, 50, 3) };
        foreach (var (level, value, stars) in cases)
        {
            // Each case resets the engine, so stars stored by one case cannot carry into the next.
            EngineHost.Reset();
            GameManager.Instance.currentLevel = level;
            GameManager.Instance.isBonusLevel = level == 15;
            Load("Level" + level);
            GameManager.Instance.currentLevelEndTime = value;
            GameManager.Instance.bonusLevelManager.currentScoreOfBonusLevel = value;
            Run("click GameManager GameWon", "wait 3");
            Assert.Equal(stars, Stars(level));
            Assert.Equal(stars, new[] { "Star1", "Star2", "Star3" }.Count(Active));
        }
    }

    [Fact]
    public void Stars_BestKept()
    {
        // A 61-second win would earn one star, but the stored three are kept.
        Stars(1, 3);
        GameManager.Instance.currentLevel = 1;
        Load("Level1");
        GameManager.Instance.currentLevelEndTime = 61;
        Run("click GameManager GameWon");
        Assert.Equal(3, Stars(1));
    }

    [Fact]
    public void Lives_NotUsedOnFreeLevelBonusStageOrWithUnlimitedLives()
    {
        Stars(1, 3);
        Stars(60, 1);
        Pref(FIREAMMOINVENTORY, 4);
        Pref(CURRENTLIFE, 4);
        // Four FireAmmo spells are spent in four plays below, leaving the inventory at 0 while
        // lives stay at 4. The free cases are level 1 with three stars, unlimited lives still
        // running, unlimited lives purchased, and a bonus stage.
        EnterLevel(1); // three stars: free to play
        Run("click SpellSelectionPanel SpellSelected FireAmmo");
        Pref(UNLIMITEDLIVESENDTIME, Now + 100);
        EnterLevel(2);
        Run("click SpellSelectionPanel SpellSelected FireAmmo");
        Pref(UNLIMITEDLIVESENDTIME, 0);
        GameConstants.Instance.isUnlimitedLivesPurchased = true;
        EnterLevel(2);
        Run("click SpellSelectionPanel SpellSelected FireAmmo");
        GameConstants.Instance.isUnlimitedLivesPurchased = false;
        PlainMap();
        // One star on level 60 has opened bonus stage 2.
        Run("click LevelSelectUIPanel EndlessLevelButtonPressed", "click ParkourSelectorPanel PlayButtonPressed BonusStage2");
        Run("click SpellSelectionPanel SpellSelected FireAmmo");
        Assert.Equal((0, 4), (Pref(FIREAMMOINVENTORY), Pref(CURRENTLIFE)));
    }

    [Fact]
    public void Spell_EndsAfterItsBonusTime()
    {
        Pref(SLOWDOWNINVENTORY, 1);
        EnterLevel(1);
        Run("click SpellSelectionPanel SpellSelected SlowDown", "wait 11.9");
        GameManager game = GameManager.Instance;
        Assert.True(game.bonusManager.isBonusActive && game.ballController.isSlow);
        // The SlowDown spell lasts bonusTime, 12 s: at 11.9 s it is still running, and at 12.1 s
        // it has ended.
        Run("wait 0.2");
        Assert.False(game.bonusManager.isBonusActive || game.ballController.isSlow);
    }
}
