/*
 * Builds and runs a pause overlay made of sprites on one sprite-collection layer. Static Setup
 * creates every sprite hidden (alpha or scale 0), Redraw places them from the screen size and
 * aspect factors, and Close removes the layers and restores audio and pause-time totals. An
 * instance runs an end-of-frame coroutine. It either performs a pending level reload or menu
 * return, or polls input and plays a timed intro. A click counts on release only if press and
 * release fall in the same rect, then goes to the error panel, the out-of-crystals dialogue, a
 * pickup confirmation keyed by a string, or the menu buttons. Most state is static, so Setup must
 * run before Redraw, the Update methods or any click.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Static fields hold the sprites and flags shared by the static layout methods. Instance fields
/// hold per-overlay input edges, intro progress and dialogue state. PauseMenuInstance is set in
/// Start.
/// </summary>
public class PauseMenu : MonoBehaviour
{
    #region Member Variables

    /// <summary>
    /// Frame pieces. BGCenter and the two stretch sprites share the frame-center texture. Redraw
    /// starts the top and bottom pieces off screen, and HandleIntroAnimations slides them in.
    /// </summary>
    public static Sprite BGCenter = null;
    public static Sprite BGTop;
    public static Sprite BGBottom;
    public static Sprite BGTopStretch;
    public static Sprite BGBottomStretch;
    public static Sprite CStarLeft;
    public static Sprite CStarRight;
    /// <summary>
    /// Top-row buttons. Unmute is an overlay drawn over Mute; its alpha is 1 only while muted.
    /// </summary>
    public static Sprite ReloadLevel;
    public static Sprite Mute;
    public static Sprite Unmute;
    public static Sprite MainMenu;
    public static Sprite Info;
    public static Sprite MobageCommunityButton;
    public static Sprite MobaCoinText;
    public static Sprite TapToUnpause;
    /// <summary>
    /// Each pickup has a background button, an icon and a cost label. The button's texture records
    /// its state. CrystalBG means affordable and not yet bought, and the purchase paths test for
    /// exactly that rect before charging.
    /// </summary>
    public static Sprite Lightning_Button;
    public static Sprite Lightning_Image;
    public static Sprite Ghost_Button;
    public static Sprite Ghost_Image;
    public static Sprite Beaker_Button;
    public static Sprite Beaker_Image;
    public static Sprite WelkHat_Button;
    public static Sprite WelkHat_Image;
    public static Sprite LuminContainer;
    /// <summary>
    /// Dialogue sprites shared by the out-of-crystals dialogue and the pickup confirmation. Each
    /// dialogue swaps their textures and positions before showing them.
    /// </summary>
    public static Sprite PP_TCB;
    public static Sprite PP_BuyButton;
    public static Sprite PP_CancelButton;
    /// <summary>
    /// Created lazily on mLoadingLayer by SetupLoadingScreen and ShowPurchaseDialogue. LoadingBG
    /// also serves as the dim backdrop of the error panel. Setup and Close clear both references so
    /// no later call touches a sprite on a removed layer.
    /// </summary>
    public static Sprite Loading;
    public static Sprite LoadingBG;
    public static Sprite Dimmer;
    public static Sprite CustomizationButton;
    public static Sprite CustomizationIcon;
    public static Sprite CustomizationText;
    public static Sprite TitleText;
    public static Sprite DescriptionText;
    public static Sprite ChallengeText;
    public static Sprite PurchaseDialogue;

    public static TextLabel Lightning_Cost;
    public static TextLabel Ghost_Cost;
    public static TextLabel Beaker_Cost;
    public static TextLabel WelkHat_Cost;
    /// <summary>
    /// Shows PlayerCrystals with the same "p" prefix as the cost labels. PlaceCurrencyCounter
    /// re-centres it whenever the text changes.
    /// </summary>
    public static TextLabel CurrencyCounter;
    public static TextLabel LevelText;

    public static GUIPanel PurchasePanel;

    /// <summary>
    /// Hit rects in base-resolution units along the top edge. HandleMenuClick scales them by Screen
    /// size over BaseResolution. For example, at twice the base width, MuteHitArea x=160 w=159
    /// becomes x=320 w=318.
    /// </summary>
    public static Rect ReloadLevelHitArea;
    public static Rect MuteHitArea;
    public static Rect MainMenuHitArea;
    public static Rect InfoHitArea;

    /// <summary>
    /// Bought-this-level flags. Setup never resets them, so they survive re-opening the menu until
    /// ResetPurchases runs.
    /// </summary>
    public static bool DidPurchaseRampage;
    public static bool DidPurchaseFlash;
    public static bool DidPurchaseGhost;
    public static bool DidPurchaseWelkHat;
    /// <summary>
    /// While true, the next completed click only dismisses the error panel, and only when
    /// CannotSkipDialogue is false.
    /// </summary>
    public static bool ShowingErrorPanel;
    /// <summary>
    /// Setup clears it. While it is set, DoUpdate skips DoClick but still tracks press edges.
    /// </summary>
    public static bool IsMakingPurchase;
    /// <summary>
    /// The layer index from Setup. It is kept so that dialogues opened later add sprites to the
    /// same layer.
    /// </summary>
    public static int mLoadingLayer;
    public static bool CannotSkipDialogue;
    public static PauseMenu PauseMenuInstance;

    public static Material HUDAtlas;
    public static Material CustomizationAtlas;

    /// <summary>
    /// Press and release points, in top-left-origin screen pixels to match sprite rects. WasClicked
    /// needs both inside the target.
    /// </summary>
    protected Vector2 mouseDown;
    protected Vector2 mouseUp;
    /// <summary>
    /// Current and previous button state. A release is detected as down last frame and up this
    /// frame.
    /// </summary>
    protected bool mouseDownLastFrame;
    protected bool mouseDownThisFrame;

    /// <summary>
    /// Each flag lets one step of HandleIntroAnimations fire exactly once.
    /// </summary>
    protected bool introFramesShown;
    protected bool introTitleShown;
    protected bool introCustomizationShown;
    protected bool introLightningShown;
    protected bool introGhostShown;
    protected bool introBeakerShown;
    protected bool introWelkHatShown;
    protected bool introCurrencyShown;

    /// <summary>
    /// Once either flag is set, CoroutineUpdate stops handling input and issues the matching scene
    /// call on each pass.
    /// </summary>
    protected bool isLoadingMain;
    protected bool isLoadingLevel;
    /// <summary>
    /// True while the out-of-crystals dialogue is open. In that state any completed click closes
    /// it.
    /// </summary>
    protected bool isConfirmingPurchase;
    /// <summary>
    /// Zero means the intro clock has not started. The first HandleIntroAnimations call stamps the
    /// real time.
    /// </summary>
    protected float startTime;
    /// <summary>
    /// Dialogue state. "no" means no pickup dialogue, "pending" means a purchase coroutine is
    /// running and clicks are ignored, and any other value is the pickup type being confirmed.
    /// </summary>
    protected string isConfirmingPickupPurchase = "no";

    /// <summary>
    /// Key looked up in the balances dictionary passed to OnCurrencyUpdate.
    /// </summary>
    private const string CrystalCurrencyId = "2840547487";

    #endregion

    #region Setup and Layout

    /// <summary>
    /// Builds the whole overlay and returns its layer index. Sprites start invisible so
    /// HandleIntroAnimations can reveal them in stages. The frame pieces and LuminContainer are the
    /// exception: they start at full alpha but are placed off screen by Redraw. Setup then applies
    /// button art, placement and audio ducking, and fades BGCenter to 0.7.
    /// </summary>
    public static int Setup()
    {
        // Drops every existing layer first, so sprites left from a previous overlay do not stay on
        // screen.
        SpriteCollection.RemoveLayers();
        // Atlas asset paths are built from CurrentLanguage. The `as` cast yields null if the
        // loaded asset is not a Material.
        HUDAtlas = Resources.Load("GUI/Materials/" + csGameManager.CurrentLanguage + "/mHUDAtlas_" + csGameManager.CurrentLanguage) as Material;
        CustomizationAtlas = Resources.Load("GUI/Materials/" + csGameManager.CurrentLanguage + "/mCustomizationAtlas_" + csGameManager.CurrentLanguage) as Material;

        int layer = SpriteCollection.AddLayer();
        mLoadingLayer = layer;
        ShowingErrorPanel = false;
        IsMakingPurchase = false;
        // Setup clears these because their sprites lived on a layer that was just removed. The
        // lazy-create checks in SetupLoadingScreen then make fresh ones.
        LoadingBG = null;
        Loading = null;

        BGCenter = AddSprite(layer, HUDAtlas, GUIAtlas.HUDAtlas_GRAPHIC_FrameCenter);
        BGBottomStretch = AddSprite(layer, HUDAtlas, GUIAtlas.HUDAtlas_GRAPHIC_FrameCenter);
        BGTopStretch = AddSprite(layer, HUDAtlas, GUIAtlas.HUDAtlas_GRAPHIC_FrameCenter);
        BGBottom = AddSprite(layer, HUDAtlas, GUIAtlas.HUDAtlas_GRAPHIC_FrameBottom);
        BGTop = AddSprite(layer, HUDAtlas, GUIAtlas.HUDAtlas_GRAPHIC_FrameTop);

        // GetAdjustedIndex must be a valid index into this chapter's Levels, or the lookup throws.
        ChapterData chapter = CurrentChapterData();
        int levelIndex = csGameManager.GetAdjustedIndex();
        LevelData level = chapter.Levels[levelIndex];

        TitleText = AddSprite(layer, HUDAtlas);
        DescriptionText = AddSprite(layer, HUDAtlas);
        ChallengeText = AddSprite(layer, HUDAtlas);
        LevelText = new TextLabel(layer, HUDAtlas, GUIAtlas.HUDAtlas_NUMBERS_Yellow);

        // The challenge name is lower-cased to match the GetRectForText keys. For example, a
        // Sneaky challenge gives "sneaky" for the title and "sneakyDesc" for the description. An
        // unmatched name yields an empty rect.
        string challenge = level.Challenge.ToString().ToLower();
        TitleText.TexturePosition = GetRectForText(challenge);

        string chapterIndex = chapter.Index.ToString();
        // The chapter index is compared as text. "5" shows "B - n". "6" shows no number and the
        // butterflies description. "0" shows "T - " with the prologue counter. Any other chapter
        // shows "c - n" with the challenge description; chapter 2 at level index 3 shows "2 - 4".
        // Chapters 5 and 0 assign no description texture.
        if (chapterIndex == "5")
        {
            LevelText.SetText("B - " + (levelIndex + 1));
        }
        else if (chapterIndex == "6")
        {
            LevelText.SetText(string.Empty);
            DescriptionText.TexturePosition = GetRectForText("butterfliesDesc");
        }
        else if (chapterIndex == "0")
        {
            LevelText.SetText("T - " + csGameManager.CurrentPrologueLevel);
        }
        else
        {
            LevelText.SetText(chapter.Index + " - " + (levelIndex + 1));
            DescriptionText.TexturePosition = GetRectForText(challenge + "Desc");
        }

        TitleText.Alpha = 0f;
        DescriptionText.Alpha = 0f;
        ChallengeText.Alpha = 0f;
        LevelText.SetAlpha(0f);

        // Outside the prologue chapter, the left star takes the challenge star art. The right star
        // copies whatever rect the left one holds.
        CStarLeft = AddSprite(layer, HUDAtlas);
        if (chapterIndex != "0")
        {
            CStarLeft.TexturePosition = csGameManager.ChallengeStarTexture;
        }
        CStarLeft.Scale = 0f;
        CStarRight = AddSprite(layer, HUDAtlas, CStarLeft.TexturePosition);
        CStarRight.Scale = 0f;

        ReloadLevel = AddSprite(layer, HUDAtlas, GUIAtlas.HUDAtlas_GRAPHIC_StartOverButton);
        ReloadLevel.Scale = 0f;
        Mute = AddSprite(layer, HUDAtlas, GUIAtlas.HUDAtlas_GRAPHIC_MuteButton);
        Mute.Scale = 0f;
        Unmute = AddSprite(layer, HUDAtlas, GUIAtlas.HUDAtlas_GRAPHIC_UnmuteIcon);
        Unmute.Scale = 0f;
        MainMenu = AddSprite(layer, HUDAtlas, GUIAtlas.HUDAtlas_GRAPHIC_MenuButton);
        MainMenu.Scale = 0f;
        Info = AddSprite(layer, HUDAtlas, GUIAtlas.HUDAtlas_GRAPHIC_HelpButton);
        Info.Scale = 0f;

        // Reload and mute sit at the left of the base-resolution top edge, and main menu and info
        // at base x 640 and 800.
        ReloadLevelHitArea = new Rect(0f, 0f, 159f, 175f);
        MuteHitArea = new Rect(160f, 0f, 159f, 175f);
        MainMenuHitArea = new Rect(640f, 0f, 159f, 175f);
        InfoHitArea = new Rect(800f, 0f, 159f, 175f);

        TapToUnpause = AddSprite(layer, HUDAtlas, GUIAtlas.HUDAtlas_GRAPHIC_UnpauseButton);
        TapToUnpause.Alpha = 0f;

        CustomizationButton = AddSprite(layer, CustomizationAtlas, GUIAtlas.CustomizationAtlas_GRAPHIC_CustomizeBG);
        CustomizationButton.Alpha = 0f;

        // These hats live on the HUD atlas rather than the customization atlas
        Material iconAtlas = (csGameManager.ActiveHat == "Pirate" || csGameManager.ActiveHat == "Goggles") ? HUDAtlas : CustomizationAtlas;
        // The atlas picked above stays fixed for this overlay. UpdateCustomizationIcon only swaps
        // the texture rect inside it.
        CustomizationIcon = AddSprite(layer, iconAtlas, GUIAtlas.CustomizationAtlas_GRAPHIC_HelmetIllus);
        CustomizationIcon.Alpha = 0f;

        CustomizationText = AddSprite(layer, CustomizationAtlas, GUIAtlas.CustomizationAtlas_TEXT_SmallCustomize);
        CustomizationText.Alpha = 0f;

        // Each pickup starts with dimmed art. UpdatePurchaseButtons sets the real state once all
        // sprites exist.
        Lightning_Button = AddSprite(layer, HUDAtlas, GUIAtlas.HUDAtlas_GRAPHIC_CrystalBGDimmed);
        Lightning_Button.Alpha = 0f;
        Lightning_Image = AddSprite(layer, HUDAtlas, GUIAtlas.HUDAtlas_GRAPHIC_LightningBoltDimmed);
        Lightning_Image.Alpha = 0f;
        Lightning_Cost = new TextLabel(layer, HUDAtlas, GUIAtlas.HUDAtlas_NUMBERS_WhiteSmall);

        Ghost_Button = AddSprite(layer, HUDAtlas, GUIAtlas.HUDAtlas_GRAPHIC_CrystalBGDimmed);
        Ghost_Button.Alpha = 0f;
        Ghost_Image = AddSprite(layer, HUDAtlas, GUIAtlas.HUDAtlas_GRAPHIC_Ghost);
        Ghost_Image.Alpha = 0f;
        Ghost_Cost = new TextLabel(layer, HUDAtlas, GUIAtlas.HUDAtlas_NUMBERS_WhiteSmall);

        Beaker_Button = AddSprite(layer, HUDAtlas, GUIAtlas.HUDAtlas_GRAPHIC_CrystalBGDimmed);
        Beaker_Button.Alpha = 0f;
        Beaker_Image = AddSprite(layer, HUDAtlas, GUIAtlas.HUDAtlas_GRAPHIC_RampageDimmed);
        Beaker_Image.Alpha = 0f;
        Beaker_Cost = new TextLabel(layer, HUDAtlas, GUIAtlas.HUDAtlas_NUMBERS_WhiteSmall);

        WelkHat_Button = AddSprite(layer, HUDAtlas, GUIAtlas.HUDAtlas_GRAPHIC_CrystalBGDimmed);
        WelkHat_Button.Alpha = 0f;
        WelkHat_Image = AddSprite(layer, HUDAtlas, GUIAtlas.HUDAtlas_GRAPHIC_WelkHatDimmed);
        WelkHat_Image.Alpha = 0f;
        WelkHat_Cost = new TextLabel(layer, HUDAtlas, GUIAtlas.HUDAtlas_NUMBERS_WhiteSmall);

        // Stays at full alpha. Redraw places it mostly below the bottom edge, and the intro slides
        // it up by 84 base units.
        LuminContainer = AddSprite(layer, HUDAtlas, GUIAtlas.HUDAtlas_GRAPHIC_PowerupBGPanel);

        CurrencyCounter = new TextLabel(layer, HUDAtlas, GUIAtlas.HUDAtlas_NUMBERS_WhiteSmall);
        CurrencyCounter.SetText("p" + csGameManager.PlayerCrystals.ToString());
        CurrencyCounter.SetAlpha(0f);

        Dimmer = AddSprite(layer, HUDAtlas, GUIAtlas.HUDAtlas_GRAPHIC_Fader);
        Dimmer.Alpha = 0f;

        // Panel size is 550x280 base units scaled per axis. Unlike the sprites, it is positioned
        // by its centre point.
        PurchasePanel = new GUIPanel(layer, HUDAtlas, GUIAtlas.HUDAtlas_9SLICE_Standard);
        PurchasePanel.SetSize(new Vector2(550f * GUIAtlas.AspectMod.x, 280f * GUIAtlas.AspectMod.y));
        PurchasePanel.SetAlpha(0f);

        PP_TCB = AddSprite(layer, HUDAtlas, GUIAtlas.HUDAtlas_GRAPHIC_OutofMoneyCritter);
        PP_TCB.Alpha = 0f;
        PP_BuyButton = AddSprite(layer, HUDAtlas, GUIAtlas.HUDAtlas_TEXT_BuyMoreNowButton);
        PP_BuyButton.Scale = 0f;
        PP_CancelButton = AddSprite(layer, HUDAtlas, GUIAtlas.HUDAtlas_GRAPHIC_CancelPurchaseButton);
        PP_CancelButton.Scale = 0f;
        PurchaseDialogue = AddSprite(layer, HUDAtlas, GUIAtlas.HUDAtlas_TEXT_YouAreOutOfCrystals);
        PurchaseDialogue.Alpha = 0f;

        Beaker_Cost.SetText("p" + csGameManager.BeakerPurchaseCost);
        Lightning_Cost.SetText("p" + csGameManager.LightningPurchaseCost);
        Ghost_Cost.SetText("p" + csGameManager.GhostPurchaseCost);
        WelkHat_Cost.SetText("p" + csGameManager.MightyMuckPurchaseCost);

        // Stamps the pause start. Close adds the elapsed time to TimeLevelPaused.
        csGameManager.TimePauseStarted = Time.time;
        // Ducks the volume to 0.4 while paused. Close restores it to 1 unless muted.
        if (!csGameManager.IsMuted)
        {
            AudioListener.volume = 0.4f;
        }

        // The icon rect must be set before Redraw, because Redraw sizes the icon from its texture
        // rect. UpdatePurchaseButtons comes after Redraw.
        UpdateCustomizationIcon();
        Redraw(Screen.width, Screen.height);
        UpdatePurchaseButtons();

        // UpdatePurchaseButtons has just set unpurchased cost labels to alpha 1. They are hidden
        // again so the intro can fade them in.
        WelkHat_Cost.SetAlpha(0f);
        Beaker_Cost.SetAlpha(0f);
        Ghost_Cost.SetAlpha(0f);
        Lightning_Cost.SetAlpha(0f);

        Animate(BGCenter, SelrolinGUIInterpolation.ModTypes.ALPHA, SelrolinGUIInterpolation.InterpolationTypes.EASEIN, 0f, 0.7f, 0.2f);
        return layer;
    }

    /// <summary>
    /// Places every overlay sprite for the given screen size. Positions are top-left-origin pixels.
    /// Fixed offsets are in base units multiplied by GUIAtlas.AspectMod, and sprite sizes come from
    /// SizedRect. The frame pieces start outside the screen so the intro can slide them in. Call it
    /// again after a resolution change or after text that changes a width.
    /// </summary>
    public static void Redraw(int screenWidth, int screenHeight)
    {
        float width = screenWidth;
        float height = screenHeight;
        float centerX = width * 0.5f;
        float centerY = height * 0.5f;
        float aspectX = GUIAtlas.AspectMod.x;
        float aspectY = GUIAtlas.AspectMod.y;

        float frameTopHeight = GUIAtlas.HelpAtlas_GRAPHIC_FrameTop.height;
        float frameBottomHeight = GUIAtlas.HelpAtlas_GRAPHIC_FrameBottom.height;

        Dimmer.ScreenPosition = new Rect(0f, 0f, width, height);
        // The stretch strips sit beyond the top and bottom frame pieces. They fill the gap those
        // pieces leave when the intro slides everything inward.
        BGTopStretch.ScreenPosition = new Rect(0f, (97f + frameTopHeight) * -aspectY, width, 99f * aspectY);
        BGBottomStretch.ScreenPosition = new Rect(0f, height + frameBottomHeight * aspectY, width, 74f * aspectY);
        BGTop.ScreenPosition = new Rect(0f, frameTopHeight * -aspectY, width, frameTopHeight * aspectY);
        BGBottom.ScreenPosition = new Rect(0f, height, width, frameBottomHeight * aspectY);
        BGCenter.ScreenPosition = new Rect(0f, 0f, width, height);

        // The description is centred horizontally, 70 base units above the screen centre.
        DescriptionText.ScreenPosition = SizedRect(centerX - DescriptionText.TexturePosition.width * 0.5f * aspectX, centerY - 70f * aspectY, DescriptionText);

        // Star, level number and title are laid out as one centered row
        float titleWidth = TitleText.TexturePosition.width;
        float levelWidth = LevelText.TotalWidth;
        float starWidth = CStarLeft.TexturePosition.width;
        // Half of the row width, with 20-unit gaps after the left star and after the level number.
        // Example at aspect 1, centreX 480, star 40, level 60, title 200: half is 170. The left
        // star lands at 310, the level at 370 and the title at 450, ending at 650. The right star
        // goes 20 further at 670.
        float halfRowWidth = (titleWidth + levelWidth + starWidth + 40f) * 0.5f;

        CStarLeft.ScreenPosition = SizedRect(centerX - halfRowWidth * aspectX, centerY - (CStarLeft.TexturePosition.height * 0.5f + 120f) * aspectY, CStarLeft);
        CStarRight.ScreenPosition = SizedRect(centerX + (halfRowWidth + 20f) * aspectX, CStarLeft.ScreenPosition.y, CStarRight);
        LevelText.SetPosition(new Rect(centerX - (halfRowWidth - (starWidth + 20f)) * aspectX, centerY - (LevelText.TotalHeight * 0.5f + 120f) * aspectY, levelWidth * aspectX, LevelText.TotalHeight * aspectY));

        float titleY = centerY - (TitleText.TexturePosition.height * 0.5f + 120f) * aspectY;
        // Chapter "6" has an empty level number, so its title is centred on its own instead of
        // taking its slot in the row.
        if (CurrentChapterData().Index.ToString() == "6")
        {
            TitleText.ScreenPosition = SizedRect(centerX - titleWidth * 0.5f * aspectX, titleY, TitleText);
        }
        else
        {
            TitleText.ScreenPosition = SizedRect(centerX - (halfRowWidth - (starWidth + 40f + levelWidth)) * aspectX, titleY, TitleText);
        }

        // Left buttons are offset from the left edge, and MainMenu and Info from the right edge.
        // The whole row stays pinned to the corners at any width.
        ReloadLevel.ScreenPosition = SizedRect(40f * aspectX, 60f * aspectY, ReloadLevel);
        Mute.ScreenPosition = SizedRect(180f * aspectX, 55f * aspectY, Mute);
        Unmute.ScreenPosition = SizedRect(195f * aspectX, 70f * aspectY, Unmute);
        MainMenu.ScreenPosition = SizedRect(width - 280f * aspectX, 55f * aspectY, MainMenu);
        Info.ScreenPosition = SizedRect(width - 140f * aspectX, 60f * aspectY, Info);
        TapToUnpause.ScreenPosition = SizedRect(centerX - TapToUnpause.TexturePosition.width * aspectX * 0.5f, (TapToUnpause.TexturePosition.height * -0.5f + 90f) * aspectY, TapToUnpause);

        CustomizationButton.ScreenPosition = SizedRect(centerX - CustomizationButton.TexturePosition.width * 0.5f * aspectX, centerY - (CustomizationButton.TexturePosition.height * 0.5f - 115f) * aspectY, CustomizationButton);
        CustomizationIcon.ScreenPosition = SizedRect(centerX - CustomizationIcon.TexturePosition.width * 0.5f * aspectX, centerY - (CustomizationIcon.TexturePosition.height * 0.5f - 125f) * aspectY, CustomizationIcon);
        CustomizationText.ScreenPosition = SizedRect(centerX - CustomizationText.TexturePosition.width * 0.5f * aspectX, centerY - (CustomizationText.TexturePosition.height * 0.5f - 205f) * aspectY, CustomizationText);

        // Lightning and Ghost are measured from the left edge, and WelkHat and Beaker mirror them
        // from the right. Buttons and icons share centres, apart from small per-item nudges.
        Lightning_Button.ScreenPosition = SizedRect((110f - Lightning_Button.TexturePosition.width * 0.5f) * aspectX, height - (100f + Lightning_Button.TexturePosition.height * 0.5f) * aspectY, Lightning_Button);
        Ghost_Button.ScreenPosition = SizedRect((280f - Ghost_Button.TexturePosition.width * 0.5f) * aspectX, height - (94f + Ghost_Button.TexturePosition.height * 0.5f) * aspectY, Ghost_Button);
        WelkHat_Button.ScreenPosition = SizedRect(width - 110f * aspectX - WelkHat_Button.TexturePosition.width * 0.5f * aspectX, height - (100f + WelkHat_Button.TexturePosition.height * 0.5f) * aspectY, WelkHat_Button);
        Beaker_Button.ScreenPosition = SizedRect(width - 280f * aspectX - Beaker_Button.TexturePosition.width * 0.5f * aspectX, height - (94f + Beaker_Button.TexturePosition.height * 0.5f) * aspectY, Beaker_Button);

        Lightning_Image.ScreenPosition = SizedRect((110f - Lightning_Image.TexturePosition.width * 0.5f) * aspectX, height - (100f + Lightning_Image.TexturePosition.height * 0.5f) * aspectY, Lightning_Image);
        Ghost_Image.ScreenPosition = SizedRect((280f - Ghost_Image.TexturePosition.width * 0.5f) * aspectX, height - (97f + Ghost_Image.TexturePosition.height * 0.5f) * aspectY, Ghost_Image);
        WelkHat_Image.ScreenPosition = SizedRect(width - 102f * aspectX - WelkHat_Image.TexturePosition.width * 0.5f * aspectX, height - (105f + WelkHat_Image.TexturePosition.height * 0.5f) * aspectY, WelkHat_Image);
        Beaker_Image.ScreenPosition = SizedRect(width - 280f * aspectX - Beaker_Image.TexturePosition.width * 0.5f * aspectX, height - (98f + Beaker_Image.TexturePosition.height * 0.5f) * aspectY, Beaker_Image);

        // Each cost label is centred under its pickup using the label's measured width and height.
        Lightning_Cost.SetPosition(new Rect((100f - Lightning_Cost.TotalWidth * 0.5f) * aspectX, height - (34f + Lightning_Cost.TotalHeight * 0.5f) * aspectY, 0f, 0f));
        Ghost_Cost.SetPosition(new Rect((270f - Ghost_Cost.TotalWidth * 0.5f) * aspectX, height - (30f + Ghost_Cost.TotalHeight * 0.5f) * aspectY, 0f, 0f));
        WelkHat_Cost.SetPosition(new Rect(width - 120f * aspectX - WelkHat_Cost.TotalWidth * 0.5f * aspectX, height - (34f + WelkHat_Cost.TotalHeight * 0.5f) * aspectY, 0f, 0f));
        Beaker_Cost.SetPosition(new Rect(width - 290f * aspectX - Beaker_Cost.TotalWidth * 0.5f * aspectX, height - (30f + Beaker_Cost.TotalHeight * 0.5f) * aspectY, 0f, 0f));

        PlaceCurrencyCounter();

        // The top of the container sits 42 base units above the bottom edge minus half its height,
        // so most of it starts off screen. With height 100 at aspect 1, y is height-8, and after
        // the intro slide it is height-92.
        LuminContainer.ScreenPosition = SizedRect(centerX - LuminContainer.TexturePosition.width * 0.5f * aspectX, height - (LuminContainer.TexturePosition.height * 0.5f - 42f) * aspectY, LuminContainer);
        PurchasePanel.SetPosition(new Vector2(centerX, centerY - 5f * aspectY));
        PlaceOutOfCrystalsArt(centerX, centerY);

        // Redraw re-syncs the mute overlay with the current mute flag.
        Unmute.Alpha = csGameManager.IsMuted ? 1f : 0f;
    }

    /// <summary>
    /// Clears the per-level purchase flags. Nothing in Setup does this, so it must be called when a
    /// new level should allow buying again.
    /// </summary>
    public static void ResetPurchases()
    {
        DidPurchaseFlash = false;
        DidPurchaseRampage = false;
        DidPurchaseGhost = false;
        DidPurchaseWelkHat = false;
    }

    /// <summary>
    /// Maps ActiveHat to its illustration rect. Pirate and Goggles take HUD-atlas rects, matching
    /// the HUD material Setup picked for those hats. Any other unlisted name falls back to the
    /// helmet art.
    /// </summary>
    public static void UpdateCustomizationIcon()
    {
        switch (csGameManager.ActiveHat)
        {
            case "Clown":
                CustomizationIcon.TexturePosition = GUIAtlas.CustomizationAtlas_GRAPHIC_JesterIllus;
                break;
            case "Cowboy":
                CustomizationIcon.TexturePosition = GUIAtlas.CustomizationAtlas_GRAPHIC_CowboyIllus;
                break;
            case "Fire":
                CustomizationIcon.TexturePosition = GUIAtlas.CustomizationAtlas_GRAPHIC_FiremanIllus;
                break;
            case "Fruit":
                CustomizationIcon.TexturePosition = GUIAtlas.CustomizationAtlas_GRAPHIC_FruitBasketIllus;
                break;
            case "Hazmat":
                CustomizationIcon.TexturePosition = GUIAtlas.CustomizationAtlas_GRAPHIC_HazmatIllus;
                break;
            case "Headphones":
                CustomizationIcon.TexturePosition = GUIAtlas.CustomizationAtlas_GRAPHIC_McCritterIllus;
                break;
            case "Kilowatt":
                CustomizationIcon.TexturePosition = GUIAtlas.CustomizationAtlas_GRAPHIC_KilowattIllus;
                break;
            case "Nerd":
                CustomizationIcon.TexturePosition = GUIAtlas.CustomizationAtlas_GRAPHIC_ScientistIllus;
                break;
            case "Ninja":
                CustomizationIcon.TexturePosition = GUIAtlas.CustomizationAtlas_GRAPHIC_NinjaIllus;
                break;
            case "Tophat":
                CustomizationIcon.TexturePosition = GUIAtlas.CustomizationAtlas_GRAPHIC_TopHatIllus;
                break;
            case "Viking":
                CustomizationIcon.TexturePosition = GUIAtlas.CustomizationAtlas_GRAPHIC_VikingHelmetIllus;
                break;
            case "Winged":
                CustomizationIcon.TexturePosition = GUIAtlas.CustomizationAtlas_GRAPHIC_HermesIllus;
                break;
            case "Ninjette":
                CustomizationIcon.TexturePosition = GUIAtlas.CustomizationAtlas_GRAPHIC_NinjetteIllus;
                break;
            case "Brutus":
                CustomizationIcon.TexturePosition = GUIAtlas.CustomizationAtlas_GRAPHIC_BrutusIllus;
                break;
            case "Santa":
                CustomizationIcon.TexturePosition = GUIAtlas.CustomizationAtlas_GRAPHIC_SantaIllus;
                break;
            case "Pirate":
                CustomizationIcon.TexturePosition = GUIAtlas.HUDAtlas_GRAPHIC_PirateIllus;
                break;
            case "Goggles":
                CustomizationIcon.TexturePosition = GUIAtlas.HUDAtlas_GRAPHIC_GogglesIllus;
                break;
            default:
                CustomizationIcon.TexturePosition = GUIAtlas.CustomizationAtlas_GRAPHIC_HelmetIllus;
                break;
        }
    }

    /// <summary>
    /// Refreshes the art of all four pickups from the current crystal count and purchase flags.
    /// Example: with 30 crystals, a cost of 50 and no purchase, the background and bolt are dimmed
    /// and the cost stays visible. Ghost passes the same rect for both states, so only its
    /// background dims. WelkHat checks affordability against MightyMuckPurchaseCost.
    /// </summary>
    public static void UpdatePurchaseButtons()
    {
        UpdatePurchaseButton(Lightning_Button, Lightning_Image, Lightning_Cost,
            csGameManager.PlayerCrystals >= csGameManager.LightningPurchaseCost, DidPurchaseFlash,
            GUIAtlas.HUDAtlas_GRAPHIC_LightningBolt, GUIAtlas.HUDAtlas_GRAPHIC_LightningBoltDimmed);
        UpdatePurchaseButton(Ghost_Button, Ghost_Image, Ghost_Cost,
            csGameManager.PlayerCrystals >= csGameManager.GhostPurchaseCost, DidPurchaseGhost,
            GUIAtlas.HUDAtlas_GRAPHIC_Ghost, GUIAtlas.HUDAtlas_GRAPHIC_Ghost);
        UpdatePurchaseButton(Beaker_Button, Beaker_Image, Beaker_Cost,
            csGameManager.PlayerCrystals >= csGameManager.BeakerPurchaseCost, DidPurchaseRampage,
            GUIAtlas.HUDAtlas_GRAPHIC_Rampage, GUIAtlas.HUDAtlas_GRAPHIC_RampageDimmed);
        UpdatePurchaseButton(WelkHat_Button, WelkHat_Image, WelkHat_Cost,
            csGameManager.PlayerCrystals >= csGameManager.MightyMuckPurchaseCost, DidPurchaseWelkHat,
            GUIAtlas.HUDAtlas_GRAPHIC_WelkHat, GUIAtlas.HUDAtlas_GRAPHIC_WelkHatDimmed);
    }

    /// <summary>
    /// The counter is re-placed after the text is set because its centring depends on the new
    /// width; one more digit shifts it left.
    /// </summary>
    public static void UpdateCurrencyCounter()
    {
        CurrencyCounter.SetText("p" + csGameManager.PlayerCrystals.ToString());
        PlaceCurrencyCounter();
    }

    /// <summary>
    /// Tears the overlay down. It removes the layers, adds the time spent paused to the level's
    /// paused total, reports that duration, restores full volume unless muted, and clears the modal
    /// flag. LoadingBG is nulled first so a later ShowPurchaseDialogue does not try to remove it
    /// from a removed layer.
    /// </summary>
    public static void Close()
    {
        LoadingBG = null;
        SpriteCollection.RemoveLayers();

        float pausedFor = Time.time - csGameManager.TimePauseStarted;
        csGameManager.TimeLevelPaused += pausedFor;
        csGameManager.TrackEvent("Time Logged In Pause Menu", pausedFor, true);

        if (!csGameManager.IsMuted)
        {
            AudioListener.volume = 1f;
        }
        csGameManager.ModalScreenIsActive = false;
    }

    #endregion

    #region Monobehaviour

    /// <summary>
    /// Starts the per-frame loop. startTime is zeroed so the intro clock starts on the first loop
    /// pass.
    /// </summary>
    private void Awake()
    {
        startTime = 0f;
        StartCoroutine(CoroutineUpdate());
    }

    private void Start()
    {
        PauseMenuInstance = this;
    }

    private void OnDestroy()
    {
        Debug.Log("PauseMenu instance was destroyed");
    }

    #endregion

    #region Callbacks

    /// <summary>
    /// Alert callbacks dismiss the error panel unless it was opened as not skippable.
    /// </summary>
    private void AlertButtonClicked(string text)
    {
        if (!CannotSkipDialogue)
        {
            DismissErrorPanel();
        }
    }

    private void AlertButtonCanceled()
    {
        if (!CannotSkipDialogue)
        {
            DismissErrorPanel();
        }
    }

    /// <summary>
    /// The balance argument is not read. The counter is refreshed from PlayerCrystals.
    /// </summary>
    public void OnMobaCoinBalanceUpdate(string balance)
    {
        UpdateCurrencyCounter();
    }

    /// <summary>
    /// Acts only on a successful result that contains the crystal key. It stores the purchased
    /// total, then refreshes button states and the counter. Any other result is only logged.
    /// </summary>
    public void OnCurrencyUpdate(bool success, IDictionary<string, int> balances)
    {
        if (success && balances != null && balances.ContainsKey(CrystalCurrencyId))
        {
            csGameManager.PlayerCrystalsPurchased = balances[CrystalCurrencyId];
            UpdatePurchaseButtons();
            UpdateCurrencyCounter();
        }
        else
        {
            Debug.Log("OnCurrencyUpdate unsuccessful");
        }
    }

    public static void ShowPurchaseDialogue(string title, string msg)
    {
        ShowPurchaseDialogue(title, msg, false);
    }

    /// <summary>
    /// Puts a full-screen fader at 0.85 alpha on the loading layer and flags the error panel, so
    /// DoClick routes the next completed click to dismissal. Any earlier LoadingBG is removed
    /// first, so only one backdrop exists.
    /// </summary>
    public static void ShowPurchaseDialogue(string title, string msg, bool notSkippable)
    {
        ShowingErrorPanel = true;
        CannotSkipDialogue = notSkippable;

        if (LoadingBG != null)
        {
            SpriteCollection.Remove(mLoadingLayer, LoadingBG);
        }
        LoadingBG = AddSprite(mLoadingLayer, HUDAtlas, GUIAtlas.HUDAtlas_GRAPHIC_Fader);
        LoadingBG.ScreenPosition = new Rect(0f, 0f, Screen.width, Screen.height);
        LoadingBG.Alpha = 0.85f;
    }

    #endregion

    #region Update Loop

    /// <summary>
    /// Scales the counter up to 2 while fading it out over 0.5 s. It then waits 0.6 s of real time,
    /// past the tween's end even when Time.timeScale is 0, and snaps back to scale 1 and alpha 1.
    /// </summary>
    private IEnumerator AnimateCurrencyCounter()
    {
        CurrencyCounter.AnimateScale(2f, 0.5f, SelrolinGUIInterpolation.InterpolationTypes.EASEOUT);
        CurrencyCounter.AnimateAlpha(0f, 0.5f, SelrolinGUIInterpolation.InterpolationTypes.EASEOUT);

        float start = Time.realtimeSinceStartup;
        float elapsed = 0f;
        while (elapsed < 0.6f)
        {
            elapsed = Time.realtimeSinceStartup - start;
            yield return null;
        }

        CurrencyCounter.SetScale(1f);
        CurrencyCounter.SetAlpha(1f);
    }

    /// <summary>
    /// Runs after each rendered frame. A click that sets a loading flag is handled on one pass, so
    /// the loading screen it shows is rendered in the next frame before the following pass issues
    /// the scene call. Chapters 0 and 6 return to chapter select and the rest to level select.
    /// Reload in chapter 0 uses the prologue reload and records no reset event.
    /// </summary>
    private IEnumerator CoroutineUpdate()
    {
        while (true)
        {
            yield return new WaitForEndOfFrame();

            if (isLoadingMain)
            {
                if (csGameManager.CurrentChapter == 0 || csGameManager.CurrentChapter == 6)
                    csGameManager.ReturnToChapterSelect();
                else
                    csGameManager.ReturnToLevelSelect();
            }
            else if (isLoadingLevel)
            {
                if (csGameManager.CurrentChapter == 0)
                {
                    csGameManager.ReloadPrologueLevel();
                }
                else
                {
                    csGameManager.TrackEvent("Levels Reset", true);
                    csGameManager.ReloadLevel();
                }
            }
            else
            {
                DoUpdate();
                HandleIntroAnimations();
            }
        }
    }

    /// <summary>
    /// Escape resumes the game at once. Menu is swallowed. Otherwise the button state is sampled,
    /// and mouseDownLastFrame is updated after DoClick so the next frame can detect edges.
    /// </summary>
    private void DoUpdate()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            ReturnToGame();
            return;
        }
        if (Input.GetKeyDown(KeyCode.Menu))
        {
            return;
        }

        mouseDownThisFrame = Input.GetKey(KeyCode.Mouse0);
        if (!IsMakingPurchase)
        {
            DoClick();
        }
        mouseDownLastFrame = mouseDownThisFrame;
    }

    /// <summary>
    /// Records the press point on the down edge and acts only on the up edge. Y is flipped so both
    /// points match the sprite rects. The error panel takes priority, then the out-of-crystals
    /// dialogue, then menu clicks when no pickup dialogue is open. Clicks are ignored while a
    /// purchase is "pending".
    /// </summary>
    public void DoClick()
    {
        float mouseX = Input.mousePosition.x;
        float mouseY = Screen.height - Input.mousePosition.y;

        if (!mouseDownLastFrame && mouseDownThisFrame)
        {
            mouseDown = new Vector2(mouseX, mouseY);
        }

        if (!mouseDownLastFrame || mouseDownThisFrame)
            return;

        mouseUp = new Vector2(mouseX, mouseY);

        if (ShowingErrorPanel)
        {
            if (!CannotSkipDialogue)
            {
                DismissErrorPanel();
            }
            return;
        }

        if (isConfirmingPurchase)
        {
            if (WasClicked(PP_BuyButton.ScreenPosition))
            {
                // The store is opened only when the network is reachable. ReturnToPauseMenu is set
                // so the store returns here.
                if (Application.internetReachability == NetworkReachability.NotReachable)
                {
                    csGameManager.ShowAlert("No internet connection!", "The Store requires an internet connection, please try again later.", "Okay");
                }
                else
                {
                    StoreMenu.ReturnToPauseMenu = true;
                    csGameManager.DisplayMenu("StoreMenu");
                }
            }
            // Any completed click closes this dialogue, whether or not it hit Buy, because it
            // shows no cancel button.
            DisablePurchaseDialogue();
        }
        else if (isConfirmingPickupPurchase == "no")
        {
            HandleMenuClick();
        }
        else if (isConfirmingPickupPurchase != "pending")
        {
            HandlePickupConfirmationClick();
        }
    }

    /// <summary>
    /// Handles a click in the pickup confirmation and re-checks affordability at confirm time.
    /// "welk uniform" and "mighty muck" both start PurchaseMightyMuck. An unknown type, or a pickup
    /// that is no longer affordable, switches to the out-of-crystals dialogue. A click outside both
    /// buttons leaves the dialogue open.
    /// </summary>
    private void HandlePickupConfirmationClick()
    {
        if (WasClicked(PP_BuyButton.ScreenPosition))
        {
            Debug.Log("Clicking Purchase button");
            switch (isConfirmingPickupPurchase)
            {
                case "flash":
                    TryPurchase(csGameManager.PlayerCrystals >= csGameManager.LightningPurchaseCost, Lightning_Button, "PurchaseFlash");
                    break;
                case "ghost":
                    TryPurchase(csGameManager.PlayerCrystals >= csGameManager.GhostPurchaseCost, Ghost_Button, "PurchaseGhost");
                    break;
                case "rampage":
                    TryPurchase(csGameManager.PlayerCrystals >= csGameManager.BeakerPurchaseCost, Beaker_Button, "PurchaseRampage");
                    break;
                case "welk uniform":
                case "mighty muck":
                    if (csGameManager.PlayerCrystals >= csGameManager.MightyMuckPurchaseCost)
                    {
                        Debug.Log("Comparing Texture Positions");
                        if (WelkHat_Button.TexturePosition == GUIAtlas.HUDAtlas_GRAPHIC_CrystalBG)
                        {
                            Debug.Log("Purchasing Mighty Muck");
                            // StartCoroutine by name finds the method by its string name on this
                            // component, so renaming PurchaseMightyMuck would stop this silently.
                            StartCoroutine("PurchaseMightyMuck");
                        }
                    }
                    else
                    {
                        Debug.Log("Not enough lumins for Mighty Muck [2]");
                        DisplayPurchaseDialogue();
                    }
                    break;
                default:
                    DisplayPurchaseDialogue();
                    break;
            }
        }
        else if (WasClicked(PP_CancelButton.ScreenPosition))
        {
            DisablePurchaseDialogue();
        }
    }

    /// <summary>
    /// Checks targets in a fixed order, and the first hit wins. The top-row buttons use the scaled
    /// base-resolution hit rects; the other targets use their sprite rects. A click that hits
    /// nothing resumes the game, so tapping empty space unpauses.
    /// </summary>
    private void HandleMenuClick()
    {
        float scaleX = Screen.width / csGameManager.BaseResolution.x;
        float scaleY = Screen.height / csGameManager.BaseResolution.y;
        Rect reloadArea = ScaleHitArea(ReloadLevelHitArea, scaleX, scaleY);
        Rect mainMenuArea = ScaleHitArea(MainMenuHitArea, scaleX, scaleY);
        Rect infoArea = ScaleHitArea(InfoHitArea, scaleX, scaleY);
        Rect muteArea = ScaleHitArea(MuteHitArea, scaleX, scaleY);

        if (WasClicked(reloadArea))
        {
            // Showing the loading screen here gives it a frame on screen before CoroutineUpdate
            // sees the flag and reloads.
            isLoadingLevel = true;
            SetupLoadingScreen();
            csGameManager.PlaySound(csGameManager.sClick, Vector3.zero);
        }
        else if (WasClicked(mainMenuArea))
        {
            isLoadingMain = true;
            SetupLoadingScreen();
            csGameManager.PlaySound(csGameManager.sClick, Vector3.zero);
        }
        else if (WasClicked(infoArea))
        {
            csGameManager.PlaySound(csGameManager.sClick, Vector3.zero);
            csGameManager.DisplayMenu("HelpScreen");
        }
        else if (WasClicked(CustomizationButton.ScreenPosition))
        {
            csGameManager.PlaySound(csGameManager.sClick, Vector3.zero);
            csGameManager.DisplayMenu("CustomizationMenu");
        }
        else if (WasClicked(muteArea))
        {
            // When unmuting, the click is played after the volume returns, so it is audible. When
            // muting, no click plays.
            if (!csGameManager.IsMuted)
            {
                MuteSound(true);
            }
            else
            {
                MuteSound(false);
                csGameManager.PlaySound(csGameManager.sClick, Vector3.zero);
            }
        }
        else if (WasClicked(Lightning_Button.ScreenPosition))
        {
            // A pickup already bought ignores clicks. Otherwise the confirmation opens if
            // affordable, or the out-of-crystals dialogue if not.
            OfferPickup(DidPurchaseFlash, csGameManager.PlayerCrystals >= csGameManager.LightningPurchaseCost, "flash");
        }
        else if (WasClicked(Ghost_Button.ScreenPosition))
        {
            OfferPickup(DidPurchaseGhost, csGameManager.PlayerCrystals >= csGameManager.GhostPurchaseCost, "ghost");
        }
        else if (WasClicked(Beaker_Button.ScreenPosition))
        {
            OfferPickup(DidPurchaseRampage, csGameManager.PlayerCrystals >= csGameManager.BeakerPurchaseCost, "rampage");
        }
        else if (WasClicked(WelkHat_Button.ScreenPosition))
        {
            OfferPickup(DidPurchaseWelkHat, csGameManager.PlayerCrystals >= csGameManager.MightyMuckPurchaseCost, "mighty muck");
        }
        else if (WasClicked(LuminContainer.ScreenPosition))
        {
            // Tapping the crystal panel opens the same dialogue with the "need more crystals"
            // text.
            DisplayPurchaseDialogue(true);
        }
        else
        {
            ReturnToGame();
        }
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// Reuses LoadingBG and Loading when they exist, for example a backdrop left by the error
    /// panel. Otherwise it creates them on the overlay's layer. Either way it resets their
    /// textures, covers the screen at 0.85 and centres the loading text.
    /// </summary>
    public void SetupLoadingScreen()
    {
        float width = Screen.width;
        float height = Screen.height;
        float aspectX = GUIAtlas.AspectMod.x;
        float aspectY = GUIAtlas.AspectMod.y;

        if (LoadingBG == null)
        {
            LoadingBG = AddSprite(mLoadingLayer, HUDAtlas);
        }
        LoadingBG.TexturePosition = GUIAtlas.HUDAtlas_GRAPHIC_Fader;

        if (Loading == null)
        {
            Loading = AddSprite(mLoadingLayer, HUDAtlas);
        }
        Loading.TexturePosition = GUIAtlas.HUDAtlas_GRAPHIC_LoadingText;

        LoadingBG.ScreenPosition = new Rect(0f, 0f, width, height);
        Loading.ScreenPosition = SizedRect(width * 0.5f - Loading.TexturePosition.width * aspectX * 0.5f, height * 0.5f - Loading.TexturePosition.height * aspectY * 0.5f, Loading);
        LoadingBG.Alpha = 0.85f;
        Loading.Alpha = 1f;
    }

    /// <summary>
    /// Restores gameplay and the game's time scale, then shows the prologue HUD for chapter "0" or
    /// the normal HUD otherwise. It redraws that HUD at the current screen size.
    /// </summary>
    public void ReturnToGame()
    {
        csGameManager.PlaySound(csGameManager.sClick, Vector3.zero);
        csGameManager.GameplayActive = true;
        Time.timeScale = csGameManager.GameTimeScale;

        if (CurrentChapterData().Index.ToString() == "0")
        {
            csGameManager.DisplayMenu("PrologueHUD");
            PrologueHUD.Redraw(Screen.width, Screen.height);
        }
        else
        {
            csGameManager.DisplayMenu("HUD");
            HUD.Redraw(Screen.width, Screen.height);
        }
    }

    public void DisplayPurchaseDialogue()
    {
        DisplayPurchaseDialogue(false);
    }

    /// <summary>
    /// Clears any open dialogue state first, so this can replace a pickup confirmation. The cancel
    /// button stays hidden, so DoClick closes this dialogue on any click. isContainer picks the
    /// "need more crystals" text over "out of crystals".
    /// </summary>
    public void DisplayPurchaseDialogue(bool isContainer)
    {
        DisablePurchaseDialogue();

        float centerX = Screen.width * 0.5f;
        float centerY = Screen.height * 0.5f;

        Dimmer.Alpha = 0.85f;
        isConfirmingPurchase = true;
        PP_BuyButton.Alpha = 1f;

        PurchaseDialogue.TexturePosition = isContainer ? GUIAtlas.HUDAtlas_TEXT_NeedMoreCrystals : GUIAtlas.HUDAtlas_TEXT_YouAreOutOfCrystals;
        PlacePurchaseDialogueText(centerX, centerY);

        PP_TCB.TexturePosition = GUIAtlas.HUDAtlas_GRAPHIC_OutofMoneyCritter;
        PP_BuyButton.TexturePosition = GUIAtlas.HUDAtlas_TEXT_BuyMoreNowButton;
        PlaceOutOfCrystalsArt(centerX, centerY);

        FadeIn(PurchaseDialogue, 0.3f);
        FadeIn(PP_TCB, 0.2f);
        PopIn(PP_BuyButton, 1.2f);
        PurchasePanel.AnimateAlpha(1f, 0.2f, SelrolinGUIInterpolation.InterpolationTypes.EASEIN);
    }

    public void DisplayPickupConfirmationDialogue(string type)
    {
        DisablePurchaseDialogue();

        float centerX = Screen.width * 0.5f;
        float centerY = Screen.height * 0.5f;
        float aspectX = GUIAtlas.AspectMod.x;
        float aspectY = GUIAtlas.AspectMod.y;

        // The stored type is what HandlePickupConfirmationClick switches on when Buy is pressed.
        isConfirmingPickupPurchase = type;
        PP_BuyButton.Alpha = 1f;
        PP_CancelButton.Alpha = 1f;
        Dimmer.Alpha = 0.85f;

        switch (type)
        {
            case "flash":
                PP_TCB.TexturePosition = GUIAtlas.HUDAtlas_GRAPHIC_LightningBolt;
                break;
            case "ghost":
                PP_TCB.TexturePosition = GUIAtlas.HUDAtlas_GRAPHIC_Ghost;
                break;
            case "rampage":
                PP_TCB.TexturePosition = GUIAtlas.HUDAtlas_GRAPHIC_Rampage;
                break;
            case "welk uniform":
            case "mighty muck":
                PP_TCB.TexturePosition = GUIAtlas.HUDAtlas_GRAPHIC_WelkHat;
                break;
            default:
                PP_TCB.TexturePosition = GUIAtlas.HUDAtlas_GRAPHIC_Crystal;
                break;
        }

        PurchaseDialogue.TexturePosition = GUIAtlas.HUDAtlas_TEXT_UseThisCrystal;
        PlacePurchaseDialogueText(centerX, centerY);
        PP_BuyButton.TexturePosition = GUIAtlas.HUDAtlas_GRAPHIC_ConfirmPurchaseButton;
        PP_CancelButton.TexturePosition = GUIAtlas.HUDAtlas_GRAPHIC_CancelPurchaseButton;

        // The welk uniform art sits 15 base units lower than the other pickups.
        float pictureOffset = type == "welk uniform" ? 75f : 90f;
        PP_TCB.ScreenPosition = SizedRect(centerX - PP_TCB.TexturePosition.width * 0.5f * aspectX, centerY - (PP_TCB.TexturePosition.width * 0.5f + pictureOffset) * aspectY, PP_TCB);

        // Both buttons share the confirm button's size
        float buttonWidth = PP_BuyButton.TexturePosition.width;
        float buttonY = centerY - (buttonWidth * 0.5f - 110f) * aspectY;
        // Buy sits 120 base units right of centre and Cancel 120 left, on one row.
        PP_BuyButton.ScreenPosition = SizedRect(centerX - (buttonWidth * 0.5f - 120f) * aspectX, buttonY, PP_BuyButton);
        PP_CancelButton.ScreenPosition = SizedRect(centerX - (buttonWidth * 0.5f + 120f) * aspectX, buttonY, PP_BuyButton);

        FadeIn(PurchaseDialogue, 0.3f);
        FadeIn(PP_TCB, 0.2f);
        PopIn(PP_BuyButton, 1.4f);
        PopIn(PP_CancelButton, 1.2f);
        PurchasePanel.AnimateAlpha(1f, 0.2f, SelrolinGUIInterpolation.InterpolationTypes.EASEIN);
    }

    /// <summary>
    /// Hides every dialogue sprite and resets both dialogue states. Buttons go to scale 0, so the
    /// next PopIn starts from nothing.
    /// </summary>
    public void DisablePurchaseDialogue()
    {
        Dimmer.Alpha = 0f;
        isConfirmingPickupPurchase = "no";
        isConfirmingPurchase = false;
        PP_TCB.Alpha = 0f;
        PP_BuyButton.Scale = 0f;
        PP_BuyButton.Alpha = 0f;
        PP_CancelButton.Scale = 0f;
        PP_CancelButton.Alpha = 0f;
        PurchasePanel.SetAlpha(0f);
        PurchaseDialogue.Alpha = 0f;
    }

    /// <summary>
    /// Reveals the overlay in stages by real time since the first call, which is unaffected by
    /// Time.timeScale. Frames slide at 0.1 s, the title group at 0.2, customization and the top
    /// buttons at 0.25, then one pickup every 0.05 s from 0.3, and the counter at 0.55. Each step
    /// is an independent check, so a long frame can fire several at once. Cost labels fade in only
    /// for pickups not yet bought.
    /// </summary>
    public void HandleIntroAnimations()
    {
        if (startTime == 0f)
        {
            startTime = Time.realtimeSinceStartup;
        }
        float elapsed = Time.realtimeSinceStartup - startTime;
        float aspectY = GUIAtlas.AspectMod.y;

        if (elapsed > 0.1f && !introFramesShown)
        {
            introFramesShown = true;
            SlideBy(BGTopStretch, 124f * aspectY);
            SlideBy(BGBottomStretch, -104f * aspectY);
            SlideBy(BGTop, (GUIAtlas.HelpAtlas_GRAPHIC_FrameTop.height + 96f) * aspectY);
            SlideBy(BGBottom, (GUIAtlas.HelpAtlas_GRAPHIC_FrameBottom.height + 74f) * -aspectY);
        }
        if (elapsed > 0.2f && !introTitleShown)
        {
            introTitleShown = true;
            FadeIn(TapToUnpause, 0.2f);
            PopIn(ReloadLevel, 1.2f);
            FadeIn(TitleText, 0.2f);
            FadeIn(DescriptionText, 0.2f);
            FadeIn(ChallengeText, 0.2f);
            LevelText.AnimateAlpha(1f, 0.2f, SelrolinGUIInterpolation.InterpolationTypes.EASEIN);
        }
        if (elapsed > 0.25f && !introCustomizationShown)
        {
            introCustomizationShown = true;
            FadeIn(CustomizationButton, 0.2f);
            FadeIn(CustomizationIcon, 0.2f);
            FadeIn(CustomizationText, 0.2f);
            PopIn(Mute, 1.2f);
            PopIn(CStarLeft, 1.2f);
            PopIn(CStarRight, 1.2f);
        }
        if (elapsed > 0.3f && !introLightningShown)
        {
            introLightningShown = true;
            if (!DidPurchaseFlash)
            {
                Lightning_Cost.AnimateAlpha(1f, 0.2f, SelrolinGUIInterpolation.InterpolationTypes.EASEIN);
            }
            PopIn(Unmute, 1.2f);
            FadeIn(Lightning_Button, 0.2f);
            FadeIn(Lightning_Image, 0.2f);
        }
        if (elapsed > 0.35f && !introGhostShown)
        {
            introGhostShown = true;
            if (!DidPurchaseGhost)
            {
                Ghost_Cost.AnimateAlpha(1f, 0.2f, SelrolinGUIInterpolation.InterpolationTypes.EASEIN);
            }
            PopIn(MainMenu, 1.2f);
            SlideBy(LuminContainer, -84f * aspectY);
            FadeIn(Ghost_Button, 0.2f);
            FadeIn(Ghost_Image, 0.2f);
        }
        if (elapsed > 0.4f && !introBeakerShown)
        {
            introBeakerShown = true;
            if (!DidPurchaseRampage)
            {
                Beaker_Cost.AnimateAlpha(1f, 0.2f, SelrolinGUIInterpolation.InterpolationTypes.EASEIN);
            }
            PopIn(Info, 1.2f);
            FadeIn(Beaker_Button, 0.2f);
            FadeIn(Beaker_Image, 0.2f);
        }
        if (elapsed > 0.45f && !introWelkHatShown)
        {
            introWelkHatShown = true;
            if (!DidPurchaseWelkHat)
            {
                WelkHat_Cost.AnimateAlpha(1f, 0.2f, SelrolinGUIInterpolation.InterpolationTypes.EASEIN);
            }
            FadeIn(WelkHat_Button, 0.2f);
            FadeIn(WelkHat_Image, 0.2f);
        }
        if (elapsed > 0.55f && !introCurrencyShown)
        {
            introCurrencyShown = true;
            CurrencyCounter.AnimateAlpha(1f, 0.2f, SelrolinGUIInterpolation.InterpolationTypes.EASEOUT);
        }
    }

    /// <summary>
    /// Thumps both icons, stores the flag, and sets the volume to 0 or to the paused level of 0.4.
    /// The Unmute overlay shows while muted.
    /// </summary>
    public void MuteSound(bool mute)
    {
        Thump(Mute, 2f);
        Thump(Unmute, 2f);
        csGameManager.IsMuted = mute;
        if (csGameManager.IsMuted)
        {
            AudioListener.volume = 0f;
            Unmute.Alpha = 1f;
        }
        else
        {
            AudioListener.volume = 0.4f;
            Unmute.Alpha = 0f;
        }
    }

    #endregion

    #region Purchases

    /// <summary>
    /// Every purchase coroutine follows one sequence. It marks the dialogue "pending" to block
    /// clicks and sets the bought flag before CompletePurchase, so the refreshed buttons show the
    /// selected state. It then activates the power, records the spend, animates, waits 0.5 s of
    /// real time and closes the dialogue.
    /// </summary>
    private IEnumerator PurchaseRampage()
    {
        BeginPurchase();
        DidPurchaseRampage = true;
        csGameManager.Player.ActivateInfiniHulk();
        csGameManager.PlayerCrystalsSpent += csGameManager.BeakerPurchaseCost;
        CompletePurchase("Purchased Rampage", Beaker_Button, Beaker_Image);

        float start = Time.realtimeSinceStartup;
        float elapsed = 0f;
        while (elapsed < 0.5f)
        {
            elapsed = Time.realtimeSinceStartup - start;
            yield return null;
        }

        EndPurchase(Beaker_Image);
    }

    private IEnumerator PurchaseGhost()
    {
        BeginPurchase();
        DidPurchaseGhost = true;
        csGameManager.Player.ActivateInfiniGhost();
        csGameManager.PlayerCrystalsSpent += csGameManager.GhostPurchaseCost;
        CompletePurchase("Purchased Ghost", Ghost_Button, Ghost_Image);

        float start = Time.realtimeSinceStartup;
        float elapsed = 0f;
        while (elapsed < 0.5f)
        {
            elapsed = Time.realtimeSinceStartup - start;
            yield return null;
        }

        EndPurchase(Ghost_Image);
    }

    private IEnumerator PurchaseFlash()
    {
        BeginPurchase();
        DidPurchaseFlash = true;
        csGameManager.Player.ActivateInfiniLightning();
        csGameManager.PlayerCrystalsSpent += csGameManager.LightningPurchaseCost;
        CompletePurchase("Purchased Lightning", Lightning_Button, Lightning_Image);

        float start = Time.realtimeSinceStartup;
        float elapsed = 0f;
        while (elapsed < 0.5f)
        {
            elapsed = Time.realtimeSinceStartup - start;
            yield return null;
        }

        EndPurchase(Lightning_Image);
    }

    /// <summary>
    /// Same sequence for the welk uniform power, charged at WelkHatPurchaseCost.
    /// </summary>
    private IEnumerator PurchaseWelkHat()
    {
        BeginPurchase();
        DidPurchaseWelkHat = true;
        csGameManager.Player.ActivateInfiniWelkUniform();
        csGameManager.PlayerCrystalsSpent += csGameManager.WelkHatPurchaseCost;
        CompletePurchase("Purchased Welk Hat", WelkHat_Button, WelkHat_Image);

        float start = Time.realtimeSinceStartup;
        float elapsed = 0f;
        while (elapsed < 0.5f)
        {
            elapsed = Time.realtimeSinceStartup - start;
            yield return null;
        }

        EndPurchase(WelkHat_Image);
    }

    /// <summary>
    /// Sets all four flags, so every pickup switches to its bought state and further taps on them
    /// are ignored. Only the WelkHat icon animates.
    /// </summary>
    private IEnumerator PurchaseMightyMuck()
    {
        BeginPurchase();
        DidPurchaseFlash = true;
        DidPurchaseGhost = true;
        DidPurchaseRampage = true;
        DidPurchaseWelkHat = true;
        csGameManager.Player.ActivateMightyMuck();
        csGameManager.PlayerCrystalsSpent += csGameManager.MightyMuckPurchaseCost;
        CompletePurchase("Purchased Mighty Muck", WelkHat_Button, WelkHat_Image);

        float start = Time.realtimeSinceStartup;
        float elapsed = 0f;
        while (elapsed < 0.5f)
        {
            elapsed = Time.realtimeSinceStartup - start;
            yield return null;
        }

        EndPurchase(WelkHat_Image);
    }

    private void BeginPurchase()
    {
        isConfirmingPickupPurchase = "pending";
        csGameManager.PlaySound(csGameManager.sPurchase, Vector3.zero);
    }

    /// <summary>
    /// Refreshes the counter text, then starts its pulse. It counts and reports the purchase,
    /// redraws all pickup states, thumps the button and blows the icon up to 2x while fading it
    /// out.
    /// </summary>
    private void CompletePurchase(string eventName, Sprite button, Sprite image)
    {
        UpdateCurrencyCounter();
        StartCoroutine("AnimateCurrencyCounter");
        csGameManager.InAppPurchasesThisSession++;
        csGameManager.TrackEvent(eventName, true);
        UpdatePurchaseButtons();

        Thump(button, 1.2f);
        Animate(image, SelrolinGUIInterpolation.ModTypes.SCALE, SelrolinGUIInterpolation.InterpolationTypes.EASEOUT, 1f, 2f, 0.3f);
        Animate(image, SelrolinGUIInterpolation.ModTypes.ALPHA, SelrolinGUIInterpolation.InterpolationTypes.EASEOUT, 1f, 0f, 0.3f);
    }

    /// <summary>
    /// Brings the icon back from scale 0 and alpha 0 to 1. It then resets the state to "no" and
    /// closes the dialogue.
    /// </summary>
    private void EndPurchase(Sprite image)
    {
        Animate(image, SelrolinGUIInterpolation.ModTypes.SCALE, SelrolinGUIInterpolation.InterpolationTypes.EASEOUT, 0f, 1f, 0.3f);
        Animate(image, SelrolinGUIInterpolation.ModTypes.ALPHA, SelrolinGUIInterpolation.InterpolationTypes.EASEOUT, 0f, 1f, 0.3f);
        isConfirmingPickupPurchase = "no";
        DisablePurchaseDialogue();
    }

    /// <summary>
    /// Starts the named coroutine only if the pickup is affordable and its button still shows the
    /// buyable CrystalBG art. Otherwise, if unaffordable, it shows the out-of-crystals dialogue.
    /// The name must match a coroutine method on this component.
    /// </summary>
    private void TryPurchase(bool affordable, Sprite button, string purchaseRoutine)
    {
        if (affordable)
        {
            if (button.TexturePosition == GUIAtlas.HUDAtlas_GRAPHIC_CrystalBG)
            {
                StartCoroutine(purchaseRoutine);
            }
        }
        else
        {
            DisplayPurchaseDialogue();
        }
    }

    private void OfferPickup(bool purchased, bool affordable, string type)
    {
        if (purchased)
            return;

        if (affordable)
            DisplayPickupConfirmationDialogue(type);
        else
            DisplayPurchaseDialogue();
    }

    #endregion

    #region Helpers

    /// <summary>
    /// Both ends of the gesture must be inside the rect. Pressing on a button and dragging off
    /// cancels it.
    /// </summary>
    private bool WasClicked(Rect area)
    {
        return area.Contains(mouseDown) && area.Contains(mouseUp);
    }

    /// <summary>
    /// Only hides the backdrop. The sprite stays on the layer for reuse.
    /// </summary>
    private static void DismissErrorPanel()
    {
        ShowingErrorPanel = false;
        if (LoadingBG != null)
        {
            LoadingBG.Alpha = 0f;
        }
    }

    /// <summary>
    /// Indexes by the current zone and chapter. Out-of-range values throw.
    /// </summary>
    private static ChapterData CurrentChapterData()
    {
        return csGameManager.Zones[csGameManager.CurrentZone].Chapters[csGameManager.CurrentChapter];
    }

    /// <summary>
    /// Creates a sprite on the given atlas and appends it to the layer.
    /// </summary>
    private static Sprite AddSprite(int layer, Material atlas)
    {
        Sprite sprite = new Sprite(atlas);
        SpriteCollection.PushBack(layer, sprite);
        return sprite;
    }

    private static Sprite AddSprite(int layer, Material atlas, Rect texture)
    {
        Sprite sprite = AddSprite(layer, atlas);
        sprite.TexturePosition = texture;
        return sprite;
    }

    /// <summary>
    /// Sizes a rect from the sprite's texture rect times the aspect factors. A 100x50 texture at
    /// aspect (1.5, 1.2) gives 150x60.
    /// </summary>
    private static Rect SizedRect(float x, float y, Sprite sprite)
    {
        return new Rect(x, y, sprite.TexturePosition.width * GUIAtlas.AspectMod.x, sprite.TexturePosition.height * GUIAtlas.AspectMod.y);
    }

    private static Rect ScaleHitArea(Rect area, float scaleX, float scaleY)
    {
        return new Rect(area.x * scaleX, area.y * scaleY, area.width * scaleX, area.height * scaleY);
    }

    /// <summary>
    /// Centred horizontally with a 2-unit nudge right, and vertically centred 38 base units above
    /// the bottom edge.
    /// </summary>
    private static void PlaceCurrencyCounter()
    {
        CurrencyCounter.SetPosition(new Rect(Screen.width * 0.5f - (CurrencyCounter.TotalWidth * 0.5f - 2f) * GUIAtlas.AspectMod.x, Screen.height - (38f + CurrencyCounter.TotalHeight * 0.5f) * GUIAtlas.AspectMod.y, 0f, 0f));
    }

    private static void PlacePurchaseDialogueText(float centerX, float centerY)
    {
        PurchaseDialogue.ScreenPosition = SizedRect(centerX - PurchaseDialogue.TexturePosition.width * 0.5f * GUIAtlas.AspectMod.x, centerY - (PurchaseDialogue.TexturePosition.height * 0.5f - 20f) * GUIAtlas.AspectMod.y, PurchaseDialogue);
    }

    /// <summary>
    /// Art for the out-of-crystals dialogue. The critter sits above the centre and Buy below it,
    /// both centred horizontally. The Buy button is centred because this dialogue has no cancel
    /// button.
    /// </summary>
    private static void PlaceOutOfCrystalsArt(float centerX, float centerY)
    {
        float aspectX = GUIAtlas.AspectMod.x;
        float aspectY = GUIAtlas.AspectMod.y;
        PP_TCB.ScreenPosition = SizedRect(centerX - PP_TCB.TexturePosition.width * 0.5f * aspectX, centerY - (PP_TCB.TexturePosition.width * 0.5f + 132f) * aspectY, PP_TCB);
        PP_BuyButton.ScreenPosition = SizedRect(centerX - PP_BuyButton.TexturePosition.width * 0.5f * aspectX, centerY - (PP_BuyButton.TexturePosition.width * 0.5f - 140f) * aspectY, PP_BuyButton);
    }

    /// <summary>
    /// Three states, with purchased checked before affordability. Affordable and unbought shows
    /// CrystalBG and active art. Bought shows the selected background, active art and no cost.
    /// Otherwise it shows dimmed art with the cost visible.
    /// </summary>
    private static void UpdatePurchaseButton(Sprite button, Sprite image, TextLabel cost, bool affordable, bool purchased, Rect activeImage, Rect dimmedImage)
    {
        if (affordable && !purchased)
        {
            button.TexturePosition = GUIAtlas.HUDAtlas_GRAPHIC_CrystalBG;
            image.TexturePosition = activeImage;
            cost.SetAlpha(1f);
        }
        else if (purchased)
        {
            button.TexturePosition = GUIAtlas.HUDAtlas_GRAPHIC_SelectedPowerupBG;
            image.TexturePosition = activeImage;
            cost.SetAlpha(0f);
        }
        else
        {
            button.TexturePosition = GUIAtlas.HUDAtlas_GRAPHIC_CrystalBGDimmed;
            image.TexturePosition = dimmedImage;
            cost.SetAlpha(1f);
        }
    }

    /// <summary>
    /// Passes the scalar in the x component of the from and to vectors for the interpolation call.
    /// </summary>
    private static void Animate(Sprite sprite, SelrolinGUIInterpolation.ModTypes mod, SelrolinGUIInterpolation.InterpolationTypes curve, float from, float to, float duration)
    {
        SelrolinGUIInterpolation.InterpolateGUI(sprite, mod, curve, new Vector3(from, 0f, 0f), new Vector3(to, 0f, 0f), duration);
    }

    private static void FadeIn(Sprite sprite, float duration)
    {
        Animate(sprite, SelrolinGUIInterpolation.ModTypes.ALPHA, SelrolinGUIInterpolation.InterpolationTypes.EASEIN, 0f, 1f, duration);
    }

    /// <summary>
    /// Grows the sprite from 0 to 1 on an elastic curve, so it overshoots before settling.
    /// </summary>
    private static void PopIn(Sprite sprite, float duration)
    {
        Animate(sprite, SelrolinGUIInterpolation.ModTypes.SCALE, SelrolinGUIInterpolation.InterpolationTypes.ELASTIC, 0f, 1f, duration);
    }

    private static void Thump(Sprite sprite, float duration)
    {
        // Both ends are 1, so the sprite ends at normal size; the SHORTTHUMP curve supplies the
        // pulse in between.
        Animate(sprite, SelrolinGUIInterpolation.ModTypes.SCALE, SelrolinGUIInterpolation.InterpolationTypes.SHORTTHUMP, 1f, 1f, duration);
    }

    private static void SlideBy(Sprite sprite, float offsetY)
    {
        // Moves the sprite vertically by offsetY over 0.2 s, easing out.
        SelrolinGUIInterpolation.InterpolateGUI(sprite, SelrolinGUIInterpolation.ModTypes.POSITION, SelrolinGUIInterpolation.InterpolationTypes.EASEOUT, new Vector3(0f, 0f, 0f), new Vector3(0f, offsetY, 0f), 0.2f);
    }

    /// <summary>
    /// Keys are lower-case challenge names plus the same names with a "Desc" suffix. "bully" uses
    /// the Clobber art, and "bullyDesc" and "cleverDesc" share one text. Any other key returns an
    /// all-zero rect.
    /// </summary>
    private static Rect GetRectForText(string txt)
    {
        switch (txt)
        {
            case "challenge":
                return GUIAtlas.HUDAtlas_TEXT_Challenge;
            case "training":
                return GUIAtlas.HUDAtlas_TEXT_Training;
            case "usethiscrystal":
                return GUIAtlas.HUDAtlas_TEXT_UseThisCrystal;
            case "youareoutofcrystals":
                return GUIAtlas.HUDAtlas_TEXT_YouAreOutOfCrystals;
            case "needmorecrystals":
                return GUIAtlas.HUDAtlas_TEXT_NeedMoreCrystals;
            case "sneaky":
                return GUIAtlas.HUDAtlas_TEXT_Sneaky;
            case "sneakyDesc":
                return GUIAtlas.HUDAtlas_TEXT_EscapeWithoutBeingDetected;
            case "showoff":
                return GUIAtlas.HUDAtlas_TEXT_Showoff;
            case "showoffDesc":
                return GUIAtlas.HUDAtlas_TEXT_AlertAllCaptorsAndEscape;
            case "speedy":
                return GUIAtlas.HUDAtlas_TEXT_Speedy;
            case "speedyDesc":
                return GUIAtlas.HUDAtlas_TEXT_EscapeBeforeTheTimerExpires;
            case "risky":
                return GUIAtlas.HUDAtlas_TEXT_Risky;
            case "riskyDesc":
                return GUIAtlas.HUDAtlas_TEXT_EscapeWithoutUsingAnyItems;
            case "heroic":
                return GUIAtlas.HUDAtlas_TEXT_Heroic;
            case "heroicDesc":
                return GUIAtlas.HUDAtlas_TEXT_RescueAllCrittersAndEscape;
            case "bonus":
                return GUIAtlas.HUDAtlas_TEXT_Bonus;
            case "bonusDesc":
                return GUIAtlas.HUDAtlas_TEXT_Collect_All_The_Crystals;
            case "butterflies":
                return GUIAtlas.HUDAtlas_TEXT_Butterflies;
            case "butterfliesDesc":
                return GUIAtlas.HUDAtlas_TEXT_Collect_The_Butterflies;
            case "bully":
                return GUIAtlas.HUDAtlas_TEXT_Clobber;
            case "bullyDesc":
                return GUIAtlas.HUDAtlas_TEXT_KnockOutAllCaptorsAndEscape;
            case "greedy":
                return GUIAtlas.HUDAtlas_TEXT_Greedy;
            case "greedyDesc":
                return GUIAtlas.HUDAtlas_TEXT_CollectAllItemsAndEscape;
            case "clever":
                return GUIAtlas.HUDAtlas_TEXT_Clever;
            case "cleverDesc":
                return GUIAtlas.HUDAtlas_TEXT_KnockOutAllCaptorsAndEscape;
            default:
                return default(Rect);
        }
    }

    #endregion
}
