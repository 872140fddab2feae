/*
 * Builds and runs an eight-page help overlay drawn from a language-specific sprite atlas. Setup
 * creates every sprite on a new layer and calls Redraw, which lays them out and calls
 * UpdateScreens so that only the current page's text and image are visible. A MonoBehaviour
 * instance runs a loop at the end of each frame: Escape returns to the pause menu, each mouse
 * release advances the page, and the frame pieces slide in once. All sprites and the page number
 * are static and shared, so Setup must run before Redraw, UpdateScreens, DisableAll or the
 * instance's loop, which all dereference those sprites. Close adds the time spent here to the
 * level's paused time and restores the audio volume.
 */
using UnityEngine;
using System.Collections;

public class HelpScreen : MonoBehaviour
{
    //Graphic vars
    public static Sprite Background;
    /// <summary>
    /// Texts and images pair by number: page n shows HelpTextn together with HelpImagen.
    /// </summary>
    public static Sprite HelpText1;
    public static Sprite HelpText2;
    public static Sprite HelpText3;
    public static Sprite HelpText4;
    public static Sprite HelpText5;
    public static Sprite HelpText6;
    public static Sprite HelpText7;
    public static Sprite HelpText8;
    public static Sprite HelpImage1;
    public static Sprite HelpImage2;
    public static Sprite HelpImage3;
    public static Sprite HelpImage4;
    public static Sprite HelpImage5;
    public static Sprite HelpImage6;
    public static Sprite HelpImage7;
    public static Sprite HelpImage8;
    public static Sprite HowToPlay;

    /// <summary>
    /// The four frame pieces are placed just off the top and bottom edges by Redraw and moved in by
    /// HandleIntroAnimations.
    /// </summary>
    public static Sprite BGTop;
    public static Sprite BGBottom;
    public static Sprite BGTopStretch;
    public static Sprite BGBottomStretch;
    public static GUIPanel MainPanel;

    /// <summary>
    /// When true, leaving after the last page opens the HUD instead of the pause menu, and the flag
    /// is cleared.
    /// </summary>
    public static bool IsFirstPlay;
    //Local Logic vars
    protected bool introAnimPlayed;

    /// <summary>
    /// Zero means the intro timer has not started; HandleIntroAnimations replaces it with the real
    /// time on its first call.
    /// </summary>
    protected float startTime;

    /// <summary>
    /// Press and release points are stored with y measured from the top of the screen.
    /// </summary>
    protected Vector2 mouseDown = new Vector2();
    protected Vector2 mouseUp = new Vector2();

    protected bool mouseDownLastFrame;//Used when detecting clicks.
    /// <summary>
    /// Compared with mouseDownLastFrame, this detects the frame on which the button went down or
    /// was released.
    /// </summary>
    protected bool mouseDownThisFrame;

    /// <summary>
    /// The valid range is 1 to 8. The value is static, so it persists across openings and is reset
    /// to 1 only after the player moves past page 8.
    /// </summary>
    public static int CurrentHelpPage = 1;

    /// <summary>
    /// Set in Setup and read by Close to report how many seconds the screen was open.
    /// </summary>
    public static float TimeStarted;

	/// <summary>
	/// Returns the new layer id. Every sprite created here and the panel share that layer and the
	/// one material.
	/// </summary>
	public static int Setup(){
		int layer = SpriteCollection.AddLayer();

        // The language code appears twice in the path, so for a language "xx" the path is
        // GUI/Materials/xx/mHelpAtlas_xx. The "as" cast yields null if the loaded asset is not a
        // Material.
        Material baseMat = Resources.Load("GUI/Materials/" + csGameManager.CurrentLanguage + "/mHelpAtlas_" + csGameManager.CurrentLanguage) as Material;
		Background = new Sprite(baseMat);

        SpriteCollection.PushBack(layer, Background);
		Background.TexturePosition = new Rect(GUIAtlas.HelpAtlas_GRAPHIC_BlackSpace);
        // At 0.8 alpha the full-screen black sprite dims the scene behind the help pages without
        // hiding it.
        Background.Alpha = 0.8f;

		BGBottomStretch = new Sprite(baseMat);
		SpriteCollection.PushBack(layer, BGBottomStretch);
		// Both stretch pieces use the same FrameCenter region; Redraw sizes them into strips
		// beyond the top and bottom frame pieces.
		BGBottomStretch.TexturePosition = new Rect(GUIAtlas.HelpAtlas_GRAPHIC_FrameCenter);

        BGTopStretch = new Sprite(baseMat);
		SpriteCollection.PushBack(layer, BGTopStretch);
		BGTopStretch.TexturePosition = new Rect(GUIAtlas.HelpAtlas_GRAPHIC_FrameCenter);

        BGBottom = new Sprite(baseMat);
		SpriteCollection.PushBack(layer, BGBottom);
		BGBottom.TexturePosition = new Rect(GUIAtlas.HelpAtlas_GRAPHIC_FrameBottom);

        BGTop = new Sprite(baseMat);
		SpriteCollection.PushBack(layer, BGTop);
		BGTop.TexturePosition = new Rect(GUIAtlas.HelpAtlas_GRAPHIC_FrameTop);

		MainPanel = new GUIPanel(layer, baseMat, GUIAtlas.HelpAtlas_9SLICE_Standard);

        HelpText1 = new Sprite(baseMat);
        SpriteCollection.PushBack(layer, HelpText1);
        // The control scheme decides the content of pages 1 and 2 only; pages 3 to 8 are the same
        // for every scheme.
        if (csGameManager.ControlScheme == csGameManager.ControlSchemes.PathDrawing)
            HelpText1.TexturePosition = new Rect(GUIAtlas.HelpAtlas_TEXT_TouchAndDragToDrawLine);
        else HelpText1.TexturePosition = new Rect(GUIAtlas.HelpAtlas_TEXT_RollYourThumbToNavigate);

        HelpText2 = new Sprite(baseMat);
        SpriteCollection.PushBack(layer, HelpText2);
        if (csGameManager.ControlScheme == csGameManager.ControlSchemes.PathDrawing)
            HelpText2.TexturePosition = new Rect(GUIAtlas.HelpAtlas_TEXT_TouchAndHoldToPauseAndRedraw);
        else HelpText2.TexturePosition = new Rect(GUIAtlas.HelpAtlas_TEXT_SwipeToMoveContinuously);

        HelpText3 = new Sprite(baseMat);
        SpriteCollection.PushBack(layer, HelpText3);
        HelpText3.TexturePosition = new Rect(GUIAtlas.HelpAtlas_TEXT_TapToStopMoving);

        HelpText4 = new Sprite(baseMat);
        SpriteCollection.PushBack(layer, HelpText4);
        HelpText4.TexturePosition = new Rect(GUIAtlas.HelpAtlas_TEXT_PinchToZoom);

        HelpText5 = new Sprite(baseMat);
        SpriteCollection.PushBack(layer, HelpText5);
        HelpText5.TexturePosition = new Rect(GUIAtlas.HelpAtlas_TEXT_DontGetCaught);

        HelpText6 = new Sprite(baseMat);
        SpriteCollection.PushBack(layer, HelpText6);
        HelpText6.TexturePosition = new Rect(GUIAtlas.HelpAtlas_TEXT_FindTheExitToEscape);

        HelpText7 = new Sprite(baseMat);
        SpriteCollection.PushBack(layer, HelpText7);
        HelpText7.TexturePosition = new Rect(GUIAtlas.HelpAtlas_TEXT_CompleteChallengesFindCrystalsEarnStars);

        HelpText8 = new Sprite(baseMat);
        SpriteCollection.PushBack(layer, HelpText8);
        HelpText8.TexturePosition = new Rect(GUIAtlas.HelpAtlas_TEXT_SpecialPickupsLastEntireLevel);

        HelpImage1 = new Sprite(baseMat);
        SpriteCollection.PushBack(layer, HelpImage1);
        if (csGameManager.ControlScheme == csGameManager.ControlSchemes.PathDrawing)
            HelpImage1.TexturePosition = new Rect(GUIAtlas.HelpAtlas_GRAPHIC_DrawALineHandMotion);
        else HelpImage1.TexturePosition = new Rect(GUIAtlas.HelpAtlas_GRAPHIC_DPadHandMotion);

        HelpImage2 = new Sprite(baseMat);
        SpriteCollection.PushBack(layer, HelpImage2);
        // Under PathDrawing, pages 1 and 2 show the same hand-motion graphic.
        if (csGameManager.ControlScheme == csGameManager.ControlSchemes.PathDrawing)
            HelpImage2.TexturePosition = new Rect(GUIAtlas.HelpAtlas_GRAPHIC_DrawALineHandMotion);
        else HelpImage2.TexturePosition = new Rect(GUIAtlas.HelpAtlas_GRAPHIC_SwipeHandMotion);

        HelpImage3 = new Sprite(baseMat);
        SpriteCollection.PushBack(layer, HelpImage3);
        HelpImage3.TexturePosition = new Rect(GUIAtlas.HelpAtlas_GRAPHIC_TapToStopHandMotion);

        HelpImage4 = new Sprite(baseMat);
        SpriteCollection.PushBack(layer, HelpImage4);
        HelpImage4.TexturePosition = new Rect(GUIAtlas.HelpAtlas_GRAPHIC_ZoomInHandMotion);

        HelpImage5 = new Sprite(baseMat);
        SpriteCollection.PushBack(layer, HelpImage5);
        HelpImage5.TexturePosition = new Rect(GUIAtlas.HelpAtlas_GRAPHIC_GuardChaseIllustration);

        HelpImage6 = new Sprite(baseMat);
        SpriteCollection.PushBack(layer, HelpImage6);
        HelpImage6.TexturePosition = new Rect(GUIAtlas.HelpAtlas_GRAPHIC_FindTheExitIllustration);

        HelpImage7 = new Sprite(baseMat);
        SpriteCollection.PushBack(layer, HelpImage7);
        HelpImage7.TexturePosition = new Rect(GUIAtlas.HelpAtlas_GRAPHIC_CollectCrystalsIllustration);

        HelpImage8 = new Sprite(baseMat);
        SpriteCollection.PushBack(layer, HelpImage8);
        HelpImage8.TexturePosition = new Rect(GUIAtlas.HelpAtlas_GRAPHIC_HavingTroubleIllustration);

        HowToPlay = new Sprite(baseMat);
        SpriteCollection.PushBack(layer, HowToPlay);
        HowToPlay.TexturePosition = new Rect(GUIAtlas.HelpAtlas_TEXT_HowToPlay);

        // Marks the start of the pause so that Close can add the elapsed time to TimeLevelPaused.
        csGameManager.TimePauseStarted = Time.time;

        // Lowers the volume to 0.4 while help is open, unless the game is muted; Close sets it
        // back to 1 under the same condition.
        if (!csGameManager.IsMuted)
            AudioListener.volume = 0.4f;

        TimeStarted = Time.time;

        // Lays everything out for the current screen, which also hides every page except
        // CurrentHelpPage.
        Redraw(Screen.width, Screen.height);

		return layer;
	}

	/// <summary>
	/// All sizes are atlas pixels scaled by AspectMod. The frame pieces start off screen: with
	/// FrameTop height 40 and modY 1, BGTop sits at y -40 with height 40, and BGTopStretch sits
	/// above it at y -136 with height 96. BGBottom starts at y = height, just below the screen.
	/// </summary>
	public static void Redraw(int screenWidth, int screenHeight){

		float width = screenWidth;
		float height = screenHeight;
        float halfWidth = width * 0.5f;
        float halfHeight = height * 0.5f;
        float modX = GUIAtlas.AspectMod.x;
        float modY = GUIAtlas.AspectMod.y;
        Background.ScreenPosition = new Rect(0, 0, width, height);
        BGTopStretch.ScreenPosition = new Rect(0, (GUIAtlas.HelpAtlas_GRAPHIC_FrameTop.height + 96) * - modY, width,  96 * modY);
        // BGBottomStretch starts below BGBottom, one FrameBottom height further down, and is
        // 24*modY tall.
        BGBottomStretch.ScreenPosition = new Rect(0, height + GUIAtlas.HelpAtlas_GRAPHIC_FrameBottom.height * modY, width, 24 * modY);
        BGTop.ScreenPosition = new Rect(0,GUIAtlas.HelpAtlas_GRAPHIC_FrameTop.height * - modY, width, GUIAtlas.HelpAtlas_GRAPHIC_FrameTop.height * modY);
        BGBottom.ScreenPosition = new Rect(0, height, width, GUIAtlas.HelpAtlas_GRAPHIC_FrameBottom.height * modY);

        // Shifts all page content down by 15 scaled pixels from the exact screen centre.
        float moveDown = 15 * modY;

        // The panel is 631x385 base units and is positioned 30*modY lower than the page content's
        // centre line.
        MainPanel.SetSize(new Vector2(631 * modX, 385 * modY));
        MainPanel.SetPosition(new Vector2(halfWidth, halfHeight + moveDown + 30*modY));

        // Each text is centred horizontally, centred vertically on halfHeight+moveDown, then
        // pushed 150*modY down. For example, a 400-wide text on a 1024-wide screen with modX 1
        // gets x = 512 - 200 = 312.
        HelpText1.ScreenPosition = new Rect(halfWidth - HelpText1.TexturePosition.width * modX * 0.5f, halfHeight + moveDown - HelpText1.TexturePosition.height * modY * 0.5f + 150 * modY, HelpText1.TexturePosition.width * modX, HelpText1.TexturePosition.height * modY);
        HelpText2.ScreenPosition = new Rect(halfWidth - HelpText2.TexturePosition.width * modX * 0.5f, halfHeight + moveDown - HelpText2.TexturePosition.height * modY * 0.5f + 150 * modY, HelpText2.TexturePosition.width * modX, HelpText2.TexturePosition.height * modY);
        HelpText3.ScreenPosition = new Rect(halfWidth - HelpText3.TexturePosition.width * modX * 0.5f, halfHeight + moveDown - HelpText3.TexturePosition.height * modY * 0.5f + 150 * modY, HelpText3.TexturePosition.width * modX, HelpText3.TexturePosition.height * modY);
        HelpText4.ScreenPosition = new Rect(halfWidth - HelpText4.TexturePosition.width * modX * 0.5f, halfHeight + moveDown - HelpText4.TexturePosition.height * modY * 0.5f + 150 * modY, HelpText4.TexturePosition.width * modX, HelpText4.TexturePosition.height * modY);
        HelpText5.ScreenPosition = new Rect(halfWidth - HelpText5.TexturePosition.width * modX * 0.5f, halfHeight + moveDown - HelpText5.TexturePosition.height * modY * 0.5f + 150 * modY, HelpText5.TexturePosition.width * modX, HelpText5.TexturePosition.height * modY);
        HelpText6.ScreenPosition = new Rect(halfWidth - HelpText6.TexturePosition.width * modX * 0.5f, halfHeight + moveDown - HelpText6.TexturePosition.height * modY * 0.5f + 150 * modY, HelpText6.TexturePosition.width * modX, HelpText6.TexturePosition.height * modY);
        // Page 7's text uses a 160 offset instead of 150, so it sits 10*modY lower than the other
        // texts.
        HelpText7.ScreenPosition = new Rect(halfWidth - HelpText7.TexturePosition.width * modX * 0.5f, halfHeight + moveDown - (HelpText7.TexturePosition.height * 0.5f - 160) * modY, HelpText7.TexturePosition.width * modX, HelpText7.TexturePosition.height * modY);
        HelpText8.ScreenPosition = new Rect(halfWidth - HelpText8.TexturePosition.width * modX * 0.5f, halfHeight + moveDown - HelpText8.TexturePosition.height * modY * 0.5f + 150 * modY, HelpText8.TexturePosition.width * modX, HelpText8.TexturePosition.height * modY);
        // Images are centred on the same line as the texts, but without the 150 downward offset.
        HelpImage1.ScreenPosition = new Rect(halfWidth - HelpImage1.TexturePosition.width * modX * 0.5f, halfHeight + moveDown - HelpImage1.TexturePosition.height * modY * 0.5f, HelpImage1.TexturePosition.width * modX, HelpImage1.TexturePosition.height * modY);
        HelpImage2.ScreenPosition = new Rect(halfWidth - HelpImage2.TexturePosition.width * modX * 0.5f, halfHeight + moveDown - HelpImage2.TexturePosition.height * modY * 0.5f, HelpImage2.TexturePosition.width * modX, HelpImage2.TexturePosition.height * modY);
        HelpImage3.ScreenPosition = new Rect(halfWidth - HelpImage3.TexturePosition.width * modX * 0.5f, halfHeight + moveDown - HelpImage3.TexturePosition.height * modY * 0.5f, HelpImage3.TexturePosition.width * modX, HelpImage3.TexturePosition.height * modY);
        // Page 4's image is shifted 6*modX to the left of centre.
        HelpImage4.ScreenPosition = new Rect(halfWidth - (HelpImage4.TexturePosition.width * 0.5f + 6) * modX, halfHeight + moveDown - HelpImage4.TexturePosition.height * modY * 0.5f, HelpImage4.TexturePosition.width * modX, HelpImage4.TexturePosition.height * modY);
        HelpImage5.ScreenPosition = new Rect(halfWidth - HelpImage5.TexturePosition.width * modX * 0.5f, halfHeight + moveDown - HelpImage5.TexturePosition.height * modY * 0.5f, HelpImage5.TexturePosition.width * modX, HelpImage5.TexturePosition.height * modY);
        HelpImage6.ScreenPosition = new Rect(halfWidth - HelpImage6.TexturePosition.width * modX * 0.5f, halfHeight + moveDown - HelpImage6.TexturePosition.height * modY * 0.5f, HelpImage6.TexturePosition.width * modX, HelpImage6.TexturePosition.height * modY);
        // Page 7's image sits 5*modY higher than the other images.
        HelpImage7.ScreenPosition = new Rect(halfWidth - HelpImage7.TexturePosition.width * modX * 0.5f, halfHeight + moveDown - (HelpImage7.TexturePosition.height * 0.5f + 5) * modY, HelpImage7.TexturePosition.width * modX, HelpImage7.TexturePosition.height * modY);
        HelpImage8.ScreenPosition = new Rect(halfWidth - HelpImage8.TexturePosition.width * modX * 0.5f, halfHeight + moveDown - HelpImage8.TexturePosition.height * 0.5f * modY, HelpImage8.TexturePosition.width * modX, HelpImage8.TexturePosition.height * modY);

        // The header is centred horizontally at a fixed y of 58*modY.
        HowToPlay.ScreenPosition = new Rect((halfWidth - HowToPlay.TexturePosition.width * modX * 0.5f), 58*modY, HowToPlay.TexturePosition.width * modX, HowToPlay.TexturePosition.height * modY);

        // Called last because UpdateScreens sets the alphas that decide which pair is visible.
        UpdateScreens();
	}

    //Display the help graphics and text depending on what page were on
    public static void UpdateScreens()
    {
        // Hiding everything first leaves exactly one page visible. A page number outside 1 to 8
        // matches no case, so nothing is shown.
        DisableAll();

        switch (CurrentHelpPage)
        {
            case 1:
                HelpText1.Alpha = 1;
                HelpImage1.Alpha = 1;
                break;
            case 2:
                HelpText2.Alpha = 1;
                HelpImage2.Alpha = 1;
                break;
            case 3:
                HelpText3.Alpha = 1;
                HelpImage3.Alpha = 1;
                break;
            case 4:
                HelpText4.Alpha = 1;
                HelpImage4.Alpha = 1;
                break;
            case 5:
                HelpText5.Alpha = 1;
                HelpImage5.Alpha = 1;
                break;
            case 6:
                HelpText6.Alpha = 1;
                HelpImage6.Alpha = 1;
                break;
            case 7:
                HelpText7.Alpha = 1;
                HelpImage7.Alpha = 1;
                break;
            case 8:
                HelpText8.Alpha = 1;
                HelpImage8.Alpha = 1;
                break;
        }
    }

    //Hide all the help graphics
    public static void DisableAll()
    {
        HelpText1.Alpha = 0;
        HelpText2.Alpha = 0;
        HelpText3.Alpha = 0;
        HelpText4.Alpha = 0;
        HelpText5.Alpha = 0;
        HelpText6.Alpha = 0;
        HelpText7.Alpha = 0;
        HelpText8.Alpha = 0;

        HelpImage1.Alpha = 0;
        HelpImage2.Alpha = 0;
        HelpImage3.Alpha = 0;
        HelpImage4.Alpha = 0;
        HelpImage5.Alpha = 0;
        HelpImage6.Alpha = 0;
        HelpImage7.Alpha = 0;
        HelpImage8.Alpha = 0;
    }

    /// <summary>
    /// Does not hide the sprites or reset the page. It only settles the pause time, reports the
    /// seconds spent since Setup through TrackEvent, and restores the volume.
    /// </summary>
    public static void Close(){
        csGameManager.TimeLevelPaused += Time.time - csGameManager.TimePauseStarted;
        csGameManager.TrackEvent("Time Logged In About Screen", Time.time - TimeStarted, true);

        if (!csGameManager.IsMuted)
            AudioListener.volume = 1;
    }

	private void Awake()
	{
		startTime = 0;
		// The loop has no exit condition and runs for as long as the coroutine is kept alive.
		StartCoroutine(CoroutineUpdate());
	}

	private IEnumerator CoroutineUpdate()
	{
		while (true)
		{
			// Resumes once per frame, after that frame has been rendered.
			yield return new WaitForEndOfFrame ();
			DoUpdate();
			HandleIntroAnimations();
		}
	}

	private void DoUpdate()
    {
        // Escape leaves for the pause menu and returns before the click handling, so the mouse
        // state is not recorded on that frame.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            csGameManager.DisplayMenu("PauseMenu");
            return;
        }

        // The Menu key is consumed here: the method returns without handling clicks on that frame.
        if (Input.GetKeyDown(KeyCode.Menu))
        {
            return;
        }

        // Order matters: the current state is read, DoClick compares it with the previous frame,
        // and only then does it become the previous state.
        mouseDownThisFrame = Input.GetKey(KeyCode.Mouse0);
        DoClick();
        mouseDownLastFrame = mouseDownThisFrame;
    }

    public void DoClick()
    {
        float mouseX = Input.mousePosition.x;
        // Input.mousePosition counts y from the bottom of the screen; subtracting it from
        // Screen.height gives the top-left origin used by the screen rects.
        float mouseY = Screen.height - Input.mousePosition.y;

        if (!mouseDownLastFrame && mouseDownThisFrame)
            mouseDown = new Vector2(mouseX, mouseY);

        // A release anywhere on the screen advances the page. From page 8 the page becomes 9,
        // which is over 8, so the click sound plays, the page resets to 1 and the menu changes.
        // UpdateScreens is not called on that path.
        if (mouseDownLastFrame && !mouseDownThisFrame)
        {
            mouseUp = new Vector2(mouseX, mouseY);

            CurrentHelpPage++;

            if(CurrentHelpPage > 8)
            {
                csGameManager.PlaySound(csGameManager.sClick, Vector3.zero);
                CurrentHelpPage = 1;

                // On a first play the pages lead straight into the HUD; otherwise they return to
                // the pause menu they were opened from.
                if(IsFirstPlay)
                {
                    IsFirstPlay = false;
                    csGameManager.DisplayMenu("HUD");
                }
                else
                    csGameManager.DisplayMenu("PauseMenu");
            }
            else
                UpdateScreens();
        }
    }

	/// <summary>
	/// Uses realtimeSinceStartup, so the timing ignores Time.timeScale. About 0.1 seconds after the
	/// first call, it starts four 0.2-second ease-out position moves, once only: the top pieces
	/// move down by 123*modY and (FrameTop height + 96)*modY, and the bottom pieces move up by
	/// 54*modY and (FrameBottom height + 24)*modY.
	/// </summary>
	public void HandleIntroAnimations(){
		if(startTime == 0)
			startTime = Time.realtimeSinceStartup;

		float curTime = Time.realtimeSinceStartup - startTime;

		// introAnimPlayed keeps the moves from restarting on later frames, since this method runs
		// every frame.
		if(curTime > 0.1f && !introAnimPlayed){
			introAnimPlayed = true;
			SelrolinGUIInterpolation.InterpolateGUI(BGTopStretch, SelrolinGUIInterpolation.ModTypes.POSITION, SelrolinGUIInterpolation.InterpolationTypes.EASEOUT, new Vector3(0,0,0), new Vector3(0,123*GUIAtlas.AspectMod.y,0), 0.2f);
			SelrolinGUIInterpolation.InterpolateGUI(BGBottomStretch, SelrolinGUIInterpolation.ModTypes.POSITION, SelrolinGUIInterpolation.InterpolationTypes.EASEOUT, new Vector3(0,0,0), new Vector3(0,-54*GUIAtlas.AspectMod.y,0), 0.2f);
			SelrolinGUIInterpolation.InterpolateGUI(BGTop, SelrolinGUIInterpolation.ModTypes.POSITION, SelrolinGUIInterpolation.InterpolationTypes.EASEOUT, new Vector3(0,0,0), new Vector3(0,(GUIAtlas.HelpAtlas_GRAPHIC_FrameTop.height + 96)*GUIAtlas.AspectMod.y,0), 0.2f);
			SelrolinGUIInterpolation.InterpolateGUI(BGBottom, SelrolinGUIInterpolation.ModTypes.POSITION, SelrolinGUIInterpolation.InterpolationTypes.EASEOUT, new Vector3(0,0,0), new Vector3(0,(GUIAtlas.HelpAtlas_GRAPHIC_FrameBottom.height + 24)*-GUIAtlas.AspectMod.y,0), 0.2f);
		}
	}
}
