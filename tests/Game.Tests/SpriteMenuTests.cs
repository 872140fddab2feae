/*
 * Drives the sprite-menu game through its menus on the test engine. Boot, Start, Menu, Tap, Text
 * and Drawn come from LevelFlowTests through the static import. Each test reaches a screen by
 * booting, by calling csGameManager.DisplayMenu, or by tapping through. It sets progress in
 * csGameManager.LevelData or PreviewLabs.PlayerPrefs, then checks the shown menu, sprite
 * positions, label text, tracked events and Engine.Output. Several checks are worked numbers from
 * star counts: each level is worth up to 3 stars.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static LevelFlowTests;

// The sprite-menu game from its start scene Load: boot, splash logos, the menus before a level,
// and the parts they rest on (jobs A1-A12, A26).
public class SpriteMenuTests : EngineTest
{
    // Boots and skips both logos.
    static void ToStartMenu()
    {
        // Booting is expected to land on StartMenu once both splash logos are skipped.
        Boot();
        Assert.Equal("StartMenu", Menu());
    }

    static void Open(string screen)
    {
        ToStartMenu();
        // The 0.5 s run lets the screen finish its opening before any tap.
        csGameManager.DisplayMenu(screen);
        Engine.Run(0.5f);
    }

    // A swipe by dx, then time to settle.
    static void Drag(float x, float y, float dx)
    {
        // The 2 s run after the swipe lets the paging finish, so activePage holds its settled
        // value.
        Engine.Swipe(x, y, x + dx, y);
        Engine.Run(2f);
    }

    static void StarLevels(int first, int last, int stars)
    {
        // Key "A" of an "L"+i entry holds that level's stars. Setting it for a range stands in for
        // having played those levels.
        for (int i = first; i <= last; i++)
            csGameManager.LevelData["L" + i]["A"] = stars;
    }

    // Swipes the chapter carousel one page to the right (+1) or left (-1).
    static void SwipeChapters(int pages)
    {
        // A leftward drag (-400) moves one page forward and a rightward one moves back. The loop
        // runs once per page in either direction.
        for (int i = 0; i < System.Math.Abs(pages); i++)
            Drag(512f, 200f, pages > 0 ? -400f : 400f);
    }

    // Level select of a chapter, as chapter select opens it.
    static void OpenLevelSelect(int chapter)
    {
        // The chapter is set and the kept positions are reset before the menu opens, since the
        // level grid is laid out for CurrentChapter when it is displayed.
        csGameManager.CurrentChapter = chapter;
        LevelSelect.ResetPositions();
        csGameManager.DisplayMenu("LevelSelect");
        Engine.Run(0.5f);
    }

    [Fact]
    public void BootBuildsTheLibraryAndOpensTheFirstLogo()
    {
        // Start boots without stepping a frame, so the library can be checked before any menu
        // runs.
        Start();
        Assert.NotNull(GameObject.Find("csGameManager").GetComponent<csGameManager>());
        Assert.Single(csGameManager.Zones);
        var chapters = csGameManager.Zones[0].Chapters;
        Assert.Equal(new[] { 0, 1, 2, 3, 4, 5, 6 }, chapters.Select(c => c.Index));
        // Chapters 1 to 4 hold 132 levels together, so chapter 5's first level gets index 132. All
        // chapters together must add up to FinalLevel.
        Assert.Equal(132, chapters.Where(c => c.Index >= 1 && c.Index <= 4).Sum(c => c.Levels.Count));
        Assert.Equal(132, chapters[5].Levels[0].Index);
        Assert.Equal(csGameManager.FinalLevel, chapters.Sum(c => c.Levels.Count));
        // At the 1024x768 test screen no aspect correction is applied.
        Assert.Equal(new Vector2(1f, 1f), GUIAtlas.AspectMod);
        Engine.Step();
        Assert.Equal("LoadingScreen_Zalrizo", Menu());
        Assert.True(Drawn(LoadingScreen_Zalrizo.ZalrizoLogo));
    }

    [Fact]
    public void SplashLogosMoveOnByThemselvesThenATapSkips()
    {
        Start();
        // The first logo is still up at 2.4 s and gone by 3.1 s. A tap then skips the second logo.
        // StartMenu must be up within 0.6 s with the intro backdrop flag set. The backdrop fades
        // to alpha 0 within a further 0.3 s.
        Engine.Run(2.4f);
        Assert.Equal("LoadingScreen_Zalrizo", Menu());
        Engine.Run(0.7f);
        Assert.Equal("LoadingScreen_TorlaNex", Menu());
        Engine.Step();
        Assert.True(Drawn(LoadingScreen_TorlaNex.SelrolinLogo));
        Engine.Tap(10f, 10f);
        Engine.Run(0.6f);
        Assert.Equal("StartMenu", Menu());
        Assert.True(StartMenu.UseIntroBG);
        Engine.Run(0.3f);
        Assert.Equal(0f, StartMenu.IntroBG.Alpha);
    }

    [Fact]
    public void StartMenuButtonsOpenTheirScreensAndEscapeQuits()
    {
        // Opened before the logos set the intro flag, it shows no backdrop.
        Start();
        Engine.Step();
        csGameManager.DisplayMenu("StartMenu");
        Assert.Equal(0f, StartMenu.IntroBG.Alpha);
        ToStartMenu();
        // The media button must open its link without leaving the start menu. Each Escape that
        // follows returns from the opened screen to StartMenu.
        Tap(StartMenu.ButtonMedia);
        Assert.Contains("[url] http://www.baidu.com", Engine.Output);
        Tap(StartMenu.ButtonOptions);
        Assert.Equal("SettingsMenu", Menu());
        Engine.PressKey(KeyCode.Escape);
        Tap(StartMenu.ButtonInfo);
        Assert.Equal("AboutPage", Menu());
        Engine.PressKey(KeyCode.Escape);
        Tap(StartMenu.ButtonPlay);
        Assert.Equal("ChapterSelect", Menu());
        Engine.PressKey(KeyCode.Escape);
        Assert.Equal("StartMenu", Menu());
        Assert.DoesNotContain("[quit]", Engine.Output);
        // Escape on StartMenu itself quits.
        Engine.PressKey(KeyCode.Escape);
        Assert.Contains("[quit]", Engine.Output);
    }

    [Fact]
    public void AboutPageSwipesBetweenItsPagesOpensThePrivacyLinkAndGoesBack()
    {
        Open("AboutPage");
        Rect dot0 = AboutPage.ImgActivePage.ScreenPosition;
        // A 500 px leftward drag turns to page 1, and the page marker moves 40 px right. The
        // opposite drag returns to page 0.
        Drag(700f, 300f, -500f);
        Assert.Equal(1f, AboutPage.activePage);
        Assert.Equal(dot0.x + 40f, AboutPage.ImgActivePage.ScreenPosition.x);
        Drag(300f, 300f, 500f);
        Assert.Equal(0f, AboutPage.activePage);
        Tap(AboutPage.Selrolin_PrivacyPolicy);
        Assert.Contains("[url] http://www.torlanex.com/privacypolicy.html", Engine.Output);
        Tap(AboutPage.ButtonBack);
        Assert.Equal("StartMenu", Menu());
    }

    [Fact]
    public void SettingsToggleSoundMusicAndTheControlScheme()
    {
        Open("SettingsMenu");
        AudioSource music = GameObject.Find("StartMenuController").GetComponent<AudioSource>();
        // Sound off mutes the whole listener (volume 0). Music off silences only the menu music
        // source and shows its own option at full alpha.
        Tap(SettingsMenu.Option_Sound_Off);
        Assert.True(csGameManager.IsMuted);
        Assert.Equal(0f, AudioListener.volume);
        Tap(SettingsMenu.Option_Music_Off);
        Assert.False(csGameManager.Setting_MusicEnabled);
        Assert.Equal(0f, music.volume);
        Assert.Equal(1f, SettingsMenu.Option_Music_Off.Alpha);
        Tap(SettingsMenu.Option_Music_On);
        Tap(SettingsMenu.Option_Sound_On);
        Assert.False(csGameManager.IsMuted);
        Assert.Equal(1f, AudioListener.volume);
        Assert.Equal(1f, music.volume);
        // The line-drawing option selects PathDrawing. Its selection frame must sit 3 px left of
        // the option.
        Tap(SettingsMenu.SetControl_Line);
        Assert.Equal(csGameManager.ControlSchemes.PathDrawing, csGameManager.ControlScheme);
        Assert.Equal(SettingsMenu.SetControl_Line.ScreenPosition.x - 3f, SettingsMenu.SetControl_Selected.ScreenPosition.x);
        Tap(SettingsMenu.BackButton);
        Assert.Equal("StartMenu", Menu());
        // Leaving the settings must log the time spent there.
        Assert.Contains(csGameManager.TrackedEvents, e => e.StartsWith("Time Logged In Options Menu"));
    }

    [Fact]
    public void ChapterSelectShowsCountsLocksByStarsAndOpensAChapter()
    {
        ToStartMenu();
        // Levels 1 to 11 at 3 stars give 33 of chapter 1's 108, and 33 of 396 in total (132 levels
        // × 3).
        StarLevels(1, 11, 3);
        csGameManager.DisplayMenu("ChapterSelect");
        Engine.Run(0.5f);
        Assert.Equal("33/108", Text(ChapterSelect.ChapterTextSprites[1]));
        Assert.Equal("0/15", Text(ChapterSelect.ChapterTextSprites[5]));
        Assert.Equal("33/396", Text(ChapterSelect.ChallengeCountText));
        // Chapter 2's caption is compared as a literal string.
        Assert.Equal("   36S U", Text(ChapterSelect.ChapterTextSprites[2]));
        SwipeChapters(2);
        Assert.Equal(2f, ChapterSelect.activePage);
        // With 33 stars chapter 2 stays locked, so the tap leaves the menu where it was.
        Tap(ChapterSelect.ChapterCtnrSprites[2]);
        Assert.Equal("ChapterSelect", Menu());

        // Level 12 adds 3 more stars (36 in all), and levels 133 to 147 are marked under "C". This
        // gives chapter 5 its 15/15. After this chapter 2 opens, while chapter 3 stays locked.
        StarLevels(12, 12, 3);
        for (int i = 133; i <= 147; i++)
            csGameManager.LevelData["L" + i]["C"] = 1;
        csGameManager.DisplayMenu("ChapterSelect");
        Engine.Run(0.5f);
        Assert.Equal("15/15", Text(ChapterSelect.ChapterTextSprites[5]));
        Assert.False(ChapterSelect.ChapterLocks[2]);
        Assert.True(ChapterSelect.ChapterLocks[3]);
        SwipeChapters(2);
        Tap(ChapterSelect.ChapterCtnrSprites[2]);
        Assert.Equal("LevelSelect", Menu());
        Assert.Equal(2, csGameManager.CurrentChapter);
        // Escape from the level grid goes back one step to chapter select.
        Engine.PressKey(KeyCode.Escape);
        Assert.Equal("ChapterSelect", Menu());
        Tap(ChapterSelect.ButtonBack);
        Assert.Equal("StartMenu", Menu());
    }

    [Fact]
    public void ChapterSelectStartsThePrologueAndTheButterflyChapter()
    {
        Open("ChapterSelect");
        // Chapter 0 starts level 1 straight away through motion comic 4, skipping the level grid.
        // After 0.5 s the menu must have been announced exactly once.
        Tap(ChapterSelect.ChapterCtnrSprites[0]);
        Assert.Equal(0, csGameManager.CurrentChapter);
        Assert.Equal(1, csGameManager.CurrentLevel);
        Assert.Equal("MotionComic", Menu());
        Assert.Equal(4, csGameManager.MotionComicId);
        Engine.Run(0.5f);
        Assert.Single(Engine.Output, "Menu: MotionComic");

        // With all three flags set, the backdrop of chapter 6 (six pages to the right) opens the
        // pre-level menu.
        csGameManager.GHP1 = csGameManager.GHP2 = csGameManager.GHP3 = true;
        csGameManager.DisplayMenu("ChapterSelect");
        Engine.Run(0.5f);
        SwipeChapters(6);
        Tap(ChapterSelect.GH_BG);
        Assert.Equal(6, csGameManager.CurrentChapter);
        Assert.Equal("PreLevelMenu", Menu());
    }

    [Fact]
    public void TheLikeButtonGivesFreeCrystalsOnce()
    {
        Open("ChapterSelect");
        // The like button lives on page -1, left of chapter 0.
        SwipeChapters(-1);
        Assert.Equal(-1f, ChapterSelect.activePage);
        // The first tap grants 50 crystals, opens a link, tracks an event, stores FFBC = 1 and
        // swaps the prompt's sprite. A second tap must grant nothing more and opens a different
        // link.
        Tap(ChapterSelect.FacebookLikeButton);
        Assert.Equal(50, csGameManager.PlayerCrystals);
        Assert.Contains("[url] http://www.studio.example/like.html", Engine.Output);
        Assert.Contains("userLikedUsOnFacebook", csGameManager.TrackedEvents);
        Assert.Equal(1, PreviewLabs.PlayerPrefs.GetInt("FFBC"));
        Assert.Equal(GUIAtlas.SocialAtlas_Text_BeSocial, ChapterSelect.GetFreeCrystals.TexturePosition);
        Tap(ChapterSelect.FacebookLikeButton);
        Assert.Equal(50, csGameManager.PlayerCrystals);
        Assert.Contains("[url] http://www.studio.example/facebook.php", Engine.Output);
    }

    [Fact]
    public void LevelSelectShowsStarsLocksAndPagesAndStartsALevel()
    {
        ToStartMenu();
        // Level 1 (index 0) has 2 stars, so its second star is blue and its third dark. The next
        // level (index 1, labelled "2") is open and the one after it locked.
        StarLevels(1, 1, 2);
        OpenLevelSelect(1);
        Assert.Equal(GUIAtlas.ChapterAtlas_GRAPHIC_SmallStarBlue, LevelSelect.LevelStar2Sprites[0].TexturePosition);
        Assert.Equal(GUIAtlas.ChapterAtlas_GRAPHIC_SmallStarDark, LevelSelect.LevelStar3Sprites[0].TexturePosition);
        Assert.True(LevelSelect.LevelUnlockedSprites.ContainsKey(1));
        Assert.True(LevelSelect.LevelLockedSprites.ContainsKey(2));
        Assert.Equal("2", Text(LevelSelect.LevelTextSprites[1]));
        Assert.Equal("2/108", Text(LevelSelect.ChallengeCountText));
        // Chapter 1's grid has pages 0 to 2.
        Assert.Equal(2f, LevelSelect.lastPage);
        // A 1024x576 screen draws the grid as the 1024x768 one, three quarters as high.
        float top = LevelSelect.LevelUnlockedSprites[0].ScreenPosition.y;
        // Going from 768 to 576 px high scales y by 576/768 = 0.75. GUIAtlas.Init is rerun on each
        // resolution change so the atlas matches the screen.
        Screen.SetResolution(1024, 576);
        GUIAtlas.Init();
        LevelSelect.Redraw(1024, 576);
        Assert.Equal(top * 0.75f, LevelSelect.LevelUnlockedSprites[0].ScreenPosition.y);
        Screen.SetResolution(1024, 768);
        GUIAtlas.Init();

        Tap(LevelSelect.ArrowRight);
        Engine.Run(1f);
        Assert.Equal(1f, LevelSelect.activePage);
        Tap(LevelSelect.ArrowLeft);
        Engine.Run(1f);
        Assert.Equal(0f, LevelSelect.activePage);
        // A locked level ignores the tap. The unlocked index 1 starts CurrentLevel 2, one more
        // than its index.
        Tap(LevelSelect.LevelLockedSprites[2]);
        Assert.Equal("LevelSelect", Menu());
        Tap(LevelSelect.LevelUnlockedSprites[1]);
        Assert.Equal(2, csGameManager.CurrentLevel);
        Assert.Equal("PreLevelMenu", Menu());
        Engine.Run(0.5f);
        Assert.Single(Engine.Output, "Menu: PreLevelMenu");
    }

    [Fact]
    public void BonusLevelsOpenWithTheStarCount()
    {
        ToStartMenu();
        // 9 three-star levels make 27 stars, which opens only the first bonus level (key 0) in
        // chapter 5. The description text is compared as a literal.
        StarLevels(1, 9, 3);
        OpenLevelSelect(5);
        Assert.Equal(new[] { 0 }, LevelSelect.LevelUnlockedSprites.Keys);
        Assert.Equal("23S N", Text(LevelSelect.DescriptionText));
        Assert.Equal("27/396", Text(LevelSelect.ChallengeCountText));
    }

    [Fact]
    public void StoreListsCrystalsCreditsAPurchaseAndGoesBackToLevelSelect()
    {
        ToStartMenu();
        OpenLevelSelect(1);
        Tap(LevelSelect.ButtonStore);
        Assert.Equal("StoreMenu", Menu());
        Assert.Equal(new[] { "$0.99", "$1.99", "$4.99", "$9.99" }, StoreMenu.Prices.Values.Select(Text));
        Assert.Equal("P0", Text(StoreMenu.CurrencyCounter));

        // With billing set to pay, one tap credits 500 crystals at once, updates the counter to
        // "P500" and marks the user as paying. The result panel is shown, and a tap elsewhere
        // (500, 100) dismisses it.
        GooglePlayBilling.Pays = true;
        Tap(StoreMenu.Containers[1]);
        Assert.True(StoreMenu.ShowingErrorPanel);
        Assert.False(StoreMenu.IsMakingPurchase);
        Assert.Equal(500, csGameManager.PlayerCrystals);
        Assert.Equal("P500", Text(StoreMenu.CurrencyCounter));
        Assert.Equal(1, PreviewLabs.PlayerPrefs.GetInt("FLE_uniquePayingUser"));
        Engine.Tap(500f, 100f);
        Assert.False(StoreMenu.ShowingErrorPanel);

        Tap(StoreMenu.ButtonBack);
        Assert.Equal("LevelSelect", Menu());
    }

    [Fact]
    public void StorePurchaseIsRefusedUnpaidAndInputIsFreeAgain()
    {
        ToStartMenu();
        OpenLevelSelect(1);
        Tap(LevelSelect.ButtonStore);
        // The tap uses the container's centre in screen coordinates.
        Engine.Tap(StoreMenu.Containers[1].ScreenPosition.center.x, StoreMenu.Containers[1].ScreenPosition.center.y);
        // During the purchase, input is locked and the loading backdrop sits at alpha 0.85.
        Assert.True(StoreMenu.IsMakingPurchase);
        Assert.True(StoreMenu.CannotSkipDialogue);
        Assert.Equal(0.85f, StoreMenu.LoadingBG.Alpha);

        // One frame later the unpaid purchase has failed. The flags are released, nothing is
        // credited and no "Purchased" event is tracked. The failure alert is printed.
        Engine.Step();
        Assert.False(StoreMenu.IsMakingPurchase);
        Assert.False(StoreMenu.CannotSkipDialogue);
        Assert.True(StoreMenu.ShowingErrorPanel);
        Assert.Equal(0, csGameManager.PlayerCrystals);
        Assert.DoesNotContain(csGameManager.TrackedEvents, e => e.StartsWith("Purchased"));
        Assert.Contains("Alert: Transaction Failed | Please try again later. [Okay]", Engine.Output);
        // The alert's "Okay" answer arrives as a message to csGameManager and must close the error
        // panel.
        GameObject.Find("csGameManager").SendMessage("AlertButtonClicked", "Okay");
        Assert.False(StoreMenu.ShowingErrorPanel);

        Tap(StoreMenu.ButtonBack);
        Assert.Equal("LevelSelect", Menu());
    }

    [Fact]
    public void GamecenterMenuButtonsPulseAndBackReturns()
    {
        Open("GamecenterMenu");
        // GUI rects measure y from the top and mouse positions from the bottom, hence
        // Screen.height minus the centre y.
        Input.SetMousePosition(new Vector3(GamecenterMenu.LeaderboardButton.ScreenPosition.center.x, Screen.height - GamecenterMenu.LeaderboardButton.ScreenPosition.center.y, 0f));
        Engine.PressKey(KeyCode.Mouse0);
        // Pressing the leaderboard button grows it above scale 1 within 0.1 s. It settles back to
        // exactly 1 within 2 s.
        Engine.Run(0.1f);
        Assert.True(GamecenterMenu.LeaderboardButton.Scale > 1f);
        Engine.Run(2f);
        Assert.Equal(1f, GamecenterMenu.LeaderboardButton.Scale);
        // The achievement button keeps the player on this menu.
        Tap(GamecenterMenu.AchievementButton);
        Assert.Equal("GamecenterMenu", Menu());
        Tap(GamecenterMenu.BackButton);
        Assert.Equal("StartMenu", Menu());
        Assert.Contains(csGameManager.TrackedEvents, e => e.StartsWith("Time Logged In Gamecenter Menu"));
    }

    [Fact]
    public void MoreGamesMenuLoadsItsAdListAndGoesBack()
    {
        Open("MoreMuckMenu");
        // On opening, the ad download counts as finished with no pages, and the loading indicator
        // is hidden.
        Assert.True(csGameManager.AdImageDownloadCompleted);
        Assert.Equal(0, MoreMuckMenu.TotalPages);
        Assert.Equal(0f, MoreMuckMenu.Loading.Alpha);
        // A drag to the right that ends on Back is a drag, not a tap.
        Rect back = MoreMuckMenu.ButtonBack.ScreenPosition;
        // The drag spans 40 px across Back.
        Engine.Swipe(back.center.x - 20f, back.center.y, back.center.x + 20f, back.center.y);
        Engine.Run(0.5f);
        Assert.Equal("MoreMuckMenu", Menu());
        Tap(MoreMuckMenu.ButtonBack);
        Assert.Equal("StartMenu", Menu());
    }

    [Fact]
    public void MediaGalleryOpensTheComicPagesThatWereSeen()
    {
        ToStartMenu();
        // With MC3 set, icon 2 is the only one from 1 to 10 without a lock.
        PreviewLabs.PlayerPrefs.SetInt("MC3", 1);
        csGameManager.DisplayMenu("MediaMenu");
        Engine.Run(0.5f);
        Assert.Equal(new[] { 1, 3, 4, 5, 6, 7, 8, 9, 10 }, MediaMenu.Locks.Keys.OrderBy(k => k));
        Drag(700f, 200f, -400f);
        Assert.Equal(1f, MediaMenu.activePage);
        // Icon 1 is locked and ignores the tap. Icon 2, on the page after it, opens the viewer
        // with MediaID 3 and its title sprite.
        Tap(MediaMenu.Icons[1]);
        Assert.Equal("MediaMenu", Menu());
        Drag(700f, 200f, -400f);
        Tap(MediaMenu.Icons[2]);
        Assert.Equal("MediaViewer", Menu());
        Assert.Equal(3, csGameManager.MediaID);
        Assert.Equal(GUIAtlas.TitleAtlas_TEXT_CrackInTheWall, MediaViewer.Title.TexturePosition);
    }

    [Fact]
    public void MediaViewerShowsItsBarsZoomsAndGoesBack()
    {
        ToStartMenu();
        csGameManager.MediaID = 5;
        csGameManager.DisplayMenu("MediaViewer");
        Engine.Run(0.5f);
        // Picture 5 maps to this atlas rect. Back starts below the screen until a tap brings the
        // bars in.
        Assert.Equal(new Rect(0f, 343f, 1024f, 338f), MediaViewer.Image.TexturePosition);
        Assert.True(MediaViewer.ButtonBack.ScreenPosition.y > Screen.height);
        Engine.Tap(500f, 400f);
        Engine.Run(0.5f);
        Assert.True(MediaViewer.BarsLoaded);
        Assert.True(MediaViewer.ButtonBack.ScreenPosition.yMax < Screen.height);
        // A drag to the right leaves the bars as they are.
        Engine.Swipe(300f, 400f, 500f, 400f);
        Engine.Run(0.5f);
        Assert.True(MediaViewer.BarsLoaded);

        // Two touches moving apart by 100 px each must zoom in. The picture's scale follows
        // ZoomLevel exactly.
        Input.SetTouches(
            new Touch { position = new Vector2(300f, 400f), deltaPosition = new Vector2(-100f, 0f) },
            new Touch { position = new Vector2(700f, 400f), deltaPosition = new Vector2(100f, 0f) });
        Engine.Step();
        Input.SetTouches();
        Assert.True(MediaViewer.ZoomLevel > 1f);
        Assert.Equal(MediaViewer.ZoomLevel, MediaViewer.Image.Scale);

        Tap(MediaViewer.ButtonBack);
        Assert.Equal("MediaMenu", Menu());
    }

    [Fact]
    public void TextLabelsAndPanelsDrawTheirPiecesInTheMenus()
    {
        ToStartMenu();
        OpenLevelSelect(1);
        Tap(LevelSelect.ButtonStore);
        // Two purchase callbacks add 500 + 200 = 700 crystals.
        StoreMenu.StoreMenuInstance.OnPurchaseCompleted("torlanex.csGameManager.500crystals", "");
        StoreMenu.StoreMenuInstance.OnPurchaseCompleted("torlanex.csGameManager.200crystals", "");
        Engine.Run(0.3f);
        TextLabel counter = StoreMenu.CurrencyCounter;
        Assert.Equal("P700", Text(counter));
        // 0.3 s in, the first glyph is still mid-animation: large and faint. By 0.8 s every glyph
        // is at scale 1 and alpha 1 and is drawn.
        Assert.InRange(counter.Characters[0].Scale, 1.5f, 2f);
        Assert.InRange(counter.Characters[0].Alpha, 0f, 0.5f);
        Engine.Run(0.5f);
        Assert.All(counter.Characters, c => Assert.True(c.Scale == 1f && c.Alpha == 1f && Drawn(c)));
        // Glyphs advance by 24 px plus the label's kerning. "P700" draws four glyphs on the
        // counter's row.
        Assert.Equal(counter.Characters[0].ScreenPosition.x + 24f + counter.Kerning, counter.Characters[1].ScreenPosition.x);
        Assert.Equal(4, Graphics.Drawn.Count(d => StoreMenu.CurrencyCounter.FontMap.ContainsValue(d.source) && d.rect.y == counter.ScreenPosition.y));

        csGameManager.DisplayMenu("SettingsMenu");
        Engine.Run(0.1f);
        GUIPanel panel = SettingsMenu.Panel;
        // The panel is nine-sliced around (512, 391). The 16 px corners sit outside a 728x418
        // centre (±364, ±209), so the top-left starts 380 = 364 + 16 px left of the centre point.
        Assert.Equal(new Rect(512f - 380f, 391f - 225f, 16f, 16f), panel.Slices["TL"].ScreenPosition);
        Assert.Equal(new Rect(512f - 364f, 391f - 209f, 728f, 418f), panel.Slices["CC"].ScreenPosition);
        Assert.Equal(new Rect(512f + 364f, 391f + 209f, 16f, 16f), panel.Slices["BR"].ScreenPosition);
        Assert.All(panel.Slices.Values, slice => Assert.True(Drawn(slice)));
        // After Clear, the centre slice must no longer be drawn on the next frame.
        panel.Clear();
        Engine.Step();
        Assert.DoesNotContain(Graphics.Drawn, d => d.rect == new Rect(512f - 364f, 391f - 209f, 728f, 418f));
    }
}
