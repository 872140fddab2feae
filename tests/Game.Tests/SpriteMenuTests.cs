using System.Linq;
using UnityEngine;
using Xunit;

// The sprite-menu game from its start scene Load: boot, splash logos, the menus before a level,
// and the parts they rest on (jobs A1-A12, A26).
public class SpriteMenuTests : EngineTest
{
    // The start scene Load, as the example holds it.
    static void Boot()
    {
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

    // Boots and skips both logos.
    static void ToStartMenu()
    {
        Boot();
        Engine.Step();
        Engine.PressKey(KeyCode.Escape);
        Engine.Run(0.6f);
        Engine.PressKey(KeyCode.Escape);
        Engine.Run(0.6f);
        Assert.Equal("StartMenu", Menu());
    }

    static void Open(string screen)
    {
        ToStartMenu();
        csGameManager.DisplayMenu(screen);
        Engine.Run(0.5f);
    }

    // The screen DisplayMenu opened last.
    static string Menu()
    {
        return Engine.Output.Last(l => l.StartsWith("Menu: ")).Substring(6);
    }

    static void Tap(Sprite s)
    {
        Engine.Tap(s.ScreenPosition.center.x, s.ScreenPosition.center.y);
        Engine.Run(0.5f);
    }

    // Press at (x, y), hold, drag by dx over ten frames, release, let it settle.
    static void Drag(float x, float y, float dx)
    {
        Input.SetMousePosition(new Vector3(x, Screen.height - y, 0f));
        Input.SetKey(KeyCode.Mouse0, true);
        Engine.Run(0.1f);
        for (int i = 1; i <= 10; i++)
        {
            Input.SetMousePosition(new Vector3(x + dx * i / 10f, Screen.height - y, 0f));
            Engine.Step();
        }
        Input.SetKey(KeyCode.Mouse0, false);
        Engine.Run(2f);
    }

    static bool Drawn(Sprite s)
    {
        return Graphics.Drawn.Any(d => d.rect == s.ScreenPosition && d.color.a == s.Alpha);
    }

    [Fact]
    public void BootBuildsTheLibraryAndOpensTheFirstLogo()
    {
        Boot();
        Assert.NotNull(GameObject.Find("csGameManager").GetComponent<csGameManager>());
        Assert.Single(csGameManager.Zones);
        var chapters = csGameManager.Zones[0].Chapters;
        Assert.Equal(new[] { 0, 1, 2, 3, 4, 5, 6 }, chapters.Select(c => c.Index));
        Assert.Equal(132, chapters.Where(c => c.Index >= 1 && c.Index <= 4).Sum(c => c.Levels.Count));
        Assert.Equal(132, chapters[5].Levels[0].Index);
        Assert.Equal(csGameManager.FinalLevel, chapters.Sum(c => c.Levels.Count));
        Assert.Equal(new Vector2(1f, 1f), GUIAtlas.AspectMod);
        Engine.Step();
        Assert.Equal("LoadingScreen_Zalrizo", Menu());
        Assert.True(Drawn(LoadingScreen_Zalrizo.Screen1));
    }

    [Fact]
    public void SplashLogosMoveOnByThemselvesThenATapSkips()
    {
        Boot();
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
        ToStartMenu();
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
        Engine.PressKey(KeyCode.Escape);
        Assert.Contains("[quit]", Engine.Output);
    }

    [Fact]
    public void AboutPageSwipesBetweenItsPagesOpensThePrivacyLinkAndGoesBack()
    {
        Open("AboutPage");
        Rect dot0 = AboutPage.ImgActivePage.ScreenPosition;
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
        Tap(SettingsMenu.SetControl_Line);
        Assert.Equal(csGameManager.ControlSchemes.PathDrawing, csGameManager.ControlScheme);
        Assert.Equal(SettingsMenu.SetControl_Line.ScreenPosition.x - 3f, SettingsMenu.SetControl_Selected.ScreenPosition.x);
        Tap(SettingsMenu.BackButton);
        Assert.Equal("StartMenu", Menu());
    }
}
