/*
 * Map and main menu tests open the map mostly through PlainMap, with the daily gift and rating
 * already done, and drive it with taps, drags and panel clicks. They check where backgrounds,
 * avatar and camera land, which tiles and stages are open, and which panel each tap opens. The
 * lives, gem, daily gift and rate-us checks read and write PlayerPrefs between scene loads. The
 * motion checks step the engine frame by frame and compare extremes of position or scale.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static GameConstantPlayerPrefs;

/// <summary>
/// The level map and the main menu.
/// </summary>
public class MapTests : GameTest
{
    [Fact]
    public void OpenMap_PlacesBackgroundsAvatarCameraAndMusic()
    {
        Pref(LASTLYENTEREDLEVEL, 12);
        // Loading a level first means in-game music is playing when the map opens, so the map must
        // switch to menu music.
        Load("Level12"); // back from a level, whose music plays
        PlainMap();
        Vector3 avatar = Position("PlayerAvatar"), level = Position("Level12");
        // Backgrounds sit 10 units apart, so Background12 at y 110 puts Background1 at y 110 - 11
        // × 10 = 0.
        Assert.Equal(10, Position("Background2").y - Position("Background1").y, 0.001);
        Assert.Equal(110, Position("Background12").y, 0.001);
        Assert.Equal(level.x, avatar.x, 0.001);
        // The avatar stands 0.75 above its tile, and the camera centres vertically on it.
        Assert.Equal(level.y + 0.75, avatar.y, 0.01);
        Assert.Equal(avatar.y, Camera.main.transform.position.y, 0.01);
        Assert.True(SoundManager.Instance.menuBgMusic.isPlaying);
        Assert.False(SoundManager.Instance.inGameBgMusic.isPlaying);
    }

    [Fact]
    public void MoveMap_DragAndFlingStayWithinLimitsAndLocatorBringsCameraBack()
    {
        PlainMap(); // the avatar on level 1, below the camera's lowest point
        Transform cam = Camera.main.transform;
        float maxY = Get<SelectLevelManager>("SelectLevelManager").maxY;
        // Dragging 1200 pixels upward pulls the camera down to its lower limit, around 0.1.
        Run("drag 540 300 540 1500");
        Assert.InRange(cam.position.y, 0.1f, 0.3f);
        Run("drag 540 1500 540 300");
        // The opposite drag moves the camera up to between 40 and 60. The fling then carries it on
        // to above 100, stopping at maxY at most.
        Assert.InRange(cam.position.y, 40, 60);
        Run("wait 3");
        Assert.InRange(cam.position.y, 100, maxY);
        // The locator button appears while the avatar is off screen.
        Assert.True(Active("AvatarLocaterButton"));
        // Pressing the locator button is a touch, which stops the fling.
        Run("drag 540 960 540 960", "click LevelSelectUIPanel ScrollCameraToAvatar", "wait 1");
        // The locator returns the camera to 0.1, its lowest point, because the avatar on level 1
        // lies below it.
        Assert.Equal(0.1, cam.position.y, 0.001);
        Assert.False(Active("AvatarLocaterButton"));
    }

    [Fact]
    public void LevelTiles_ShowNumberKindStarsAndLocks()
    {
        for (int level = 1; level <= 20; level++)
        {
            // Level 1 has three stars and levels 2 to 20 one each, 3 + 19 = 22 in all.
            Stars(level, level == 1 ? 3 : 1);
        }
        PlainMap();
        SingleLevelManager Tile(int level) => Get<SingleLevelManager>("Level" + level);
        Assert.Equal("10", Tile(10).levelText.text);
        // Level 10 shows the boss tile, level 15 the bonus tile, and others the normal tile.
        Assert.Equal("BossLevel", Tile(10).levelImage.sprite.name);
        Assert.Equal("BonusLevel", Tile(15).levelImage.sprite.name);
        Assert.Equal("NormalLevel", Tile(2).levelImage.sprite.name);
        Assert.True(Tile(1).star3.activeSelf);
        Assert.True(Tile(2).star1.activeSelf && !Tile(2).star2.activeSelf);
        Assert.False(Tile(21).levelImage.gameObject.activeSelf); // 22 stars of the 30 it needs
        Assert.False(Tile(22).levelImage.gameObject.activeSelf); // level 21 unplayed
    }

    [Fact]
    public void TapLevel_ConfirmsOrAsksForLivesOrStarsExceptFreeLockedOrBehindPanel()
    {
        Stars(1, 3);
        // The stars total 3 + 1 = 4, so level 21's gate lacks 30 - 4 = 26.
        Stars(20, 1);
        PlainMap();
        Run("tap Level2");
        Assert.True(Active("ConfirmLevelEntrancePanel") && Active("LeaderBoardPanel"));
        Assert.Equal("Level 2", Text("ConfirmLevelText"));
        // A tap on a tile while a panel is open is ignored, so the selected level stays 2.
        Run("tap Level1"); // behind the open panel
        Assert.Equal(2, GameManager.Instance.currentLevel);
        // Level 2 has no stars, so level 3 is locked and tapping it opens no panel.
        Run("click LevelSelectUIPanel ConfirmWarning", "tap Level3");
        Assert.Equal(LevelSelectorUIPanels.NONE, Get<LevelSelectUIManager>("LevelSelectUIPanel").selectedPanel);
        // Without lives, a playable level asks to buy one, but three-star level 1 opens the
        // confirm panel and is marked free.
        Pref(CURRENTLIFE, 0);
        Run("tap Level2");
        Assert.True(Active("PurchaseLifePanel"));
        Run("click LevelSelectUIPanel ConfirmWarning", "tap Level1"); // three stars: free to play
        Assert.True(Active("ConfirmLevelEntrancePanel") && GameManager.Instance.isFreeToPlayLevel);
        Run("click LevelSelectUIPanel ConfirmWarning", "tap Level21"); // 4 of the 30 stars it needs
        Assert.True(Active("NotEnoughStarsPanel"));
        Assert.Equal(("Level 21", "Required Stars To Open Gate: 26"), (Text("NotEnoughStarsLevelText"), Text("NotEnoughStarsInfoText")));
        Run("click LevelSelectUIPanel ConfirmWarning");
        Assert.False(Active("NotEnoughStarsPanel"));
    }

    [Fact]
    public void Play_MapSpellSpendsOneAndLoadsLevelOrOpensMarket()
    {
        PlainMap();
        // With no fireball in stock, choosing it opens the market instead of the level.
        Run("tap Level1", "click LevelSelectUIPanel SpellSelected UseFireBall");
        Assert.True(Active("MarketPanel"));
        Pref(FIREBALLINVENTORY, 1);
        Run("click LevelSelectUIPanel ConfirmWarning", "tap Level1", "click LevelSelectUIPanel SpellSelected UseFireBall");
        // With one fireball, the spell is spent and level 1 loads. The level is recorded as last
        // entered and as entered, and the fireball bonus starts at once.
        Assert.Equal("Level1", Scene);
        Assert.Equal(0, Pref(FIREBALLINVENTORY));
        Assert.Equal(1, Pref(LASTLYENTEREDLEVEL));
        Assert.Equal(1, PlayerPrefs.GetInt("IsLevel1Entered"));
        Assert.Equal(BonusTypes.FIREBALL, GameManager.Instance.bonusManager.activeBonus);
        Assert.True(GameManager.Instance.bonusManager.isBonusActive);
    }

    [Fact]
    public void LivesAndGems_CountersAndTimeToNextLifeOrFull()
    {
        Pref(CURRENTLIFE, 4);
        // The next life is due in 5 s, which shows as 0:05, or 0:04 if a second passes first.
        Pref(NEXTLIFETIME, Now + 5);
        Pref(CURRENTGEM, 7);
        PlainMap();
        Assert.Equal(("4", "7"), (Text("CurrentLife"), Text("CurrentGem")));
        Assert.Matches("^0:0[45]$", Text("CurrentLifeInfo"));
        // After the life arrives, lives reach 5 and show FULL, and the buy-life button hides.
        Run("wait 6");
        Pref(CURRENTGEM, 9);
        // The gem counter shows a PlayerPrefs change within 0.1 s, without a scene reload.
        Run("wait 0.1");
        Assert.Equal(("5", "9", "FULL"), (Text("CurrentLife"), Text("CurrentGem"), Text("CurrentLifeInfo")));
        Assert.False(Active("PurchaseLifeButton"));
        Pref(CURRENTLIFE, 2);
        // While unlimited lives run, the info reads FULL even with two lives.
        Pref(UNLIMITEDLIVESENDTIME, Now + 100);
        Run("scene SelectLevelScene");
        Assert.Equal(("2", "FULL"), (Text("CurrentLife"), Text("CurrentLifeInfo")));
    }

    [Fact]
    public void DailyGift_BlocksMapUntilCollectedThenRateUsOnceADay()
    {
        // Without LASTGIFTDAY set, the daily gift opens and blocks taps on tiles until collected.
        Load("SelectLevelScene");
        Run("tap Level1"); // blocked
        Assert.True(Active("DailyGift"));
        Assert.False(Active("ConfirmLevelEntrancePanel"));
        UnityEngine.Random.InitState(7); // the gift: a gem
        Run("click DailyGift CollectGiftButtonPressed");
        Assert.False(Active("DailyGift"));
        Assert.Equal(1, Pref(CURRENTGEM));
        // Collecting the gift offers to double it with an ad.
        Assert.True(Active("DoubleGiftPanel") && Active("WatchAdButton"));
        Run("click LevelSelectUIPanel ConfirmWarning", "scene SelectLevelScene");
        // The next map visit offers the rate-us panel, and the visit after that does not.
        Assert.True(Active("RateUsPanel"));
        Run("scene SelectLevelScene");
        Assert.False(Active("RateUsPanel"));
    }

    [Fact]
    public void Panels_OpenOneAtATimeWithPopRefusedUnderGiftCircle()
    {
        string[] panels = { "MarketPanel", "PurchaseGemPanel", "PurchaseLifePanel", "ParkourSelectorPanel", "RateUsPanel", "SigninSettingsPanel" };
        string[] buttons = { "MarketPanelButton", "PurchaseGemPanelButton", "PurchaseLifePanelButton",
            "EndlessLevelButtonPressed", "RateUsButtonPressed", "ConnectFBButtonPressed" };
        // While the gift circle is up, each panel button is refused and no panel opens.
        Load("SelectLevelScene"); // the gift circle is up
        foreach (string button in buttons)
        {
            Run("click LevelSelectUIPanel " + button);
            Assert.DoesNotContain(panels, Active);
        }
        Run("click DailyGift CollectGiftButtonPressed", "click LevelSelectUIPanel ConfirmWarning");
        for (int i = 0; i < buttons.Length; i++)
        {
            Run("click LevelSelectUIPanel " + buttons[i]);
            // After the gift is taken, each button opens only its own panel. All but the sign-in
            // panel start with their first child below full scale, popping in.
            Assert.Equal(new[] { panels[i] }, panels.Where(Active));
            Assert.True(i == 5 || Find(panels[i]).transform.GetChild(0).localScale.x < 1); // popping in
        }
        Run("click LevelSelectUIPanel QuitButtonPressed");
        Assert.Equal("MainMenu", Scene);
    }

    [Fact]
    public void BonusStages_OpenByMilestoneAndPlayAsEndless()
    {
        Stars(90, 1);
        PlainMap();
        Run("click LevelSelectUIPanel EndlessLevelButtonPressed");
        // One star on level 90 opens bonus stage 3 and leaves stage 4 locked.
        Assert.True(Get<Button>("BonusStage3").interactable && !Active("Level3Lock"));
        Assert.False(Get<Button>("BonusStage4").interactable || !Active("Level4Lock"));
        Run("click ParkourSelectorPanel ClosePanel", "wait 0.2");
        Assert.False(Active("ParkourSelectorPanel"));
        // Pressing play on locked stage 4 stays on the map.
        Run("click LevelSelectUIPanel EndlessLevelButtonPressed", "click ParkourSelectorPanel PlayButtonPressed BonusStage4");
        Assert.Equal("SelectLevelScene", Scene);
        Run("click ParkourSelectorPanel PlayButtonPressed BonusStage3");
        Assert.Equal("BonusStage3", Scene);
        Assert.True(GameManager.Instance.isEndlessLevel);
        Assert.Null(Find("ScoreBarPanel")); // no star times to mark
    }

    [Fact]
    public void RateUs_AnimatesAndRatingOpensStorePage()
    {
        // The gift is taken today but the game is unrated, so the rate-us panel shows on this
        // visit.
        Pref(LASTGIFTDAY, Today); // not rated: offered on this visit
        Load("SelectLevelScene");
        Run("wait 0.1");
        // At 0.1 s the rate button has grown to between 1.05 and 1.15, and at 0.25 s the panel's
        // animation shows LivesEnd_3.
        Assert.InRange(Find("RateUsButton").transform.localScale.x, 1.05f, 1.15f);
        Run("wait 0.15");
        Assert.Equal("LivesEnd_3", Get<Image>("RateUsAnim").sprite.name);
        Run("click RateUsPanel RateUsButtonPressed");
        Assert.StartsWith("market://", Application.lastOpenedURL);
        Assert.Equal(1, Pref(ISRATED));
        Assert.False(Active("RateUsPanel"));
    }

    [Fact]
    public void Avatar_BobsUpAndDown()
    {
        PlainMap();
        // The top of the bob is the avatar's resting height, 0.75 above level 1's tile.
        float top = Position("Level1").y + 0.75f;
        Transform image = EngineHost.AllObjects.Single(o => o.GetComponent<PlayerAvatarAnimator>() != null).transform;
        Run("wait 0.6");
        List<float> heights = new List<float>();
        // Ninety frames of 1/60 s give 1.5 s of bobbing. The lowest point is 0.05 below the top.
        for (int frame = 0; frame < 90; frame++)
        {
            EngineHost.Frame();
            heights.Add(image.position.y);
        }
        Assert.Equal(top, heights.Max(), 0.005);
        Assert.Equal(top - 0.05, heights.Min(), 0.005);
    }

    [Fact]
    public void MainMenu_CloudLayersDriftBackAndForth()
    {
        Load("MainMenu");
        string[] layers = { "TopClouds", "MiddleClouds", "BottomClouds" };
        // The min and max arrays start at 0, which lies inside each swing.
        float[] min = new float[3], max = new float[3];
        // The loop steps 40 seconds of 1/60 s frames, so each layer reaches both ends of its
        // drift.
        for (int frame = 0; frame < 40 * 60; frame++)
        {
            EngineHost.Frame();
            for (int i = 0; i < 3; i++)
            {
                min[i] = System.Math.Min(min[i], Position(layers[i]).x);
                max[i] = System.Math.Max(max[i], Position(layers[i]).x);
            }
        }
        // Each layer swings by half its overhang either side of centre. For TopClouds that is (8 -
        // 5.625) / 2 ≈ 1.19.
        float[] overhang = { 8 - 5.625f, 9 - 5.625f, 10 - 5.625f };
        for (int i = 0; i < 3; i++)
        {
            Assert.Equal(overhang[i] / 2, max[i], 0.01);
            Assert.Equal(-overhang[i] / 2, min[i], 0.01);
        }
    }
}
