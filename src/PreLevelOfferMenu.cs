/*
 * Shows a modal offer screen before a level on its own SpriteCollection layer. It nearly stops
 * game time, lowers the audio and fades in its frames, panel, illustration and caption on a
 * real-time schedule. A left-button release after the tap prompt appears resumes play and opens
 * the prologue HUD or the normal HUD. Static Setup creates the sprites in shared static fields,
 * which Redraw lays out and the component animates, so Setup must run before Redraw or before this
 * component's coroutine touches them. Close only restores the volume.
 */
using UnityEngine;
using System.Collections;

/**
 * 
 * A simple menu, which sets the GUI up a certain way and listens for clicking on itself to return to the game
 * 
 */
public class PreLevelOfferMenu : MonoBehaviour {

	// This menu system works through SpriteCollections which gets redrawn whenever the screen resizes/changes aspect ratio
	// Be forewarned that once the SpriteCollection is destroyed the references for sprites inside are no longer valid (i.e. for mainPanel)
	public static Sprite BGCenter, BGTop, BGBottom, BGTopStretch, BGBottomStretch, TapToUnpause;

	/// <summary>
	/// Illustration and caption sprites. They start fully transparent and are faded in by
	/// HandleIntroAnimations.
	/// </summary>
	public static Sprite Image, Text;
	public static GUIPanel MainPanel;
	
	// Mouse press and release positions, plus flags for the intro animation steps
	protected Vector2 mouseDown, mouseUp;
	/// <summary>
	/// Comparing these two flags turns the held state of the button into press and release edges.
	/// </summary>
	protected bool mouseDownLastFrame, mouseDownThisFrame;
	/// <summary>
	/// Each flag makes its intro step start once, however many frames pass after its time is
	/// reached.
	/// </summary>
	protected bool framesShown, panelShown, tapPromptShown;
	/// <summary>
	/// Set only when the tap prompt starts to fade in, so releases before then are ignored.
	/// </summary>
	protected bool IsReadyToClick;

	/// <summary>
	/// Zero means "not yet recorded"; the first HandleIntroAnimations call stores the real time
	/// here.
	/// </summary>
	protected float startTime;


	// Setup generates the GUI sprites and returns the SpriteCollection layer it uses, so that the GUI can be destroyed later
	public static int Setup()
	{
		int LayerID = SpriteCollection.AddLayer();

		// Scaled time nearly stops, which is why the intro schedule below measures
		// Time.realtimeSinceStartup rather than scaled time.
		Time.timeScale = 0.00000000000000001f;
	
		csGameManager.GameplayActive = false;

		// The language appears twice in the path, e.g. "en" gives
		// "GUI/Materials/en/mHelpAtlas_en".
		Material m = Resources.Load("GUI/Materials/" + csGameManager.CurrentLanguage + "/mHelpAtlas_" + csGameManager.CurrentLanguage) as Material;

		BGCenter = new Sprite(m);
		SpriteCollection.PushBack(LayerID, BGCenter);
		BGCenter.TexturePosition = new Rect(GUIAtlas.HelpAtlas_GRAPHIC_BlackSpace);

		BGBottomStretch = new Sprite(m);
		SpriteCollection.PushBack(LayerID, BGBottomStretch);
		BGBottomStretch.TexturePosition = new Rect(GUIAtlas.HelpAtlas_GRAPHIC_FrameCenter);

		BGTopStretch = new Sprite(m);
		SpriteCollection.PushBack(LayerID, BGTopStretch);
		BGTopStretch.TexturePosition = new Rect(GUIAtlas.HelpAtlas_GRAPHIC_FrameCenter);

		BGBottom = new Sprite(m);
		SpriteCollection.PushBack(LayerID, BGBottom);
		BGBottom.TexturePosition = new Rect(GUIAtlas.HelpAtlas_GRAPHIC_FrameBottom);

		BGTop = new Sprite(m);
		SpriteCollection.PushBack(LayerID, BGTop);
		BGTop.TexturePosition = new Rect(GUIAtlas.HelpAtlas_GRAPHIC_FrameTop);

		TapToUnpause = new Sprite(m);
		SpriteCollection.PushBack(LayerID, TapToUnpause);
		TapToUnpause.TexturePosition = new Rect(GUIAtlas.HelpAtlas_TEXT_TapToContinue);
		// The tap prompt, panel, image and text all start invisible and are revealed by
		// HandleIntroAnimations.
		TapToUnpause.Alpha = 0;

		MainPanel = new GUIPanel(LayerID, m, GUIAtlas.HelpAtlas_9SLICE_Standard);
        MainPanel.SetAlpha(0);

		Image = new Sprite(m);
		SpriteCollection.PushBack(LayerID, Image);
		Image.TexturePosition = new Rect(GUIAtlas.HelpAtlas_GRAPHIC_HavingTroubleIllustration);
		Image.Alpha = 0;

		Text = new Sprite(m);
		SpriteCollection.PushBack(LayerID, Text);
		Text.TexturePosition = new Rect(GUIAtlas.HelpAtlas_TEXT_SpecialPickupsLastEntireLevel);
		Text.Alpha = 0;

		// The volume changes only when not muted; Close restores it to 1 under the same check.
		if(!csGameManager.IsMuted)
			AudioListener.volume = 0.4f;

		// Redraw dereferences every sprite and MainPanel, so it has to come after all of them are
		// created.
		Redraw(Screen.width, Screen.height);

		// Fades the backdrop from alpha 0 to 0.7 over 0.2, leaving the scene partly visible behind
		// it.
		SelrolinGUIInterpolation.InterpolateGUI(BGCenter, SelrolinGUIInterpolation.ModTypes.ALPHA, SelrolinGUIInterpolation.InterpolationTypes.EASEIN, new Vector3(0,0,0), new Vector3(0.7f, 0,0), 0.2f);

		return LayerID;
	}

	// Redraw redraws the sprites; it's a static function because the startup process is different from the redrawing process; use Setup() for first time setup
	public static void Redraw(int screenWidth, int screenHeight)
	{

		float w = (float)screenWidth;
		float h = (float)screenHeight;

		float hw = w * 0.5f;
		float hh = h * 0.5f;

		float xMod = GUIAtlas.AspectMod.x, yMod = GUIAtlas.AspectMod.y;

		// The stretch strips start off-screen, beyond the frame pieces. With yMod 1 and a FrameTop
		// height of 50, the top strip spans y -150 to -50.
		BGTopStretch.ScreenPosition = new Rect(0,(100 + GUIAtlas.HelpAtlas_GRAPHIC_FrameTop.height) * -yMod, w, (100) * yMod);
		BGBottomStretch.ScreenPosition = new Rect(0, (h + GUIAtlas.HelpAtlas_GRAPHIC_FrameBottom.height * yMod), w, (74) * yMod);
		// BGTop sits just above the screen and BGBottom just below it, ready to slide in.
		BGTop.ScreenPosition = new Rect(0, (GUIAtlas.HelpAtlas_GRAPHIC_FrameTop.height) * -yMod, w, GUIAtlas.HelpAtlas_GRAPHIC_FrameTop.height * yMod);
		BGBottom.ScreenPosition = new Rect(0, h, w, GUIAtlas.HelpAtlas_GRAPHIC_FrameBottom.height * yMod);
		BGCenter.ScreenPosition = new Rect(0,0, w, h);

		// Centred horizontally: with w 800, texture width 200 and xMod 1, x = 400 - 100 = 300. Its
		// top edge is 60*yMod above the screen bottom.
		TapToUnpause.ScreenPosition = new Rect(hw - (TapToUnpause.TexturePosition.width * xMod) * 0.5f, h - 60 * yMod, TapToUnpause.TexturePosition.width * xMod, TapToUnpause.TexturePosition.height * yMod);

		// Panel of 631x385 scaled by AspectMod, placed at the screen centre.
		MainPanel.SetSize(new Vector2(631 * GUIAtlas.AspectMod.x, 385 *GUIAtlas.AspectMod.y));
		MainPanel.SetPosition(new Vector2(hw,hh));

		// Image is centred 40*yMod above the screen centre and Text 110*yMod below it, since y
		// grows downward.
		Image.ScreenPosition = new Rect( hw - Image.TexturePosition.width * 0.5f * xMod, hh - ((Image.TexturePosition.height * 0.5f) + 40) * yMod, Image.TexturePosition.width * xMod, Image.TexturePosition.height * yMod);
		Text.ScreenPosition = new Rect( hw - Text.TexturePosition.width * 0.5f * xMod, hh - ((Text.TexturePosition.height * 0.5f) - 110) * yMod, Text.TexturePosition.width * xMod, Text.TexturePosition.height * yMod );
	}

	/// <summary>
	/// Only undoes the volume change; ReturnToGame restores timeScale and GameplayActive.
	/// </summary>
	public static void Close()
	{

		if(!csGameManager.IsMuted)
			AudioListener.volume = 1f;
	}

	void Awake()
	{
		startTime = 0;
		StartCoroutine(CoroutineUpdate());
		this.IsReadyToClick = false;
	}
	
	IEnumerator CoroutineUpdate()
	{		
		while(true)
		{

			// WaitForEndOfFrame does not depend on scaled time, so this loop keeps running while
			// timeScale is nearly zero.
			yield return new WaitForEndOfFrame();
			DoUpdate();
			HandleIntroAnimations();
		}	
	}
	
	// DoUpdate checks for input from the left mouse button every frame
	void DoUpdate()
	{		
		mouseDownThisFrame = Input.GetKey(KeyCode.Mouse0);
		
		DoClick();
		
		// Must come after DoClick so the next frame compares against this frame's state.
		mouseDownLastFrame = mouseDownThisFrame;
	}
	
	// DoClick is called every update
	// mouseDownLastFrame && !mouseDownThisFrame - these conditions together mean that the mouse was released - these are used throughout this code
	public void DoClick()
	{
		float mx = Input.mousePosition.x;
		// Flips y so the origin is top-left, matching the screen rects used in Redraw.
		float my = Screen.height - Input.mousePosition.y;
		
		if(mouseDownLastFrame == false && mouseDownThisFrame == true)
		{
			mouseDown = new Vector2(mx, my);
		}
		
		// A release counts even if the press happened before IsReadyToClick became true.
		if(mouseDownLastFrame == true && mouseDownThisFrame == false)
		{
			mouseUp = new Vector2(mx, my);
			if(IsReadyToClick)
				ReturnToGame();
		}
	}

	public void ReturnToGame()
	{
		csGameManager.PlaySound(csGameManager.sClick, Vector3.zero);
		csGameManager.GameplayActive = true;
		// Restores the game's own time scale that Setup overrode.
		Time.timeScale = csGameManager.GameTimeScale;
		ChapterData cData = csGameManager.Zones[csGameManager.CurrentZone].Chapters[csGameManager.CurrentChapter];
		// Chapter index 0 selects the prologue HUD. The chosen HUD is redrawn at the current
		// screen size right after it is displayed.
		if(cData.Index.ToString() == "0")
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

	public void HandleIntroAnimations()
	{


		if(startTime == 0)
		{
			startTime = Time.realtimeSinceStartup;
		}
		// At 0.1 s the frames slide in: the top strip moves down 88*yMod, the bottom strip up
		// 104*yMod, BGTop down by its height plus 60 and BGBottom up by its height plus 74.
		if((Time.realtimeSinceStartup - startTime) > 0.1f && framesShown == false)
		{
			framesShown = true;
			SelrolinGUIInterpolation.InterpolateGUI(BGTopStretch, SelrolinGUIInterpolation.ModTypes.POSITION, SelrolinGUIInterpolation.InterpolationTypes.EASEOUT, new Vector3(0,0,0), new Vector3(0,(88 *GUIAtlas.AspectMod.y),0),0.2f);
			SelrolinGUIInterpolation.InterpolateGUI(BGBottomStretch, SelrolinGUIInterpolation.ModTypes.POSITION, SelrolinGUIInterpolation.InterpolationTypes.EASEOUT, new Vector3(0,0,0), new Vector3(0,-104 * GUIAtlas.AspectMod.y,0),0.2f);
			
			SelrolinGUIInterpolation.InterpolateGUI(BGTop, SelrolinGUIInterpolation.ModTypes.POSITION, SelrolinGUIInterpolation.InterpolationTypes.EASEOUT, new Vector3(0,0,0), new Vector3(0,(GUIAtlas.HelpAtlas_GRAPHIC_FrameTop.height +60) * GUIAtlas.AspectMod.y,0),0.2f);
			SelrolinGUIInterpolation.InterpolateGUI(BGBottom, SelrolinGUIInterpolation.ModTypes.POSITION, SelrolinGUIInterpolation.InterpolationTypes.EASEOUT, new Vector3(0,0,0), new Vector3(0,(GUIAtlas.HelpAtlas_GRAPHIC_FrameBottom.height + 74) * -GUIAtlas.AspectMod.y,0),0.2f);
			
		}

		// At 0.2 s the panel, illustration and caption fade to full alpha over 0.3.
		if((Time.realtimeSinceStartup - startTime) > 0.2f && panelShown == false)
		{
			panelShown = true;
			
			MainPanel.AnimateAlpha(1,0.3f,SelrolinGUIInterpolation.InterpolationTypes.EASEIN);
			
			SelrolinGUIInterpolation.InterpolateGUI(Image, SelrolinGUIInterpolation.ModTypes.ALPHA, SelrolinGUIInterpolation.InterpolationTypes.EASEIN, new Vector3(0,0,0), new Vector3(1,0,0), 0.3f);
			SelrolinGUIInterpolation.InterpolateGUI(Text, SelrolinGUIInterpolation.ModTypes.ALPHA, SelrolinGUIInterpolation.InterpolationTypes.EASEIN, new Vector3(0,0,0), new Vector3(1,0,0), 0.3f);

		}

		// At 1 s the tap prompt fades in and clicks start being accepted.
		if((Time.realtimeSinceStartup - startTime) > 1f && tapPromptShown == false)
		{
			tapPromptShown = true;
			SelrolinGUIInterpolation.InterpolateGUI(TapToUnpause, SelrolinGUIInterpolation.ModTypes.ALPHA, SelrolinGUIInterpolation.InterpolationTypes.EASEIN, new Vector3(0,0,0), new Vector3(1,0,0), 0.2f);
			IsReadyToClick = true;
		}
	}

}
