/*
 * Builds and drives the heads-up layer of the prologue tutorial. Setup loads atlas materials for
 * the current language, creates the HUD sprites and panels on a new sprite layer, and calls
 * Redraw, which on its first pass lays out and fades in the intro modal. An instance's Awake
 * starts an end-of-frame coroutine that calls DoUpdate. Once a 1.5-second guard has passed,
 * DoUpdate feeds mouse or touch press and release edges into DoClick. DoClick dismisses the intro,
 * handles the pause button, turns drags into the shared csGameManager values DFocus, DTouch,
 * DMagnitude and ContinueMoving, and repositions the stick sprites through UpdateJoystick and
 * UpdateJoystickToggle. Tooltips are built offscreen by a SetupTooltip method, slid in by
 * ActivateTooltip and slid out by DisableActiveTooltip; their extra sprites are kept in
 * TooltipImages so the next activation can remove them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// This class handles the "HUD" (Heads-up display) aspects of the gameplay such as Thumbstick controls.
/// It also contains the engine for the GUI system displayed on HUD and any modal menus.
/// </summary>
public class PrologueHUD : MonoBehaviour
{
    /// <summary>
    /// DoUpdate rewrites its alpha every frame: 0.9 while the intro is up, otherwise
    /// csGameManager.LevelFadeAlpha. Redraw stretches it over the whole screen.
    /// </summary>
    public static Sprite Fader; //Sprite that covers the entire screen permanently (exclusive to the prologue tutorial).
    public static Sprite Pause; //Pause button in the top left corner.
    /// <summary>
    /// Base circle of the on-screen stick. UpdateJoystick centres it on csGameManager.DFocus, or
    /// collapses it to a zero-size rectangle when it should not show.
    /// </summary>
    public static Sprite Joystick;
    /// <summary>
    /// Small knob that follows the finger at csGameManager.DTouch. In the fixed joystick scheme
    /// UpdateJoystickToggle keeps it inside the circle of radius JoystickRadius.
    /// </summary>
    public static Sprite JoystickToggle;

    public static Sprite PanelCoverBL; //Covers up the point where the panel meets the edge of the screen on the bottom left.
    public static Sprite PanelCoverBC; //Covers up the point where the panel meets the edge of the screen on the bottom center.
    public static Sprite PanelCoverBR; //Covers up the point where the panel meets the edge of the screen on the bottom right.
    public static Sprite PanelCoverBD; //Covers a small line on the bottom of the panel (1-pixel).
    public static Sprite PanelCoverLD; //Covers a small line on the bottom of the panel (1-pixel) on the far left, linked to popup tooltips.
    /// <summary>
    /// Prompt under the intro modal. It fades in over 0.8 s, more slowly than the other intro
    /// pieces.
    /// </summary>
    public static Sprite TapToContinue;
    /// <summary>
    /// Picture in the intro modal, chosen in Setup from csGameManager.CurrentPrologueLevel.
    /// </summary>
    public static Sprite IntroImage;


    public static GUIPanel MainPanel; //Background used for the modal screen.
    public static GUIPanel TooltipPanel; //Background used for the tooltip panel.
    public static Sprite TooltipMessage; //Text tooltip.
    /// <summary>
    /// IntroText and IntroTitle get their atlas rectangles in Redraw, from the same level number
    /// that picks IntroImage.
    /// </summary>
    public static Sprite IntroText;
    public static Sprite IntroTitle;
    /// <summary>
    /// Filled afresh by each SetupTooltip call; the next ActivateTooltip removes every entry from
    /// HUDLayer and clears the list.
    /// </summary>
    public static List<Sprite> TooltipImages; //Deconstructable objects that are part of the tooltip.

    /// <summary>
    /// When true, Redraw zeroes the alpha of the pause button and both stick sprites, and the two
    /// Update helpers leave positions untouched. ToggleHudDisplay flips it.
    /// </summary>
    public static bool HideHudElements = false;
    public static bool DFocused = false; //When set to true, we clicked on the screen and are handling movement.
    public static bool LastActive = false; //Unused won't remove just in case.

    /// <summary>
    /// TooltipActive is true while a tooltip is shown or sliding in. TooltipExists stays true after
    /// it slides out, because its sprites remain on HUDLayer until the next ActivateTooltip removes
    /// them.
    /// </summary>
    public static bool TooltipActive = false;
    public static bool TooltipExists = false;
    /// <summary>
    /// Horizontal distance, before AspectMod.x scaling, by which tooltips are built to the right of
    /// their resting place and then slid back.
    /// </summary>
    public static float TooltipOffset = 600f;

    /// <summary>
    /// NeedsIntro makes the next non-hidden Redraw build the intro modal and is cleared there, so
    /// that happens once. IsIntro is true while the modal is up, and the next press dismisses it.
    /// IntroReady blocks all input until 1.5 s after Awake.
    /// </summary>
    public static bool NeedsIntro = true;
    public static bool IsIntro = false;
    public static bool IntroReady = false;

    /// <summary>
    /// Index of the sprite layer made in Setup; tooltip sprites are added to it and removed from it
    /// later.
    /// </summary>
    public static int HUDLayer;
    
    /// <summary>
    /// Pointer position from the previous DoClick call, used to measure movement between frames for
    /// swipes.
    /// </summary>
    protected Vector2 LastTouchPosition;
    
    //How long can someone swipe for? Swiping is a one-time command that happens
    //and then moving with the thumbstick is done until you lift your finger.
    protected float SwipeTime = 0.5f;
    
    //Don't worry about these.
    protected Vector2 mouseDown;
    /// <summary>
    /// mouseUp, with mouseDown above it, holds where a press ended and where it started, so the
    /// pause button fires only when both points lie inside it.
    /// </summary>
    protected Vector2 mouseUp;
    /// <summary>
    /// DoClick compares these two flags to detect press and release edges. DoUpdate copies this
    /// frame's value into last frame's only after DoClick returns.
    /// </summary>
    protected bool mouseDownLastFrame = false;
    protected bool mouseDownThisFrame = false;
    /// <summary>
    /// Seconds that a single finger has been held outside the pause button. It is reset to zero on
    /// each press.
    /// </summary>
    protected float DTimer = 0;
    
    /// <summary>
    /// Radius of the fixed-stick circle in base pixels; the knob is clamped to this circle.
    /// </summary>
    public static float JoystickRadius = 80f;
    /// <summary>
    /// Stored squared so it can be compared with sqrMagnitude without a square root. For example,
    /// JoystickRadius 80 with AspectMod (1.2, 0.8) has a mean scale of 1.0 and gives 6400.
    /// </summary>
    public static float AdjustedJoystickRadius; //The actual value of the joystick radius after adjusting for aspect ratio. Needed for the toggle.
    /// <summary>
    /// Squared drag distance that counts as full deflection. DMagnitude is the squared distance
    /// divided by it, capped at 1, and past it a floating stick base drifts toward the finger.
    /// </summary>
    public static float AdjAspectDiv;

    /// <summary>
    /// Kept static because the SetupTooltip methods build new sprites from it long after Setup has
    /// returned.
    /// </summary>
    static Material HUDAtlas;
    static Material Prologue2Atlas;

    /// <summary>
    /// Creates the HUD sprites and panels on a new sprite layer and returns that layer.
    /// </summary>
    public static int Setup()
    {
        // Every sprite and panel below is registered on this new layer. The index is also stored
        // so that tooltip sprites can join the same layer later.
        int ret = SpriteCollection.AddLayer();
        HUDLayer = ret;

        // Each atlas path contains csGameManager.CurrentLanguage twice, once as the folder and
        // once as the suffix, so text baked into the atlases follows the chosen language. The `as
        // Material` cast yields null if the asset is not a material.
        HUDAtlas = Resources.Load("GUI/Materials/" + csGameManager.CurrentLanguage + "/mHUDAtlas_" + csGameManager.CurrentLanguage) as Material;
        Material PrologueAtlas = Resources.Load("GUI/Materials/" + csGameManager.CurrentLanguage + "/mPrologueAtlas_" + csGameManager.CurrentLanguage) as Material;
        Material Prologue2AtlasMaterial = Resources.Load("GUI/Materials/" + csGameManager.CurrentLanguage + "/mPrologue2Atlas_" + csGameManager.CurrentLanguage) as Material;

        // The pause button and both stick sprites get only their atlas rectangles here; Redraw and
        // the Update helpers give them screen rectangles.
        Pause = new Sprite(HUDAtlas);
        SpriteCollection.PushBack(ret, Pause);
        Pause.TexturePosition = new Rect(GUIAtlas.HUDAtlas_GRAPHIC_PauseButton);

        Joystick = new Sprite(HUDAtlas);
        SpriteCollection.PushBack(ret, Joystick);
        Joystick.TexturePosition = new Rect(GUIAtlas.HUDAtlas_GRAPHIC_LargeDPadCircle);

        JoystickToggle = new Sprite(HUDAtlas);
        SpriteCollection.PushBack(ret, JoystickToggle);
        JoystickToggle.TexturePosition = new Rect(GUIAtlas.HUDAtlas_GRAPHIC_SmallDPadCircle);

        // The tooltip panel and message sprite start empty; each SetupTooltip call positions,
        // sizes and textures them.
        TooltipPanel = new GUIPanel(ret, HUDAtlas, GUIAtlas.HUDAtlas_9SLICE_DarkWhiteStroked);

        TooltipMessage = new Sprite(PrologueAtlas);
        SpriteCollection.PushBack(ret, TooltipMessage);

        TooltipImages = new List<Sprite>();

        Fader = new Sprite(HUDAtlas);
        SpriteCollection.PushBack(ret, Fader); //Sprite that covers the entire screen permanently.
        Fader.TexturePosition = new Rect(GUIAtlas.HUDAtlas_GRAPHIC_BlackSpace);
        
        // The modal panel starts invisible. Redraw positions it and fades it up to 0.6 alpha when
        // the intro is shown.
        MainPanel = new GUIPanel(ret, HUDAtlas, GUIAtlas.HUDAtlas_9SLICE_Standard);
        MainPanel.SetSize(new Vector2(550f * GUIAtlas.AspectMod.x, 290f * GUIAtlas.AspectMod.y));
        MainPanel.SetAlpha(0f);

        //Cover Entire Edges for the panel
        PanelCoverBL = new Sprite(HUDAtlas);
        SpriteCollection.PushBack(ret, PanelCoverBL);
        PanelCoverBL.TexturePosition = GUIAtlas.HUDAtlas_9SLICE_Dark["BL"];
        PanelCoverBL.Alpha = 0f;

        PanelCoverBC = new Sprite(HUDAtlas);
        SpriteCollection.PushBack(ret, PanelCoverBC);
        PanelCoverBC.TexturePosition = GUIAtlas.HUDAtlas_9SLICE_Dark["BC"];
        PanelCoverBC.Alpha = 0f;

        PanelCoverBR = new Sprite(HUDAtlas);
        SpriteCollection.PushBack(ret, PanelCoverBR);
        PanelCoverBR.TexturePosition = GUIAtlas.HUDAtlas_9SLICE_Dark["BR"];
        PanelCoverBR.Alpha = 0f;

        // BD and LD both take the centre slice of the dark 9-slice. Redraw stretches BD into a
        // wide block and LD into a thin strip.
        PanelCoverBD = new Sprite(HUDAtlas);
        SpriteCollection.PushBack(ret, PanelCoverBD);
        PanelCoverBD.TexturePosition = GUIAtlas.HUDAtlas_9SLICE_Dark["CC"];
        PanelCoverBD.Alpha = 0f;

        PanelCoverLD = new Sprite(HUDAtlas);
        SpriteCollection.PushBack(ret, PanelCoverLD);
        PanelCoverLD.TexturePosition = GUIAtlas.HUDAtlas_9SLICE_Dark["CC"];
        PanelCoverLD.Alpha = 0f;

        // Comes from the second prologue atlas and stays invisible until the intro fades it in.
        TapToContinue = new Sprite(Prologue2AtlasMaterial);
        SpriteCollection.PushBack(ret, TapToContinue);
        TapToContinue.TexturePosition = GUIAtlas.Prologue2Atlas_TEXT_TapToContinue;
        TapToContinue.Alpha = 0f;

        IntroImage = new Sprite(Prologue2AtlasMaterial);
        SpriteCollection.PushBack(ret, IntroImage);
        // Levels 2 and 3 have their own illustration. Any other level number, including 1, falls
        // back to the default.
        switch (csGameManager.CurrentPrologueLevel)
        {
            case 2:
                IntroImage.TexturePosition = GUIAtlas.Prologue2Atlas_GRAPHIC_FlashIllustration;
                break;
            case 3:
                IntroImage.TexturePosition = GUIAtlas.Prologue2Atlas_GRAPHIC_RampageIllustration;
                break;
            default:
                IntroImage.TexturePosition = GUIAtlas.Prologue2Atlas_GRAPHIC_ThumbsUpRunningIllustration;
                break;
        }
        IntroImage.Alpha = 0f;

        // Their textures are chosen in Redraw, which repeats this level switch.
        IntroText = new Sprite(Prologue2AtlasMaterial);
        SpriteCollection.PushBack(ret, IntroText);
        IntroTitle = new Sprite(Prologue2AtlasMaterial);
        SpriteCollection.PushBack(ret, IntroTitle);

        // Resets the touch and visibility flags, so a fresh Setup starts with the stick released
        // and the HUD shown.
        DFocused = false;
        LastActive = false;
        HideHudElements = false;

        // Scales the radius by the mean of the two aspect factors, then squares it. For example,
        // AspectMod (1.5, 1.5) gives (80 × 1.5)² = 14400.
        AdjustedJoystickRadius = Mathf.Pow(JoystickRadius * ((GUIAtlas.AspectMod.x + GUIAtlas.AspectMod.y) * 0.5f), 2);
        // The threshold grows with screen width relative to the base width. A screen twice the
        // base width gives 9000, so a drag of about 95 px (√9000) reaches DMagnitude 1.
        AdjAspectDiv = 4500f * (Screen.width / csGameManager.BaseResolution.x);
        // NeedsIntro starts true and HideHudElements has just been cleared, so this first Redraw
        // also builds and fades in the intro.
        Redraw(Screen.width, Screen.height);

        return ret;
    }

    /// <summary>
    /// Lays out the HUD for the given screen size. When HideHudElements is set, it only hides the
    /// pause button and stick sprites and repositions nothing, not even the intro.
    /// </summary>
    public static void Redraw(int screenWidth, int screenHeight)
    {
        if(HideHudElements)
        {
            Pause.Alpha = 0f;
            Joystick.Alpha = 0f;
            JoystickToggle.Alpha = 0f;
        }
        else
        {
            float AM_X = GUIAtlas.AspectMod.x;
            float AM_Y = GUIAtlas.AspectMod.y;

            // Runs once. NeedsIntro is cleared straight away, so later Redraw calls skip the intro
            // layout and refresh only the fader, the pause button and the stick.
            if (NeedsIntro)
            {
                float _screenWidth = (float)screenWidth;
                float _screenHeight = (float)screenHeight;
                float halfScreenWidth = _screenWidth * 0.5f;
                float halfScreenHeight = _screenHeight * 0.5f;

                NeedsIntro = false;

                // The panel sits 10 scaled px above the screen centre; the cover sprites below are
                // placed around that same centre.
                MainPanel.SetPosition(new Vector2(halfScreenWidth, halfScreenHeight - 10f * AM_Y));

                // The covers sit 212 scaled px either side of centre and 66 px below it. BR starts
                // at +212, BL ends at −212, and BC fills the 424 px between them using BL's
                // height.
                PanelCoverBR.ScreenPosition = new Rect(halfScreenWidth + 212f * AM_X, halfScreenHeight + 66f * AM_Y, PanelCoverBR.TexturePosition.width * AM_X, PanelCoverBR.TexturePosition.height * AM_Y);
                PanelCoverBL.ScreenPosition = new Rect(halfScreenWidth - (212f + PanelCoverBL.TexturePosition.width) * AM_X, halfScreenHeight + 66f * AM_Y, PanelCoverBL.TexturePosition.width * AM_X, PanelCoverBL.TexturePosition.height * AM_Y);
                PanelCoverBC.ScreenPosition = new Rect(halfScreenWidth - 212f * AM_X, halfScreenHeight + 66f * AM_Y, 424f * AM_X, PanelCoverBL.TexturePosition.height * AM_Y);
                // BD runs from BL's left edge to BR's right edge (424 px plus two cover widths).
                // It is 134 px tall from 68 px above centre, so it ends at +66, where the bottom
                // covers begin. LD is a 5 px strip of the same width, 80 px above centre.
                PanelCoverBD.ScreenPosition = new Rect(halfScreenWidth - (212f + PanelCoverBL.TexturePosition.width) * AM_X, halfScreenHeight -  68f * AM_Y, (424f + PanelCoverBL.TexturePosition.width * 2f) * AM_X , 134f * AM_Y);
                PanelCoverLD.ScreenPosition = new Rect(halfScreenWidth - (212f + PanelCoverBL.TexturePosition.width) * AM_X, halfScreenHeight -  80f * AM_Y, (424f + PanelCoverBL.TexturePosition.width * 2f) * AM_X , 5f * AM_Y);

                // Centred horizontally, with its top 60 scaled px above the bottom of the screen.
                TapToContinue.ScreenPosition = new Rect(halfScreenWidth - TapToContinue.TexturePosition.width * 0.5f * AM_X, _screenHeight - 60f * AM_Y, TapToContinue.TexturePosition.width * AM_X, TapToContinue.TexturePosition.height * AM_Y);
                // Centred on the screen, then moved down 20 scaled px. With a 300-px-high image
                // and AM_Y 1, its top lands at halfScreenHeight − 130.
                IntroImage.ScreenPosition = new Rect(halfScreenWidth - IntroImage.TexturePosition.width * 0.5f * AM_X, halfScreenHeight - (IntroImage.TexturePosition.height * 0.5f - 20f) * AM_Y, IntroImage.TexturePosition.width * AM_X, IntroImage.TexturePosition.height * AM_Y);

                // Uses the same level mapping as the intro image in Setup: levels 2 and 3 get
                // their own text, and every other level gets the default.
                switch(csGameManager.CurrentPrologueLevel)
                {
                    case 2:
                        IntroText.TexturePosition = new Rect(GUIAtlas.Prologue2Atlas_TEXT_SpeedBoost);
                        IntroTitle.TexturePosition = new Rect(GUIAtlas.Prologue2Atlas_TEXT_Test2);
                        break;
                    case 3:
                        IntroText.TexturePosition = new Rect(GUIAtlas.Prologue2Atlas_TEXT_Combat);
                        IntroTitle.TexturePosition = new Rect(GUIAtlas.Prologue2Atlas_TEXT_Test3);
                        break;
                    default:
                        IntroText.TexturePosition = new Rect(GUIAtlas.Prologue2Atlas_TEXT_Navigation);
                        IntroTitle.TexturePosition = new Rect(GUIAtlas.Prologue2Atlas_TEXT_Test1);
                        break;
                }
                // Alpha is zeroed before the fade so that the 0.3 s ease-in, which runs the x
                // component from 0 to 1, starts from invisible. The text sits 140 px below centre
                // and the title 124 px above it.
                IntroText.Alpha = 0f;
                IntroText.ScreenPosition = new Rect(halfScreenWidth - IntroText.TexturePosition.width * 0.5f * AM_X, halfScreenHeight + 140f * AM_Y, IntroText.TexturePosition.width * AM_X, IntroText.TexturePosition.height * AM_Y);
                SelrolinGUIInterpolation.InterpolateGUI(IntroText, SelrolinGUIInterpolation.ModTypes.ALPHA, SelrolinGUIInterpolation.InterpolationTypes.EASEIN, new Vector3(0.0f, 0f, 0f), new Vector3(1f, 0f, 0f), 0.3f);

                IntroTitle.Alpha = 0f;
                IntroTitle.ScreenPosition = new Rect(halfScreenWidth - IntroTitle.TexturePosition.width * 0.5f * AM_X, halfScreenHeight - 124f * AM_Y, IntroTitle.TexturePosition.width * AM_X, IntroTitle.TexturePosition.height * AM_Y);
                SelrolinGUIInterpolation.InterpolateGUI(IntroTitle, SelrolinGUIInterpolation.ModTypes.ALPHA, SelrolinGUIInterpolation.InterpolationTypes.EASEIN, new Vector3(0.0f, 0f, 0f), new Vector3(1f, 0f, 0f), 0.3f);

                // While IsIntro is set, DoUpdate holds the fader at 0.9 and the next press in
                // DoClick dismisses the whole modal.
                IsIntro = true;
                
                // The panel fades to 0.6 while the covers and the image fade to full over the same
                // 0.3 s. The tap prompt takes 0.8 s, so it is the last piece to reach full alpha.
                MainPanel.AnimateAlpha(0.6f, 0.3f, SelrolinGUIInterpolation.InterpolationTypes.EASEIN);
                SelrolinGUIInterpolation.InterpolateGUI(PanelCoverBL, SelrolinGUIInterpolation.ModTypes.ALPHA, SelrolinGUIInterpolation.InterpolationTypes.EASEIN, new Vector3(0.0f, 0f, 0f), new Vector3(1f, 0f, 0f), 0.3f);
                SelrolinGUIInterpolation.InterpolateGUI(PanelCoverBC, SelrolinGUIInterpolation.ModTypes.ALPHA, SelrolinGUIInterpolation.InterpolationTypes.EASEIN, new Vector3(0.0f, 0f, 0f), new Vector3(1f, 0f, 0f), 0.3f);
                SelrolinGUIInterpolation.InterpolateGUI(PanelCoverBR, SelrolinGUIInterpolation.ModTypes.ALPHA, SelrolinGUIInterpolation.InterpolationTypes.EASEIN, new Vector3(0.0f, 0f, 0f), new Vector3(1f, 0f, 0f), 0.3f);
                SelrolinGUIInterpolation.InterpolateGUI(PanelCoverBD, SelrolinGUIInterpolation.ModTypes.ALPHA, SelrolinGUIInterpolation.InterpolationTypes.EASEIN, new Vector3(0.0f, 0f, 0f), new Vector3(1f, 0f, 0f), 0.3f);
                SelrolinGUIInterpolation.InterpolateGUI(PanelCoverLD, SelrolinGUIInterpolation.ModTypes.ALPHA, SelrolinGUIInterpolation.InterpolationTypes.EASEIN, new Vector3(0.0f, 0f, 0f), new Vector3(1f, 0f, 0f), 0.3f);

                SelrolinGUIInterpolation.InterpolateGUI(IntroImage, SelrolinGUIInterpolation.ModTypes.ALPHA, SelrolinGUIInterpolation.InterpolationTypes.EASEIN, new Vector3(0.0f, 0f, 0f), new Vector3(1f, 0f, 0f), 0.3f);
                SelrolinGUIInterpolation.InterpolateGUI(TapToContinue, SelrolinGUIInterpolation.ModTypes.ALPHA, SelrolinGUIInterpolation.InterpolationTypes.EASEIN, new Vector3(0.0f, 0f, 0f), new Vector3(1f, 0f, 0f), 0.8f);

                // Tells csGameManager that a modal screen is up; DoClick clears this when the
                // intro is dismissed.
                csGameManager.ModalScreenIsActive = true;
            }

            // Runs on every non-hidden Redraw. A change of screen size therefore resizes the
            // fader, and the pause button gets back its full alpha after being hidden.
            Fader.ScreenPosition = new Rect(0f,0f,(float)screenWidth,(float)screenHeight);
            // The pause button has a fixed 10-pixel inset that is not scaled by AspectMod, while
            // its size is scaled.
            Pause.ScreenPosition = new Rect(
                10,
                10,
                Pause.TexturePosition.width * AM_X,
                Pause.TexturePosition.height * AM_Y);
            Pause.Alpha = 1f;

            //This gets upadted here because the intro may occur and nullify the Joystick's values.
            UpdateJoystick();
            UpdateJoystickToggle();
        }
    }

    /// <summary>
    /// Centres the stick base on csGameManager.DFocus, with its size scaled by AspectMod, or
    /// collapses it to a zero rectangle. It does nothing while HideHudElements is set.
    /// </summary>
    public static void UpdateJoystick()
    {
        if(!HideHudElements)
        {
            // In both joystick schemes the base is shown only while a finger is down, that is,
            // while DFocused is true.
            if (csGameManager.ControlScheme == csGameManager.ControlSchemes.JoystickFixed || csGameManager.ControlScheme == csGameManager.ControlSchemes.JoystickFloating)
            {
                if (DFocused)
                {
                    Joystick.ScreenPosition = new Rect(
                        csGameManager.DFocus.x - Joystick.TexturePosition.width * 0.5f * GUIAtlas.AspectMod.x,
                        csGameManager.DFocus.y - Joystick.TexturePosition.height * 0.5f * GUIAtlas.AspectMod.y,
                        Joystick.TexturePosition.width * GUIAtlas.AspectMod.x,
                        Joystick.TexturePosition.height * GUIAtlas.AspectMod.y
                        );
                }
                else
                {
                    Joystick.ScreenPosition = new Rect(
                        0,
                        0,
                        0,
                        0
                        );
                }
            }
            else
            {
                // In the two DPad schemes the base stays at DFocus whether or not a finger is
                // down. Any other scheme hides it.
                if (csGameManager.ControlScheme == csGameManager.ControlSchemes.DPadLeft || csGameManager.ControlScheme == csGameManager.ControlSchemes.DPadRight)
                {
                    Joystick.ScreenPosition = new Rect(
                        csGameManager.DFocus.x - Joystick.TexturePosition.width * 0.5f * GUIAtlas.AspectMod.x,
                        csGameManager.DFocus.y - Joystick.TexturePosition.height * 0.5f * GUIAtlas.AspectMod.y,
                        Joystick.TexturePosition.width * GUIAtlas.AspectMod.x,
                        Joystick.TexturePosition.height * GUIAtlas.AspectMod.y
                        );
                }
                else
                {
                    Joystick.ScreenPosition = new Rect(
                        0, 
                        0,
                        0,
                        0
                        );
                }
            }
        }
    }

    /// <summary>
    /// Places the knob at csGameManager.DTouch, clamping it to the circle in the fixed joystick
    /// scheme, or hides it with a zero rectangle. The knob is hidden in the DPad schemes and every
    /// non-joystick scheme.
    /// </summary>
    public static void UpdateJoystickToggle()
    {
        if(!HideHudElements)
        {
            if (csGameManager.ControlScheme == csGameManager.ControlSchemes.JoystickFixed)
            {
                if (DFocused)
                {
                    // Squared distance between base and finger, compared below with the squared
                    // AdjustedJoystickRadius.
                    float diff = (csGameManager.DFocus - csGameManager.DTouch).sqrMagnitude;

                    // Outside the circle, the knob is pinned to the rim on the line from DFocus
                    // toward the finger. For example, base (500, 300), finger (700, 300), radius
                    // 80 and AspectMod 1 give DUnit (−1, 0) and a knob centre of (580, 300).
                    if (diff > AdjustedJoystickRadius)
                    {
                        Vector2 DUnit = (new Vector2(csGameManager.DFocus.x - csGameManager.DTouch.x, csGameManager.DFocus.y - csGameManager.DTouch.y)).normalized;
                        float newXPosition = csGameManager.DFocus.x - (DUnit.x * JoystickRadius * GUIAtlas.AspectMod.x);
                        float newYPosition = csGameManager.DFocus.y - (DUnit.y * JoystickRadius * GUIAtlas.AspectMod.y);
                        JoystickToggle.ScreenPosition = new Rect(
                            newXPosition - JoystickToggle.TexturePosition.width * 0.5f * GUIAtlas.AspectMod.x,
                            newYPosition - JoystickToggle.TexturePosition.height * 0.5f * GUIAtlas.AspectMod.y,
                            JoystickToggle.TexturePosition.width * GUIAtlas.AspectMod.x,
                            JoystickToggle.TexturePosition.height * GUIAtlas.AspectMod.y
                            );
                    }
                    else
                    {
                        // Inside the circle, the knob sits directly under the finger.
                        JoystickToggle.ScreenPosition = new Rect(
                            csGameManager.DTouch.x - JoystickToggle.TexturePosition.width * 0.5f * GUIAtlas.AspectMod.x,
                            csGameManager.DTouch.y - JoystickToggle.TexturePosition.height * 0.5f * GUIAtlas.AspectMod.y,
                            JoystickToggle.TexturePosition.width * GUIAtlas.AspectMod.x,
                            JoystickToggle.TexturePosition.height * GUIAtlas.AspectMod.y
                            );
                    }
                }
                else
                {
                    JoystickToggle.ScreenPosition = new Rect(
                        0,
                        0,
                        0,
                        0
                        );
                }
            }
            else
            {
                // The floating stick never clamps the knob; DoClick drags the base toward the
                // finger instead.
                if (csGameManager.ControlScheme == csGameManager.ControlSchemes.JoystickFloating)
                {
                    if (DFocused)
                    {
                        JoystickToggle.ScreenPosition = new Rect(
                            csGameManager.DTouch.x - JoystickToggle.TexturePosition.width * 0.5f * GUIAtlas.AspectMod.x,
                            csGameManager.DTouch.y - JoystickToggle.TexturePosition.height * 0.5f * GUIAtlas.AspectMod.y,
                            JoystickToggle.TexturePosition.width * GUIAtlas.AspectMod.x,
                            JoystickToggle.TexturePosition.height * GUIAtlas.AspectMod.y
                            );
                    }
                    else
                    {
                        JoystickToggle.ScreenPosition = new Rect(
                            0,
                            0,
                            0,
                            0
                            );
                    }
                }
                else
                {
                    JoystickToggle.ScreenPosition = new Rect(
                        0,
                        0,
                        0,
                        0
                        );
                }
            }
        }
    }

    /// <summary>
    /// Replaces any current tooltip with the one for id and slides it in from the right over 0.5 s.
    /// An id whose setup adds nothing, such as 9 or a value outside the switch, creates no images
    /// but still marks a tooltip active and slides the panel.
    /// </summary>
    public static void ActivateTooltip(int id)
    {
        //Handle clenaing up a tooltip that is in progress.
        if(TooltipExists)
        {
            // Only the per-tooltip images are removed from HUDLayer. The shared panel and message
            // sprite are reused, and the message's texture rectangle is zeroed so nothing from the
            // old tooltip shows.
            foreach (Sprite spr in TooltipImages)
            {
                SpriteCollection.Remove(HUDLayer, spr);
            }
            TooltipImages.Clear();
            TooltipMessage.TexturePosition = new Rect(0f, 0f, 0f, 0f);
            TooltipExists = false;
        }

        //Handle creating the new tooltip.
        switch (id)
        {
            case 1:
                SetupTooltip1();
                break;
            case 2:
                SetupTooltip2();
                break;
            case 3:
                SetupTooltip3();
                break;
            case 4:
                SetupTooltip4();
                break;
            case 5:
                SetupTooltip5();
                break;
            case 6:
                SetupTooltip6();
                break;
            case 7:
                SetupTooltip7();
                break;
            case 8:
                SetupTooltip8();
                break;
            case 9:
                SetupTooltip9();
                break;
        }

        //Actually animate in the new tooltip.
        TooltipActive = true;
        // TooltipExists marks sprites to be removed by the next call. The activation time is
        // handed to csGameManager.PrologueTooltipActiveTime.
        TooltipExists = true;
        csGameManager.PrologueTooltipActiveTime = Time.time;
        
        // Each SetupTooltip places its content TooltipOffset × AspectMod.x to the right of its
        // resting spot, so moving everything by the negative of that brings it on screen. With a
        // 1280-px-wide screen and AspectMod.x 1, centerX goes from 1690 to 1090.
        float difference = -TooltipOffset * GUIAtlas.AspectMod.x;

        foreach (Sprite spr in TooltipImages)
        {
            SelrolinGUIInterpolation.InterpolateGUI(spr, SelrolinGUIInterpolation.ModTypes.POSITION, SelrolinGUIInterpolation.InterpolationTypes.EASEOUT, new Vector3(0.0f, 0f, 0f), new Vector3(difference, 0f, 0f), 0.5f);
        }
        SelrolinGUIInterpolation.InterpolateGUI(TooltipMessage, SelrolinGUIInterpolation.ModTypes.POSITION, SelrolinGUIInterpolation.InterpolationTypes.EASEOUT, new Vector3(0.0f, 0f, 0f), new Vector3(difference, 0f, 0f), 0.5f);
        // The panel, message and images share the same duration and ease-out curve, so they move
        // as one block.
        TooltipPanel.AnimatePosition(new Vector3(difference, 0f, 0f), 0.5f, SelrolinGUIInterpolation.InterpolationTypes.EASEOUT);
    }

    //Will return if the tooltip is active (call returning true) or if the tooltip is in the process of
    //going away (call returning false).
    public static bool DisableActiveTooltip()
    {
        // Slides the same sprites back off by +TooltipOffset × AspectMod.x with an ease-in. They
        // stay on HUDLayer and are removed only when ActivateTooltip next runs.
        if (TooltipActive)
        {
            TooltipActive = false;

            float difference = TooltipOffset * GUIAtlas.AspectMod.x;

            foreach (Sprite spr in TooltipImages)
            {
                SelrolinGUIInterpolation.InterpolateGUI(spr, SelrolinGUIInterpolation.ModTypes.POSITION, SelrolinGUIInterpolation.InterpolationTypes.EASEIN, new Vector3(0.0f, 0f, 0f), new Vector3(difference, 0f, 0f), 0.5f);
            }
            SelrolinGUIInterpolation.InterpolateGUI(TooltipMessage, SelrolinGUIInterpolation.ModTypes.POSITION, SelrolinGUIInterpolation.InterpolationTypes.EASEIN, new Vector3(0.0f, 0f, 0f), new Vector3(difference, 0f, 0f), 0.5f);
            TooltipPanel.AnimatePosition(new Vector3(difference, 0f, 0f), 0.5f, SelrolinGUIInterpolation.InterpolationTypes.EASEIN);

            return true;
        }

        return false;
    }

    /// <summary>
    /// Builds tooltip 1 offscreen. It picks the message by control scheme, sizes the panel to 440 ×
    /// 100 scaled px, lays six SingleDash sprites 50 px apart from centerX − 200 to centerX + 50,
    /// and adds a semi-transparent square and the tutorial hand to their right. Every extra sprite
    /// goes both onto HUDLayer and into TooltipImages, so ActivateTooltip can slide it and later
    /// remove it.
    /// </summary>
    public static void SetupTooltip1()
    {
        // difference pushes the content offscreen to the right by the distance ActivateTooltip
        // will later slide it back. centerY is 120 scaled px from the top of the screen.
        float difference = (TooltipOffset * GUIAtlas.AspectMod.x);
        float centerX = Screen.width - (190f * GUIAtlas.AspectMod.x) + difference;
        float centerY = 120f * GUIAtlas.AspectMod.y;
        float AM_X = GUIAtlas.AspectMod.x;
        float AM_Y = GUIAtlas.AspectMod.y;

        // The PathDrawing scheme gets the line-drawing text; every other scheme gets the swipe
        // text.
        if(csGameManager.ControlScheme == csGameManager.ControlSchemes.PathDrawing)
        {
            TooltipMessage.TexturePosition = new Rect(GUIAtlas.PrologueAtlas_TEXT_TouchDragToDrawLine);
        }
        else
        {
            TooltipMessage.TexturePosition = new Rect(GUIAtlas.PrologueAtlas_TEXT_SwipeScreenToMove);
        }
        // The message's left edge is 190 scaled px left of centerX, and its top is 25 px above
        // centerY.
        TooltipMessage.ScreenPosition = new Rect(
            centerX - 190f * AM_X,
            centerY - 25f * AM_Y,
            TooltipMessage.TexturePosition.width * AM_X,
            TooltipMessage.TexturePosition.height * AM_Y
            );
        TooltipPanel.SetPosition(new Vector2(centerX, centerY));
        TooltipPanel.SetSize(new Vector2(440f * AM_X, 100f * AM_Y));

        // All the dashes share one y, 75 px above centerY, and step 50 scaled px in x.
        Sprite line1 = new Sprite(HUDAtlas);
        SpriteCollection.PushBack(HUDLayer, line1);
        line1.TexturePosition = new Rect(GUIAtlas.HUDAtlas_GRAPHIC_SingleDash);
        TooltipImages.Add(line1);
        line1.ScreenPosition = new Rect (
            centerX - 200f * AM_X,
            centerY - 75f * AM_Y,
            line1.TexturePosition.width * AM_X,
            line1.TexturePosition.height * AM_Y
            );

        Sprite line2 = new Sprite(HUDAtlas);
        SpriteCollection.PushBack(HUDLayer, line2);
        line2.TexturePosition = new Rect(GUIAtlas.HUDAtlas_GRAPHIC_SingleDash);
        TooltipImages.Add(line2);
        line2.ScreenPosition = new Rect (
            centerX - 150f * AM_X,
            centerY - 75f * AM_Y,
            line2.TexturePosition.width * AM_X,
            line2.TexturePosition.height * AM_Y
            );

        Sprite line3 = new Sprite(HUDAtlas);
        SpriteCollection.PushBack(HUDLayer, line3);
        line3.TexturePosition = new Rect(GUIAtlas.HUDAtlas_GRAPHIC_SingleDash);
        TooltipImages.Add(line3);
        line3.ScreenPosition = new Rect (
            centerX - 100f * AM_X,
            centerY - 75f * AM_Y,
            line3.TexturePosition.width * AM_X,
            line3.TexturePosition.height * AM_Y
            );

        Sprite line4 = new Sprite(HUDAtlas);
        SpriteCollection.PushBack(HUDLayer, line4);
        line4.TexturePosition = new Rect(GUIAtlas.HUDAtlas_GRAPHIC_SingleDash);
        TooltipImages.Add(line4);
        line4.ScreenPosition = new Rect (
            centerX - 50f * AM_X,
            centerY - 75f * AM_Y,
            line4.TexturePosition.width * AM_X,
            line4.TexturePosition.height * AM_Y
            );

        Sprite line5 = new Sprite(HUDAtlas);
        SpriteCollection.PushBack(HUDLayer, line5);
        line5.TexturePosition = new Rect(GUIAtlas.HUDAtlas_GRAPHIC_SingleDash);
        TooltipImages.Add(line5);
        line5.ScreenPosition = new Rect (
            centerX + 0f * AM_X,
            centerY - 75f * AM_Y,
            line5.TexturePosition.width * AM_X,
            line5.TexturePosition.height * AM_Y
            );

        Sprite line6 = new Sprite(HUDAtlas);
        SpriteCollection.PushBack(HUDLayer, line6);
        line6.TexturePosition = new Rect(GUIAtlas.HUDAtlas_GRAPHIC_SingleDash);
        TooltipImages.Add(line6);
        line6.ScreenPosition = new Rect (
            centerX + 50f * AM_X,
            centerY - 75f * AM_Y,
            line6.TexturePosition.width * AM_X,
            line6.TexturePosition.height * AM_Y
            );

        // The square at +95 and the hand at +85 sit just past the last dash, which is at +50.
        Sprite semiTransparentPanel = new Sprite(HUDAtlas);
        SpriteCollection.PushBack(HUDLayer, semiTransparentPanel);
        semiTransparentPanel.TexturePosition = new Rect(GUIAtlas.HUDAtlas_GRAPHIC_SemiTransparent9Slice);
        TooltipImages.Add(semiTransparentPanel);
        semiTransparentPanel.ScreenPosition = new Rect(
            centerX + 95f * AM_X,
            centerY - 87f * AM_Y,
            semiTransparentPanel.TexturePosition.width * AM_X,
            semiTransparentPanel.TexturePosition.height * AM_Y
            );

        Sprite Hand = new Sprite(HUDAtlas);
        SpriteCollection.PushBack(HUDLayer, Hand);
        Hand.TexturePosition = new Rect(GUIAtlas.HUDAtlas_GRAPHIC_TutorialHand);
        TooltipImages.Add(Hand);
        Hand.ScreenPosition = new Rect(
            centerX + 85f * AM_X,
            centerY - 75f * AM_Y,
            Hand.TexturePosition.width * AM_X,
            Hand.TexturePosition.height * AM_Y
            );
    }

    /// <summary>
    /// Same panel and centre as tooltip 1, but the message starts 120 px left of centerX and the
    /// square and hand move to the left, at −195 and −205. The six dashes sit at +100, −150, −100,
    /// −50, 0 and +50, so together they span −150 to +100.
    /// </summary>
    public static void SetupTooltip2()
    {
        float difference = (TooltipOffset * GUIAtlas.AspectMod.x);
        float centerX = Screen.width - (190f * GUIAtlas.AspectMod.x) + difference;
        float centerY = 120f * GUIAtlas.AspectMod.y;
        float AM_X = GUIAtlas.AspectMod.x;
        float AM_Y = GUIAtlas.AspectMod.y;
        
        // PathDrawing shows the lift-finger text; other schemes show the swipe-again text.
        if(csGameManager.ControlScheme == csGameManager.ControlSchemes.PathDrawing)
        {
            TooltipMessage.TexturePosition = new Rect(GUIAtlas.PrologueAtlas_TEXT_LiftFingerBeginMoving);
        }
        else
        {
            TooltipMessage.TexturePosition = new Rect(GUIAtlas.PrologueAtlas_TEXT_SwipeAgainChangeDirection);
        }
        TooltipMessage.ScreenPosition = new Rect(
            centerX - 120f * AM_X,
            centerY - 25f * AM_Y,
            TooltipMessage.TexturePosition.width * AM_X,
            TooltipMessage.TexturePosition.height * AM_Y
            );
        TooltipPanel.SetPosition(new Vector2(centerX, centerY));
        TooltipPanel.SetSize(new Vector2(440f * AM_X, 100f * AM_Y));

        Sprite line1 = new Sprite(HUDAtlas);
        SpriteCollection.PushBack(HUDLayer, line1);
        line1.TexturePosition = new Rect(GUIAtlas.HUDAtlas_GRAPHIC_SingleDash);
        TooltipImages.Add(line1);
        line1.ScreenPosition = new Rect (
            centerX + 100f * AM_X,
            centerY - 75f * AM_Y,
            line1.TexturePosition.width * AM_X,
            line1.TexturePosition.height * AM_Y
            );

        Sprite line2 = new Sprite(HUDAtlas);
        SpriteCollection.PushBack(HUDLayer, line2);
        line2.TexturePosition = new Rect(GUIAtlas.HUDAtlas_GRAPHIC_SingleDash);
        TooltipImages.Add(line2);
        line2.ScreenPosition = new Rect (
            centerX - 150f * AM_X,
            centerY - 75f * AM_Y,
            line2.TexturePosition.width * AM_X,
            line2.TexturePosition.height * AM_Y
            );

        Sprite line3 = new Sprite(HUDAtlas);
        SpriteCollection.PushBack(HUDLayer, line3);
        line3.TexturePosition = new Rect(GUIAtlas.HUDAtlas_GRAPHIC_SingleDash);
        TooltipImages.Add(line3);
        line3.ScreenPosition = new Rect (
            centerX - 100f * AM_X,
            centerY - 75f * AM_Y,
            line3.TexturePosition.width * AM_X,
            line3.TexturePosition.height * AM_Y
            );

        Sprite line4 = new Sprite(HUDAtlas);
        SpriteCollection.PushBack(HUDLayer, line4);
        line4.TexturePosition = new Rect(GUIAtlas.HUDAtlas_GRAPHIC_SingleDash);
        TooltipImages.Add(line4);
        line4.ScreenPosition = new Rect (
            centerX - 50f * AM_X,
            centerY - 75f * AM_Y,
            line4.TexturePosition.width * AM_X,
            line4.TexturePosition.height * AM_Y
            );

        Sprite line5 = new Sprite(HUDAtlas);
        SpriteCollection.PushBack(HUDLayer, line5);
        line5.TexturePosition = new Rect(GUIAtlas.HUDAtlas_GRAPHIC_SingleDash);
        TooltipImages.Add(line5);
        line5.ScreenPosition = new Rect (
            centerX + 0f * AM_X,
            centerY - 75f * AM_Y,
            line5.TexturePosition.width * AM_X,
            line5.TexturePosition.height * AM_Y
            );

        Sprite line6 = new Sprite(HUDAtlas);
        SpriteCollection.PushBack(HUDLayer, line6);
        line6.TexturePosition = new Rect(GUIAtlas.HUDAtlas_GRAPHIC_SingleDash);
        TooltipImages.Add(line6);
        line6.ScreenPosition = new Rect (
            centerX + 50f * AM_X,
            centerY - 75f * AM_Y,
            line6.TexturePosition.width * AM_X,
            line6.TexturePosition.height * AM_Y
            );

        Sprite semiTransparentPanel = new Sprite(HUDAtlas);
        SpriteCollection.PushBack(HUDLayer, semiTransparentPanel);
        semiTransparentPanel.TexturePosition = new Rect(GUIAtlas.HUDAtlas_GRAPHIC_SemiTransparent9Slice);
        TooltipImages.Add(semiTransparentPanel);
        semiTransparentPanel.ScreenPosition = new Rect(
            centerX - 195f * AM_X,
            centerY - 87f * AM_Y,
            semiTransparentPanel.TexturePosition.width * AM_X,
            semiTransparentPanel.TexturePosition.height * AM_Y
            );

        Sprite Hand = new Sprite(HUDAtlas);
        SpriteCollection.PushBack(HUDLayer, Hand);
        Hand.TexturePosition = new Rect(GUIAtlas.HUDAtlas_GRAPHIC_TutorialHand);
        TooltipImages.Add(Hand);
        Hand.ScreenPosition = new Rect(
            centerX - 205f * AM_X,
            centerY - 75f * AM_Y,
            Hand.TexturePosition.width * AM_X,
            Hand.TexturePosition.height * AM_Y
            );
    }

    /// <summary>
    /// Builds a zigzag of five bars that alternate upward and downward, in 50-px steps from centerX
    /// − 100 to + 100 and 85 px above centerY. After them come a grey stroked panel, the
    /// semi-transparent square and the hand on the left side.
    /// </summary>
    public static void SetupTooltip3()
    {
        float difference = (TooltipOffset * GUIAtlas.AspectMod.x);
        float centerX = Screen.width - (190f * GUIAtlas.AspectMod.x) + difference;
        float centerY = 120f * GUIAtlas.AspectMod.y;
        float AM_X = GUIAtlas.AspectMod.x;
        float AM_Y = GUIAtlas.AspectMod.y;

        if(csGameManager.ControlScheme == csGameManager.ControlSchemes.PathDrawing)
        {
            TooltipMessage.TexturePosition = new Rect(GUIAtlas.PrologueAtlas_TEXT_DrawYourChosenPath);
        }
        else
        {
            // Non-path schemes get the touch-and-hold steering text.
            TooltipMessage.TexturePosition = new Rect(GUIAtlas.PrologueAtlas_TEXT_TouchScreenHoldToSteer);
        }
        TooltipMessage.ScreenPosition = new Rect(
            centerX - 120f * AM_X,
            centerY - 25f * AM_Y,
            TooltipMessage.TexturePosition.width * AM_X,
            TooltipMessage.TexturePosition.height * AM_Y
            );
        TooltipPanel.SetPosition(new Vector2(centerX, centerY));
        TooltipPanel.SetSize(new Vector2(440f * AM_X, 100f * AM_Y));

        Sprite pathUp1 = new Sprite(HUDAtlas);
        SpriteCollection.PushBack(HUDLayer, pathUp1);
        pathUp1.TexturePosition = new Rect(GUIAtlas.HUDAtlas_GRAPHIC_AngledUpwardBar);
        TooltipImages.Add(pathUp1);
        pathUp1.ScreenPosition = new Rect (
            centerX - 100f * AM_X,
            centerY - 85f * AM_Y,
            pathUp1.TexturePosition.width * AM_X,
            pathUp1.TexturePosition.height * AM_Y
            );

        Sprite pathDown1 = new Sprite(HUDAtlas);
        SpriteCollection.PushBack(HUDLayer, pathDown1);
        pathDown1.TexturePosition = new Rect(GUIAtlas.HUDAtlas_GRAPHIC_AngledDownwardBar);
        TooltipImages.Add(pathDown1);
        pathDown1.ScreenPosition = new Rect (
            centerX - 50f * AM_X,
            centerY - 85f * AM_Y,
            pathDown1.TexturePosition.width * AM_X,
            pathDown1.TexturePosition.height * AM_Y
            );

        Sprite pathUp2 = new Sprite(HUDAtlas);
        SpriteCollection.PushBack(HUDLayer, pathUp2);
        pathUp2.TexturePosition = new Rect(GUIAtlas.HUDAtlas_GRAPHIC_AngledUpwardBar);
        TooltipImages.Add(pathUp2);
        pathUp2.ScreenPosition = new Rect (
            centerX + 0f * AM_X,
            centerY - 85f * AM_Y,
            pathUp2.TexturePosition.width * AM_X,
            pathUp2.TexturePosition.height * AM_Y
            );

        Sprite pathDown2 = new Sprite(HUDAtlas);
        SpriteCollection.PushBack(HUDLayer, pathDown2);
        pathDown2.TexturePosition = new Rect(GUIAtlas.HUDAtlas_GRAPHIC_AngledDownwardBar);
        TooltipImages.Add(pathDown2);
        pathDown2.ScreenPosition = new Rect (
            centerX + 50f * AM_X,
            centerY - 85f * AM_Y,
            pathDown2.TexturePosition.width * AM_X,
            pathDown2.TexturePosition.height * AM_Y
            );

        Sprite pathUp3 = new Sprite(HUDAtlas);
        SpriteCollection.PushBack(HUDLayer, pathUp3);
        pathUp3.TexturePosition = new Rect(GUIAtlas.HUDAtlas_GRAPHIC_AngledUpwardBar);
        TooltipImages.Add(pathUp3);
        pathUp3.ScreenPosition = new Rect (
            centerX + 100f * AM_X,
            centerY - 85f * AM_Y,
            pathUp3.TexturePosition.width * AM_X,
            pathUp3.TexturePosition.height * AM_Y
            );
        
        Sprite greyPanel = new Sprite(HUDAtlas);
        SpriteCollection.PushBack(HUDLayer, greyPanel);
        greyPanel.TexturePosition = new Rect(GUIAtlas.HUDAtlas_GRAPHIC_GreyOpaqueStroked9Slice);
        TooltipImages.Add(greyPanel);
        greyPanel.ScreenPosition = new Rect(
            centerX - 185f * AM_X,
            centerY - 105f * AM_Y,
            greyPanel.TexturePosition.width * AM_X,
            greyPanel.TexturePosition.height * AM_Y
            );

        Sprite semiTransparentPanel = new Sprite(HUDAtlas);
        SpriteCollection.PushBack(HUDLayer, semiTransparentPanel);
        semiTransparentPanel.TexturePosition = new Rect(GUIAtlas.HUDAtlas_GRAPHIC_SemiTransparent9Slice);
        TooltipImages.Add(semiTransparentPanel);
        semiTransparentPanel.ScreenPosition = new Rect(
            centerX - 195f * AM_X,
            centerY - 87f * AM_Y,
            semiTransparentPanel.TexturePosition.width * AM_X,
            semiTransparentPanel.TexturePosition.height * AM_Y
            );

        Sprite Hand = new Sprite(HUDAtlas);
        SpriteCollection.PushBack(HUDLayer, Hand);
        Hand.TexturePosition = new Rect(GUIAtlas.HUDAtlas_GRAPHIC_TutorialHand);
        TooltipImages.Add(Hand);
        Hand.ScreenPosition = new Rect(
            centerX - 205f * AM_X,
            centerY - 75f * AM_Y,
            Hand.TexturePosition.width * AM_X,
            Hand.TexturePosition.height * AM_Y
            );
    }

    /// <summary>
    /// Has no dashes or bars: a grey panel, the semi-transparent square and the hand sit on the
    /// right, at +90, +95 and +85. The message starts 190 px left of centerX.
    /// </summary>
    public static void SetupTooltip4()
    {
        float difference = (TooltipOffset * GUIAtlas.AspectMod.x);
        float centerX = Screen.width - (190f * GUIAtlas.AspectMod.x) + difference;
        float centerY = 120f * GUIAtlas.AspectMod.y;
        float AM_X = GUIAtlas.AspectMod.x;
        float AM_Y = GUIAtlas.AspectMod.y;

        if(csGameManager.ControlScheme == csGameManager.ControlSchemes.PathDrawing)
        {
            TooltipMessage.TexturePosition = new Rect(GUIAtlas.PrologueAtlas_TEXT_TapToStop);
        }
        else
        {
            TooltipMessage.TexturePosition = new Rect(GUIAtlas.PrologueAtlas_TEXT_RollTouchForPrecision);
        }
        TooltipMessage.ScreenPosition = new Rect(
            centerX - 190f * AM_X,
            centerY - 25f * AM_Y,
            TooltipMessage.TexturePosition.width * AM_X,
            TooltipMessage.TexturePosition.height * AM_Y
            );
        TooltipPanel.SetPosition(new Vector2(centerX, centerY));
        TooltipPanel.SetSize(new Vector2(440f * AM_X, 100f * AM_Y));

        Sprite greyPanel = new Sprite(HUDAtlas);
        SpriteCollection.PushBack(HUDLayer, greyPanel);
        greyPanel.TexturePosition = new Rect(GUIAtlas.HUDAtlas_GRAPHIC_GreyOpaqueStroked9Slice);
        TooltipImages.Add(greyPanel);
        greyPanel.ScreenPosition = new Rect(
            centerX + 90f * AM_X,
            centerY - 105f * AM_Y,
            greyPanel.TexturePosition.width * AM_X,
            greyPanel.TexturePosition.height * AM_Y
            );

        Sprite semiTransparentPanel = new Sprite(HUDAtlas);
        SpriteCollection.PushBack(HUDLayer, semiTransparentPanel);
        semiTransparentPanel.TexturePosition = new Rect(GUIAtlas.HUDAtlas_GRAPHIC_SemiTransparent9Slice);
        TooltipImages.Add(semiTransparentPanel);
        semiTransparentPanel.ScreenPosition = new Rect(
            centerX + 95f * AM_X,
            centerY - 87f * AM_Y,
            semiTransparentPanel.TexturePosition.width * AM_X,
            semiTransparentPanel.TexturePosition.height * AM_Y
            );

        Sprite Hand = new Sprite(HUDAtlas);
        SpriteCollection.PushBack(HUDLayer, Hand);
        Hand.TexturePosition = new Rect(GUIAtlas.HUDAtlas_GRAPHIC_TutorialHand);
        TooltipImages.Add(Hand);
        Hand.ScreenPosition = new Rect(
            centerX + 85f * AM_X,
            centerY - 75f * AM_Y,
            Hand.TexturePosition.width * AM_X,
            Hand.TexturePosition.height * AM_Y
            );
    }

    /// <summary>
    /// Uses the same message for every control scheme. Its only image is a lightning bolt 100 px
    /// right of centerX and 40 px above centerY.
    /// </summary>
    public static void SetupTooltip5()
    {
        float difference = (TooltipOffset * GUIAtlas.AspectMod.x);
        float centerX = Screen.width - (190f * GUIAtlas.AspectMod.x) + difference;
        float centerY = 120f * GUIAtlas.AspectMod.y;
        float AM_X = GUIAtlas.AspectMod.x;
        float AM_Y = GUIAtlas.AspectMod.y;

        TooltipMessage.TexturePosition = new Rect(GUIAtlas.PrologueAtlas_TEXT_FlashPickupRunFast);
        TooltipMessage.ScreenPosition = new Rect(
            centerX - 190f * AM_X,
            centerY - 25f * AM_Y,
            TooltipMessage.TexturePosition.width * AM_X,
            TooltipMessage.TexturePosition.height * AM_Y
            );
        TooltipPanel.SetPosition(new Vector2(centerX, centerY));
        TooltipPanel.SetSize(new Vector2(440f * AM_X, 100f * AM_Y));

        Sprite Bolt = new Sprite(HUDAtlas);
        SpriteCollection.PushBack(HUDLayer, Bolt);
        Bolt.TexturePosition = new Rect(GUIAtlas.HUDAtlas_GRAPHIC_LightningBolt);
        TooltipImages.Add(Bolt);
        Bolt.ScreenPosition = new Rect(
            centerX + 100f * AM_X,
            centerY - 40f * AM_Y,
            Bolt.TexturePosition.width * AM_X,
            Bolt.TexturePosition.height * AM_Y
            );
    }

    /// <summary>
    /// Uses the same images and offsets as tooltip 4; only the two message textures differ.
    /// </summary>
    public static void SetupTooltip6()
    {
        float difference = (TooltipOffset * GUIAtlas.AspectMod.x);
        float centerX = Screen.width - (190f * GUIAtlas.AspectMod.x) + difference;
        float centerY = 120f * GUIAtlas.AspectMod.y;
        float AM_X = GUIAtlas.AspectMod.x;
        float AM_Y = GUIAtlas.AspectMod.y;

        if(csGameManager.ControlScheme == csGameManager.ControlSchemes.PathDrawing)
        {
            TooltipMessage.TexturePosition = new Rect(GUIAtlas.PrologueAtlas_TEXT_TouchHoldPauseRedraw);
        }
        else
        {
            TooltipMessage.TexturePosition = new Rect(GUIAtlas.PrologueAtlas_TEXT_RollTouchToControlSpeed);
        }
        TooltipMessage.ScreenPosition = new Rect(
            centerX - 190f * AM_X,
            centerY - 25f * AM_Y,
            TooltipMessage.TexturePosition.width * AM_X,
            TooltipMessage.TexturePosition.height * AM_Y
            );
        TooltipPanel.SetPosition(new Vector2(centerX, centerY));
        TooltipPanel.SetSize(new Vector2(440f * AM_X, 100f * AM_Y));

        Sprite greyPanel = new Sprite(HUDAtlas);
        SpriteCollection.PushBack(HUDLayer, greyPanel);
        greyPanel.TexturePosition = new Rect(GUIAtlas.HUDAtlas_GRAPHIC_GreyOpaqueStroked9Slice);
        TooltipImages.Add(greyPanel);
        greyPanel.ScreenPosition = new Rect(
            centerX + 90f * AM_X,
            centerY - 105f * AM_Y,
            greyPanel.TexturePosition.width * AM_X,
            greyPanel.TexturePosition.height * AM_Y
            );

        Sprite semiTransparentPanel = new Sprite(HUDAtlas);
        SpriteCollection.PushBack(HUDLayer, semiTransparentPanel);
        semiTransparentPanel.TexturePosition = new Rect(GUIAtlas.HUDAtlas_GRAPHIC_SemiTransparent9Slice);
        TooltipImages.Add(semiTransparentPanel);
        semiTransparentPanel.ScreenPosition = new Rect(
            centerX + 95f * AM_X,
            centerY - 87f * AM_Y,
            semiTransparentPanel.TexturePosition.width * AM_X,
            semiTransparentPanel.TexturePosition.height * AM_Y
            );

        Sprite Hand = new Sprite(HUDAtlas);
        SpriteCollection.PushBack(HUDLayer, Hand);
        Hand.TexturePosition = new Rect(GUIAtlas.HUDAtlas_GRAPHIC_TutorialHand);
        TooltipImages.Add(Hand);
        Hand.ScreenPosition = new Rect(
            centerX + 85f * AM_X,
            centerY - 75f * AM_Y,
            Hand.TexturePosition.width * AM_X,
            Hand.TexturePosition.height * AM_Y
            );
    }

    /// <summary>
    /// Uses the same bars, panels and hand as tooltip 3, but the message starts 100 px left of
    /// centerX instead of 120.
    /// </summary>
    public static void SetupTooltip7()
    {
        float difference = (TooltipOffset * GUIAtlas.AspectMod.x);
        float centerX = Screen.width - (190f * GUIAtlas.AspectMod.x) + difference;
        float centerY = 120f * GUIAtlas.AspectMod.y;
        float AM_X = GUIAtlas.AspectMod.x;
        float AM_Y = GUIAtlas.AspectMod.y;

        if(csGameManager.ControlScheme == csGameManager.ControlSchemes.PathDrawing)
        {
            TooltipMessage.TexturePosition = new Rect(GUIAtlas.PrologueAtlas_TEXT_DrawSlowlyForPreciseControl);
        }
        else
        {
            TooltipMessage.TexturePosition = new Rect(GUIAtlas.PrologueAtlas_TEXT_SteerToAvoidObstacles);
        }
        TooltipMessage.ScreenPosition = new Rect(
            centerX - 100f * AM_X,
            centerY - 25f * AM_Y,
            TooltipMessage.TexturePosition.width * AM_X,
            TooltipMessage.TexturePosition.height * AM_Y
            );
        TooltipPanel.SetPosition(new Vector2(centerX, centerY));
        TooltipPanel.SetSize(new Vector2(440f * AM_X, 100f * AM_Y));

        Sprite pathUp1 = new Sprite(HUDAtlas);
        SpriteCollection.PushBack(HUDLayer, pathUp1);
        pathUp1.TexturePosition = new Rect(GUIAtlas.HUDAtlas_GRAPHIC_AngledUpwardBar);
        TooltipImages.Add(pathUp1);
        pathUp1.ScreenPosition = new Rect (
            centerX - 100f * AM_X,
            centerY - 85f * AM_Y,
            pathUp1.TexturePosition.width * AM_X,
            pathUp1.TexturePosition.height * AM_Y
            );

        Sprite pathDown1 = new Sprite(HUDAtlas);
        SpriteCollection.PushBack(HUDLayer, pathDown1);
        pathDown1.TexturePosition = new Rect(GUIAtlas.HUDAtlas_GRAPHIC_AngledDownwardBar);
        TooltipImages.Add(pathDown1);
        pathDown1.ScreenPosition = new Rect (
            centerX - 50f * AM_X,
            centerY - 85f * AM_Y,
            pathDown1.TexturePosition.width * AM_X,
            pathDown1.TexturePosition.height * AM_Y
            );

        Sprite pathUp2 = new Sprite(HUDAtlas);
        SpriteCollection.PushBack(HUDLayer, pathUp2);
        pathUp2.TexturePosition = new Rect(GUIAtlas.HUDAtlas_GRAPHIC_AngledUpwardBar);
        TooltipImages.Add(pathUp2);
        pathUp2.ScreenPosition = new Rect (
            centerX + 0f * AM_X,
            centerY - 85f * AM_Y,
            pathUp2.TexturePosition.width * AM_X,
            pathUp2.TexturePosition.height * AM_Y
            );

        Sprite pathDown2 = new Sprite(HUDAtlas);
        SpriteCollection.PushBack(HUDLayer, pathDown2);
        pathDown2.TexturePosition = new Rect(GUIAtlas.HUDAtlas_GRAPHIC_AngledDownwardBar);
        TooltipImages.Add(pathDown2);
        pathDown2.ScreenPosition = new Rect (
            centerX + 50f * AM_X,
            centerY - 85f * AM_Y,
            pathDown2.TexturePosition.width * AM_X,
            pathDown2.TexturePosition.height * AM_Y
            );

        Sprite pathUp3 = new Sprite(HUDAtlas);
        SpriteCollection.PushBack(HUDLayer, pathUp3);
        pathUp3.TexturePosition = new Rect(GUIAtlas.HUDAtlas_GRAPHIC_AngledUpwardBar);
        TooltipImages.Add(pathUp3);
        pathUp3.ScreenPosition = new Rect (
            centerX + 100f * AM_X,
            centerY - 85f * AM_Y,
            pathUp3.TexturePosition.width * AM_X,
            pathUp3.TexturePosition.height * AM_Y
            );
        
        Sprite greyPanel = new Sprite(HUDAtlas);
        SpriteCollection.PushBack(HUDLayer, greyPanel);
        greyPanel.TexturePosition = new Rect(GUIAtlas.HUDAtlas_GRAPHIC_GreyOpaqueStroked9Slice);
        TooltipImages.Add(greyPanel);
        greyPanel.ScreenPosition = new Rect(
            centerX - 185f * AM_X,
            centerY - 105f * AM_Y,
            greyPanel.TexturePosition.width * AM_X,
            greyPanel.TexturePosition.height * AM_Y
            );

        Sprite semiTransparentPanel = new Sprite(HUDAtlas);
        SpriteCollection.PushBack(HUDLayer, semiTransparentPanel);
        semiTransparentPanel.TexturePosition = new Rect(GUIAtlas.HUDAtlas_GRAPHIC_SemiTransparent9Slice);
        TooltipImages.Add(semiTransparentPanel);
        semiTransparentPanel.ScreenPosition = new Rect(
            centerX - 195f * AM_X,
            centerY - 87f * AM_Y,
            semiTransparentPanel.TexturePosition.width * AM_X,
            semiTransparentPanel.TexturePosition.height * AM_Y
            );

        Sprite Hand = new Sprite(HUDAtlas);
        SpriteCollection.PushBack(HUDLayer, Hand);
        Hand.TexturePosition = new Rect(GUIAtlas.HUDAtlas_GRAPHIC_TutorialHand);
        TooltipImages.Add(Hand);
        Hand.ScreenPosition = new Rect(
            centerX - 205f * AM_X,
            centerY - 75f * AM_Y,
            Hand.TexturePosition.width * AM_X,
            Hand.TexturePosition.height * AM_Y
            );
    }

    /// <summary>
    /// Like tooltip 5, with a single message for all schemes, but its image is the rampage icon at
    /// +115.
    /// </summary>
    public static void SetupTooltip8()
    {
        float difference = (TooltipOffset * GUIAtlas.AspectMod.x);
        float centerX = Screen.width - (190f * GUIAtlas.AspectMod.x) + difference;
        float centerY = 120f * GUIAtlas.AspectMod.y;
        float AM_X = GUIAtlas.AspectMod.x;
        float AM_Y = GUIAtlas.AspectMod.y;

        TooltipMessage.TexturePosition = new Rect(GUIAtlas.PrologueAtlas_TEXT_RampagePowerupToAttack);
        TooltipMessage.ScreenPosition = new Rect(
            centerX - 190f * AM_X,
            centerY - 25f * AM_Y,
            TooltipMessage.TexturePosition.width * AM_X,
            TooltipMessage.TexturePosition.height * AM_Y
            );
        TooltipPanel.SetPosition(new Vector2(centerX, centerY));
        TooltipPanel.SetSize(new Vector2(440f * AM_X, 100f * AM_Y));

        Sprite RampageIcon = new Sprite(HUDAtlas);
        SpriteCollection.PushBack(HUDLayer, RampageIcon);
        RampageIcon.TexturePosition = new Rect(GUIAtlas.HUDAtlas_GRAPHIC_Rampage);
        TooltipImages.Add(RampageIcon);
        RampageIcon.ScreenPosition = new Rect(
            centerX + 115f * AM_X,
            centerY - 40f * AM_Y,
            RampageIcon.TexturePosition.width * AM_X,
            RampageIcon.TexturePosition.height * AM_Y
            );
    }

    public static void SetupTooltip9()
    {

    }

    public static void Close()
    { }

    /// <summary>
    /// Initialises the touch state and starts the update and intro coroutines.
    /// </summary>
    void Awake()
    {
        // Touch tracking is kept per instance while the sprites are static. Both coroutines run
        // only while this component's GameObject stays active.
        LastTouchPosition = new Vector2();
        DTimer = 0;

        // CoroutineUpdate never exits, so DoUpdate runs once per frame. IntroReadyTimer finishes
        // after its single wait.
        StartCoroutine(CoroutineUpdate());
        StartCoroutine(IntroReadyTimer());
    }

    /// <summary>
    /// Coroutine that runs DoUpdate() at the end of every frame.
    /// </summary>
    IEnumerator CoroutineUpdate()
    {
        while (true)
        {
            // Resumes after the frame has been rendered, so the HUD reacts once the other scripts'
            // Update calls have handled that frame.
            yield return new WaitForEndOfFrame();
            DoUpdate();
        }
    }

    //Ignores input for the first moments so the intro isn't skipped by accident.
    IEnumerator IntroReadyTimer()
    {
        IntroReady = false;
        // WaitForSeconds counts scaled time, so the guard lasts 1.5 s of game time.
        yield return new WaitForSeconds(1.5f);
        IntroReady = true;
    }

    /// <summary>
    /// Called by CoroutineUpdate at the end of each frame. It reads Fader unconditionally, so Setup
    /// must have created the sprites before the first frame ends.
    /// </summary>
    void DoUpdate()
    {
        // Input is read only after the guard. mouseDownLastFrame is copied after DoClick, so
        // DoClick sees this frame and the previous one and can find press and release edges. By
        // default Unity also reports a first touch as the Mouse0 button.
        if (IntroReady)
        {
            mouseDownThisFrame = Input.GetKey(KeyCode.Mouse0);
            DoClick();
            mouseDownLastFrame = mouseDownThisFrame;
        }

        // The fader alpha is rewritten every frame, so a value set anywhere else lasts only until
        // this runs.
        if(IsIntro)
        {
            Fader.Alpha = 0.9f;
        }
        else
        {
            Fader.Alpha = csGameManager.LevelFadeAlpha;
        }
    }

    /// <summary>
    /// Flips visibility and redraws at the current size. Showing again restores the pause button,
    /// but the stick sprites regain alpha only on the next held touch in DoClick.
    /// </summary>
    public static void ToggleHudDisplay()
    {
        Debug.Log("Toggling Hud Visibility");
        HideHudElements = !HideHudElements;
        Redraw(Screen.width, Screen.height);
    }

    /// <summary>
    /// DoClick is called as part of the "Update" coroutine event.
    /// This handles clicking and touching.
    /// </summary>
    public void DoClick()
    {
        // Input.mousePosition counts y up from the bottom, while the sprite rectangles count from
        // the top, so y is flipped. On a 720-px-high screen, a pointer at y 700 becomes 20.
        Vector2 touchPosition = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
        
        //Started Clicking
        if(!mouseDownLastFrame && mouseDownThisFrame)
        {
            // Recorded so that a release can check whether the press began on the pause button.
            mouseDown = new Vector2(touchPosition.x, touchPosition.y);

            // While the intro is up, the first press only dismisses it. Every intro sprite is
            // hidden at once, the level fade is cleared, and level 1 then opens tooltip 1.
            if(IsIntro)
            {
                csGameManager.ModalScreenIsActive = false;
                IsIntro = false;
                csGameManager.LevelFadeAlpha = 0f;
                MainPanel.SetAlpha(0f);
                PanelCoverBR.Alpha = 0f;
                PanelCoverBL.Alpha = 0f;
                PanelCoverBC.Alpha = 0f;
                PanelCoverBD.Alpha = 0f;
                PanelCoverLD.Alpha = 0f;
                TapToContinue.Alpha = 0f;
                IntroImage.Alpha = 0f;
                IntroTitle.Alpha = 0f;
                IntroText.Alpha = 0f;

                if(csGameManager.CurrentPrologueLevel == 1)
                {
                    ActivateTooltip(1);
                }
            }
            else
            {
                // A press outside the intro stops swipe motion, restarts the swipe window and
                // marks the stick as held. DFocused is set even on the pause button; the release
                // branch below clears it there.
                csGameManager.ContinueMoving = false;
                DTimer = 0;
                DFocused = true;
                
                if(!Pause.ScreenPosition.Contains(touchPosition))
                {
                    // Only the joystick schemes re-anchor the base at the press point; the DPad
                    // schemes keep their existing DFocus.
                    if (csGameManager.ControlScheme == csGameManager.ControlSchemes.JoystickFixed || csGameManager.ControlScheme == csGameManager.ControlSchemes.JoystickFloating)
                    {
                        csGameManager.DFocus = new Vector2(touchPosition.x, touchPosition.y);
                        UpdateJoystick();
                    }
                }
            }
        }

        // A press that dismisses the intro has already cleared IsIntro, so the code below also
        // runs during that same call.
        if(!IsIntro)
        {
            //Stopped Clicking.
            if (mouseDownLastFrame && !mouseDownThisFrame)
            {
                mouseUp = new Vector2(touchPosition.x, touchPosition.y);
                // A release after the swipe window stops motion. A quicker release leaves
                // ContinueMoving as the swipe set it.
                if (DTimer >= SwipeTime)
                {
                    csGameManager.ContinueMoving = false;
                }
                // The pause menu opens only if both press and release fall inside the button;
                // dragging off the button releases the stick instead.
                if (Pause.ScreenPosition.Contains(mouseDown))
                {
                    if (Pause.ScreenPosition.Contains(mouseUp))
                    {
                        DFocused = false;
                        // The pause menu does not open once the player has died, while gameplay is
                        // inactive, or after it has ended.
                        if (!csGameManager.Player.HasDied && csGameManager.GameplayActive && !csGameManager.GameplayEnded)
                        {
                            csGameManager.PlaySound(csGameManager.sClick, Vector3.zero);
                            // A near-zero time scale stalls movement driven by scaled time without
                            // setting it to exactly zero.
                            Time.timeScale = 1e-17f;
                            csGameManager.GameplayActive = false;
                            csGameManager.DisplayMenu("NONE");
                            csGameManager.DisplayMenu("PauseMenu");
                        }
                    }
                    else
                    {
                        //Started on the pause button and dragged off screen.
                        DFocused = false;
                        // With DFocused cleared, UpdateJoystick and UpdateJoystickToggle collapse
                        // the stick sprites in the joystick schemes, while the DPad base stays
                        // drawn at DFocus.
                        UpdateJoystick();
                        UpdateJoystickToggle();
                    }
                }
                else
                {
                    DFocused = false;
                    UpdateJoystick();
                    UpdateJoystickToggle();
                }
            }

            // Once a held finger is past the swipe window, swipe motion is cancelled every frame.
            // DTimer is advanced further down, so this check uses last frame's total.
            if (DFocused && DTimer >= SwipeTime)
            {
                csGameManager.ContinueMoving = false;
            }

            //Mobile Control Handling.
            bool TwoFingers = false;

            // Two touches freeze the stick: DTouch is set to DFocus and both stick sprites are
            // hidden.
            if (Input.touchCount == 2)
            {
                TwoFingers = true;
            }

            // Nothing below runs while the pointer is over the pause button, so DTimer, DTouch and
            // DMagnitude keep their values there.
            if (!Pause.ScreenPosition.Contains(touchPosition))
            {
                if (DFocused)
                {
                    if (!TwoFingers)
                    {
                        //Although this variable is named as a timer - it is actually used to control points
                        //generation to allow for swiping to occur the first second a finger is down.
                        DTimer += Time.deltaTime;

                        // If swiping is enabled in settings, then during the first SwipeTime
                        // seconds of a hold, a move of more than √5 ≈ 2.24 px since the previous
                        // frame starts swipe motion. The test is a squared length above 5.
                        if (csGameManager.Setting_SwipeEnabled && DTimer < SwipeTime)
                        {
                            if (Mathf.Abs((LastTouchPosition - touchPosition).sqrMagnitude) > 5f)
                            {
                                csGameManager.ContinueMoving = true;
                            }
                        }

                        csGameManager.DTouch = new Vector2(touchPosition.x, touchPosition.y);

                        // Squared distance from finger to base, used for both the base drift and
                        // the magnitude.
                        float diff = (csGameManager.DTouch - csGameManager.DFocus).sqrMagnitude;

                        // The 0.6 alpha is re-applied on every held frame. This is what brings the
                        // stick back after ToggleHudDisplay shows the HUD again.
                        if (!HideHudElements)
                        {
                            Joystick.Alpha = 0.6f;
                            JoystickToggle.Alpha = 0.6f;
                        }

                        // Unless Setting_FixedDPad is on, a finger beyond the full-deflection
                        // distance pulls the base toward it by the fraction Time.deltaTime of the
                        // gap each frame. A 200-px gap at 60 fps moves the base about 3.3 px.
                        if (!csGameManager.Setting_FixedDPad && diff > AdjAspectDiv)
                        {
                            csGameManager.DFocus -= (csGameManager.DFocus - csGameManager.DTouch) * Time.deltaTime;
                            UpdateJoystick();
                        }

                        // Capping keeps DMagnitude between 0 and 1. It is a ratio of squared
                        // lengths, so with AdjAspectDiv 4500 a 30-px drag gives 900 / 4500 = 0.2,
                        // not the linear 30 / 67.
                        if (diff > AdjAspectDiv)
                        {
                            diff = AdjAspectDiv;
                        }
                        csGameManager.DMagnitude = diff / AdjAspectDiv;

                        // Runs after DTouch and any drift of DFocus have been updated, so the knob
                        // reflects this frame.
                        UpdateJoystickToggle();

                    }
                    else
                    {
                        csGameManager.DTouch = csGameManager.DFocus;
                        Joystick.Alpha = 0f;
                        JoystickToggle.Alpha = 0f;
                    }
                }

            }

            // Stored on every frame outside the intro, held or not, so the next frame's swipe test
            // measures movement since this one.
            LastTouchPosition = new Vector2(touchPosition.x, touchPosition.y);
        }
    }

}
