/*
 * Builds each scene in code when the engine asks for it by name: the map with its 120 level
 * objects and popups, each level or bonus stage with its play objects and in-game panels, and the
 * main menu. Register hands the named builders and a resolver to SceneManager. The builders create
 * objects through small helpers that name, parent, activate and add a component in one call. Names
 * matter, since the tap and click commands find objects by name, and the game's component fields
 * are filled with the created objects. Popups come from Panel, hidden, with a Content child first.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The game's scenes, built in code as the editor would load them: objects named as the scripts look
/// them up, inspector fields filled, blank placeholder sprites with sizes. The game's own managers are
/// not built here: the game makes them.
/// </summary>
public static class Scenes
{
    public const int LevelCount = 120;

    public static void Register()
    {
        SceneManager.Register("SelectLevelScene", SelectLevelScene);
        SceneManager.Register("MainMenu", MainMenu);
        // The resolver answers for any other name, giving a builder for a level or bonus stage or
        // null for an unknown name. Only names starting with 'Level' pass true, so levels get a
        // score bar and bonus stages do not. The cast gives the conditional a delegate type, which
        // a lambda and a bare null lack on their own.
        SceneManager.Register(name => IsLevelScene(name) ? () => LevelScene(name.StartsWith("Level")) : (Action)null);
    }

    // Level1..Level120, and the bonus stages that the bonus-stage buttons name.
    private static bool IsLevelScene(string name)
    {
        int level;
        // Substring(5) drops 'Level', so 'Level7' gives 7 and passes, while 'Level0', 'Level121'
        // and 'LevelX' fail. The bonus stage names are the same as the button names under the
        // parkour selector.
        return (name.StartsWith("Level") && int.TryParse(name.Substring(5), out level) && level >= 1 && level <= LevelCount)
            || name == "BonusStage2" || name == "BonusStage3" || name == "BonusStage4";
    }

    private static void SelectLevelScene()
    {
        // The camera is made first and shared: the manager keeps it both as mainCam and through
        // the TouchCamera added to it.
        GameObject cam = MainCamera();
        SelectLevelManager manager = Add<SelectLevelManager>("SelectLevelManager", null);
        LevelSelectUIManager ui = Add<LevelSelectUIManager>("LevelSelectUIPanel", null);
        manager.touchCamera = cam.AddComponent<TouchCamera>();
        manager.mainCam = cam;
        manager.levelSelectUIManager = ui;

        // Twelve backgrounds of 5.625 by 10 units, which is the view of a size-5 orthographic
        // camera on a 9:16 screen. They are not positioned here.
        manager.bg = new GameObject[12];
        for (int i = 0; i < manager.bg.Length; i++)
        {
            manager.bg[i] = Art("Background" + (i + 1), null, Sprite.Create("MapBackground", 5.625f, 10));
        }

        // These three sprites are created once and shared by all 120 levels.
        Sprite normal = Sprite.Create("NormalLevel", 1, 1);
        Sprite bonus = Sprite.Create("BonusLevel", 1, 1);
        Sprite boss = Sprite.Create("BossLevel", 1.4f, 1.4f);
        // Each level is an object named Level1 to Level120, the name the tap command looks up. It
        // has the SelectableLevel tag, a collider, an image, a text, and three stars that start
        // hidden under Stars.
        for (int n = 1; n <= LevelCount; n++)
        {
            GameObject level = Obj("Level" + n, null);
            level.tag = "SelectableLevel";
            level.AddComponent<BoxCollider>();
            // Levels wind along a path. Level 1 sits at x = sin(0.8) * 1.5 ≈ 1.08, y = -3, and
            // each next level is 0.95 higher, so level 120 is at y = -3 + 119 * 0.95 = 110.05.
            level.transform.position = new Vector3(Mathf.Sin(n * 0.8f) * 1.5f, -3 + (n - 1) * 0.95f, 0);
            SingleLevelManager single = level.AddComponent<SingleLevelManager>();
            single.levelImage = Add<SpriteRenderer>("LevelImage", level);
            single.normalLevelImage = normal;
            single.bonusLevelImage = bonus;
            single.bossLevelImage = boss;
            single.starsImage = Obj("Stars", level);
            single.star1 = Obj("Star1", single.starsImage, false);
            single.star2 = Obj("Star2", single.starsImage, false);
            single.star3 = Obj("Star3", single.starsImage, false);
            single.levelText = Add<TextMesh>("LevelText", level);
        }

        // The avatar's image bobs inside the avatar, which walks between levels.
        manager.playerAvatar = Obj("PlayerAvatar", null);
        Art("AvatarImage", manager.playerAvatar, Sprite.Create("Avatar", 0.6f, 0.6f)).AddComponent<PlayerAvatarAnimator>();
        // The gift circle starts hidden. Its component gets the manager, which
        // CollectGiftButtonPressed uses to store the random gift type and grant it.
        manager.DailyGift = Obj("DailyGift", null, false);
        manager.DailyGift.AddComponent<DailyGiftCircle>().selectLevelManager = manager;
        Button("CollectGiftButton", manager.DailyGift);

        // The UI manager's own object serves as canvas, and every map button, text and popup below
        // is placed under it.
        GameObject canvas = ui.gameObject;
        ui.selectLevelManager = manager;
        ui.whiteFadeOutGroup = Add<CanvasGroup>("WhiteFadeOut", canvas);
        // The white fade starts fully clear.
        ui.whiteFadeOutGroup.alpha = 0;
        ui.settingsButton = Button("SettingsButton", canvas);
        ui.marketButton = Button("MarketButton", canvas);
        ui.parkourButton = Button("ParkourButton", canvas);
        ui.avatarLocaterButton = Button("AvatarLocaterButton", canvas);
        ui.purchaseLifeButton = Button("PurchaseLifeButton", canvas);
        ui.currentLifeInfoText = Add<Text>("CurrentLifeInfo", canvas);
        ui.currentLife = Add<Text>("CurrentLife", canvas);
        ui.currentGem = Add<Text>("CurrentGem", canvas);
        // QuitButton has no field and is reached only by name, as with other buttons made without
        // one.
        Button("QuitButton", canvas);

        ui.selectLevelSettings = Add<SettingsPanel>("Settings", canvas);
        // The sign-in panel is a child of the canvas, not of Settings; the settings component only
        // refers to it.
        ui.selectLevelSettings.signinSettingsPanel = Panel("SigninSettingsPanel", canvas);
        Button("SignInButton", ui.selectLevelSettings.signinSettingsPanel);
        // Starts hidden, but as a plain object without the Content child that Panel adds.
        ui.customLeaderBoardButtons = Obj("CustomLeaderBoardButtons", canvas, false);
        Button("InviteButton", ui.customLeaderBoardButtons);
        Button("SendLifeButton", ui.customLeaderBoardButtons);
        Button("CollectLivesButton", ui.customLeaderBoardButtons);
        ui.leaderBoardPanel = Panel("LeaderBoardPanel", canvas);

        ui.confirmLevelEntrancePanel = Panel("ConfirmLevelEntrancePanel", canvas);
        ui.confirmLevelText = Add<Text>("ConfirmLevelText", ui.confirmLevelEntrancePanel);
        // A Use and a Buy button for each of the three spells, for example UseFireBall and
        // FireBallBuy.
        foreach (string spell in new[] { "FireAmmo", "FireBall", "SlowDown" })
        {
            Button("Use" + spell, ui.confirmLevelEntrancePanel);
            Button(spell + "Buy", ui.confirmLevelEntrancePanel);
        }
        Button("PlayButton", ui.confirmLevelEntrancePanel);

        ui.notEnoughStarsPanel = Panel("NotEnoughStarsPanel", canvas);
        ui.notEnoughStarsLevelText = Add<Text>("NotEnoughStarsLevelText", ui.notEnoughStarsPanel);
        ui.notEnoughStarsInfoText = Add<Text>("NotEnoughStarsInfoText", ui.notEnoughStarsPanel);

        ui.marketPanel = Panel("MarketPanel", canvas);
        // The component goes on the panel before SpellMarket runs, since SpellMarket fetches it
        // with GetComponent; the gem market below follows the same order.
        ui.marketPanel.AddComponent<SpellMarketManager>().levelSelectUIManager = ui;
        SpellMarket(ui.marketPanel);

        ui.purchaseGemPanel = Panel("PurchaseGemPanel", canvas);
        ui.purchaseGemPanel.AddComponent<GemMarketManager>().levelSelectUIManager = ui;
        GemMarket(ui.purchaseGemPanel);

        ui.purchaseLifePanel = Panel("PurchaseLifePanel", canvas);
        LifeMarketManager lifeMarket = ui.purchaseLifePanel.AddComponent<LifeMarketManager>();
        lifeMarket.levelSelectUIManager = ui;
        // The map's life market also knows the select-level manager, while the in-level one gets
        // only the in-game UI manager.
        lifeMarket.selectLevelManager = manager;
        LifeMarket(lifeMarket);

        ui.rateUsPanel = Panel("RateUsPanel", canvas);
        RateUsPanel rateUs = ui.rateUsPanel.AddComponent<RateUsPanel>();
        rateUs.levelSelectUIManager = ui;
        rateUs.animImage = Add<Image>("RateUsAnim", ui.rateUsPanel);
        rateUs.rateUsButton = Button("RateUsButton", ui.rateUsPanel);

        ui.doubleGiftPanel = Panel("DoubleGiftPanel", canvas);
        ui.gainedGiftImage = Add<Image>("GainedGiftImage", ui.doubleGiftPanel);
        ui.watchAdButton = Button("WatchAdButton", ui.doubleGiftPanel);
        ui.packageGainedGift = Obj("PackageGainedGift", ui.doubleGiftPanel, false);
        ui.packageGainedEffects = Obj("PackageGainedEffects", ui.doubleGiftPanel, false);
        Button("CloseButton", ui.doubleGiftPanel);

        ui.parkourSelectorPanel = Panel("ParkourSelectorPanel", canvas);
        ParkourSelector parkour = ui.parkourSelectorPanel.AddComponent<ParkourSelector>();
        parkour.levelSelectUIManager = ui;
        // GetChild(0) is the Content child that Panel created, so the bonus stage buttons, texts
        // and locks all go inside it.
        parkour.panelParent = ui.parkourSelectorPanel.transform.GetChild(0).gameObject;
        // The buttons are named after the bonus stage scenes, and GetComponent turns each returned
        // object into its Button.
        parkour.level2Button = Button("BonusStage2", parkour.panelParent).GetComponent<Button>();
        parkour.level3Button = Button("BonusStage3", parkour.panelParent).GetComponent<Button>();
        parkour.level4Button = Button("BonusStage4", parkour.panelParent).GetComponent<Button>();
        parkour.level2RequiredText = Add<Text>("Level2RequiredText", parkour.panelParent);
        parkour.level3RequiredText = Add<Text>("Level3RequiredText", parkour.panelParent);
        parkour.level4RequiredText = Add<Text>("Level4RequiredText", parkour.panelParent);
        parkour.level2Text = Obj("Level2Text", parkour.panelParent);
        parkour.level3Text = Obj("Level3Text", parkour.panelParent);
        parkour.level4Text = Obj("Level4Text", parkour.panelParent);
        parkour.level2Lock = Obj("Level2Lock", parkour.panelParent);
        parkour.level3Lock = Obj("Level3Lock", parkour.panelParent);
        parkour.level4Lock = Obj("Level4Lock", parkour.panelParent);
    }

    // A bonus stage has no star times, so no score bar.
    private static void LevelScene(bool withScoreBar)
    {
        // The level camera gets ZoomCameraToArmadillo, and the ball below gets
        // ZoomArmadilloToCamera.
        GameObject cam = MainCamera();
        cam.AddComponent<ZoomCameraToArmadillo>();

        GameObject ball = Art("Ball", null, Sprite.Create("Ball", 0.3f, 0.3f));
        // The ball starts at (0.5, -3). Its BallController gets the ball's own SpriteRenderer, and
        // its Awake stores it on GameManager.Instance, where ActivateBonus reaches it to slow the
        // ball.
        ball.transform.position = new Vector3(0.5f, -3, 0);
        ball.AddComponent<BallController>().ballRenderer = ball.GetComponent<SpriteRenderer>();
        ball.AddComponent<ZoomArmadilloToCamera>();

        GameObject armadillo = Art("Armadillo", null, Sprite.Create("Armadillo", 1.5f, 1.5f));
        ArmadilloTouch armadilloTouch = armadillo.AddComponent<ArmadilloTouch>();
        // The Animator is made on the armadillo itself and given to ArmadilloTouch. The
        // TouchRecognizer on the same object is wired to that ArmadilloTouch.
        armadilloTouch.armadilloAnimator = armadillo.AddComponent<Animator>();
        armadillo.AddComponent<TouchRecognizer>().armTouch = armadilloTouch;

        InGameAnims anims = Add<InGameAnims>("InGameAnims", null);
        // The won and skate animators live on hidden children of the InGameAnims object.
        anims.armGameWonAnim = Add<Animator>("ArmGameWonAnim", anims.gameObject, false);
        anims.armSkateAnim = Add<Animator>("ArmSkateAnim", anims.gameObject, false);
        // Records a length of 1.5 for the ArmSkateAnim state.
        anims.armSkateAnim.stateLengths["ArmSkateAnim"] = 1.5f;
        // These two get no fields filled; their Awake stores each on GameManager.Instance.
        Add<BonusManager>("BonusManager", null);
        Add<BonusLevelManager>("BonusLevelManager", null);

        InGameUIManager ui = Add<InGameUIManager>("InGameUIManager", null);
        GameObject canvas = ui.gameObject;

        ui.spellSelectionPanel = Panel("SpellSelectionPanel", canvas);
        SpellSelectionPanel spells = ui.spellSelectionPanel.AddComponent<SpellSelectionPanel>();
        spells.inGameUIManager = ui;
        // Each stock text sits under its own stock object, which is created inline and kept only
        // as the text's parent.
        spells.fireAmmoSpellText = Add<Text>("FireAmmoText", Obj("FireAmmoStock", ui.spellSelectionPanel));
        spells.fireBallSpellText = Add<Text>("FireBallText", Obj("FireBallStock", ui.spellSelectionPanel));
        spells.slowDownSpellText = Add<Text>("SlowDownText", Obj("SlowDownStock", ui.spellSelectionPanel));
        spells.fireAmmoBuy = Button("FireAmmoBuy", ui.spellSelectionPanel);
        spells.fireBallBuy = Button("FireBallBuy", ui.spellSelectionPanel);
        spells.slowDownBuy = Button("SlowDownBuy", ui.spellSelectionPanel);
        // The spell buttons have no field and are reached by name.
        Button("FireAmmo", ui.spellSelectionPanel);
        Button("FireBall", ui.spellSelectionPanel);
        Button("SlowDown", ui.spellSelectionPanel);

        ui.marketPanel = Panel("MarketPanel", canvas);
        ui.marketPanel.AddComponent<SpellMarketManager>().inGameUIManager = ui;
        SpellMarket(ui.marketPanel);

        ui.purchaseGemPanel = Panel("PurchaseGemPanel", canvas);
        ui.purchaseGemPanel.AddComponent<GemMarketManager>().inGameUIManager = ui;
        GemMarket(ui.purchaseGemPanel);

        ui.purchaseLifePanel = Panel("PurchaseLifePanel", canvas);
        LifeMarketManager lifeMarket = ui.purchaseLifePanel.AddComponent<LifeMarketManager>();
        lifeMarket.inGameUIManager = ui;
        LifeMarket(lifeMarket);

        // The pause panel starts hidden and holds the life texts and two sliders. Each slider is
        // 200 by 60 with an 80 by 60 knob, and the sound slider sits 100 below the music slider.
        PausePanel pause = Panel("PausePanel", canvas).AddComponent<PausePanel>();
        pause.pausePanelCurrentLifeInfoText = Add<Text>("PauseLifeInfo", pause.gameObject);
        pause.pausePanelCurrentLifeText = Add<Text>("PauseLife", pause.gameObject);
        pause.musicSlider = Rect("MusicSlider", pause.gameObject, 200, 60);
        pause.musicSliderImage = Rect("MusicKnob", pause.gameObject, 80, 60);
        pause.soundSlider = Rect("SoundSlider", pause.gameObject, 200, 60);
        pause.soundSliderImage = Rect("SoundKnob", pause.gameObject, 80, 60);
        pause.soundSlider.transform.localPosition = new Vector3(0, -100, 0);

        // Only levels pass true, so bonus stages get no ScoreBarPanel object at all.
        if (withScoreBar)
        {
            ScoreBarPanel scoreBar = Add<ScoreBarPanel>("ScoreBarPanel", canvas);
            // The bar is a 40 by 400 rect. Star1Limit sits 200 below its parent's center, half the
            // bar's height, while the other two limits stay at the origin.
            scoreBar.bonusBar = Rect("BonusBar", scoreBar.gameObject, 40, 400).GetComponent<RectTransform>();
            scoreBar.bonusBarImage = Add<Image>("BonusBarFill", scoreBar.gameObject);
            scoreBar.bonusBarSparkle = Obj("BonusBarSparkle", scoreBar.gameObject);
            scoreBar.star1Limit = Obj("Star1Limit", scoreBar.gameObject);
            scoreBar.star1Limit.transform.localPosition = new Vector3(0, -200, 0);
            scoreBar.star2Limit = Obj("Star2Limit", scoreBar.gameObject);
            scoreBar.star3Limit = Obj("Star3Limit", scoreBar.gameObject);
        }

        TutorialPanel tutorial = Add<TutorialPanel>("TutorialPanel", canvas);
        tutorial.tutorialImage = Add<Image>("TutorialImage", tutorial.gameObject);
        // Four tutorial sprites of 4 by 3 units, Tutorial_0 to Tutorial_3.
        tutorial.tutorialImages = new Sprite[4];
        for (int i = 0; i < tutorial.tutorialImages.Length; i++)
        {
            tutorial.tutorialImages[i] = Sprite.Create("Tutorial_" + i, 4, 3);
        }

        ui.giftGainedPanel = Panel("GiftGainedPanel", canvas);
        // This WatchAdButton is also given to the game-won component below, so both refer to one
        // button.
        ui.giftWatchAdButton = Button("WatchAdButton", ui.giftGainedPanel);
        Button("ContinueButton", ui.giftGainedPanel);

        // Hidden, but made with Obj rather than Panel, so it has no Content child.
        ui.gameWonPanel = Obj("GameWonPanel", canvas, false);
        GameWonExecutions won = ui.gameWonPanel.AddComponent<GameWonExecutions>();
        won.watchAdButton = ui.giftWatchAdButton;
        won.whiteOutGroup = Add<CanvasGroup>("WhiteOut", won.gameObject);
        won.whiteOutGroup.alpha = 0;
        won.gameWonAnimGroup = Add<CanvasGroup>("GameWonAnimGroup", won.gameObject);
        won.passingBgColor = Add<Image>("PassingBg", won.gameObject);
        // Each star is a hidden child of its own slot. The slot, reached as the star's parent,
        // carries the particle system for that star.
        won.star1 = Obj("Star1", Obj("StarSlot1", won.gameObject), false);
        won.star2 = Obj("Star2", Obj("StarSlot2", won.gameObject), false);
        won.star3 = Obj("Star3", Obj("StarSlot3", won.gameObject), false);
        won.star1Placed = won.star1.transform.parent.gameObject.AddComponent<ParticleSystem>();
        won.star2Placed = won.star2.transform.parent.gameObject.AddComponent<ParticleSystem>();
        won.star3Placed = won.star3.transform.parent.gameObject.AddComponent<ParticleSystem>();
        won.levelCompleteImage = Obj("LevelCompleteImage", won.gameObject);
        won.levelCompleteTimeLabel = Obj("LevelCompleteTimeLabel", won.gameObject);
        won.levelCompleteTimeText = Add<Text>("LevelCompleteTimeText", won.levelCompleteTimeLabel);
        won.leaderBoard = Panel("LeaderBoard", won.gameObject);
        // The leaderboard inside the won panel is a popup of its own and carries a UserChecker.
        won.leaderBoard.AddComponent<UserChecker>();
        won.starBg = Obj("StarBg", won.gameObject, false);
        won.gameWonBg = Obj("GameWonBg", won.gameObject);
        Button("ConfirmButton", won.gameObject);
    }

    private static void MainMenu()
    {
        // The camera is only created; the menu keeps no reference to it.
        MainCamera();
        MainMenuAnimations menu = Add<MainMenuAnimations>("MainMenuAnimations", null);
        menu.mainBgImage = Art("Background", menu.gameObject, Sprite.Create("MenuBackground", 5.625f, 10)).GetComponent<SpriteRenderer>();
        // The background and three cloud layers are children of the menu object. Each cloud layer
        // is kept both as object and as renderer. The layers are 8, 9 and 10 units wide, with
        // times of 10, 14 and 18.
        menu.topClouds = Art("TopClouds", menu.gameObject, Sprite.Create("TopClouds", 8, 2));
        menu.topCloudImage = menu.topClouds.GetComponent<SpriteRenderer>();
        menu.topCloudAnimTime = 10;
        menu.middleClouds = Art("MiddleClouds", menu.gameObject, Sprite.Create("MiddleClouds", 9, 2));
        menu.middleCloudImage = menu.middleClouds.GetComponent<SpriteRenderer>();
        menu.middleCloudAnimTime = 14;
        menu.bottomClouds = Art("BottomClouds", menu.gameObject, Sprite.Create("BottomClouds", 10, 2));
        menu.bottomCloudImage = menu.bottomClouds.GetComponent<SpriteRenderer>();
        menu.bottomCloudAnimTime = 18;
    }

    // The three spell packs, the custom mix and its buttons.
    private static void SpellMarket(GameObject panel)
    {
        // Expects the SpellMarketManager to be on the panel already, as both scenes add it just
        // before calling.
        SpellMarketManager market = panel.GetComponent<SpellMarketManager>();
        market.pack1Quantitiy = Add<Text>("Pack1Quantity", panel);
        market.pack1Price = Add<Text>("Pack1Price", panel);
        market.pack2Quantitiy = Add<Text>("Pack2Quantity", panel);
        market.pack2Price = Add<Text>("Pack2Price", panel);
        market.pack3Quantitiy = Add<Text>("Pack3Quantity", panel);
        market.pack3Price = Add<Text>("Pack3Price", panel);
        market.fireAmmoCustomQuantity = Add<Text>("FireAmmoCustomQuantity", panel);
        market.fireBallCustomQuantity = Add<Text>("FireBallCustomQuantity", panel);
        market.slowDownCustomQuantity = Add<Text>("SlowDownCustomQuantity", panel);
        market.customPrice = Add<Text>("CustomPrice", panel);
        // Buttons with no field, reached by name: three pack buttons, BuyCustom, an increase and a
        // decrease for each spell, and CancelButton, eleven in all.
        foreach (string name in new[] { "Pack1Button", "Pack2Button", "Pack3Button", "BuyCustom", "IncFireAmmo", "IncFireBall",
            "IncSlowDown", "DecFireAmmo", "DecFireBall", "DecSlowDown", "CancelButton" })
        {
            Button(name, panel);
        }
    }

    private static void GemMarket(GameObject panel)
    {
        // Like SpellMarket, this needs the GemMarketManager added to the panel first.
        GemMarketManager market = panel.GetComponent<GemMarketManager>();
        market.restorePurchaseButton = Button("RestorePurchaseButton", panel);
        market.gemPack1PriceText = Add<Text>("GemPack1Price", panel);
        market.gemPack1QuantityText = Add<Text>("GemPack1Quantity", panel);
        market.gemPack2PriceText = Add<Text>("GemPack2Price", panel);
        market.gemPack2QuantityText = Add<Text>("GemPack2Quantity", panel);
        // Packs 7 and 8 have price texts only, while packs 1 and 2 also have quantity texts.
        market.gemPack7PriceText = Add<Text>("GemPack7Price", panel);
        market.gemPack8PriceText = Add<Text>("GemPack8Price", panel);
        Button("Pack1Button", panel);
        Button("Pack2Button", panel);
        market.pack7Button = Button("Pack7Button", panel).GetComponent<Button>();
        market.pack8Button = Button("Pack8Button", panel).GetComponent<Button>();
        market.pack7MiniButton = Button("Pack7MiniButton", panel).GetComponent<Button>();
        market.pack8MiniButton = Button("Pack8MiniButton", panel).GetComponent<Button>();
        // The purchased marks for packs 7 and 8 start hidden.
        market.pack7PurchasedImage = Obj("Pack7PurchasedImage", panel, false);
        market.pack8PurchasedImage = Obj("Pack8PurchasedImage", panel, false);
        Button("BackButton", panel);
    }

    private static void LifeMarket(LifeMarketManager market)
    {
        market.neededGemToFullLife = Add<Text>("NeededGemToFullLife", market.gameObject);
        // Pack1Button is made as a CanvasGroup object and then given a Button, so it can be faded
        // through the group and still be clicked by name.
        market.purchaseLifePanelPack1CanvasGroup = Add<CanvasGroup>("Pack1Button", market.gameObject);
        market.purchaseLifePanelPack1CanvasGroup.gameObject.AddComponent<Button>();
        Button("Pack2Button", market.gameObject);
    }

    private static GameObject MainCamera()
    {
        // Camera.main finds cameras by the MainCamera tag, which ToScreen relies on. Size 5 shows
        // 10 units of height, and z -10 puts the camera in front of objects at z 0.
        GameObject cam = Obj("MainCamera", null);
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>().orthographicSize = 5;
        cam.transform.position = new Vector3(0, 0, -10);
        return cam;
    }

    /// <summary>
    /// The object is parented before its active state is set. active defaults to true; false leaves
    /// the object hidden until the game shows it.
    /// </summary>
    private static GameObject Obj(string name, GameObject parent, bool active = true)
    {
        GameObject gameObject = new GameObject(name);
        if (parent != null)
        {
            gameObject.transform.SetParent(parent.transform);
        }
        gameObject.SetActive(active);
        return gameObject;
    }

    /// <summary>
    /// Creates the object through Obj and returns the added component, so callers reach the object
    /// through its gameObject.
    /// </summary>
    private static T Add<T>(string name, GameObject parent, bool active = true) where T : Component
    {
        return Obj(name, parent, active).AddComponent<T>();
    }

    // A popup starts hidden; its first child is the content that pops in.
    private static GameObject Panel(string name, GameObject parent)
    {
        // Content is created right after the panel, so it is child 0, the child that the parkour
        // selector's panelParent is taken from.
        GameObject panel = Obj(name, parent, false);
        Obj("Content", panel);
        return panel;
    }

    private static GameObject Button(string name, GameObject parent)
    {
        // Returns the object, not the Button; callers that need the Button call GetComponent.
        return Add<Button>(name, parent).gameObject;
    }

    private static GameObject Art(string name, GameObject parent, Sprite sprite)
    {
        SpriteRenderer renderer = Add<SpriteRenderer>(name, parent);
        renderer.sprite = sprite;
        return renderer.gameObject;
    }

    private static GameObject Rect(string name, GameObject parent, float width, float height)
    {
        RectTransform rect = Add<RectTransform>(name, parent);
        // Sets only the size, with the rect's origin at 0, 0.
        rect.rect = new Rect(0, 0, width, height);
        return rect.gameObject;
    }
}
