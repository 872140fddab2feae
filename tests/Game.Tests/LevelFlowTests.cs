/*
 * Drives csGameManager's level flow through the test engine and checks two things: which screen
 * DisplayMenu opened, read from the last "Menu: " line of Engine.Output, and which scene
 * Application.loadedLevelName names. Every test here first calls Boot, which installs a scene
 * hook, loads Load and escapes to the start menu. Time moves only through Engine.Step and
 * Engine.Run, so each wait is an explicit Run long enough to pass a screen's delay. The helpers
 * are internal static so LevelScreensTests can use them through its using static.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The sprite-menu game's way into a level: csGameManager's level flow, the motion comics, the
// briefing, and what opens when the level scene has loaded: the control-scheme picker, the tip
// card, HUD or PrologueHUD (jobs A13-A17). The level scenes hold nothing here: their gameplay is
// not in src.
public class LevelFlowTests : EngineTest
{
    // The start scene Load, as the example holds it.
    internal static void Start()
    {
        // The hook runs on every scene load, but only the name "Load" gets objects; any other
        // scene name adds nothing.
        Engine.SceneHook = name =>
        {
            if (name == "Load")
            {
                new GameObject("Load").AddComponent<Load>();
                new GameObject("StartMenuController").AddComponent<AudioSource>();
            }
        };
        Application.LoadLevel("Load");
        Engine.Step();
    }

    // The start scene, and Escape past both logos to the start menu.
    internal static void Boot()
    {
        Start();
        Engine.Step();
        Engine.PressKey(KeyCode.Escape);
        Engine.Run(0.6f);
        Engine.PressKey(KeyCode.Escape);
        Engine.Run(0.6f);
    }

    // The screen DisplayMenu opened last.
    internal static string Menu()
    {
        // Last throws if no screen has been logged yet; Substring(6) drops the six characters of
        // "Menu: ".
        return Engine.Output.Last(l => l.StartsWith("Menu: ")).Substring(6);
    }

    internal static void Tap(Sprite s)
    {
        // Taps the sprite's centre in screen coordinates, then runs 0.5 s so the tapped button's
        // reaction can play out before the caller asserts.
        Engine.Tap(s.ScreenPosition.center.x, s.ScreenPosition.center.y);
        Engine.Run(0.5f);
    }

    // Whether a sprite was drawn in the last frame where it stands, at its alpha.
    internal static bool Drawn(Sprite s)
    {
        // Needs an exact rect and an exact alpha, so a sprite drawn elsewhere or mid-fade at
        // another alpha counts as not drawn.
        return Graphics.Drawn.Any(d => d.rect == s.ScreenPosition && d.color.a == s.Alpha);
    }

    // The text a label shows, read back from its glyphs.
    internal static string Text(TextLabel label)
    {
        // Each glyph's TexturePosition is looked up among the FontMap values and mapped back to
        // its key; First throws on a glyph whose position is not in the map.
        return string.Concat(label.Characters.Select(c => label.FontMap.First(g => g.Value == c.TexturePosition).Key));
    }

    // Starts a level of `chapter` and taps through its briefing to the level scene.
    internal static void EnterLevel(int chapter, int level)
    {
        csGameManager.CurrentChapter = chapter;
        csGameManager.LoadLevel(level);
        // 2.1 s passes the briefing's two-second wait, so the tap at (500, 400) dismisses it; Step
        // then runs the frame in which the level scene loads.
        Engine.Run(2.1f);
        Engine.Tap(500f, 400f);
        Engine.Step();
    }

    [Fact]
    public void ALevelLoadsThroughItsBriefingThenThePickerTheFirstTimeElseTheTipCard()
    {
        Boot();
        // The first entry opens SelectController; after the picker has been shown once, the reload
        // below opens the tip card (PreLevelOfferMenu) instead.
        EnterLevel(2, 38);
        Assert.Equal("Level38", Application.loadedLevelName);
        Assert.Equal("SelectController", Menu());
        Assert.Same(GameObject.Find("csGameManager").GetComponent<csGameManager>(), csGameManager.ActiveLevelScript);

        csGameManager.ReloadLevel();
        Engine.Step();
        // Two "[scene] Level38" lines show the reload loaded the scene again rather than leaving
        // it in place.
        Assert.Equal(2, Engine.Output.Count(l => l == "[scene] Level38"));
        Assert.Equal("PreLevelOfferMenu", Menu());
        // The tip card takes no tap before 1.1 s; the tip card test shows that a tap at 0.5 s
        // leaves it open.
        Engine.Run(1.1f);
        Engine.Tap(500f, 400f);
        Assert.Equal("HUD", Menu());
        Assert.Equal(2, csGameManager.CurrentChapter);
        Assert.Equal(38, csGameManager.CurrentLevel);

        csGameManager.NextLevel();
        Assert.Equal("PreLevelMenu", Menu());
        Assert.Equal(39, csGameManager.CurrentLevel);

        // From chapter 1, level 36, NextLevel crosses into chapter 2 at level 37, which
        // GetAdjustedIndex maps to 0; level 37 is also Levels[0] of Chapters[2] in the briefing
        // test.
        csGameManager.CurrentChapter = 1;
        csGameManager.CurrentLevel = 36;
        csGameManager.NextLevel();
        Assert.Equal(2, csGameManager.CurrentChapter);
        Assert.Equal(37, csGameManager.CurrentLevel);
        Assert.Equal(0, csGameManager.GetAdjustedIndex());

        // From chapter 6 NextLevel opens ChapterSelect, 0.5 s later, instead of a briefing.
        csGameManager.CurrentChapter = 6;
        csGameManager.CurrentLevel = 1;
        csGameManager.NextLevel();
        Engine.Run(0.5f);
        Assert.Equal("ChapterSelect", Menu());

        // In chapter 0 NextLevel advances CurrentPrologueLevel from 1 to 2 and loads
        // LevelPrologue2 within one Step, with no briefing; the result label reads chapter then
        // level, "0 - 2".
        csGameManager.CurrentChapter = 0;
        csGameManager.CurrentPrologueLevel = 1;
        csGameManager.NextLevel();
        Engine.Step();
        Assert.Equal("LevelPrologue2", Application.loadedLevelName);
        csGameManager.LevelCompleted();
        Assert.Equal("0 - 2", Text(PostLevelMenu.LevelText));
        csGameManager.ReloadPrologueLevel();
        Engine.Step();
        Assert.Equal(2, Engine.Output.Count(l => l == "[scene] LevelPrologue2"));
        csGameManager.ReturnToChapterSelect();
        Engine.Run(0.5f);
        Assert.Equal("ChapterSelect", Menu());
    }

    [Fact]
    public void TheOpeningComicsChainAndADoubleTapSkipsToTheBriefing()
    {
        Boot();
        csGameManager.CurrentChapter = 1;
        // Chapter 1, level 1 opens the comic and sets PlayerPrefs "MC3" to 1; comics 2 and 3
        // follow on their own after 4.2 s and 1.3 s more.
        csGameManager.LoadLevel(1);
        Assert.Equal("MotionComic", Menu());
        Assert.Equal(1, PreviewLabs.PlayerPrefs.GetInt("MC3"));
        Engine.Run(4.2f);
        Assert.Equal(2, csGameManager.MotionComicId);
        Engine.Run(1.3f);
        Assert.Equal(3, csGameManager.MotionComicId);
        // The first tap starts the text fading (alpha 0.7 after 0.3 s); the second shows
        // LoadingText at full alpha, and the briefing follows within another second.
        Engine.Tap(500f, 400f);
        Engine.Run(0.3f);
        Assert.Equal(0.7f, MotionComic.Text.Alpha, 2);
        Engine.Tap(500f, 400f);
        Engine.Run(0.6f);
        Assert.Equal(1f, MotionComic.LoadingText.Alpha);
        Assert.Equal("MotionComic", Menu());
        Engine.Run(1f);
        Assert.Equal("PreLevelMenu", Menu());
        Assert.Equal(1, csGameManager.CurrentLevel);

        // Level 16 opens comic 5 and level 31 opens comic 6; once comic 5 has played, loading
        // level 16 again goes straight to the briefing.
        csGameManager.LoadLevel(16);
        Assert.Equal("MotionComic", Menu());
        Assert.Equal(5, csGameManager.MotionComicId);
        Assert.Equal(1, PreviewLabs.PlayerPrefs.GetInt("MC5"));
        Engine.Run(7f);
        Assert.Equal("PreLevelMenu", Menu());
        csGameManager.LoadLevel(31);
        Assert.Equal(6, csGameManager.MotionComicId);
        csGameManager.LoadLevel(16);
        Assert.Equal("PreLevelMenu", Menu());
    }

    [Fact]
    public void ThePrologueComicMarksItsPageEscapeSkipsItAndItLoadsThePrologueScene()
    {
        Boot();
        csGameManager.CurrentChapter = 0;
        // Chapter 0, level 1 opens comic 4 and marks "MC2"; Escape at 0.5 s skips it, and
        // LevelPrologue1 loads with the picker within 2 s.
        csGameManager.LoadLevel(1);
        Assert.Equal(4, csGameManager.MotionComicId);
        Assert.Equal(1, PreviewLabs.PlayerPrefs.GetInt("MC2"));
        Engine.Run(0.5f);
        Engine.PressKey(KeyCode.Escape);
        Engine.Run(2f);
        Assert.Equal("LevelPrologue1", Application.loadedLevelName);
        Assert.Equal("SelectController", Menu());

        // A second LoadLevel(1) reloads the prologue scene directly, as the count of two "[scene]
        // LevelPrologue1" lines shows.
        csGameManager.LoadLevel(1);
        Engine.Step();
        Assert.Equal(2, Engine.Output.Count(l => l == "[scene] LevelPrologue1"));
    }

    [Fact]
    public void TheBriefingShowsWhatIsNewAndWaitsTwoSecondsALevelWithoutOneToo()
    {
        Boot();
        csGameManager.CurrentChapter = 2;
        csGameManager.LoadLevel(38);
        Engine.Run(1f);
        // Level 38 has first-time content, so the briefing shows the challenge heading and the
        // illustration at full alpha.
        Assert.Equal(GUIAtlas.LoadingTextAtlas_TEXT_OrangeHeadingChallenge, PreLevelMenu.Title2.TexturePosition);
        Assert.Equal(GUIAtlas.LoadingGraphicsAtlas_GRAPHIC_GreedyIllustration, PreLevelMenu.IllusImage.TexturePosition);
        Assert.Equal(1f, PreLevelMenu.IllusImage.Alpha);
        // A tap at 1 s is too early: the scene stays Load until a tap after the two-second wait.
        Engine.Tap(500f, 400f);
        Engine.Step();
        Assert.Equal("Load", Application.loadedLevelName);
        Engine.Run(1.1f);
        Engine.Tap(500f, 400f);
        Engine.Step();
        Assert.Equal("Level38", Application.loadedLevelName);

        csGameManager.LoadLevel(37);
        // Level 37 has no FirstTimeDisplay, yet its briefing still waits two seconds before
        // TapToContinue shows at full alpha.
        Assert.Null(csGameManager.Zones[0].Chapters[2].Levels[0].FirstTimeDisplay);
        Engine.Run(2.1f);
        Assert.Equal(1f, PreLevelMenu.TapToContinue.Alpha);
        Engine.Tap(500f, 400f);
        Engine.Step();
        Assert.Equal("Level37", Application.loadedLevelName);
    }

    [Fact]
    public void TheTipCardFreezesGameTimeUntilATapReturnsToThePrologueHUD()
    {
        Boot();
        csGameManager.HasShownControlSelection = true;
        csGameManager.CurrentChapter = 0;
        // With the picker already shown, a prologue reload opens the tip card, which sets
        // timeScale near 0 and GameplayActive false until it is dismissed.
        csGameManager.ReloadPrologueLevel();
        Engine.Step();
        Assert.Equal("PreLevelOfferMenu", Menu());
        Assert.True(Time.timeScale < 1e-6f);
        Assert.False(csGameManager.GameplayActive);
        // A tap at 0.5 s is ignored; one after 1.1 s in all opens PrologueHUD and sets timeScale
        // back to 1.
        Engine.Run(0.5f);
        Engine.Tap(500f, 400f);
        Assert.Equal("PreLevelOfferMenu", Menu());
        Engine.Run(0.6f);
        Engine.Tap(500f, 400f);
        Assert.Equal("PrologueHUD", Menu());
        Assert.Equal(1f, Time.timeScale);
        Assert.True(csGameManager.GameplayActive);
    }

    [Fact]
    public void ThePickerSetsTheSchemeTellsTheLevelAndOpensThePrologueHUD()
    {
        Boot();
        EnterLevel(1, 5);
        Assert.Equal("SelectController", Menu());
        Assert.True(csGameManager.HasShownControlSelection);
        // Picking the line control sets PathDrawing, moves SetControl_Selected to 3 px left of the
        // tapped button, starts gameplay and opens PrologueHUD.
        Tap(SelectController.SetControl_Line);
        Assert.Equal(csGameManager.ControlSchemes.PathDrawing, csGameManager.ControlScheme);
        Assert.Equal(SelectController.SetControl_Line.ScreenPosition.x - 3f, SelectController.SetControl_Selected.ScreenPosition.x);
        Assert.True(csGameManager.GameplayActive);
        Assert.Equal("PrologueHUD", Menu());

        // When the picker is opened by itself, Escape leaves it for StartMenu.
        csGameManager.DisplayMenu("SelectController");
        Engine.PressKey(KeyCode.Escape);
        Assert.Equal("StartMenu", Menu());
    }
}
