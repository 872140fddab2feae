/*
 * Shows a menu with leaderboard, achievement and back buttons over a dimmed background. The static
 * Setup must run first: it creates a layer, builds every sprite and both panels on it, records the
 * start time, calls Redraw to place everything for the current screen, and returns the layer. Once
 * the component wakes, a coroutine polls input after each frame and turns press-and-release pairs
 * into button hits that pulse the button and play a click. Only the back button, or Escape, then
 * returns to the start menu, and Close reports how long the menu was open.
 */
using UnityEngine;
using System.Collections;

public class GamecenterMenu : MonoBehaviour
{
	
	public static Sprite Modal;
	public static Sprite BackButton;
	public static Sprite TitleText;
    public static Sprite LeaderboardButton;
    public static Sprite AchievementButton;
    public static GUIPanel Panel;
    public static GUIPanel Panel2;

    /// <summary>
    /// Set by Setup; Close measures the time spent on the menu from it.
    /// </summary>
    public static float TimeStarted;

    protected Vector2 mouseDown;
    protected Vector2 mouseUp;

    /// <summary>
    /// Mouse state from the previous and the current poll, compared to find press and release
    /// edges.
    /// </summary>
    protected bool mouseDownLastFrame = false;
    protected bool mouseDownThisFrame = false;

    public static Sprite BG = null;

    public static int Setup()
    {
        int layer = SpriteCollection.AddLayer();

        Material backgroundMat = Resources.Load("GUI/Materials/Backgrounds/mStartMenuBG") as Material;
        // The title and menu atlases load from a folder and file named after the current language,
        // so each language needs both materials.
        Material titleAtlas = Resources.Load("GUI/Materials/" + csGameManager.CurrentLanguage + "/mTitleAtlas_" + csGameManager.CurrentLanguage) as Material;
        Material gamecenterAtlas = Resources.Load("GUI/Materials/" + csGameManager.CurrentLanguage + "/mGamecenterAtlas_" + csGameManager.CurrentLanguage) as Material;
		
        float aspectModX = GUIAtlas.AspectMod.x;
        float aspectModY = GUIAtlas.AspectMod.y;

        // Setup start menu BG
        BG = new Sprite(backgroundMat);
        // Sprites go onto the layer in the order they are made: background, modal, the two panels,
        // then the back button, the title and the two menu buttons.
        SpriteCollection.PushBack(layer, BG);
        BG.TexturePosition = new Rect(0f, 0f, 1024, 1024);

        Modal = new Sprite(titleAtlas);
        SpriteCollection.PushBack(layer, Modal);
        Modal.TexturePosition = new Rect(GUIAtlas.TitleAtlas_GRAPHIC_BlackSpace);
		Modal.Alpha = 0.85f;
		
        Panel = new GUIPanel(layer, titleAtlas, GUIAtlas.TitleAtlas_9SLICE_Standard);
        Panel.SetSize(new Vector2(660 * aspectModX, 300 * aspectModY));
		Panel.SetAlpha(0.7f);

        // Panel2 is 26 by 28 scaled units smaller than Panel, and Redraw places it 2 units lower
        // in y, giving an inset inner panel.
        Panel2 = new GUIPanel(layer, titleAtlas, GUIAtlas.TitleAtlas_9SLICE_Dimmer);
        Panel2.SetSize(new Vector2(634 * aspectModX, 272 * aspectModY));
        Panel2.SetAlpha(0.7f);

        BackButton = new Sprite(titleAtlas);
        SpriteCollection.PushBack(layer, BackButton);
        BackButton.TexturePosition = new Rect(GUIAtlas.TitleAtlas_GRAPHIC_BackButton);

        TitleText = new Sprite(gamecenterAtlas);
        SpriteCollection.PushBack(layer, TitleText);
        TitleText.TexturePosition = new Rect(GUIAtlas.GamecenterAtlas_GRAPHIC_Title);

        AchievementButton = new Sprite(gamecenterAtlas);
        SpriteCollection.PushBack(layer, AchievementButton);
        AchievementButton.TexturePosition = new Rect(GUIAtlas.GamecenterAtlas_GRAPHIC_Achievement);

        LeaderboardButton = new Sprite(gamecenterAtlas);
        SpriteCollection.PushBack(layer, LeaderboardButton);
        LeaderboardButton.TexturePosition = new Rect(GUIAtlas.GamecenterAtlas_GRAPHIC_Leaderboards);

        TimeStarted = Time.time;

        // Setup GUI positions
        Redraw(Screen.width, Screen.height);

        return layer;
    }

    public static void Redraw(int screenWidth, int screenHeight)
    {
        float screenX = screenWidth;
        float screenY = screenHeight;
        float halfScreenX = screenX * 0.5f;
        float halfscreenY = screenY * 0.5f;
		
        float aspectModX = GUIAtlas.AspectMod.x;
        float aspectModY = GUIAtlas.AspectMod.y;

        BG.ScreenPosition = new Rect(0f, 0f, screenX, screenY);
        Modal.ScreenPosition = new Rect(0f, 0f, screenX, screenY);

        Panel.SetPosition(new Vector2(halfScreenX, halfscreenY + (7 * aspectModY)));
        Panel2.SetPosition(new Vector2(halfScreenX, halfscreenY + (5 * aspectModY)));
        // Centres the back button 70 scaled units in from the left and up from screenY. x is (70 -
        // w/2)·AspectMod.x with width w·AspectMod.x, and y is found the same way from screenY.
        BackButton.ScreenPosition = new Rect((70 - (BackButton.TexturePosition.width * 0.5f)) * aspectModX, screenY - ((70 + BackButton.TexturePosition.height * 0.5f) * aspectModY), BackButton.TexturePosition.width * aspectModX, BackButton.TexturePosition.height * aspectModY);

        // The title centres 140 scaled units above mid-screen, the achievement button 80 below it
        // and the leaderboard button 15 above it, since y grows downward here.
        TitleText.ScreenPosition = new Rect(halfScreenX - (TitleText.TexturePosition.width * aspectModX) * 0.5f, halfscreenY - ((TitleText.TexturePosition.height * 0.5f + 140) * aspectModY), TitleText.TexturePosition.width * aspectModX, TitleText.TexturePosition.height * aspectModY);
        AchievementButton.ScreenPosition = new Rect(halfScreenX - AchievementButton.TexturePosition.width * 0.5f * aspectModX, halfscreenY - ((AchievementButton.TexturePosition.height * 0.5f - 80) * aspectModY), AchievementButton.TexturePosition.width * aspectModX, AchievementButton.TexturePosition.height * aspectModY);
        LeaderboardButton.ScreenPosition = new Rect(halfScreenX - LeaderboardButton.TexturePosition.width * 0.5f * aspectModX, halfscreenY - ((LeaderboardButton.TexturePosition.height * 0.5f + 15) * aspectModY), LeaderboardButton.TexturePosition.width * aspectModX, LeaderboardButton.TexturePosition.height * aspectModY);
    }

    public static void Close()
    {
        // Logs the seconds since Setup last ran.
        csGameManager.TrackEvent("Time Logged In Gamecenter Menu", Time.time - TimeStarted, true);
    }

    private void Awake()
    {
        // Starts the endless polling loop once, when the component wakes.
        StartCoroutine(CoroutineUpdate());
    }

    IEnumerator CoroutineUpdate()
    {
        while (true)
        {
            // Waits for the end of each frame, so DoUpdate runs once per rendered frame.
            yield return new WaitForEndOfFrame();
            DoUpdate();
        }
    }

    void DoUpdate()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape leaves for the start menu and skips click handling for this frame.
            csGameManager.DisplayMenu("StartMenu");
            return;
        }
		
        if (Input.GetKeyDown(KeyCode.Menu))
        {
			return;
        }

        mouseDownThisFrame = Input.GetKey(KeyCode.Mouse0);
        DoClick();
        // Saved after DoClick so that the next poll compares against this frame's state.
        mouseDownLastFrame = mouseDownThisFrame;
		
    }
	
    public void DoClick()
    {
        float mouseX = Input.mousePosition.x;
        // Flips Unity's bottom-up mouse y to match the sprites' top-down ScreenPosition; for
        // example, mouse y 700 on a 768-high screen becomes 68.
        float mouseY = Screen.height - Input.mousePosition.y;

        if (!mouseDownLastFrame && mouseDownThisFrame)
        {
			
            mouseDown = new Vector2(mouseX, mouseY);
        }
        // A hit needs both the press point and the release point inside the same button, so
        // dragging off a button cancels it. The checks are independent, so overlapping buttons
        // would all fire.
        if (mouseDownLastFrame && !mouseDownThisFrame)
        {
			
            mouseUp = new Vector2(mouseX, mouseY);
			
            if (BackButton.ScreenPosition.Contains(mouseDown))
            {
                if (BackButton.ScreenPosition.Contains(mouseUp))
                {
                    // Started by name, so the string must match the coroutine method's name
                    // exactly.
                    StartCoroutine("BackHit");
                }
            }
            if (LeaderboardButton.ScreenPosition.Contains(mouseDown))
            {
                if (LeaderboardButton.ScreenPosition.Contains(mouseUp))
                {
                    StartCoroutine("LeaderboardHit");
                }
            }
            if (AchievementButton.ScreenPosition.Contains(mouseDown))
            {
                if (AchievementButton.ScreenPosition.Contains(mouseUp))
                {
                    StartCoroutine("AchievementHit");
                }
            }
        }
    }

    IEnumerator BackHit()
    {
        SelrolinGUIInterpolation.InterpolateGUI(BackButton, SelrolinGUIInterpolation.ModTypes.SCALE, SelrolinGUIInterpolation.InterpolationTypes.SHORTTHUMP, new Vector3(1, 0, 0), new Vector3(1, 0, 0), 2.0f);
        csGameManager.PlaySound(csGameManager.sClick, Vector3.zero);
		// The menu switch waits 0.4 s after the pulse and click start.
		yield return new WaitForSeconds(0.4f);
        csGameManager.DisplayMenu("StartMenu");
	}
	
    IEnumerator LeaderboardHit()
    {
        // Plays the same pulse and click as the back button; after the 0.4 s wait nothing more
        // happens here.
        SelrolinGUIInterpolation.InterpolateGUI(LeaderboardButton, SelrolinGUIInterpolation.ModTypes.SCALE, SelrolinGUIInterpolation.InterpolationTypes.SHORTTHUMP, new Vector3(1, 0, 0), new Vector3(1, 0, 0), 2.0f);
        csGameManager.PlaySound(csGameManager.sClick, Vector3.zero);
		yield return new WaitForSeconds(0.4f);
	}
	
    IEnumerator AchievementHit()
    {
        SelrolinGUIInterpolation.InterpolateGUI(AchievementButton, SelrolinGUIInterpolation.ModTypes.SCALE, SelrolinGUIInterpolation.InterpolationTypes.SHORTTHUMP, new Vector3(1, 0, 0), new Vector3(1, 0, 0), 2.0f);
        csGameManager.PlaySound(csGameManager.sClick, Vector3.zero);
		yield return new WaitForSeconds(0.4f);
	}
}
