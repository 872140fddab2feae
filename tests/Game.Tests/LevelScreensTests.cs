/*
 * Exercises the screens shown in a level and after it. Tests open them with
 * csGameManager.DisplayMenu or with a level end, then feed input through the test engine. Press,
 * MoveTo and Release build drags: each one sets the mouse position with y flipped by
 * Screen.height, so callers pass top-down coordinates that match sprites' ScreenPosition, and each
 * runs one frame. Pause, LevelEnds and Results bring a test to a known screen. Expected values
 * come from game state set before the screen opens, such as crystals earned and LevelData entries
 * keyed "L" plus the level number.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static LevelFlowTests;

// The sprite-menu game's screens in a level and after it: HUD and its enemy pointers, the prologue
// HUD, the pause menu with help and customization, and the result screens (jobs A18-A25).
public class LevelScreensTests : EngineTest
{
    static void Press(float x, float y)
    {
        // Mouse0 stays held from here until Release, so every MoveTo in between is a frame of the
        // same drag.
        Input.SetMousePosition(new Vector3(x, Screen.height - y, 0f));
        Input.SetKey(KeyCode.Mouse0, true);
        Engine.Step();
    }

    static void MoveTo(float x, float y)
    {
        Input.SetMousePosition(new Vector3(x, Screen.height - y, 0f));
        Engine.Step();
    }

    static void Release()
    {
        Input.SetKey(KeyCode.Mouse0, false);
        Engine.Step();
    }

    /// <summary>
    /// Compares each field to two decimal places, since the pointer rects come from float
    /// arithmetic and can miss exact equality.
    /// </summary>
    static void Near(Rect expected, Rect actual)
    {
        Assert.Equal(expected.x, actual.x, 2);
        Assert.Equal(expected.y, actual.y, 2);
        Assert.Equal(expected.width, actual.width, 2);
        Assert.Equal(expected.height, actual.height, 2);
    }

    // In the prologue's first level after its intro card: its pause button opens the pause menu.
    static void Pause()
    {
        LevelFlowTests.Boot();
        csGameManager.CurrentChapter = 0;
        csGameManager.CurrentLevel = 1;
        // NeedsIntro false skips the intro card. GameplayActive true lets the pause button
        // respond; the prologue test shows that a pause tap does nothing while it is false.
        PrologueHUD.NeedsIntro = false;
        csGameManager.GameplayActive = true;
        csGameManager.DisplayMenu("PrologueHUD");
        Engine.Run(1.6f);
        Tap(PrologueHUD.Pause);
        Assert.Equal("PauseMenu", Menu());
    }

    [Fact]
    public void HUDSteersByTheJoystickFadesAndShowsWhatWasFound()
    {
        LevelFlowTests.Boot();
        csGameManager.DisplayMenu("HUD");
        // The drag starts at (300, 400) and moves in 10 px steps to 350. DFocus keeps the press
        // point, DTouch the latest point, and a 50 px offset gives DMagnitude 0.5 here.
        Press(300f, 400f);
        for (int x = 310; x <= 350; x += 10)
            MoveTo(x, 400f);
        Assert.Equal(new Vector2(300f, 400f), csGameManager.DFocus);
        Assert.Equal(new Vector2(350f, 400f), csGameManager.DTouch);
        Assert.Equal(0.5f, csGameManager.DMagnitude, 4);
        Assert.Equal(0.6f, HUD.Joystick.Alpha);
        // The 64 px joystick is centred on the focus: 300 - 32 = 268 and 400 - 32 = 368.
        Assert.Equal(new Rect(268f, 368f, 64f, 64f), HUD.Joystick.ScreenPosition);
        // ContinueMoving holds for 0.3 s after the last move and is off by 0.4 s.
        Engine.Run(0.3f);
        Assert.True(csGameManager.ContinueMoving);
        Engine.Run(0.1f);
        Assert.False(csGameManager.ContinueMoving);
        Release();
        Assert.Equal(0f, HUD.Joystick.ScreenPosition.width);

        // Under PathDrawing the drag leaves DTouch at the joystick's last point (350, 400).
        csGameManager.ControlScheme = csGameManager.ControlSchemes.PathDrawing;
        Press(600f, 300f);
        MoveTo(650f, 300f);
        Release();
        Assert.Equal(new Vector2(350f, 400f), csGameManager.DTouch);

        // With LevelFadeAlpha 0.5 the Fader covers the whole 1024×768 screen. FoundCrystal sets
        // xmGameData.getCrystal, and Present reaches scale 1 within 1.1 s.
        csGameManager.LevelFadeAlpha = 0.5f;
        HUD.FoundCrystal();
        HUD.FoundPresent();
        Engine.Run(1.1f);
        Assert.Equal(new Rect(0f, 0f, 1024f, 768f), HUD.Fader.ScreenPosition);
        Assert.True(Drawn(HUD.Fader));
        Assert.True(xmGameData.getCrystal);
        Assert.Equal(1f, HUD.Present.Scale);
        Assert.True(Drawn(HUD.Present));
    }

    [Fact]
    public void AnEnemyPointerSitsOnTheScreenEdgeTowardAHiddenEnemyNearBy()
    {
        LevelFlowTests.Boot();
        csGameManager.DisplayMenu("HUD");
        Transform player = new GameObject("Player").transform;
        GameObject enemy = new GameObject("Enemy");
        enemy.AddComponent<MeshRenderer>();
        enemy.transform.position = new Vector3(0f, 0f, 50f);
        Rect up = new Rect(0, 0, 40, 20), down = new Rect(40, 0, 40, 20), left = new Rect(80, 0, 20, 40), right = new Rect(100, 0, 20, 40);
        // The player sits at the origin. The four rects are the arrow's texture regions, one for
        // each edge direction.
        HUDPointer pointer = new HUDPointer(SpriteCollection.AddLayer(), null, enemy.transform, player, up, down, left, right);
        HUD.EnemyPointers.Add(pointer);
        Engine.Step();
        // The enemy 50 units ahead gets the down arrow, centred on the top edge at 512 - 40/2 =
        // 492. Its alpha falls with squared distance: 1 - 2500/5400.
        Assert.Equal(down, pointer.Arrow.TexturePosition);
        Near(new Rect(492f, 0f, 40f, 20f), pointer.Arrow.ScreenPosition);
        Assert.Equal(1f - 2500f / 5400f, pointer.Arrow.Alpha, 4);

        enemy.transform.position = new Vector3(-30f, 0f, 0f);
        Engine.Step();
        // At x = -30 the right arrow sits on the left edge at y = 768/2 - 40/2 = 364.
        Assert.Equal(right, pointer.Arrow.TexturePosition);
        Near(new Rect(0f, 364f, 20f, 40f), pointer.Arrow.ScreenPosition);
        // At (60, 0, -60) the squared distance is 3600 + 3600 = 7200, past 5400, and the alpha is
        // 0.
        enemy.transform.position = new Vector3(60f, 0f, -60f);
        Engine.Step();
        Assert.Equal(0f, pointer.Arrow.Alpha);

        enemy.transform.position = new Vector3(0f, 0f, 50f);
        // With a Camera in the scene, the enemy that drew an arrow before gets alpha 0. Leaving
        // the HUD for "NONE" clears the arrow.
        new GameObject("Camera").AddComponent<Camera>();
        Engine.Step();
        Assert.Equal(0f, pointer.Arrow.Alpha);
        csGameManager.DisplayMenu("NONE");
        Assert.Null(pointer.Arrow);
    }

    [Fact]
    public void PrologueHUDShowsItsIntroCardThenATooltipSteersAndPauses()
    {
        LevelFlowTests.Boot();
        csGameManager.CurrentChapter = 0;
        csGameManager.CurrentLevel = 1;
        csGameManager.DisplayMenu("PrologueHUD");
        // Level 1 opens on its intro card with the Test1 title, and the Fader is at 0.9 after 1 s.
        Assert.True(PrologueHUD.IsIntro);
        Assert.Equal(GUIAtlas.Prologue2Atlas_TEXT_Test1, PrologueHUD.IntroTitle.TexturePosition);
        Engine.Run(1f);
        Assert.Equal(0.9f, PrologueHUD.Fader.Alpha);
        // A tap at 1 s leaves the card; one at 1.5 s closes it and clears ModalScreenIsActive.
        Engine.Tap(500f, 400f);
        Assert.True(PrologueHUD.IsIntro);
        Engine.Run(0.5f);
        Engine.Tap(500f, 400f);
        Assert.False(PrologueHUD.IsIntro);
        Assert.False(csGameManager.ModalScreenIsActive);
        // The tooltip starts past the right edge and has slid fully on screen by 0.6 s.
        Assert.True(PrologueHUD.TooltipMessage.ScreenPosition.x > Screen.width);
        Engine.Run(0.6f);
        Assert.True(PrologueHUD.TooltipActive);
        Assert.InRange(PrologueHUD.TooltipMessage.ScreenPosition.xMax, 0f, Screen.width);

        Press(500f, 400f);
        MoveTo(550f, 400f);
        Release();
        Assert.Equal(new Vector2(500f, 400f), csGameManager.DFocus);
        // In this HUD a 50 px drag gives 2500/4500, squared length over 4500, not the HUD's 0.5.
        Assert.Equal(2500f / 4500f, csGameManager.DMagnitude, 4);

        // While GameplayActive is false the pause tap is ignored; once it is set, the pause menu
        // opens with timeScale near 0.
        Tap(PrologueHUD.Pause);
        Assert.Equal("PrologueHUD", Menu());
        csGameManager.GameplayActive = true;
        Tap(PrologueHUD.Pause);
        Assert.Equal("PauseMenu", Menu());
        Assert.True(Time.timeScale < 1e-6f);

        // The next prologue level shows its intro card again, now with the Test2 title.
        csGameManager.NextLevel();
        Engine.Step();
        csGameManager.DisplayMenu("PrologueHUD");
        Assert.True(PrologueHUD.IsIntro);
        Assert.Equal(GUIAtlas.Prologue2Atlas_TEXT_Test2, PrologueHUD.IntroTitle.TexturePosition);
    }

    [Fact]
    public void ThePauseMenuMutesOpensHelpAndCustomizationAndResumes()
    {
        Pause();
        // Volume is 0.4 while paused. The button at (240, 80) toggles IsMuted, which sets the
        // volume to 0 and back.
        Assert.Equal(0.4f, AudioListener.volume);
        Engine.Tap(240f, 80f);
        Assert.True(csGameManager.IsMuted);
        Assert.Equal(0f, AudioListener.volume);
        Engine.Tap(240f, 80f);
        Assert.False(csGameManager.IsMuted);
        Engine.Run(0.5f);
        Assert.True(PauseMenu.CStarRight.Scale > 0.5f);

        // (880, 80) opens HelpScreen. Escape from help, and from CustomizationMenu, returns to the
        // pause menu.
        Engine.Tap(880f, 80f);
        Assert.Equal("HelpScreen", Menu());
        Engine.PressKey(KeyCode.Escape);
        Tap(PauseMenu.CustomizationButton);
        Assert.Equal("CustomizationMenu", Menu());
        Engine.PressKey(KeyCode.Escape);
        Assert.Equal("PauseMenu", Menu());

        // (512, 250) resumes: back to PrologueHUD, timeScale 1, gameplay on, and a "Time Logged In
        // Pause Menu" event tracked.
        Engine.Tap(512f, 250f);
        Assert.Equal("PrologueHUD", Menu());
        Assert.Equal(1f, Time.timeScale);
        Assert.True(csGameManager.GameplayActive);
        Assert.Contains(csGameManager.TrackedEvents, e => e.StartsWith("Time Logged In Pause Menu"));
    }

    [Fact]
    public void ThePauseMenuRestartsTheLevelOrLeavesForTheMenus()
    {
        Pause();
        // (80, 80) restarts: LoadingBG shows at 0.85, and one frame later LevelPrologue1 reloads
        // with timeScale 1.
        Engine.Tap(80f, 80f);
        Assert.Equal(0.85f, PauseMenu.LoadingBG.Alpha);
        Engine.Step();
        Assert.Equal("LevelPrologue1", Application.loadedLevelName);
        Assert.Equal(1f, Time.timeScale);

        csGameManager.CurrentChapter = 1;
        csGameManager.CurrentLevel = 2;
        csGameManager.HasShownControlSelection = true;
        // Chapter 1, level 2 with the picker already shown goes through the tip card to HUD; its
        // pause menu labels the level "1 - 2".
        csGameManager.ReloadLevel();
        Engine.Run(1.1f);
        Engine.Tap(500f, 400f);
        Assert.Equal("HUD", Menu());
        Tap(HUD.Pause);
        Assert.Equal("PauseMenu", Menu());
        Assert.Equal("1 - 2", Text(PauseMenu.LevelText));
        // (720, 80) leaves the level: the Load scene with LevelSelect open.
        Engine.Tap(720f, 80f);
        Engine.Run(0.5f);
        Assert.Equal("Load", Application.loadedLevelName);
        Assert.Equal("LevelSelect", Menu());
    }

    [Fact]
    public void ThePauseMenuSellsAPowerUpForCrystalsAndOffersTheStoreWhenShort()
    {
        Pause();
        // UpdatePurchaseButtons picks up the 100 crystals set just before; buying Lightning adds
        // the "Flash" power-up and leaves 100 - 50 = 50.
        csGameManager.PlayerCrystalsEarned = 100;
        PauseMenu.UpdatePurchaseButtons();
        Tap(PauseMenu.Lightning_Button);
        Assert.Equal(GUIAtlas.HUDAtlas_GRAPHIC_LightningBolt, PauseMenu.PP_TCB.TexturePosition);
        Tap(PauseMenu.PP_BuyButton);
        Assert.True(PauseMenu.DidPurchaseFlash);
        Assert.Contains("Flash", csGameManager.Player.ActivePowerups);
        Assert.Equal(50, csGameManager.PlayerCrystals);
        Assert.Contains("Purchased Lightning", csGameManager.TrackedEvents);
        Engine.Run(0.2f);
        // The buy button has faded out within 0.2 s of the purchase.
        Assert.Equal(0f, PauseMenu.PP_BuyButton.Alpha);

        // WelkHat costs more than 50, so the out-of-crystals dialogue opens and nothing is spent;
        // its buy button only alerts while offline.
        Tap(PauseMenu.WelkHat_Button);
        Assert.Equal(GUIAtlas.HUDAtlas_TEXT_YouAreOutOfCrystals, PauseMenu.PurchaseDialogue.TexturePosition);
        Assert.Equal(50, csGameManager.PlayerCrystals);
        Tap(PauseMenu.PP_BuyButton);
        Assert.Contains(Engine.Output, l => l.StartsWith("Alert: No internet connection!"));
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        // Once online, LuminContainer's need-more-crystals dialogue sends its buy button to
        // StoreMenu, flagged to come back to the pause menu.
        Tap(PauseMenu.LuminContainer);
        Assert.Equal(GUIAtlas.HUDAtlas_TEXT_NeedMoreCrystals, PauseMenu.PurchaseDialogue.TexturePosition);
        Tap(PauseMenu.PP_BuyButton);
        Assert.Equal("StoreMenu", Menu());
        Assert.True(StoreMenu.ReturnToPauseMenu);
    }

    [Fact]
    public void TheHelpScreenPagesThroughItsEightPagesBackToThePauseMenu()
    {
        Pause();
        Engine.Tap(880f, 80f);
        Assert.Equal(1f, HelpScreen.HelpImage1.Alpha);
        // Seven taps page from 2 to 8, each page showing its own image; the ninth tap returns to
        // the pause menu and resets the page to 1.
        for (int page = 2; page <= 8; page++)
            Engine.Tap(500f, 400f);
        Assert.Equal(8, HelpScreen.CurrentHelpPage);
        Assert.Equal(1f, HelpScreen.HelpImage8.Alpha);
        Assert.Equal(0f, HelpScreen.HelpImage1.Alpha);
        Engine.Tap(500f, 400f);
        Assert.Equal("PauseMenu", Menu());
        Assert.Equal(1, HelpScreen.CurrentHelpPage);
    }

    [Fact]
    public void CustomizationEquipsAnOwnedHatAndSellsAnotherOnceThePlayerSaysYes()
    {
        // PlayerPrefs "HAT2" set to 1 marks that hat as owned; OrderedSet then begins 998, 2, 1.
        PreviewLabs.PlayerPrefs.SetInt("HAT2", 1);
        Pause();
        Tap(PauseMenu.CustomizationButton);
        Assert.Equal(new[] { 998, 2, 1 }, CustomizationMenu.OrderedSet.Take(3));
        // A 1.2 s press then release leaves the menu open and equips nothing; a tap on the same
        // container equips Cowboy and returns to the pause menu.
        Press(CustomizationMenu.Containers[2].ScreenPosition.center.x, CustomizationMenu.Containers[2].ScreenPosition.center.y);
        Engine.Run(1.2f);
        Release();
        Engine.Run(0.5f);
        Assert.Equal("CustomizationMenu", Menu());
        Tap(CustomizationMenu.Containers[2]);
        Assert.Equal("Cowboy", csGameManager.ActiveHat);
        Assert.Equal("PauseMenu", Menu());

        csGameManager.PlayerCrystalsEarned = 250;
        Tap(PauseMenu.CustomizationButton);
        // A 300 px leftward swipe in 50 px steps turns to page 2, where Containers[1] offers Clown
        // for 200.
        Press(900f, 400f);
        Engine.Run(0.1f);
        for (int x = 850; x >= 600; x -= 50)
            MoveTo(x, 400f);
        Release();
        Engine.Run(1f);
        Assert.Equal(2f, CustomizationMenu.activePage);
        Tap(CustomizationMenu.Containers[1]);
        Assert.Contains("Alert: Purchase | Buy Clown for 200 crystals? [Yes] [No]", Engine.Output);
        Assert.Equal("CustomizationMenu", Menu());
        // The "Yes" answer goes in by SendMessage. The purchase sets "HAT1", equips Clown and
        // leaves 250 - 200 = 50 crystals.
        GameObject.Find("csGameManager").SendMessage("AlertButtonClicked", "Yes");
        Engine.Run(0.5f);
        Assert.Equal(1, PreviewLabs.PlayerPrefs.GetInt("HAT1"));
        Assert.Equal("Clown", csGameManager.ActiveHat);
        Assert.Equal(50, csGameManager.PlayerCrystals);
        Assert.Equal("PauseMenu", Menu());

        Tap(PauseMenu.CustomizationButton);
        Tap(CustomizationMenu.ButtonBack);
        Assert.Equal("PauseMenu", Menu());
    }

    // Level 5 (chapter 1) ends as its gameplay ends it; its results, once their buttons take taps.
    static void LevelEnds()
    {
        csGameManager.CurrentChapter = 1;
        csGameManager.CurrentLevel = 5;
        csGameManager.LevelCompleted();
        // The extra 0.1 s past the three-second lock makes the result buttons take taps.
        Engine.Run(3.1f);
    }

    // A results screen opens as the level's end would open it; its buttons take taps after 3 s.
    static void Results(string screen)
    {
        csGameManager.DisplayMenu(screen);
        Engine.Run(3.1f);
    }

    static string Clip(GameObject intro)
    {
        // Reads the name of the clip that the object's Animation reports as playing.
        return intro.GetComponent<Animation>().playing;
    }

    [Fact]
    public void ThePostLevelTallyCountsTheGoalsAndContinueAsksForARatingEveryThirdLevel()
    {
        LevelFlowTests.Boot();
        csGameManager.FoundHiddenItem = true;
        // "RVWCTR" at 2 makes the next Continue ask for a rating. Levels 40-56 each hold 2 goals,
        // 17 × 2 = 34.
        PreviewLabs.PlayerPrefs.SetInt("RVWCTR", 2);
        for (int i = 40; i <= 56; i++)
            csGameManager.LevelData["L" + i]["A"] = 2;
        LevelEnds();
        // Level 5 records 2 goals, so the count is 34 + 2 = 36 and a new chapter unlocks, but no
        // bonus level.
        Assert.Equal(2, csGameManager.LevelData["L5"]["A"]);
        Assert.True(csGameManager.UnlockedNewChapter);
        Assert.False(csGameManager.UnlockedBonusLevel);
        Assert.Equal(GUIAtlas.LoadingTextAtlas_TEXT_OrangeHeadingNewChapter, PostLevelMenu.LevelUnlockedImage1.TexturePosition);
        Assert.Equal("36/396", Text(PostLevelMenu.ChallengeCountText));
        Assert.Equal(GUIAtlas.LoadingTextAtlas_TEXT_OrangeHeadingGreat, PostLevelMenu.Phrase.TexturePosition);
        Assert.Equal(GUIAtlas.LoadingGraphicsAtlas_GRAPHIC_BlueStar, PostLevelMenu.Star2.TexturePosition);
        Assert.NotEqual(GUIAtlas.LoadingGraphicsAtlas_GRAPHIC_BlueStar, PostLevelMenu.Star3.TexturePosition);
        Assert.Equal(1f, PostLevelMenu.CrystalCheckboxVal.Scale);
        Assert.Equal(0f, PostLevelMenu.ChallengeCheckboxVal.Scale);
        Assert.Equal("PostLevel_Great(Clone)", PostLevelMenu.Intro.name);
        Assert.Equal("Intro", Clip(PostLevelMenu.Intro));
        // Continue switches the intro to its "Next" clip, and the level 6 briefing opens 2.6 s
        // later.
        Tap(PostLevelMenu.Continue);
        Assert.Equal("Next", Clip(PostLevelMenu.Intro));
        Engine.Run(2.6f);
        Assert.Equal("PreLevelMenu", Menu());
        Assert.Equal(6, csGameManager.CurrentLevel);

        Results("PostLevelMenu");
        Tap(PostLevelMenu.Continue);
        Engine.Run(4f);
        Assert.Contains("Alert: Rate this game | Enjoying the game? Rate it and earn 50 crystals! [Awesome] [Later]", Engine.Output);
        Assert.Equal("PostLevelMenu", Menu());
        // "Awesome" moves on to level 7, pays 50 crystals and logs a "[url]" line for the rating
        // page.
        GameObject.Find("csGameManager").SendMessage("AlertButtonClicked", "Awesome");
        Engine.Run(1.1f);
        Assert.Equal("PreLevelMenu", Menu());
        Assert.Equal(7, csGameManager.CurrentLevel);
        Assert.Equal(50, csGameManager.PlayerCrystals);
        Assert.Contains("[url] http://www.studio.example/ratethisapp_android_googleplay.php", Engine.Output);
    }

    [Fact]
    public void ThePostLevelTallySpinsItsHeroSharesOnlyOnlineReplaysAndGoesToTheMenu()
    {
        LevelFlowTests.Boot();
        // Level 4 with 1 goal and levels 40-50 with 2 each unlock the bonus level instead of a new
        // chapter.
        csGameManager.LevelData["L4"]["A"] = 1;
        for (int i = 40; i <= 50; i++)
            csGameManager.LevelData["L" + i]["A"] = 2;
        csGameManager.GotAchievement = true;
        LevelEnds();
        Assert.True(csGameManager.UnlockedBonusLevel);
        Assert.False(csGameManager.UnlockedNewChapter);
        Assert.Equal(GUIAtlas.LoadingTextAtlas_TEXT_OrangeHeadingBonusLevel, PostLevelMenu.LevelUnlockedImage1.TexturePosition);
        Assert.Equal("PostLevel_Great(Clone)", PostLevelMenu.Intro.name);
        // A 200 px rightward drag turns the intro model to 90° on y.
        Press(100f, 200f);
        MoveTo(300f, 200f);
        Release();
        Assert.Equal(90f, PostLevelMenu.Intro.transform.eulerAngles.y, 2);
        // Sharing offline gives the error alert; the tap after going online is only checked for
        // raising no logged error.
        Tap(PostLevelMenu.FacebookShare);
        Assert.Contains("Alert: Error | Internet not available [Okay]", Engine.Output);
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        Tap(PostLevelMenu.FacebookShare);

        // Replaying reloads Level5 and counts it in LevelsReplayed, in the achievement progress
        // and as a tracked event.
        Tap(PostLevelMenu.ReloadLevel);
        Engine.Run(2.6f);
        Assert.Equal("Level5", Application.loadedLevelName);
        Assert.Equal(1, csGameManager.LevelsReplayed);
        Assert.Equal(1, AchievementsManager.Progress["LevelsReplayed"]);
        Assert.Contains("Levels Replayed", csGameManager.TrackedEvents);

        csGameManager.GotAchievement = false;
        // A second end of level 5 keeps its 2 goals and does not unlock the bonus level again.
        LevelEnds();
        Assert.Equal(2, csGameManager.LevelData["L5"]["A"]);
        Assert.False(csGameManager.UnlockedBonusLevel);
        Tap(PostLevelMenu.MainMenu);
        Engine.Run(3f);
        Assert.Equal("Load", Application.loadedLevelName);
        Assert.Equal("LevelSelect", Menu());
        // Index 4 is level 5: its second star is blue and its third dark, matching 2 goals.
        Assert.Equal(GUIAtlas.ChapterAtlas_GRAPHIC_SmallStarBlue, LevelSelect.LevelStar2Sprites[4].TexturePosition);
        Assert.Equal(GUIAtlas.ChapterAtlas_GRAPHIC_SmallStarDark, LevelSelect.LevelStar3Sprites[4].TexturePosition);
        Assert.True(LevelSelect.LevelUnlockedSprites.ContainsKey(5));
    }

    [Fact]
    public void ThePostBonusTallyCountsTheCrystalsThenReplaysOrContinues()
    {
        LevelFlowTests.Boot();
        csGameManager.CurrentChapter = 5;
        csGameManager.CurrentLevel = 135;
        // Level 135 of chapter 5 goes to PostBonusMenu; collecting 12 of 20 tacos records a "C" of
        // 1 and the Great heading.
        csGameManager.BonusTacosCollected = 12;
        csGameManager.BonusTacosTotal = 20;
        csGameManager.LevelCompleted();
        Assert.Equal("PostBonusMenu", Menu());
        Assert.Equal(1, csGameManager.LevelData["L135"]["C"]);
        Assert.Equal(GUIAtlas.LoadingTextAtlas_TEXT_OrangeHeadingGreat, PostBonusMenu.Phrase.TexturePosition);
        Engine.Run(3.1f);
        // After 3.1 s the crystal tally shows five glyphs.
        Assert.Equal(5, PostBonusMenu.CrystalText.Characters.Count);
        Tap(PostBonusMenu.ReloadLevel);
        Engine.Run(2.6f);
        Assert.Equal("Level135", Application.loadedLevelName);
        Assert.Contains("Levels Replayed", csGameManager.TrackedEvents);

        Results("PostBonusMenu");
        Tap(PostBonusMenu.Continue);
        Engine.Run(2.6f);
        Assert.Equal("PreLevelMenu", Menu());
        Assert.Equal(136, csGameManager.CurrentLevel);

        // Continue from level 147 goes to LevelSelect on chapter 5 instead of a briefing.
        csGameManager.CurrentLevel = 147;
        Results("PostBonusMenu");
        Tap(PostBonusMenu.Continue);
        Engine.Run(3f);
        Assert.Equal("LevelSelect", Menu());
        Assert.Equal(5, LevelSelect.Chapter.Index);
    }
}
