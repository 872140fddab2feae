/*
 * Builds and runs the end-of-level tally screen. Static Setup loads a language-specific text atlas
 * and a generic graphics atlas, creates every sprite on a new sprite layer, and picks the star
 * art, heading and intro prefab from the goals met. It then calls Redraw to lay everything out for
 * the screen size. Once the component exists, Awake starts CoroutineUpdate, which each frame runs
 * the timed intro reveal, polls the mouse, and hands off to the game manager once a loading flag
 * is set. Sprites, atlases and several flags are static, so Setup must run before Redraw,
 * SetupLoadingScreen or the intro touch them.
 */
using AVOSCloud;
using Beebyte.Obfuscator;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Static members hold the screen's sprites and shared flags. Instance members drive per-frame
/// input and the intro timeline through CoroutineUpdate.
/// </summary>
public class PostLevelMenu : MonoBehaviour
{
    /// Graphics used in this scene
    [HideInInspector] public static Sprite Star1 = null;
    /// <summary>
    /// Star2 and Star3 start with grey art, and Setup swaps them to blue depending on how many
    /// goals were met. Star1 is always blue.
    /// </summary>
    [HideInInspector] public static Sprite Star2 = null;
    [HideInInspector] public static Sprite Star3 = null;
    [HideInInspector] public static Sprite BGTop = null;
    [HideInInspector] public static Sprite BGBottom = null;
    /// <summary>
    /// The stretch strips reuse the frame centre texture and sit beyond BGTop and BGBottom; see
    /// Redraw.
    /// </summary>
    [HideInInspector] public static Sprite BGTopStretch = null;
    [HideInInspector] public static Sprite BGBottomStretch = null;
    [HideInInspector] public static Sprite ReloadLevel = null;
    [HideInInspector] public static Sprite Continue = null;
    [HideInInspector] public static Sprite MainMenu = null;
    /// <summary>
    /// Setup creates these only when a new chapter or bonus level was unlocked. Redraw checks the
    /// same condition before touching them.
    /// </summary>
    [HideInInspector] public static Sprite LevelUnlockedImage1 = null;
    [HideInInspector] public static Sprite LevelUnlockedImage2 = null;
    [HideInInspector] public static Sprite Phrase = null;
    [HideInInspector] public static Sprite EscapeText = null;
    [HideInInspector] public static Sprite CrystalText = null;
    [HideInInspector] public static Sprite ChallengeText = null;
    /// <summary>
    /// Empty boxes for the three tally rows. The matching ...Val sprites are the check marks, which
    /// stay at scale 0 until the intro pops them.
    /// </summary>
    [HideInInspector] public static Sprite EscapeCheckbox = null;
    [HideInInspector] public static Sprite CrystalCheckbox = null;
    [HideInInspector] public static Sprite ChallengeCheckbox = null;
    [HideInInspector] public static Sprite EscapeCheckboxVal = null;
    [HideInInspector] public static Sprite CrystalCheckboxVal = null;
    [HideInInspector] public static Sprite ChallengeCheckboxVal = null;
    /// <summary>
    /// The loading cover sprites are made by SetupLoadingScreen, not by Setup, so they exist only
    /// after a button coroutine reaches that step.
    /// </summary>
    [HideInInspector] public static Sprite Loading = null;
    [HideInInspector] public static Sprite LoadingBG = null;
    /// <summary>
    /// Dark nine-slice pieces drawn over parts of MainPanel, which the intro fades only to 0.3
    /// alpha. BD and LD both use the centre piece.
    /// </summary>
    [HideInInspector] public static Sprite PanelCoverBL = null;
    [HideInInspector] public static Sprite PanelCoverBC = null;
    [HideInInspector] public static Sprite PanelCoverBR = null;
    [HideInInspector] public static Sprite PanelCoverBD = null;
    [HideInInspector] public static Sprite PanelCoverLD = null;
    [HideInInspector] public static Sprite FacebookShare = null;
    [HideInInspector] public static Sprite ChallengeCountImg = null;

    /// <summary>
    /// Shows the achievement count over a fixed total. Redraw uses its TotalWidth for centering, so
    /// its text must be set first.
    /// </summary>
    [HideInInspector] public static TextLabel ChallengeCountText = null;

    [HideInInspector] public static GUIPanel MainPanel = null;

    [HideInInspector] public static GameObject Intro = null;
    /// <summary>
    /// Component on the instantiated intro prefab. The click and swipe handlers call its play and
    /// spin methods.
    /// </summary>
    [HideInInspector] public static PostLevel_BaseScript IntroScript = null;
    [HideInInspector] public static TextLabel LevelText = null;

    /// <summary>
    /// The layer Setup creates and returns. SetupLoadingScreen adds the loading cover to this same
    /// layer.
    /// </summary>
    [HideInInspector] public static int mLoadingLayer = 0;
    /// <summary>
    /// Time.time when Setup finished; Close reports the seconds elapsed since then.
    /// </summary>
    [HideInInspector] public static float TimeTallyStarted = 0;
    /// <summary>
    /// One-shot flags for HandleIntroAnimations, one for each step of the intro; they are not
    /// declared in timeline order.
    /// </summary>
    protected bool introFramesShown = false;
    protected bool introPanelShown = false;
    protected bool introStar1Shown = false;
    protected bool introHeadingShown = false;
    protected bool introLevelNumberShown = false;
    protected bool introStar2Shown = false;
    protected bool introStar3Shown = false;
    protected bool introReloadShown = false;
    protected bool introMainMenuShown = false;
    protected bool introContinueShown = false;
    protected bool introInputEnabled = false;
    protected bool introEscapeCheckShown = false;
    protected bool introCrystalCheckShown = false;
    protected bool introChallengeCheckShown = false;

    /// <summary>
    /// Tracks the share flow so the alert's Okay button knows what to do next. Only DEFAULT and the
    /// FB states are assigned or matched in this class.
    /// </summary>
    public enum MenuState
    {
        DEFAULT,
        FB_LOGIN,
        FB_POST,
        FB_DONE,

        TWI_LOGIN,
        TWI_POST,
        TWI_DONE
    }

    /// <summary>
    /// Mouse positions at press and release, in screen pixels with y counted from the top so they
    /// match sprite rectangles.
    /// </summary>
    protected Vector2 mouseDown;
    protected Vector2 mouseUp;
    /// <summary>
    /// Button state from the previous and current poll; DoClick compares them to find the press and
    /// release edges.
    /// </summary>
    protected bool mouseDownLastFrame = false;
    protected bool mouseDownThisFrame = false;
    /// <summary>
    /// Static input lock. The button coroutines and OnFacebookLogin set it true. It is cleared only
    /// by Setup, Awake, the share click, the login failure and some alert answers.
    /// </summary>
    public static bool ClickReceived = false;
    /// <summary>
    /// Turns true three seconds into the intro; until then DoUpdate ignores the mouse.
    /// </summary>
    protected bool isReadyToReceiveClicks = false;

    /// <summary>
    /// Hand-off flags read by CoroutineUpdate at the end of each frame. The first one found true
    /// decides which scene loads, checked in the order main menu, next level, same level.
    /// </summary>
    protected bool isLoadingMain = false;
    protected bool isLoadingNextLevel = false;
    protected bool isLoadingSameLevel = false;
    /// <summary>
    /// When true, the click coroutines go through DisplayInterstitial, which sets the same loading
    /// flag one frame later instead of at once.
    /// </summary>
    protected bool NeedsInterstitialAd = false;
    protected bool AdLoadComplete = false;
    
    /// <summary>
    /// Zero means the intro clock has not started yet; the first HandleIntroAnimations call stamps
    /// it.
    /// </summary>
    protected float startTime = 0;
    /// <summary>
    /// True while the rating alert is open. ContinueClicked waits on it and AlertButtonClicked
    /// clears it.
    /// </summary>
    public static bool AskingForRating = false;
    public static bool HasPostedToFacebook = false;

    /// <summary>
    /// Loaded in Setup and reused by SetupLoadingScreen. The text atlas path uses the current
    /// language twice, once as the folder and once as the file suffix.
    /// </summary>
    private static Material mLoadingTextAtlas = null;
    private static Material mLoadingGraphicsAtlas = null;

    public static PostLevelMenu PostLevelMenuInstance;

    /// <summary>
    /// Static so that completionHandler, which is also static, can update it.
    /// </summary>
    public static PostLevelMenu.MenuState CurrentMenuState;

    public static int adCounter = 0;

    /// <summary>
    /// Builds the whole screen and returns its new sprite layer. Each sprite is pushed onto the
    /// layer and then given its texture rect. Almost everything starts hidden at alpha 0 or scale
    /// 0, so the intro can reveal it. The exceptions are the frames (placed off screen), the count
    /// image and text, the unlock headings and the share button.
    /// </summary>
    public static int Setup()
    {
        // These static flags survive from any earlier tally screen, so they are reset here.
        ClickReceived = false;
        HasPostedToFacebook = false;
        int layer = SpriteCollection.AddLayer();
        mLoadingLayer = layer;

        mLoadingTextAtlas = Resources.Load("GUI/Materials/" + csGameManager.CurrentLanguage + "/mLoadingTextAtlas_" + csGameManager.CurrentLanguage) as Material;
        mLoadingGraphicsAtlas = Resources.Load("GUI/Materials/Generic/mLoadingGraphicsAtlas") as Material;

        BGBottomStretch = new Sprite(mLoadingTextAtlas);
        SpriteCollection.PushBack(layer, PostLevelMenu.BGBottomStretch);
        BGBottomStretch.TexturePosition = new Rect(GUIAtlas.LoadingTextAtlas_GRAPHIC_FrameCenter);

        BGTopStretch = new Sprite(mLoadingTextAtlas);
        SpriteCollection.PushBack(layer, PostLevelMenu.BGTopStretch);
        BGTopStretch.TexturePosition = new Rect(GUIAtlas.LoadingTextAtlas_GRAPHIC_FrameCenter);

        BGBottom = new Sprite(mLoadingTextAtlas);
        SpriteCollection.PushBack(layer, PostLevelMenu.BGBottom);
        BGBottom.TexturePosition = new Rect(GUIAtlas.LoadingTextAtlas_GRAPHIC_FrameBottom);

        BGTop = new Sprite(mLoadingTextAtlas);
        SpriteCollection.PushBack(layer, PostLevelMenu.BGTop);
        BGTop.TexturePosition = new Rect(GUIAtlas.LoadingTextAtlas_GRAPHIC_FrameTop);

        // Level index as adjusted by the game manager; the level label below uses it.
        int level = csGameManager.GetAdjustedIndex();
        ChapterData chapter = csGameManager.Zones[csGameManager.CurrentZone].Chapters[csGameManager.CurrentChapter];

        MainPanel = new GUIPanel(layer, mLoadingGraphicsAtlas, GUIAtlas.LoadingGraphicsAtlas_9SLICE_Standard);
        // 330 by 360 layout units scaled by the aspect factors, the same scaling Redraw applies to
        // every size and offset.
        MainPanel.SetSize(new Vector2(330 * GUIAtlas.AspectMod.x, 360 * GUIAtlas.AspectMod.y));
        MainPanel.SetAlpha(0);

        PanelCoverBL = new Sprite(mLoadingGraphicsAtlas);
        SpriteCollection.PushBack(layer, PostLevelMenu.PanelCoverBL);
        PanelCoverBL.TexturePosition = GUIAtlas.LoadingGraphicsAtlas_9SLICE_Dark["BL"];
        PanelCoverBL.Alpha = 0;

        PanelCoverBC = new Sprite(mLoadingGraphicsAtlas);
        SpriteCollection.PushBack(layer, PostLevelMenu.PanelCoverBC);
        PanelCoverBC.TexturePosition = GUIAtlas.LoadingGraphicsAtlas_9SLICE_Dark["BC"];
        PanelCoverBC.Alpha = 0;

        PanelCoverBR = new Sprite(mLoadingGraphicsAtlas);
        SpriteCollection.PushBack(layer, PostLevelMenu.PanelCoverBR);
        PanelCoverBR.TexturePosition = GUIAtlas.LoadingGraphicsAtlas_9SLICE_Dark["BR"];
        PanelCoverBR.Alpha = 0;

        PanelCoverBD = new Sprite(mLoadingGraphicsAtlas);
        SpriteCollection.PushBack(layer, PostLevelMenu.PanelCoverBD);
        PanelCoverBD.TexturePosition = GUIAtlas.LoadingGraphicsAtlas_9SLICE_Dark["CC"];
        PanelCoverBD.Alpha = 0;

        PanelCoverLD = new Sprite(mLoadingGraphicsAtlas);
        SpriteCollection.PushBack(layer, PostLevelMenu.PanelCoverLD);
        PanelCoverLD.TexturePosition = GUIAtlas.LoadingGraphicsAtlas_9SLICE_Dark["CC"];
        PanelCoverLD.Alpha = 0;

        Star1 = new Sprite(mLoadingGraphicsAtlas);
        SpriteCollection.PushBack(layer, PostLevelMenu.Star1);
        Star1.TexturePosition = new Rect(GUIAtlas.LoadingGraphicsAtlas_GRAPHIC_BlueStar);
        Star1.Alpha = 0;

        Star2 = new Sprite(mLoadingGraphicsAtlas);
        SpriteCollection.PushBack(layer, PostLevelMenu.Star2);
        Star2.TexturePosition = new Rect(GUIAtlas.LoadingGraphicsAtlas_GRAPHIC_GreyStar);
        Star2.Alpha = 0;

        Star3 = new Sprite(mLoadingGraphicsAtlas);
        SpriteCollection.PushBack(layer, PostLevelMenu.Star3);
        Star3.TexturePosition = new Rect(GUIAtlas.LoadingGraphicsAtlas_GRAPHIC_GreyStar);
        Star3.Alpha = 0;

        EscapeText = new Sprite(mLoadingTextAtlas);
        SpriteCollection.PushBack(layer, PostLevelMenu.EscapeText);
        EscapeText.TexturePosition = new Rect(GUIAtlas.LoadingTextAtlas_TEXT_TallyCategoryEscape);
        EscapeText.Alpha = 0;

        CrystalText = new Sprite(mLoadingTextAtlas);
        SpriteCollection.PushBack(layer, PostLevelMenu.CrystalText);
        CrystalText.TexturePosition = new Rect(GUIAtlas.LoadingTextAtlas_TEXT_TallyCategoryCrystal);
        CrystalText.Alpha = 0;

        ChallengeText = new Sprite(mLoadingTextAtlas);
        SpriteCollection.PushBack(layer, PostLevelMenu.ChallengeText);
        ChallengeText.TexturePosition = new Rect(GUIAtlas.LoadingTextAtlas_TEXT_TallyCategoryChallenge);
        ChallengeText.Alpha = 0;

        EscapeCheckbox = new Sprite(mLoadingGraphicsAtlas);
        SpriteCollection.PushBack(layer, PostLevelMenu.EscapeCheckbox);
        EscapeCheckbox.TexturePosition = new Rect(GUIAtlas.LoadingGraphicsAtlas_GRAPHIC_CheckMarkBox);
        EscapeCheckbox.Alpha = 0;

        CrystalCheckbox = new Sprite(mLoadingGraphicsAtlas);
        SpriteCollection.PushBack(layer, PostLevelMenu.CrystalCheckbox);
        CrystalCheckbox.TexturePosition = new Rect(GUIAtlas.LoadingGraphicsAtlas_GRAPHIC_CheckMarkBox);
        CrystalCheckbox.Alpha = 0;

        ChallengeCheckbox = new Sprite(mLoadingGraphicsAtlas);
        SpriteCollection.PushBack(layer, PostLevelMenu.ChallengeCheckbox);
        ChallengeCheckbox.TexturePosition = new Rect(GUIAtlas.LoadingGraphicsAtlas_GRAPHIC_CheckMarkBox);
        ChallengeCheckbox.Alpha = 0;

        EscapeCheckboxVal = new Sprite(mLoadingGraphicsAtlas);
        SpriteCollection.PushBack(layer, PostLevelMenu.EscapeCheckboxVal);
        EscapeCheckboxVal.TexturePosition = new Rect(GUIAtlas.LoadingGraphicsAtlas_GRAPHIC_CheckMark);
        EscapeCheckboxVal.Scale = 0;

        CrystalCheckboxVal = new Sprite(mLoadingGraphicsAtlas);
        SpriteCollection.PushBack(layer, PostLevelMenu.CrystalCheckboxVal);
        CrystalCheckboxVal.TexturePosition = new Rect(GUIAtlas.LoadingGraphicsAtlas_GRAPHIC_CheckMark);
        CrystalCheckboxVal.Scale = 0;

        ChallengeCheckboxVal = new Sprite(mLoadingGraphicsAtlas);
        SpriteCollection.PushBack(layer, PostLevelMenu.ChallengeCheckboxVal);
        ChallengeCheckboxVal.TexturePosition = new Rect(GUIAtlas.LoadingGraphicsAtlas_GRAPHIC_CheckMark);
        ChallengeCheckboxVal.Scale = 0;

        Phrase = new Sprite(mLoadingTextAtlas);
        SpriteCollection.PushBack(layer, PostLevelMenu.Phrase);
        Phrase.TexturePosition = new Rect(GUIAtlas.LoadingTextAtlas_TEXT_OrangeHeadingGood);
        Phrase.Scale = 0;

        // Finishing the level always counts as one goal, and the hidden item and the achievement
        // add one each. Stars fill from the left by count, not by which goal was met: with only
        // the achievement, goalsMet is 2, Star2 turns blue, and the crystal row stays unchecked.
        int goalsMet = 1;
        if (csGameManager.FoundHiddenItem) ++goalsMet;
        if (csGameManager.GotAchievement) ++goalsMet;

        // 3 goals give three blue stars and the excellent heading and intro. 2 give two blue stars
        // and the great versions. 1 keeps one star, the good heading set earlier and the good
        // intro.
        if (goalsMet > 2)
        {
            Star3.TexturePosition = new Rect(GUIAtlas.LoadingGraphicsAtlas_GRAPHIC_BlueStar);
            Star2.TexturePosition = new Rect(GUIAtlas.LoadingGraphicsAtlas_GRAPHIC_BlueStar);
            Phrase.TexturePosition = new Rect(GUIAtlas.LoadingTextAtlas_TEXT_OrangeHeadingExcellent);
            Intro = (GameObject)GameObject.Instantiate(Resources.Load("Intros/PostLevel_Excellent"));
        }
        else if (goalsMet > 1)
        {
            Star2.TexturePosition = new Rect(GUIAtlas.LoadingGraphicsAtlas_GRAPHIC_BlueStar);
            Phrase.TexturePosition = new Rect(GUIAtlas.LoadingTextAtlas_TEXT_OrangeHeadingGreat);
            Intro = (GameObject)GameObject.Instantiate(Resources.Load("Intros/PostLevel_Great"));
        }
        else
        {
            Intro = (GameObject)GameObject.Instantiate(Resources.Load("Intros/PostLevel_Good"));
        }

        // The intro prefab must carry a PostLevel_BaseScript. Its playback starts here, before the
        // label and buttons exist.
        IntroScript = Intro.GetComponent<PostLevel_BaseScript>();
        IntroScript.PlayIntro();

        LevelText = new TextLabel(layer, PostLevelMenu.mLoadingTextAtlas, GUIAtlas.LoadingTextAtlas_NUMBERS_YellowLevelNumber);
        // Compares the chapter index as text. With level 4, index 5 gives "B - 4" with no +1,
        // index 0 gives "0 - 5", and index 2 gives "2 - 5".
        if (chapter.Index.ToString() == "5")
        {
            LevelText.SetText("B - " + level);
        }
        else if (chapter.Index.ToString() == "0")
        {
            LevelText.SetText("0 - " + (level + 1));
        }
        else
        {
            LevelText.SetText(chapter.Index + " - " + (level + 1));
        }
        // Hidden until HandleIntroAnimations fades it in at 0.5 s.
        LevelText.SetAlpha(0);

        ReloadLevel = new Sprite(mLoadingGraphicsAtlas);
        SpriteCollection.PushBack(layer, PostLevelMenu.ReloadLevel);
        ReloadLevel.TexturePosition = new Rect(GUIAtlas.LoadingGraphicsAtlas_GRAPHIC_StartOverButton);
        ReloadLevel.Scale = 0;

        Continue = new Sprite(mLoadingGraphicsAtlas);
        SpriteCollection.PushBack(layer, PostLevelMenu.Continue);
        Continue.TexturePosition = new Rect(GUIAtlas.LoadingGraphicsAtlas_GRAPHIC_ContinueButton);
        Continue.Scale = 0;

        MainMenu = new Sprite(mLoadingGraphicsAtlas);
        SpriteCollection.PushBack(layer, PostLevelMenu.MainMenu);
        MainMenu.TexturePosition = new Rect(GUIAtlas.LoadingGraphicsAtlas_GRAPHIC_MenuButton);
        MainMenu.Scale = 0;

        ChallengeCountImg = new Sprite(mLoadingGraphicsAtlas);
        SpriteCollection.PushBack(layer, PostLevelMenu.ChallengeCountImg);
        ChallengeCountImg.TexturePosition = new Rect(GUIAtlas.LoadingGraphicsAtlas_GRAPHIC_TallyStar);

        ChallengeCountText = new TextLabel(layer, PostLevelMenu.mLoadingTextAtlas, GUIAtlas.LoadingTextAtlas_NUMBERS_WhiteStroked);
        // Negative kerning tightens the stroked digits.
        ChallengeCountText.Kerning = -2;
        // The text must be set before Redraw runs, because Redraw reads TotalWidth to centre the
        // image and text together.
        ChallengeCountText.SetText(csGameManager.GetAchievementCount() + "/396");

        // Redraw tests the same two flags before positioning these sprites. If the flags turn true
        // between Setup and a later Redraw, Redraw reaches sprites this call never created.
        if (csGameManager.UnlockedNewChapter || csGameManager.UnlockedBonusLevel)
        {
            LevelUnlockedImage1 = new Sprite(mLoadingTextAtlas);
            SpriteCollection.PushBack(layer, PostLevelMenu.LevelUnlockedImage1);
            // A new chapter takes priority over a bonus level when both flags are set.
            if (csGameManager.UnlockedNewChapter)
                LevelUnlockedImage1.TexturePosition = new Rect(GUIAtlas.LoadingTextAtlas_TEXT_OrangeHeadingNewChapter);
            else
                LevelUnlockedImage1.TexturePosition = new Rect(GUIAtlas.LoadingTextAtlas_TEXT_OrangeHeadingBonusLevel);

            LevelUnlockedImage2 = new Sprite(mLoadingTextAtlas);
            SpriteCollection.PushBack(layer, PostLevelMenu.LevelUnlockedImage2);
            LevelUnlockedImage2.TexturePosition = new Rect(GUIAtlas.LoadingTextAtlas_TEXT_OrangeHeadingUnlocked);
        }

        FacebookShare = new Sprite(mLoadingGraphicsAtlas);
        SpriteCollection.PushBack(layer, PostLevelMenu.FacebookShare);
        FacebookShare.TexturePosition = new Rect(GUIAtlas.LoadingGraphicsAtlas_GRAPHIC_FacebookShare);

        // Starts the clock that Close reports, then lays everything out for the current screen.
        TimeTallyStarted = Time.time;
        Redraw(Screen.width, Screen.height);

        return layer;
    }

    /// <summary>
    /// Lays out all Setup sprites for a screen size in pixels, with y growing downward. Offsets are
    /// layout units multiplied by AspectMod, and most elements are placed by their centre: a sprite
    /// at offset (ox, oy) gets its top-left at mid + (ox - w/2, oy - h/2). For example, with
    /// AspectMod 1, a 100-wide star at offset 88 on an 800-wide screen starts at x = 400 + 38 =
    /// 438.
    /// </summary>
    public static void Redraw(int screenWidth, int screenHeight)
    {
        float width = (float)screenWidth;
        float height = (float)screenHeight;
        float midW = width * 0.5f;
        float midH = height * 0.5f;
        float aspectModX = GUIAtlas.AspectMod.x;
        float aspectModY = GUIAtlas.AspectMod.y;

        // The frames start off screen: the top pair sits above the top edge and the bottom pair
        // below the bottom edge. HandleIntroAnimations moves each pair by frame height plus 40 or
        // 30 units, which equals the strip heights. Applied as offsets, this leaves the strips
        // flush with the screen edges and the frames just inside them.
        BGTopStretch.ScreenPosition = new Rect(0, (40 + GUIAtlas.LoadingTextAtlas_GRAPHIC_FrameTop.height) * -GUIAtlas.AspectMod.y, width, 40 * GUIAtlas.AspectMod.y);
        BGBottomStretch.ScreenPosition = new Rect(0, height + GUIAtlas.LoadingTextAtlas_GRAPHIC_FrameBottom.height * (GUIAtlas.AspectMod.y), width, 30 * GUIAtlas.AspectMod.y);

        BGTop.ScreenPosition = new Rect(0, GUIAtlas.LoadingTextAtlas_GRAPHIC_FrameTop.height * -GUIAtlas.AspectMod.y, width, GUIAtlas.LoadingTextAtlas_GRAPHIC_FrameTop.height * GUIAtlas.AspectMod.y);
        BGBottom.ScreenPosition = new Rect(0, height, width, GUIAtlas.LoadingTextAtlas_GRAPHIC_FrameBottom.height * GUIAtlas.AspectMod.y);

        // Panel centre offset is 165 units right of the screen middle and 10 up. The stars, label
        // and heading all centre on the same 165 column.
        float PanelPositionX = 165 * GUIAtlas.AspectMod.x;
        float PanelPositionY = 10 * GUIAtlas.AspectMod.y;

        MainPanel.SetPosition(new Vector2(midW + PanelPositionX, midH - PanelPositionY));
        PanelCoverBR.ScreenPosition = new Rect(midW + PanelPositionX + (106) * aspectModX, midH - PanelPositionY + (116) * aspectModY, PanelCoverBR.TexturePosition.width * aspectModX, PanelCoverBR.TexturePosition.height * aspectModY);
        PanelCoverBL.ScreenPosition = new Rect(midW + PanelPositionX - (106 + PanelCoverBL.TexturePosition.width) * aspectModX, midH - PanelPositionY + (116) * aspectModY, PanelCoverBL.TexturePosition.width * aspectModX, PanelCoverBL.TexturePosition.height * aspectModY);
        PanelCoverBC.ScreenPosition = new Rect(midW + PanelPositionX - (106) * aspectModX, midH - PanelPositionY + (116) * aspectModY, 212 * aspectModX, PanelCoverBL.TexturePosition.height * aspectModY);
        PanelCoverBD.ScreenPosition = new Rect(midW + PanelPositionX - (102 + PanelCoverBL.TexturePosition.width) * aspectModX, midH - PanelPositionY - 38 * aspectModY, (208 + PanelCoverBL.TexturePosition.width * 2) * aspectModX, 154 * aspectModY);
        PanelCoverLD.ScreenPosition = new Rect(midW + PanelPositionX - (102 + PanelCoverBL.TexturePosition.width) * aspectModX, midH - PanelPositionY - 50 * aspectModY, (208 + PanelCoverBL.TexturePosition.width * 2) * aspectModX, 5 * aspectModY);

        // The label is centred on the 165 column and placed 50 units below the top of the screen,
        // not relative to midH.
        LevelText.SetPosition(new Rect(midW - (LevelText.TotalWidth * 0.5f - 165) * GUIAtlas.AspectMod.x, (LevelText.TotalHeight * -0.5f + 50) * GUIAtlas.AspectMod.y, 0, 0));

        // The buttons share a row 170 units below the middle, centred at 30, 170 and 310 units
        // right of it, 140 units apart.
        MainMenu.ScreenPosition = new Rect(midW + (MainMenu.TexturePosition.width * -0.5f + 30) * GUIAtlas.AspectMod.x, midH + (MainMenu.TexturePosition.height * -0.5f + 170) * GUIAtlas.AspectMod.y, MainMenu.TexturePosition.width * GUIAtlas.AspectMod.x, MainMenu.TexturePosition.height * GUIAtlas.AspectMod.y);
        ReloadLevel.ScreenPosition = new Rect(midW + (ReloadLevel.TexturePosition.width * -0.5f + 170) * GUIAtlas.AspectMod.x, midH + (ReloadLevel.TexturePosition.height * -0.5f + 170) * GUIAtlas.AspectMod.y, ReloadLevel.TexturePosition.width * GUIAtlas.AspectMod.x, ReloadLevel.TexturePosition.height * GUIAtlas.AspectMod.y);
        Continue.ScreenPosition = new Rect(midW + (Continue.TexturePosition.width * -0.5f + 310) * GUIAtlas.AspectMod.x, midH + (Continue.TexturePosition.height * -0.5f + 170) * GUIAtlas.AspectMod.y, Continue.TexturePosition.width * GUIAtlas.AspectMod.x, Continue.TexturePosition.height * GUIAtlas.AspectMod.y);

        // The stars sit 105 units above the middle at 88, 165 and 242, 77 units apart, with Star2
        // on the panel column.
        Star1.ScreenPosition = new Rect(midW + (Star1.TexturePosition.width * -0.5f + 88) * GUIAtlas.AspectMod.x, midH + (Star1.TexturePosition.height * -0.5f - 105) * GUIAtlas.AspectMod.y, Star1.TexturePosition.width * GUIAtlas.AspectMod.x, Star1.TexturePosition.height * GUIAtlas.AspectMod.y);
        Star2.ScreenPosition = new Rect(midW + (Star2.TexturePosition.width * -0.5f + 165) * GUIAtlas.AspectMod.x, midH + (Star2.TexturePosition.height * -0.5f - 105) * GUIAtlas.AspectMod.y, Star2.TexturePosition.width * GUIAtlas.AspectMod.x, Star2.TexturePosition.height * GUIAtlas.AspectMod.y);
        Star3.ScreenPosition = new Rect(midW + (Star3.TexturePosition.width * -0.5f + 242) * GUIAtlas.AspectMod.x, midH + (Star3.TexturePosition.height * -0.5f - 105) * GUIAtlas.AspectMod.y, Star3.TexturePosition.width * GUIAtlas.AspectMod.x, Star3.TexturePosition.height * GUIAtlas.AspectMod.y);

        // Tally rows are 40 units apart, at -10, +30 and +70. Labels start 105 units right of the
        // middle and boxes 55; both are left-aligned rather than centred horizontally.
        EscapeText.ScreenPosition = new Rect(midW + (105) * GUIAtlas.AspectMod.x, midH + (EscapeText.TexturePosition.height * -0.5f - 10) * GUIAtlas.AspectMod.y, EscapeText.TexturePosition.width * GUIAtlas.AspectMod.x, EscapeText.TexturePosition.height * GUIAtlas.AspectMod.y);
        CrystalText.ScreenPosition = new Rect(midW + (105) * GUIAtlas.AspectMod.x, midH + (CrystalText.TexturePosition.height * -0.5f + 30) * GUIAtlas.AspectMod.y, CrystalText.TexturePosition.width * GUIAtlas.AspectMod.x, CrystalText.TexturePosition.height * GUIAtlas.AspectMod.y);
        ChallengeText.ScreenPosition = new Rect(midW + (105) * GUIAtlas.AspectMod.x, midH + (ChallengeText.TexturePosition.height * -0.5f + 70) * GUIAtlas.AspectMod.y, ChallengeText.TexturePosition.width * GUIAtlas.AspectMod.x, ChallengeText.TexturePosition.height * GUIAtlas.AspectMod.y);

        EscapeCheckbox.ScreenPosition = new Rect(midW + (55) * GUIAtlas.AspectMod.x, midH + (EscapeCheckbox.TexturePosition.height * -0.5f - 10) * GUIAtlas.AspectMod.y, EscapeCheckbox.TexturePosition.width * GUIAtlas.AspectMod.x, EscapeCheckbox.TexturePosition.height * GUIAtlas.AspectMod.y);
        CrystalCheckbox.ScreenPosition = new Rect(midW + (55) * GUIAtlas.AspectMod.x, midH + (CrystalCheckbox.TexturePosition.height * -0.5f + 30) * GUIAtlas.AspectMod.y, CrystalCheckbox.TexturePosition.width * GUIAtlas.AspectMod.x, CrystalCheckbox.TexturePosition.height * GUIAtlas.AspectMod.y);
        ChallengeCheckbox.ScreenPosition = new Rect(midW + (55) * GUIAtlas.AspectMod.x, midH + (ChallengeCheckbox.TexturePosition.height * -0.5f + 70) * GUIAtlas.AspectMod.y, ChallengeCheckbox.TexturePosition.width * GUIAtlas.AspectMod.x, ChallengeCheckbox.TexturePosition.height * GUIAtlas.AspectMod.y);

        // Check marks share the box x position but sit 5 units higher than their boxes.
        EscapeCheckboxVal.ScreenPosition = new Rect(midW + (55) * GUIAtlas.AspectMod.x, midH + (EscapeCheckboxVal.TexturePosition.height * -0.5f - 15) * GUIAtlas.AspectMod.y, EscapeCheckboxVal.TexturePosition.width * GUIAtlas.AspectMod.x, EscapeCheckboxVal.TexturePosition.height * GUIAtlas.AspectMod.y);
        CrystalCheckboxVal.ScreenPosition = new Rect(midW + (55) * GUIAtlas.AspectMod.x, midH + (CrystalCheckboxVal.TexturePosition.height * -0.5f + 25) * GUIAtlas.AspectMod.y, CrystalCheckboxVal.TexturePosition.width * GUIAtlas.AspectMod.x, CrystalCheckboxVal.TexturePosition.height * GUIAtlas.AspectMod.y);
        ChallengeCheckboxVal.ScreenPosition = new Rect(midW + (55) * GUIAtlas.AspectMod.x, midH + (ChallengeCheckboxVal.TexturePosition.height * -0.5f + 65) * GUIAtlas.AspectMod.y, ChallengeCheckboxVal.TexturePosition.width * GUIAtlas.AspectMod.x, ChallengeCheckboxVal.TexturePosition.height * GUIAtlas.AspectMod.y);

        // The heading is centred on the 165 column, 185 units above the middle.
        Phrase.ScreenPosition = new Rect(midW - (Phrase.TexturePosition.width * 0.5f - 165) * GUIAtlas.AspectMod.x, midH + (Phrase.TexturePosition.height * -0.5f - 185) * GUIAtlas.AspectMod.y, Phrase.TexturePosition.width * GUIAtlas.AspectMod.x, Phrase.TexturePosition.height * GUIAtlas.AspectMod.y);

        // The image and text are centred as a pair on the panel column using their combined width,
        // with the 10-unit gap before the text added afterwards. The image's vertical centre is 44
        // units above the bottom and the text's is 40.
        ChallengeCountImg.ScreenPosition = new Rect(midW + PanelPositionX - (ChallengeCountImg.TexturePosition.width + ChallengeCountText.TotalWidth) * GUIAtlas.AspectMod.x * 0.5f, height - 44 * GUIAtlas.AspectMod.y - ChallengeCountImg.TexturePosition.height * GUIAtlas.AspectMod.y * 0.5f, ChallengeCountImg.TexturePosition.width * GUIAtlas.AspectMod.x, ChallengeCountImg.TexturePosition.height * GUIAtlas.AspectMod.y);
        ChallengeCountText.SetPosition(new Rect(ChallengeCountImg.ScreenPosition.x + ChallengeCountImg.ScreenPosition.width + 10 * GUIAtlas.AspectMod.x, height - 40 * GUIAtlas.AspectMod.y - ChallengeCountText.TotalHeight * GUIAtlas.AspectMod.y * 0.5f, 0, 0));

        if (csGameManager.UnlockedNewChapter || csGameManager.UnlockedBonusLevel)
        {
            LevelUnlockedImage1.ScreenPosition = new Rect(100 * aspectModX, midH + 100 * aspectModY, LevelUnlockedImage1.TexturePosition.width * aspectModX, LevelUnlockedImage1.TexturePosition.height * aspectModY);
            LevelUnlockedImage2.ScreenPosition = new Rect(130 * aspectModX, midH + 165 * aspectModY, LevelUnlockedImage2.TexturePosition.width * aspectModX, LevelUnlockedImage2.TexturePosition.height * aspectModY);
        }

        // Share button in the bottom-right corner, 30 units from the right edge and 20 from the
        // bottom.
        FacebookShare.ScreenPosition = new Rect(width - (FacebookShare.TexturePosition.width + 30) * GUIAtlas.AspectMod.x, height - (FacebookShare.TexturePosition.height + 20) * GUIAtlas.AspectMod.y, FacebookShare.TexturePosition.width * GUIAtlas.AspectMod.x, FacebookShare.TexturePosition.height * GUIAtlas.AspectMod.y);
    }

    /// <summary>
    /// Reports the seconds spent on the tally screen, measured from the TimeTallyStarted value
    /// Setup recorded.
    /// </summary>
    public static void Close()
    {
        csGameManager.TrackEvent("Time Logged In Tally Screen", Time.time - TimeTallyStarted, true);
    }

    /// <summary>
    /// Resets the instance flags and starts the loop that drives input, the intro and the scene
    /// hand-off for as long as this component runs.
    /// </summary>
    void Awake()
    {
        startTime = 0;
        isReadyToReceiveClicks = false;
        ClickReceived = false;

        // Runs until newSceneLoading is set, ticking once per frame after rendering.
        StartCoroutine(CoroutineUpdate());
    }

    /// <summary>
    /// Publishes this component as the static instance.
    /// </summary>
    void Start()
    {
        Debug.Log("Ad Counter: " + adCounter);
		
        PostLevelMenuInstance = this;
    }

    /// <summary>
    /// Waits one frame, then sets the loading flag for "mainmenu", "continue" or "reload". Any
    /// other source sets no flag, so no scene loads.
    /// </summary>
    IEnumerator DisplayInterstitial(string source)
    {
        Debug.Log("************** Wants to display Interstitial Ad [" + csGameManager.ChartBoostCounter + "] **************");
        
        yield return null;

        switch (source)
        {
            case "mainmenu": isLoadingMain = true;
                break;

            case "continue": isLoadingNextLevel = true;
                break;

            case "reload": isLoadingSameLevel = true;
                break;
        }
    }

    /// <summary>
    /// The failure and completion callbacks all end by clearing isShowingInterstitial, whatever
    /// type string they receive.
    /// </summary>
    public void OnInterstitialLoadFailed()
    {
        Debug.Log("*************************  Interstitial Ad Failed to Load  *************************");
        isShowingInterstitial = false;
    }

    public void OnMoreAppsLoadFailed()
    {
        isShowingInterstitial = false;
    }

    public void OnInsterstitialCompleted(string type)
    {
        Debug.Log("*************************  Interstitial Ad Shown [" + type + "]  *************************");

        switch (type)
        {
            case "dismiss":
            case "close":
                
                break;

            case "click":
                
                break;
        }
        isShowingInterstitial = false;
    }
    public void OnMoreAppsClosed(string type)
    {
        switch (type)
        {
            case "dismiss":
            case "close":
                
                break;

            case "click":
                
                break;
        }
        isShowingInterstitial = false;
    }

    /// <summary>
    /// The ad callbacks above clear isShowingInterstitial. newSceneLoading stops CoroutineUpdate
    /// once a scene change has been requested.
    /// </summary>
    protected bool isShowingInterstitial = false;
    protected bool newSceneLoading = false;
    /// <summary>
    /// Each pass waits for the end of the frame and then checks the flags. A set loading flag
    /// triggers exactly one game manager transition and ends the loop, so input and intro steps
    /// stop. Chapter 0 returns to chapter select and reloads through the prologue path. Other
    /// chapters return to level select, and a replay there is also tracked as an event.
    /// </summary>
    private IEnumerator CoroutineUpdate()
    {
        while (!newSceneLoading)
        {
            yield return new WaitForEndOfFrame();

            if (isLoadingMain)
            {
                Debug.Log("Loading Main Menu");
                
                if (csGameManager.CurrentChapter == 0)
                {
                    csGameManager.ReturnToChapterSelect();
                }
                else
                {
                    csGameManager.ReturnToLevelSelect();
                }
                newSceneLoading = true;
            }
            else if (isLoadingNextLevel)
            {
                csGameManager.NextLevel();
                newSceneLoading = true;
            }
            else if (isLoadingSameLevel)
            {
                if (csGameManager.CurrentChapter == 0)
                {
                    csGameManager.ReloadPrologueLevel();
                }
                else
                {
                    csGameManager.TrackEvent("Levels Replayed", true);
                    csGameManager.ReloadLevel();
                }
                newSceneLoading = true;
            }
            else
            {
                // Input is polled before the intro step, so input enabled at 3 s is first read on
                // the following frame.
                DoUpdate();
                HandleIntroAnimations();
            }
        }
    }

    /// <summary>
    /// Polls only after the intro has enabled input and while no click is being handled.
    /// mouseDownLastFrame is updated after DoClick so DoClick can compare the previous and current
    /// states.
    /// </summary>
    private void DoUpdate()
    {
        if (isReadyToReceiveClicks && !ClickReceived)
        {
            mouseDownThisFrame = Input.GetKey(KeyCode.Mouse0);

            DoClick();
            
            mouseDownLastFrame = mouseDownThisFrame;
        }
    }
            
    /// <summary>
    /// Acts on a full press and release. The press position is stored on the down edge; on the up
    /// edge, both positions must lie in the same button's rect. Buttons are tested in a fixed order
    /// and only the first match starts. Screen y is flipped because Input.mousePosition counts from
    /// the bottom. Relies on DoUpdate having set mouseDownThisFrame.
    /// </summary>
    public void DoClick()
    {
        float MouseX = Input.mousePosition.x;
        float MouseY = Screen.height - Input.mousePosition.y;

        if (!mouseDownLastFrame && mouseDownThisFrame)
        {
            mouseDown = new Vector2(MouseX,MouseY);
        }
        if (mouseDownLastFrame && !mouseDownThisFrame)
        {
            mouseUp = new Vector2(MouseX, MouseY);

            if (ReloadLevel.ScreenPosition.Contains(mouseDown) && ReloadLevel.ScreenPosition.Contains(mouseUp))
            {
                // Coroutines are started by method name, so renaming these methods breaks the
                // click without any compile error.
                StartCoroutine("ReloadLevelClicked");
            }
            else if (MainMenu.ScreenPosition.Contains(mouseDown) && MainMenu.ScreenPosition.Contains(mouseUp))
            {
                StartCoroutine("MainMenuClicked");
            }
            else if (Continue.ScreenPosition.Contains(mouseDown) && Continue.ScreenPosition.Contains(mouseUp))
            {
                StartCoroutine("ContinueClicked");
            }
            else if (FacebookShare.ScreenPosition.Contains(mouseDown) && FacebookShare.ScreenPosition.Contains(mouseUp))
            {
                StartCoroutine("FacebookShareClicked");
            }

            // Horizontal swipe, checked independently of the buttons. A release more than 100
            // scaled units right of the press spins right. With AspectMod.x 1, a press at x 200
            // and release at 350 gives 150 and SpinRight; a release at 250 gives 50 and no spin.
            if (mouseUp.x - mouseDown.x > 100 * GUIAtlas.AspectMod.x)
            {
                IntroScript.SpinRight();
            }
            else if (mouseDown.x - mouseUp.x > 100 * GUIAtlas.AspectMod.x)
            {
                IntroScript.SpinLeft();
            }
        }
    }

    /// <summary>
    /// Shared click flow: lock input, play the intro's reaction, thump the button, play a sound,
    /// wait 2 s, show the loading cover, wait 1 s, then request the scene.
    /// </summary>
    private IEnumerator ReloadLevelClicked()
    {
        ClickReceived = true;
        IntroScript.PlayReload();
        SelrolinGUIInterpolation.InterpolateGUI(ReloadLevel, SelrolinGUIInterpolation.ModTypes.SCALE, SelrolinGUIInterpolation.InterpolationTypes.SHORTTHUMP, new Vector3(1, 0, 0), new Vector3(1, 0, 0), 2);
        csGameManager.PlaySound(csGameManager.InterLevelControl.sRetry, Vector3.zero);
        yield return new WaitForSeconds(2f);

        // The replay count is incremented before the achievement check reads it.
        AchievementsManager.CheckForAchievement("LevelsReplayed", ++csGameManager.LevelsReplayed);
        SetupLoadingScreen();
        yield return new WaitForSeconds(1f);
        
        if (NeedsInterstitialAd)
        {
            StartCoroutine(DisplayInterstitial("reload"));
        }
        else
        {
            isLoadingSameLevel = true;
        }
    }

    /// <summary>
    /// Same flow as ReloadLevelClicked, with the rating prompt placed between the loading cover and
    /// the final wait.
    /// </summary>
    private IEnumerator ContinueClicked()
    {
        ClickReceived = true;
        IntroScript.PlayNext();
        SelrolinGUIInterpolation.InterpolateGUI(Continue, SelrolinGUIInterpolation.ModTypes.SCALE, SelrolinGUIInterpolation.InterpolationTypes.SHORTTHUMP, new Vector3(1, 0, 0), new Vector3(1, 0, 0), 2);
        csGameManager.PlaySound(csGameManager.InterLevelControl.sNext, Vector3.zero);
        yield return new WaitForSeconds(2f);

        SetupLoadingScreen();
        // The prompt is skipped for good once RVWDON is 1. When RVWCTR reaches 3 (csGameManager
        // counts the levels continued) it is reset and the rating question is asked; this
        // coroutine waits until AlertButtonClicked clears AskingForRating for "Awesome" or "Later".
        if (PreviewLabs.PlayerPrefs.GetInt("RVWDON") != 1)
        {
            if (PreviewLabs.PlayerPrefs.GetInt("RVWCTR") >= 3)
            {
                PreviewLabs.PlayerPrefs.SetInt("RVWCTR", 0);
                AskingForRating = true;
                // ShowAlert only opens the alert. The loop after it waits with no timeout, and
                // only the "Awesome" or "Later" answer ends it.
                csGameManager.ShowAlert("Rate this game", "Enjoying the game? Rate it and earn 50 crystals!", "Awesome", "Later");

                while (AskingForRating) yield return null;
            }
        }

        // One more second, after the prompt or straight after the cover, before the scene request.
        yield return new WaitForSeconds(1f);
        if (NeedsInterstitialAd)
        {
            StartCoroutine(DisplayInterstitial("continue"));
        }
        else
        {
            isLoadingNextLevel = true;
        }
    }
    /// <summary>
    /// Same flow as the other buttons, ending in the main menu request.
    /// </summary>
    private IEnumerator MainMenuClicked()
    {
        ClickReceived = true;
        IntroScript.PlayMain();
        SelrolinGUIInterpolation.InterpolateGUI(MainMenu, SelrolinGUIInterpolation.ModTypes.SCALE, SelrolinGUIInterpolation.InterpolationTypes.SHORTTHUMP, new Vector3(1, 0, 0), new Vector3(1, 0, 0), 2);
        csGameManager.PlaySound(csGameManager.InterLevelControl.sMain, Vector3.zero);
        yield return new WaitForSeconds(2f);

        SetupLoadingScreen();
        yield return new WaitForSeconds(1f);
        
        if (NeedsInterstitialAd)
        {
            StartCoroutine(DisplayInterstitial("mainmenu"));
        }
        else
        {
            isLoadingMain = true;
        }
    }

    /// <summary>
    /// After the 0.3 s thump, if there is no connection this resets the menu state, unlocks input
    /// and shows an alert whose "Okay" goes through AlertButtonClicked. With a connection it only
    /// unlocks input: nothing here posts.
    /// </summary>
    private IEnumerator FacebookShareClicked()
    {
        ClickReceived = true;

        SelrolinGUIInterpolation.InterpolateGUI(FacebookShare, SelrolinGUIInterpolation.ModTypes.SCALE,
            SelrolinGUIInterpolation.InterpolationTypes.SHORTTHUMP, new Vector3(1, 0, 0), new Vector3(1, 0, 0), 2);
        csGameManager.PlaySound(csGameManager.sClick, Vector3.zero);

        yield return new WaitForSeconds(0.3f);

        // Only NotReachable counts as offline; any reachable network takes the else branch.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            CurrentMenuState = PostLevelMenu.MenuState.DEFAULT;
            Debug.Log("No Internet Connection available.");

            ClickReceived = false;
            csGameManager.ShowAlert("Error", "Internet not available", "Okay");
            yield return 0;
        }
        else
        {
            ClickReceived = false;
        }
    }

    /// <summary>
    /// Reacts to the label of the pressed alert button. "Awesome" and "Later" both reset the review
    /// counter and clear AskingForRating. Only "Awesome" marks the review done, which stops future
    /// prompts, and grants 50 crystals. Labels not listed, and "Okay" in a state with no case such
    /// as DEFAULT, change nothing.
    /// </summary>
    private void AlertButtonClicked(string text)
    {
        Debug.Log("AlertButtonClicked: " + text);

        switch (text)
        {
            case "Awesome":
                PreviewLabs.PlayerPrefs.SetInt("RVWCTR", 0);
                PreviewLabs.PlayerPrefs.SetInt("RVWDON", 1);
                csGameManager.PlayerCrystalsEarned += 50;
                csGameManager.TrackEvent("userRatedTheApp");
                // Opens the rating page link.
                Application.OpenURL("http://www.studio.example/ratethisapp_android_googleplay.php");
                AskingForRating = false;
                break;

            case "Later":
                PreviewLabs.PlayerPrefs.SetInt("RVWCTR", 0);
                AskingForRating = false;
                break;

            case "Okay":
                Debug.Log("CurrentMenuState: " + CurrentMenuState);
                // Okay's effect depends on the share state: FB_LOGIN unlocks input, FB_POST leaves
                // it locked, and FB_DONE unlocks it and returns to DEFAULT.
                switch (CurrentMenuState)
                {
                    case PostLevelMenu.MenuState.FB_LOGIN:
                        Debug.Log("Logging in to Facebook.");
                        ClickReceived = false;
                        break;

                    case PostLevelMenu.MenuState.FB_POST:
                        break;

                    case PostLevelMenu.MenuState.FB_DONE:

                        ClickReceived = false;
                        CurrentMenuState = PostLevelMenu.MenuState.DEFAULT;

                        break;
                }
                break;
            // Cancel returns to DEFAULT and unlocks input.
            case "Cancel":
                CurrentMenuState = PostLevelMenu.MenuState.DEFAULT;
                ClickReceived = false;
                break;
        }
    }

    [SkipRename]
    public void PostToFacebook()
    {
        Debug.Log("Posting to Facebook.");

        ChapterData chapter = csGameManager.Zones[csGameManager.CurrentZone].Chapters[csGameManager.CurrentChapter];
        // Folds CurrentLevel into the range 1 to 36: level 36 gives 36, 37 gives 1, and 74 gives
        // 2.
        int adjustedLevelIndex = (csGameManager.CurrentLevel - 1) % 36 + 1;
      
    }

    /// <summary>
    /// A successful login locks input again and goes straight to posting.
    /// </summary>
    [SkipRename]
    public void OnFacebookLogin()
    {
        ClickReceived = true;
        Debug.Log("Logged in to Facebook.");
        PostToFacebook();
    }

    /// <summary>
    /// A failed login unlocks input, returns to DEFAULT and shows the error text in an alert. That
    /// alert's Okay then changes nothing, because DEFAULT has no case.
    /// </summary>
    [SkipRename]
    public void OnFacebookLoginFail(string error)
    {
        ClickReceived = false;
        Debug.Log("Failed to log in to Facebook.");
        CurrentMenuState = PostLevelMenu.MenuState.DEFAULT;
        csGameManager.ShowAlert("Login Failed", error, "Okay");
    }

    /// <summary>
    /// Static handler for a finished post. Both outcomes set FB_DONE, the state in which an alert's
    /// Okay unlocks input and resets to DEFAULT. A null error counts as success: the result is
    /// logged and 5 crystals are added. Otherwise the error is logged and an alert is shown.
    /// </summary>
    static private void completionHandler(string error, System.Object result)
    {
        Debug.Log("Successfully posted to Facebook.");
        if (error != null)
        {
            Debug.LogError(error);
            CurrentMenuState = PostLevelMenu.MenuState.FB_DONE;
            csGameManager.ShowAlert("Error", "Unable to connect to Facebook server.", "Okay");
        }
        else
        {
            ResultLogger.logObject(result);
            CurrentMenuState = PostLevelMenu.MenuState.FB_DONE;
            csGameManager.PlayerCrystalsEarned += 5;
        }
    }

    /// <summary>
    /// Creates a full-screen black cover and a centred loading label on the tally layer, fading
    /// them in over 0.4 s and 1 s. Each call adds two more sprites. It uses the atlases Setup
    /// loaded, so Setup must have run first.
    /// </summary>
    public void SetupLoadingScreen()
    {
        float width = (float)Screen.width;
        float height = (float)Screen.height;
        float midW = width * 0.5f;
        float midH = height * 0.5f;
        float aspectModX = GUIAtlas.AspectMod.x;
        float aspectModY = GUIAtlas.AspectMod.y;

        LoadingBG = new Sprite(PostLevelMenu.mLoadingGraphicsAtlas);
        SpriteCollection.PushBack(mLoadingLayer, PostLevelMenu.LoadingBG);
        LoadingBG.TexturePosition = new Rect(GUIAtlas.LoadingGraphicsAtlas_GRAPHIC_BlackSpace);
        LoadingBG.Alpha = 0;

        Loading = new Sprite(PostLevelMenu.mLoadingTextAtlas);
        SpriteCollection.PushBack(mLoadingLayer, PostLevelMenu.Loading);
        Loading.TexturePosition = new Rect(GUIAtlas.LoadingTextAtlas_TEXT_WhiteStrokedLoading);
        Loading.Alpha = 0;

        LoadingBG.ScreenPosition = new Rect(0, 0, width, height);
        Loading.ScreenPosition = new Rect(midW - Loading.TexturePosition.width * aspectModX * 0.5f, midH - Loading.TexturePosition.height * aspectModY * 0.5f, Loading.TexturePosition.width * aspectModX, Loading.TexturePosition.height * aspectModY);

        SelrolinGUIInterpolation.InterpolateGUI(LoadingBG, SelrolinGUIInterpolation.ModTypes.ALPHA, SelrolinGUIInterpolation.InterpolationTypes.EASEIN, new Vector3(0.0f, 0, 0), new Vector3(1.0f, 0, 0), 0.4f);
        SelrolinGUIInterpolation.InterpolateGUI(Loading, SelrolinGUIInterpolation.ModTypes.ALPHA, SelrolinGUIInterpolation.InterpolationTypes.EASEIN, new Vector3(0.0f, 0, 0), new Vector3(1.0f, 0, 0), 1.0f);
    }

    /// <summary>
    /// Timeline driven by real time since the first call, so the time scale does not slow it. Each
    /// step fires once, guarded by its flag, on the first frame past its threshold; one long frame
    /// can fire several steps. The order is 0.1 s frames, 0.3 panel, 0.5 label, 0.6 to 0.8 stars
    /// and rows, 1.3 to 1.7 checks, 1.8 heading, 2.6 to 2.9 buttons, 3.0 input.
    /// </summary>
    public void HandleIntroAnimations()
    {
        if (startTime == 0)
            startTime = Time.realtimeSinceStartup;

        float localTime = Time.realtimeSinceStartup - startTime;

        // Shift Header in to screen
        if (localTime > 0.1f && !introFramesShown)
        {
            introFramesShown = true;
            SelrolinGUIInterpolation.InterpolateGUI(BGTopStretch, SelrolinGUIInterpolation.ModTypes.POSITION, SelrolinGUIInterpolation.InterpolationTypes.EASEOUT, new Vector3(0, 0, 0), new Vector3(0, (GUIAtlas.LoadingTextAtlas_GRAPHIC_FrameTop.height + 40) * GUIAtlas.AspectMod.y, 0), 0.2f);
            SelrolinGUIInterpolation.InterpolateGUI(BGBottomStretch, SelrolinGUIInterpolation.ModTypes.POSITION, SelrolinGUIInterpolation.InterpolationTypes.EASEOUT, new Vector3(0, 0, 0), new Vector3(0, -(GUIAtlas.LoadingTextAtlas_GRAPHIC_FrameBottom.height + 30) * GUIAtlas.AspectMod.y, 0), 0.2f);

            SelrolinGUIInterpolation.InterpolateGUI(BGTop, SelrolinGUIInterpolation.ModTypes.POSITION, SelrolinGUIInterpolation.InterpolationTypes.EASEOUT, new Vector3(0, 0, 0), new Vector3(0, (GUIAtlas.LoadingTextAtlas_GRAPHIC_FrameTop.height + 40) * GUIAtlas.AspectMod.y, 0), 0.2f);
            SelrolinGUIInterpolation.InterpolateGUI(BGBottom, SelrolinGUIInterpolation.ModTypes.POSITION, SelrolinGUIInterpolation.InterpolationTypes.EASEOUT, new Vector3(0, 0, 0), new Vector3(0, (GUIAtlas.LoadingTextAtlas_GRAPHIC_FrameBottom.height + 30) * -GUIAtlas.AspectMod.y, 0), 0.2f);
        }

        if (localTime > 0.3f && !introPanelShown)
        {
            introPanelShown = true;
            
            // The panel fades fully in while the covers stop at 0.3 alpha, so the panel shows
            // through them.
            MainPanel.AnimateAlpha(1f, 0.3f, SelrolinGUIInterpolation.InterpolationTypes.EASEIN);

            SelrolinGUIInterpolation.InterpolateGUI(PanelCoverBL, SelrolinGUIInterpolation.ModTypes.ALPHA, SelrolinGUIInterpolation.InterpolationTypes.EASEIN, new Vector3(0.0f, 0, 0), new Vector3(0.3f, 0, 0), 0.3f);
            SelrolinGUIInterpolation.InterpolateGUI(PanelCoverBC, SelrolinGUIInterpolation.ModTypes.ALPHA, SelrolinGUIInterpolation.InterpolationTypes.EASEIN, new Vector3(0.0f, 0, 0), new Vector3(0.3f, 0, 0), 0.3f);
            SelrolinGUIInterpolation.InterpolateGUI(PanelCoverBR, SelrolinGUIInterpolation.ModTypes.ALPHA, SelrolinGUIInterpolation.InterpolationTypes.EASEIN, new Vector3(0.0f, 0, 0), new Vector3(0.3f, 0, 0), 0.3f);
            SelrolinGUIInterpolation.InterpolateGUI(PanelCoverBD, SelrolinGUIInterpolation.ModTypes.ALPHA, SelrolinGUIInterpolation.InterpolationTypes.EASEIN, new Vector3(0.0f, 0, 0), new Vector3(0.3f, 0, 0), 0.3f);
            SelrolinGUIInterpolation.InterpolateGUI(PanelCoverLD, SelrolinGUIInterpolation.ModTypes.ALPHA, SelrolinGUIInterpolation.InterpolationTypes.EASEIN, new Vector3(0.0f, 0, 0), new Vector3(0.3f, 0, 0), 0.3f);

        }

        if (localTime > 0.5f && !introLevelNumberShown)
        {
            introLevelNumberShown = true;
            LevelText.AnimateAlpha(1f, 0.3f, SelrolinGUIInterpolation.InterpolationTypes.EASEIN);
        }

        // Star 1
        if (localTime > 0.6f && !introStar1Shown)
        {
            introStar1Shown = true;
            // Each star fades in whatever its colour; Setup already chose blue or grey.
            SelrolinGUIInterpolation.InterpolateGUI(Star1, SelrolinGUIInterpolation.ModTypes.ALPHA, SelrolinGUIInterpolation.InterpolationTypes.EASEOUT, new Vector3(0.0f, 0, 0), new Vector3(1f, 0, 0), 0.2f);

            SelrolinGUIInterpolation.InterpolateGUI(EscapeText, SelrolinGUIInterpolation.ModTypes.ALPHA, SelrolinGUIInterpolation.InterpolationTypes.EASEOUT, new Vector3(0, 0, 0), new Vector3(1, 0, 0), 0.2f);
            SelrolinGUIInterpolation.InterpolateGUI(EscapeCheckbox, SelrolinGUIInterpolation.ModTypes.ALPHA, SelrolinGUIInterpolation.InterpolationTypes.EASEOUT, new Vector3(0, 0, 0), new Vector3(1, 0, 0), 0.2f);
        }

        // Star 2
        if (localTime > 0.7f && !introStar2Shown)
        {
            introStar2Shown = true;
            SelrolinGUIInterpolation.InterpolateGUI(Star2, SelrolinGUIInterpolation.ModTypes.ALPHA, SelrolinGUIInterpolation.InterpolationTypes.EASEOUT, new Vector3(0.0f, 0, 0), new Vector3(1f, 0, 0), 0.2f);

            SelrolinGUIInterpolation.InterpolateGUI(CrystalText, SelrolinGUIInterpolation.ModTypes.ALPHA, SelrolinGUIInterpolation.InterpolationTypes.EASEOUT, new Vector3(0, 0, 0), new Vector3(1, 0, 0), 0.2f);
            SelrolinGUIInterpolation.InterpolateGUI(CrystalCheckbox, SelrolinGUIInterpolation.ModTypes.ALPHA, SelrolinGUIInterpolation.InterpolationTypes.EASEOUT, new Vector3(0, 0, 0), new Vector3(1, 0, 0), 0.2f);
        }

        // Star 3
        if (localTime > 0.8f && !introStar3Shown)
        {
            introStar3Shown = true;
            SelrolinGUIInterpolation.InterpolateGUI(Star3, SelrolinGUIInterpolation.ModTypes.ALPHA, SelrolinGUIInterpolation.InterpolationTypes.EASEOUT, new Vector3(0.0f, 0, 0), new Vector3(1f, 0, 0), 0.2f);

            SelrolinGUIInterpolation.InterpolateGUI(ChallengeText, SelrolinGUIInterpolation.ModTypes.ALPHA, SelrolinGUIInterpolation.InterpolationTypes.EASEOUT, new Vector3(0, 0, 0), new Vector3(1, 0, 0), 0.2f);
            SelrolinGUIInterpolation.InterpolateGUI(ChallengeCheckbox, SelrolinGUIInterpolation.ModTypes.ALPHA, SelrolinGUIInterpolation.InterpolationTypes.EASEOUT, new Vector3(0, 0, 0), new Vector3(1, 0, 0), 0.2f);
        }



        if (localTime > 2.6f && !introReloadShown)
        {
            introReloadShown = true;
            SelrolinGUIInterpolation.InterpolateGUI(ReloadLevel, SelrolinGUIInterpolation.ModTypes.SCALE, SelrolinGUIInterpolation.InterpolationTypes.ELASTIC, new Vector3(0, 0, 0), new Vector3(1, 0, 0), 1.5f);
        }

        if (localTime > 2.75f && !introMainMenuShown)
        {
            introMainMenuShown = true;
            SelrolinGUIInterpolation.InterpolateGUI(MainMenu, SelrolinGUIInterpolation.ModTypes.SCALE, SelrolinGUIInterpolation.InterpolationTypes.ELASTIC, new Vector3(0, 0, 0), new Vector3(1, 0, 0), 1.5f);
        }

        if (localTime > 2.9f && !introContinueShown)
        {
            introContinueShown = true;
            SelrolinGUIInterpolation.InterpolateGUI(Continue, SelrolinGUIInterpolation.ModTypes.SCALE, SelrolinGUIInterpolation.InterpolationTypes.ELASTIC, new Vector3(0, 0, 0), new Vector3(1, 0, 0), 1.5f);
        }

        // The escape mark always pops, matching the goal Setup always counts. The crystal and
        // challenge marks pop only for their goals, but their flags are set either way, so those
        // steps are not retried.
        if (localTime > 1.3f && !introEscapeCheckShown)
        {
            introEscapeCheckShown = true;
            SelrolinGUIInterpolation.InterpolateGUI(EscapeCheckboxVal, SelrolinGUIInterpolation.ModTypes.SCALE, SelrolinGUIInterpolation.InterpolationTypes.ELASTIC, new Vector3(0, 0, 0), new Vector3(1, 0, 0), 1f);
        }

        if (localTime > 1.5f && !introCrystalCheckShown)
        {
            introCrystalCheckShown = true;
            if (csGameManager.FoundHiddenItem)
            {
                SelrolinGUIInterpolation.InterpolateGUI(CrystalCheckboxVal, SelrolinGUIInterpolation.ModTypes.SCALE, SelrolinGUIInterpolation.InterpolationTypes.ELASTIC, new Vector3(0, 0, 0), new Vector3(1, 0, 0), 1f);
            }
        }

        if (localTime > 1.7f && !introChallengeCheckShown)
        {
            introChallengeCheckShown = true;
            if (csGameManager.GotAchievement)
            {
                SelrolinGUIInterpolation.InterpolateGUI(ChallengeCheckboxVal, SelrolinGUIInterpolation.ModTypes.SCALE, SelrolinGUIInterpolation.InterpolationTypes.ELASTIC, new Vector3(0, 0, 0), new Vector3(1, 0, 0), 1f);
            }
        }

        if (localTime > 1.8f && !introHeadingShown)
        {
            introHeadingShown = true;

            // The heading shrinks from 10 times to full size over 0.2 s.
            SelrolinGUIInterpolation.InterpolateGUI(Phrase, SelrolinGUIInterpolation.ModTypes.SCALE, SelrolinGUIInterpolation.InterpolationTypes.EASEIN, new Vector3(10, 0, 0), new Vector3(1, 0, 0), 0.2f);

            // Runs once, alongside the heading, and only when CurrentLevel is 108. Each stored
            // flag is written only while still 0, and the tracking event is sent only on that
            // first write.
            if (csGameManager.CurrentLevel == 108)
            {
                Debug.Log("Setting Achievement for completing chapter 3");
                if (PreviewLabs.PlayerPrefs.GetInt("FLE_completeCommand3") == 0)
                {
                    PreviewLabs.PlayerPrefs.SetInt("FLE_completeCommand3", 1);
                    csGameManager.TrackEvent("FLE_completeCommand3");
                }
                if (PreviewLabs.PlayerPrefs.GetInt("AC4") == 0)
                {
                    PreviewLabs.PlayerPrefs.SetInt("AC4", 1);
                }
            }
        }

        // Last step: from 3 s the mouse is polled, while the 1.5 s button pops are still running.
        if (localTime > 3f && !introInputEnabled)
        {
            introInputEnabled = true;
            isReadyToReceiveClicks = true;
        }
    }

}
