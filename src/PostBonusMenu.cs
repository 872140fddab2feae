/*
 * Builds and runs the tally screen shown after a bonus level. The static Setup creates a sprite
 * layer and loads two atlases, then creates every sprite, panel and label on that layer, most
 * hidden at scale or alpha zero. It also picks a heading and an intro prefab from the bonus taco
 * count, and lays everything out through Redraw. The component side runs one end-of-frame
 * coroutine, started in Awake, which reveals the elements on a fixed timetable and, once input is
 * enabled, turns a press-and-release on a button into one of three choice coroutines. Each choice
 * ends by setting a flag that makes the loop hand control to the game manager, and it relies on
 * Setup having filled the static fields first.
 */
using System.Collections;
using UnityEngine;

public class PostBonusMenu : MonoBehaviour 
{
	/// <summary>
	/// Static so that the static Setup and Redraw and the instance handlers share the same sprites;
	/// a later Setup call replaces them all.
	/// </summary>
	public static Sprite BGBottom;
	public static Sprite BGTop;
	public static Sprite BGTopStretch;
	public static Sprite BGBottomStretch;
	public static Sprite ReloadLevel;
	public static Sprite Continue;
	public static Sprite MainMenu;
	public static Sprite Phrase;
	
	public static Sprite CrystalImage;
	
	public static Sprite Loading;
	public static Sprite LoadingBG;
	
	public static Sprite PanelCoverBL;
	public static Sprite PanelCoverBC;
	public static Sprite PanelCoverBR;
	public static Sprite PanelCoverBD;
	public static Sprite PanelCoverLD;
	
	public static Sprite Illustration;
	

	public static GUIPanel MainPanel;
	
	public static GameObject Intro;
	public static PostLevel_BaseScript IntroScript;
	
	public static TextLabel LevelText;
	public static TextLabel CrystalText;
	
	/// <summary>
	/// Layer index from SpriteCollection.AddLayer in Setup; SetupLoadingScreen later pushes its
	/// overlay sprites onto this same layer.
	/// </summary>
	public static int mLoadingLayer;
	
	/// <summary>
	/// Time.time at the end of Setup; Close reports the difference as time spent on this screen.
	/// </summary>
	public static float TimeTallyStarted;
	
	/// <summary>
	/// One-shot flags for HandleIntroAnimations: each is set on the first frame its time threshold
	/// passes, so each reveal animation starts only once.
	/// </summary>
	protected bool introFramesShown = false;
	protected bool introPanelShown = false;
	protected bool introCrystalShown = false;
	protected bool introHeadingShown = false;
	protected bool introLevelNumberShown = false;
	protected bool introReloadShown = false;
	protected bool introMainMenuShown = false;
	protected bool introContinueShown = false;
	protected bool introInputEnabled = false;
	
	/// <summary>
	/// Press and release points with y flipped to a top-left origin, so they can be tested against
	/// sprite ScreenPosition rects.
	/// </summary>
	protected Vector2 mouseDown;
	protected Vector2 mouseUp;
	/// <summary>
	/// DoClick compares these two to find the frame the button went down and the frame it came up.
	/// </summary>
	protected bool mouseDownLastFrame;
	protected bool mouseDownThisFrame;
	
	/// <summary>
	/// Set at the start of any choice coroutine and never cleared, so input stays off for the rest
	/// of this screen.
	/// </summary>
	protected bool ClickReceived = false;

	protected bool isReadyToReceiveClicks = false;
	/// <summary>
	/// At most one of these becomes true, because ClickReceived stops input once a choice starts;
	/// CoroutineUpdate tests them in the order main, next level, same level.
	/// </summary>
	protected bool isLoadingMain = false;
	protected bool isLoadingNextLevel = false;
	protected bool isLoadingSameLevel = false;
	
	protected bool NeedsInterstitialAd = false;
	
	public static PostBonusMenu PostBonusMenuInstance;

	/// <summary>
	/// Count shown by the crystal counter, stepped from 0 up to BonusTacosCollected by
	/// UpdateCrystalText.
	/// </summary>
	protected int CrystalCount = 0;

	/// <summary>
	/// Loaded in Setup and reused by SetupLoadingScreen; the text atlas path depends on the current
	/// language.
	/// </summary>
	private static Material mLoadingTextAtlas;
	private static Material mLoadingGraphicsAtlas;

	///////////////////////////////////////
	
	/// <summary>
	/// Must return int of the layer that
	/// will be used for this loading screen.
	/// </summary>
	public static int Setup()
	{
		// Everything Setup creates goes onto this one layer, and the index is returned to the
		// caller.
		int layerIndex = SpriteCollection.AddLayer();
		mLoadingLayer = layerIndex;
		
		// The language name appears twice in the path: once as the folder and once as the file
		// name suffix.
		mLoadingTextAtlas = Resources.Load("GUI/Materials/" + csGameManager.CurrentLanguage + "/mLoadingTextAtlas_" + csGameManager.CurrentLanguage) as Material;
		mLoadingGraphicsAtlas = Resources.Load("GUI/Materials/Generic/mLoadingGraphicsAtlas") as Material;

		// The two stretch strips reuse the frame centre region; Redraw places them just beyond the
		// frame pieces to cover the gap those pieces leave after sliding in.
		BGBottomStretch = new Sprite(mLoadingTextAtlas);
		SpriteCollection.PushBack(layerIndex, BGBottomStretch);
		BGBottomStretch.TexturePosition = new Rect(GUIAtlas.LoadingTextAtlas_GRAPHIC_FrameCenter);

		BGTopStretch = new Sprite(mLoadingTextAtlas);
		SpriteCollection.PushBack(layerIndex, BGTopStretch);
		BGTopStretch.TexturePosition = new Rect(GUIAtlas.LoadingTextAtlas_GRAPHIC_FrameCenter);
		
		BGBottom = new Sprite(mLoadingTextAtlas);
		SpriteCollection.PushBack(layerIndex, BGBottom);
		BGBottom.TexturePosition = new Rect(GUIAtlas.LoadingTextAtlas_GRAPHIC_FrameBottom);
		
		BGTop = new Sprite(mLoadingTextAtlas);
		SpriteCollection.PushBack(layerIndex, BGTop);
		BGTop.TexturePosition = new Rect(GUIAtlas.LoadingTextAtlas_GRAPHIC_FrameTop);
		
		// Used only for the level label, shown one-based.
		int currentLevel = csGameManager.GetAdjustedIndex();

		// Panel is 330 by 360 design units scaled by AspectMod; it starts transparent and fades in
		// at 0.3 s.
		MainPanel = new GUIPanel(layerIndex, mLoadingGraphicsAtlas, GUIAtlas.LoadingGraphicsAtlas_9SLICE_Standard);
		MainPanel.SetSize(new Vector2(330 * GUIAtlas.AspectMod.x, 360 * GUIAtlas.AspectMod.y));
		MainPanel.SetAlpha(0);
	
	
		// The five dark covers start invisible and fade to 0.3 alpha with the panel; BD and LD
		// both use the "CC" centre piece, stretched to different heights in Redraw.
		PanelCoverBL = new Sprite(mLoadingGraphicsAtlas);
		SpriteCollection.PushBack(layerIndex, PanelCoverBL);
		PanelCoverBL.TexturePosition = GUIAtlas.LoadingGraphicsAtlas_9SLICE_Dark["BL"];
		PanelCoverBL.Alpha = 0;

		PanelCoverBC = new Sprite(mLoadingGraphicsAtlas);
		SpriteCollection.PushBack(layerIndex, PanelCoverBC);
		PanelCoverBC.TexturePosition = GUIAtlas.LoadingGraphicsAtlas_9SLICE_Dark["BC"];
		PanelCoverBC.Alpha = 0;

		PanelCoverBR = new Sprite(mLoadingGraphicsAtlas);
		SpriteCollection.PushBack(layerIndex, PanelCoverBR);
		PanelCoverBR.TexturePosition = GUIAtlas.LoadingGraphicsAtlas_9SLICE_Dark["BR"];
		PanelCoverBR.Alpha = 0;

		PanelCoverBD = new Sprite(mLoadingGraphicsAtlas);
		SpriteCollection.PushBack(layerIndex, PanelCoverBD);
		PanelCoverBD.TexturePosition = GUIAtlas.LoadingGraphicsAtlas_9SLICE_Dark["CC"];
		PanelCoverBD.Alpha = 0;

		PanelCoverLD = new Sprite(mLoadingGraphicsAtlas);
		SpriteCollection.PushBack(layerIndex, PanelCoverLD);
		PanelCoverLD.TexturePosition = GUIAtlas.LoadingGraphicsAtlas_9SLICE_Dark["CC"];
		PanelCoverLD.Alpha = 0;
		
		// Good is the default heading, replaced below for the two higher tiers; it stays at scale
		// 0 until 1.8 s.
		Phrase = new Sprite(mLoadingTextAtlas);
		SpriteCollection.PushBack(layerIndex, Phrase);
		Phrase.TexturePosition = new Rect(GUIAtlas.LoadingTextAtlas_TEXT_OrangeHeadingGood);
		Phrase.Scale = 0;
		
		// With 50 total: 50 collected gives Excellent, 41 to 49 gives Great, 40 or fewer gives
		// Good. With a total under ten, every count short of all lands on Great.
		if(csGameManager.BonusTacosCollected == csGameManager.BonusTacosTotal)
		{
			Phrase.TexturePosition = new Rect(GUIAtlas.LoadingTextAtlas_TEXT_OrangeHeadingExcellent);
			Intro = (GameObject)GameObject.Instantiate(Resources.Load("Intros/PostLevel_Excellent"));
		}
		else if(csGameManager.BonusTacosCollected > csGameManager.BonusTacosTotal - 10)
		{
			Phrase.TexturePosition = new Rect(GUIAtlas.LoadingTextAtlas_TEXT_OrangeHeadingGreat);
			Intro = (GameObject)GameObject.Instantiate(Resources.Load("Intros/PostLevel_Great"));
		}
		else
		{
			Intro = (GameObject)GameObject.Instantiate(Resources.Load("Intros/PostLevel_Good"));
		}

		// The loaded prefab must carry a PostLevel_BaseScript; its intro starts at once, before
		// the timed reveal.
		IntroScript = Intro.GetComponent<PostLevel_BaseScript>();
		IntroScript.PlayIntro();
	
		LevelText = new TextLabel(layerIndex, mLoadingTextAtlas, GUIAtlas.LoadingTextAtlas_NUMBERS_YellowLevelNumber);
		// An adjusted index of 2 shows "B - 3".
		LevelText.SetText("B - " + (currentLevel+1) );
		LevelText.SetAlpha(0);
	
		CrystalImage = new Sprite(mLoadingGraphicsAtlas);
		SpriteCollection.PushBack(layerIndex, CrystalImage);
		CrystalImage.TexturePosition = new Rect(GUIAtlas.LoadingGraphicsAtlas_GRAPHIC_TallyCrystal);
		CrystalImage.Scale = 0;

		// Left empty here; UpdateCrystalText fills it from 0.6 s on.
		CrystalText = new TextLabel(layerIndex, mLoadingTextAtlas, GUIAtlas.LoadingTextAtlas_NUMBERS_WhiteStroked);

		Illustration = new Sprite(mLoadingGraphicsAtlas);
		SpriteCollection.PushBack(layerIndex, Illustration);
		Illustration.TexturePosition = new Rect(GUIAtlas.LoadingGraphicsAtlas_GRAPHIC_BonusTallyIllustration);
		Illustration.Scale = 0.9f;
		Illustration.Alpha = 0;

		// Buttons start at scale 0 and pop in between 1.0 and 1.2 s. Hit tests use the full-size
		// rects from Redraw, which do not change with scale.
		ReloadLevel = new Sprite(mLoadingGraphicsAtlas);
		SpriteCollection.PushBack(layerIndex, ReloadLevel);
		ReloadLevel.TexturePosition = new Rect(GUIAtlas.LoadingGraphicsAtlas_GRAPHIC_StartOverButton);
		
		ReloadLevel.Scale = 0;

		Continue = new Sprite(mLoadingGraphicsAtlas);
		SpriteCollection.PushBack(layerIndex, Continue);
		Continue.TexturePosition = new Rect(GUIAtlas.LoadingGraphicsAtlas_GRAPHIC_ContinueButton);

		Continue.Scale = 0;

		MainMenu = new Sprite(mLoadingGraphicsAtlas);
		SpriteCollection.PushBack(layerIndex, MainMenu);
		MainMenu.TexturePosition = new Rect(GUIAtlas.LoadingGraphicsAtlas_GRAPHIC_MenuButton);
		MainMenu.Scale = 0;

		// Uses Time.time, the same clock Close reads.
		TimeTallyStarted = Time.time;
		
		Redraw(Screen.width, Screen.height);
		
		return layerIndex;
	}
	
	/// <summary>
	/// Places everything relative to the screen centre, using design-unit offsets multiplied by
	/// AspectMod. Crystal and level text are centred on their current measured width, so a later
	/// call with new dimensions re-centres them.
	/// </summary>
	public static void Redraw(int screenWidth, int screenHeight)
	{
		float w = screenWidth;
		float h = screenHeight;
		float w2 = w * 0.5f;
		float h2 = h * 0.5f;
		
		float aspectX = GUIAtlas.AspectMod.x;
		float aspectY = GUIAtlas.AspectMod.y;
		
		// The panel centre sits 165 units right of and 10 units above the screen centre; the
		// covers and illustration are offset from that point.
		float offsetPanelX = 165 * GUIAtlas.AspectMod.x;
		float offsetPanelY = 10 * GUIAtlas.AspectMod.y;
		
		// Top pieces start above y 0 and bottom pieces below h. Each strip touches the outer edge
		// of its frame piece, and HandleIntroAnimations moves both by the same amount, so they
		// stay joined while sliding.
		BGTopStretch.ScreenPosition = new Rect(0, (40 + GUIAtlas.LoadingTextAtlas_GRAPHIC_FrameTop.height) * -GUIAtlas.AspectMod.y, w, 40 * GUIAtlas.AspectMod.y);
		BGBottomStretch.ScreenPosition = new Rect(0, h + GUIAtlas.LoadingTextAtlas_GRAPHIC_FrameBottom.height * GUIAtlas.AspectMod.y, w, 30 * GUIAtlas.AspectMod.y);
		BGTop.ScreenPosition = new Rect(0, GUIAtlas.LoadingTextAtlas_GRAPHIC_FrameTop.height * -GUIAtlas.AspectMod.y, w, GUIAtlas.LoadingTextAtlas_GRAPHIC_FrameTop.height * GUIAtlas.AspectMod.y);
		BGBottom.ScreenPosition = new Rect(0, h, w, GUIAtlas.LoadingTextAtlas_GRAPHIC_FrameBottom.height * GUIAtlas.AspectMod.y);

		MainPanel.SetPosition(new Vector2(w2 + offsetPanelX, h2 - offsetPanelY) );
		// BL and BR flank a 212-unit centre strip, 106 units either side of the panel centre and
		// 116 below it. BD and LD span 208 units plus two corner widths; BD is 154 tall from 38
		// above, and LD is a 5-unit band at 50 above.
		PanelCoverBR.ScreenPosition = new Rect(w2 + offsetPanelX + 106 * aspectX, h2 - offsetPanelY + 116 * aspectY, PanelCoverBR.TexturePosition.width * aspectX, PanelCoverBR.TexturePosition.height * aspectY);
		PanelCoverBL.ScreenPosition = new Rect(w2 + offsetPanelX - (106 + PanelCoverBL.TexturePosition.width) * aspectX, h2 - offsetPanelY + 116 * aspectY, PanelCoverBL.TexturePosition.width * aspectX, PanelCoverBL.TexturePosition.height * aspectY);
		PanelCoverBC.ScreenPosition = new Rect(w2 + offsetPanelX - 106 * aspectX, h2 - offsetPanelY + 116 * aspectY, 212 * aspectX, PanelCoverBL.TexturePosition.height * aspectY);		
		PanelCoverBD.ScreenPosition = new Rect(w2 + offsetPanelX - (102 + PanelCoverBL.TexturePosition.width) * aspectX, h2 - offsetPanelY - 38 * aspectY, (208 + PanelCoverBL.TexturePosition.width * 2) * aspectX, 154 * aspectY);
		PanelCoverLD.ScreenPosition = new Rect(w2 + offsetPanelX - (102 + PanelCoverBL.TexturePosition.width) * aspectX, h2 - offsetPanelY - 50 * aspectY, (208 + PanelCoverBL.TexturePosition.width * 2) * aspectX, 5 * aspectY);

		// The level label's y is measured from the top of the screen (50 units down), not from the
		// centre; it is centred 165 units right.
		LevelText.SetPosition(new Rect(w2 - (LevelText.TotalWidth * 0.5f - 165) * GUIAtlas.AspectMod.x, (LevelText.TotalHeight * -0.5f + 50) * GUIAtlas.AspectMod.y,0 ,0));
		// The same formula is repeated in UpdateCrystalText, so the counter stays centred 210
		// units right as its text grows.
		CrystalText.SetPosition(new Rect(w2 - (CrystalText.TotalWidth * 0.5f - 210) * GUIAtlas.AspectMod.x, h2 - 130 * GUIAtlas.AspectMod.y, 0, 0));

		CrystalImage.ScreenPosition = new Rect(w2 + 35 * aspectX, h2 - 140 * aspectY, CrystalImage.TexturePosition.width * aspectX, CrystalImage.TexturePosition.height * aspectY);
		Illustration.ScreenPosition = new Rect(w2 + offsetPanelX - 140 * aspectX, h2 - offsetPanelY - 45 * aspectY, Illustration.TexturePosition.width * aspectX, Illustration.TexturePosition.height * aspectY);

		// The three buttons share one row 170 units below centre, centred 30, 170 and 310 units
		// right of centre.
		MainMenu.ScreenPosition = new Rect(w2 + (MainMenu.TexturePosition.width * -0.5f + 30) * GUIAtlas.AspectMod.x, h2 + (MainMenu.TexturePosition.height * -0.5f + 170) * GUIAtlas.AspectMod.y, MainMenu.TexturePosition.width * GUIAtlas.AspectMod.x, MainMenu.TexturePosition.height * GUIAtlas.AspectMod.y);
		ReloadLevel.ScreenPosition = new Rect(w2 + (ReloadLevel.TexturePosition.width * -0.5f + 170) * GUIAtlas.AspectMod.x, h2 + (ReloadLevel.TexturePosition.height * -0.5f + 170) * GUIAtlas.AspectMod.y, ReloadLevel.TexturePosition.width * GUIAtlas.AspectMod.x, ReloadLevel.TexturePosition.height * GUIAtlas.AspectMod.y);
		Continue.ScreenPosition = new Rect(w2 + (Continue.TexturePosition.width * -0.5f + 310) * GUIAtlas.AspectMod.x, h2 + (Continue.TexturePosition.height * -0.5f + 170) * GUIAtlas.AspectMod.y, Continue.TexturePosition.width * GUIAtlas.AspectMod.x, Continue.TexturePosition.height * GUIAtlas.AspectMod.y);
		
		// The heading is centred 165 units right and 195 above the screen centre.
		Phrase.ScreenPosition = new Rect(w2 - (Phrase.TexturePosition.width * 0.5f - 165) * GUIAtlas.AspectMod.x, h2 + (Phrase.TexturePosition.height * -0.5f - 195) * GUIAtlas.AspectMod.y, Phrase.TexturePosition.width * GUIAtlas.AspectMod.x, Phrase.TexturePosition.height * GUIAtlas.AspectMod.y);
	}

	public static void Close()
	{
		// Elapsed Time.time since Setup, sent as a tracked event.
		csGameManager.TrackEvent("Time Logged In Tally Screen", Time.time - TimeTallyStarted, true);
	}

	///////////////////////////////////////
	
	void Awake()
	{
		// Zero is the sentinel HandleIntroAnimations uses to record its start time on its first
		// call.
		startTime = 0;
		isReadyToReceiveClicks = false;
		ClickReceived = false;
		CrystalCount = 0;

		// This single coroutine replaces an Update method for all per-frame work.
		StartCoroutine(CoroutineUpdate());
	}
	
	protected float startTime;

	void Start()
	{
		// Holds the most recently started instance.
		PostBonusMenuInstance = this;
	}
	
	IEnumerator CoroutineUpdate()
	{
		while(true)
		{
			// Runs after each frame has rendered. Once any loading flag is true, that branch's
			// call is made on every frame, and intro and input handling stop.
			yield return new WaitForEndOfFrame();

			if(isLoadingMain)
			{
				// The main menu choice goes to chapter select when CurrentChapter is 0, and to
				// level select otherwise.
				if(csGameManager.CurrentChapter == 0)
				{
					csGameManager.ReturnToChapterSelect();
				}
				else
				{
					csGameManager.ReturnToLevelSelect();
				}
			}
			else if(isLoadingNextLevel)
			{
				csGameManager.NextLevel();
			}
			else if(isLoadingSameLevel)
			{
				csGameManager.TrackEvent("Levels Replayed", true);
				csGameManager.ReloadLevel();
			}
			else
			{
				DoUpdate();
				HandleIntroAnimations();
			}
		}
	}

	private void DoUpdate()
	{
		// Input is ignored until 3 s into the intro (introInputEnabled) and after the first choice.
		// Each click handler sets ClickReceived at once, so a second press during its animation is
		// dropped.
		if(isReadyToReceiveClicks == true && ClickReceived == false)
		{
			mouseDownThisFrame = Input.GetKey (KeyCode.Mouse0);
			DoClick();
			mouseDownLastFrame = mouseDownThisFrame;
		}
	}

	/// <summary>
	/// A button fires only when both the press and the release fall inside its rect; reload is
	/// tested first, then main menu, then continue.
	/// </summary>
	public void DoClick()
	{
		float mousePosX = Input.mousePosition.x;
		float mousePosY = Screen.height - Input.mousePosition.y;
		
		// This is the rising edge, the first frame the button is held.
		if(mouseDownLastFrame == false && mouseDownThisFrame == true)
		{
			mouseDown = new Vector2(mousePosX, mousePosY);
		}
		
		// This is the falling edge, the first frame after release.
		if(mouseDownLastFrame == true && mouseDownThisFrame == false)
		{
			mouseUp = new Vector2(mousePosX, mousePosY);
			
			if(ReloadLevel.ScreenPosition.Contains(mouseDown) && ReloadLevel.ScreenPosition.Contains(mouseUp))
			{
				StartCoroutine("ReloadLevelClicked");
			}
			else if(MainMenu.ScreenPosition.Contains(mouseDown) && MainMenu.ScreenPosition.Contains(mouseUp))
			{
				StartCoroutine("MainMenuClicked");
			}
			else if(Continue.ScreenPosition.Contains(mouseDown) && Continue.ScreenPosition.Contains(mouseUp))
			{
				StartCoroutine("ContinueClicked");
			}

			// The swipe test runs on every release, separately from the button tests. With
			// AspectMod.x of 1, a press at x 200 and a release at 350 differ by 150, which is over
			// 100, so the model spins right.
			if(mouseUp.x - mouseDown.x > 100 * GUIAtlas.AspectMod.x)
			{
				IntroScript.SpinRight();
			}
			else if(mouseDown.x - mouseUp.x > 100 * GUIAtlas.AspectMod.x)
			{
				IntroScript.SpinLeft();
			}
		}	
	}
	
	///////////////////////////////////////
	
	void ActivateUpdateCrystalText()
	{
		// Started by name, so each run is a separate coroutine.
		StartCoroutine("UpdateCrystalText");
	}
	
	/// <summary>
	/// Each run shows the current count, waits 0.02 s, then steps the count and starts a new run.
	/// With 12 of 20 collected it shows 0/20 through 12/20 over 13 runs, about 0.26 s.
	/// </summary>
	IEnumerator UpdateCrystalText()
	{
		float w = Screen.width;
		float h = Screen.height;
		float w2 = w * 0.5f;
		float h2 = h * 0.5f;
		
		CrystalText.SetText(CrystalCount + "/" + csGameManager.BonusTacosTotal);
		// Re-centred each step because the text width changes, for example from "9/20" to "10/20".
		CrystalText.SetPosition(new Rect(w2 - (CrystalText.TotalWidth * 0.5f - 210) * GUIAtlas.AspectMod.x, h2 - 130 * GUIAtlas.AspectMod.y, 0, 0));

		yield return new WaitForSeconds(0.02f);

		// With nothing collected, the counter shows 0/total once and stops.
		if(CrystalCount < csGameManager.BonusTacosCollected)
		{
			CrystalCount++;
			ActivateUpdateCrystalText();
		}
	}

	IEnumerator ReloadLevelClicked()
	{
		// Set before the first yield, which runs inside StartCoroutine, so input is blocked from
		// the same frame. Timeline: button thump and sound, loading overlay at 2 s, reload flag at
		// 3 s.
		ClickReceived = true;
	
		IntroScript.PlayReload();
	
		SelrolinGUIInterpolation.InterpolateGUI(ReloadLevel, SelrolinGUIInterpolation.ModTypes.SCALE, SelrolinGUIInterpolation.InterpolationTypes.SHORTTHUMP, new Vector3(1,0,0), new Vector3(1,0,0), 2f);
		csGameManager.PlaySound(csGameManager.InterLevelControl.sRetry, Vector3.zero);
		
		yield return new WaitForSeconds(2);
		
		SetupLoadingScreen();
		
		yield return new WaitForSeconds(1);
		
		isLoadingSameLevel = true;
	}
	
	IEnumerator ContinueClicked()
	{
		// Same sequence as the reload choice, with the next-level reaction and sound, ending with
		// the next-level flag.
		ClickReceived = true;

		IntroScript.PlayNext();

		SelrolinGUIInterpolation.InterpolateGUI(Continue, SelrolinGUIInterpolation.ModTypes.SCALE, SelrolinGUIInterpolation.InterpolationTypes.SHORTTHUMP, new Vector3(1,0,0), new Vector3(1,0,0), 2f);
		csGameManager.PlaySound(csGameManager.InterLevelControl.sNext, Vector3.zero);
		
		yield return new WaitForSeconds(2);
		
		SetupLoadingScreen();
		
		yield return new WaitForSeconds(1);

		isLoadingNextLevel = true;
	}
	
	IEnumerator MainMenuClicked()
	{
		// Same sequence again, with the main-menu reaction and sound, ending with the main menu
		// flag.
		ClickReceived = true;

		IntroScript.PlayMain();

		SelrolinGUIInterpolation.InterpolateGUI(MainMenu, SelrolinGUIInterpolation.ModTypes.SCALE, SelrolinGUIInterpolation.InterpolationTypes.SHORTTHUMP, new Vector3(1,0,0), new Vector3(1,0,0), 2f);
		csGameManager.PlaySound(csGameManager.InterLevelControl.sMain, Vector3.zero);
		
		yield return new WaitForSeconds(2);
		
		SetupLoadingScreen();
		
		yield return new WaitForSeconds(1);
		
		isLoadingMain = true;
	}

	/// <summary>
	/// Adds two new sprites to the screen's layer on each call: a full-screen black fill at 0.85
	/// alpha and a centred loading caption.
	/// </summary>
	public void SetupLoadingScreen()
	{
		float w = Screen.width;
		float h = Screen.height;
		float w2 = w * 0.5f;
		float h2 = h * 0.5f;
		
		float aspectX = GUIAtlas.AspectMod.x;
		float aspectY = GUIAtlas.AspectMod.y;
		
		LoadingBG = new Sprite(mLoadingGraphicsAtlas);
		SpriteCollection.PushBack(mLoadingLayer, LoadingBG);
		LoadingBG.TexturePosition = new Rect(GUIAtlas.LoadingGraphicsAtlas_GRAPHIC_BlackSpace);
		LoadingBG.Alpha = 0;

		Loading = new Sprite(mLoadingTextAtlas);
		SpriteCollection.PushBack(mLoadingLayer, Loading);
		Loading.TexturePosition = new Rect(GUIAtlas.LoadingTextAtlas_TEXT_WhiteStrokedLoading);
		Loading.Alpha = 0;
		
		LoadingBG.ScreenPosition = new Rect(0, 0, w, h);
		Loading.ScreenPosition = new Rect(w2 - Loading.TexturePosition.width * aspectX * 0.5f, h2 - Loading.TexturePosition.height * aspectY * 0.5f, Loading.TexturePosition.width * aspectX, Loading.TexturePosition.height * aspectY);
		LoadingBG.Alpha = 0.85f;
		Loading.Alpha = 1;
	}

	public void HandleIntroAnimations()
	{
		// Uses realtimeSinceStartup, so the timetable is unaffected by Time.timeScale.
		if(startTime == 0)
		{
			startTime = Time.realtimeSinceStartup;
		}
		
		float thisTime = Time.realtimeSinceStartup - startTime;
	
		// Move the bar up & down
		if(thisTime > 0.1f && introFramesShown == false)
		{
			introFramesShown = true;
			// Slide distances equal the off-screen offsets set in Redraw (frame height plus 40 on
			// top, plus 30 on the bottom), over 0.2 s.
			SelrolinGUIInterpolation.InterpolateGUI(BGTopStretch, SelrolinGUIInterpolation.ModTypes.POSITION, SelrolinGUIInterpolation.InterpolationTypes.EASEOUT, new Vector3(0,0,0), new Vector3(0, (GUIAtlas.LoadingTextAtlas_GRAPHIC_FrameTop.height + 40) * GUIAtlas.AspectMod.y,0), 0.2f);
			SelrolinGUIInterpolation.InterpolateGUI(BGBottomStretch, SelrolinGUIInterpolation.ModTypes.POSITION, SelrolinGUIInterpolation.InterpolationTypes.EASEOUT, new Vector3(0,0,0), new Vector3(0, -(GUIAtlas.LoadingTextAtlas_GRAPHIC_FrameBottom.height + 30) * GUIAtlas.AspectMod.y,0), 0.2f);
			SelrolinGUIInterpolation.InterpolateGUI(BGTop, SelrolinGUIInterpolation.ModTypes.POSITION, SelrolinGUIInterpolation.InterpolationTypes.EASEOUT, new Vector3(0,0,0), new Vector3(0, (GUIAtlas.LoadingTextAtlas_GRAPHIC_FrameTop.height + 40) * GUIAtlas.AspectMod.y,0), 0.2f);
			SelrolinGUIInterpolation.InterpolateGUI(BGBottom, SelrolinGUIInterpolation.ModTypes.POSITION, SelrolinGUIInterpolation.InterpolationTypes.EASEOUT, new Vector3(0,0,0), new Vector3(0, (GUIAtlas.LoadingTextAtlas_GRAPHIC_FrameBottom.height + 30) * -GUIAtlas.AspectMod.y,0), 0.2f);
		}
		
		if(thisTime > 0.3f && introPanelShown == false)
		{
			introPanelShown = true;
			
			MainPanel.AnimateAlpha(1.0f, 0.3f, SelrolinGUIInterpolation.InterpolationTypes.EASEIN);
			// The covers fade only to 0.3 alpha, while the illustration fades to full.
			SelrolinGUIInterpolation.InterpolateGUI(PanelCoverBL, SelrolinGUIInterpolation.ModTypes.ALPHA, SelrolinGUIInterpolation.InterpolationTypes.EASEIN, new Vector3(0,0,0), new Vector3(0.3f,0,0), 0.3f);
			SelrolinGUIInterpolation.InterpolateGUI(PanelCoverBC, SelrolinGUIInterpolation.ModTypes.ALPHA, SelrolinGUIInterpolation.InterpolationTypes.EASEIN, new Vector3(0,0,0), new Vector3(0.3f,0,0), 0.3f);
			SelrolinGUIInterpolation.InterpolateGUI(PanelCoverBR, SelrolinGUIInterpolation.ModTypes.ALPHA, SelrolinGUIInterpolation.InterpolationTypes.EASEIN, new Vector3(0,0,0), new Vector3(0.3f,0,0), 0.3f);
			SelrolinGUIInterpolation.InterpolateGUI(PanelCoverBD, SelrolinGUIInterpolation.ModTypes.ALPHA, SelrolinGUIInterpolation.InterpolationTypes.EASEIN, new Vector3(0,0,0), new Vector3(0.3f,0,0), 0.3f);
			SelrolinGUIInterpolation.InterpolateGUI(PanelCoverLD, SelrolinGUIInterpolation.ModTypes.ALPHA, SelrolinGUIInterpolation.InterpolationTypes.EASEIN, new Vector3(0,0,0), new Vector3(0.3f,0,0), 0.3f);

			SelrolinGUIInterpolation.InterpolateGUI(Illustration, SelrolinGUIInterpolation.ModTypes.ALPHA, SelrolinGUIInterpolation.InterpolationTypes.EASEIN, new Vector3(0,0,0), new Vector3(1,0,0), 0.3f);
		}

		if(thisTime > 0.5f && introLevelNumberShown == false)
		{
			introLevelNumberShown = true;
			LevelText.AnimateAlpha(1.0f, 0.3f, SelrolinGUIInterpolation.InterpolationTypes.EASEIN);
		}
		
		if(thisTime > 0.6f && introCrystalShown == false)
		{
			introCrystalShown = true;
			
			// The crystal pops in elastically over 1.5 s while the counter starts.
			SelrolinGUIInterpolation.InterpolateGUI(CrystalImage, SelrolinGUIInterpolation.ModTypes.SCALE, SelrolinGUIInterpolation.InterpolationTypes.ELASTIC, new Vector3(0,0,0), new Vector3(1,0,0), 1.5f);
			
			ActivateUpdateCrystalText();
		}

		if(thisTime > 1f && introReloadShown == false)
		{
			introReloadShown = true;
			SelrolinGUIInterpolation.InterpolateGUI(ReloadLevel, SelrolinGUIInterpolation.ModTypes.SCALE, SelrolinGUIInterpolation.InterpolationTypes.ELASTIC, new Vector3(0,0,0), new Vector3(1,0,0), 1.5f);
		}
		
		if(thisTime > 1.1f && introMainMenuShown == false)
		{
			introMainMenuShown = true;
			SelrolinGUIInterpolation.InterpolateGUI(MainMenu, SelrolinGUIInterpolation.ModTypes.SCALE, SelrolinGUIInterpolation.InterpolationTypes.ELASTIC, new Vector3(0,0,0), new Vector3(1,0,0), 1.5f);
		}
		
		if(thisTime > 1.2f && introContinueShown == false)
		{
			introContinueShown = true;
			SelrolinGUIInterpolation.InterpolateGUI(Continue, SelrolinGUIInterpolation.ModTypes.SCALE, SelrolinGUIInterpolation.InterpolationTypes.ELASTIC, new Vector3(0,0,0), new Vector3(1,0,0), 1.5f);
		}
		
		if(thisTime > 1.8f && introHeadingShown == false)
		{
			introHeadingShown = true;
			// The heading shrinks from scale 10 to 1 in 0.2 s.
			SelrolinGUIInterpolation.InterpolateGUI(Phrase, SelrolinGUIInterpolation.ModTypes.SCALE, SelrolinGUIInterpolation.InterpolationTypes.EASEIN, new Vector3(10,0,0), new Vector3(1,0,0), 0.2f);
		}

		if(thisTime > 3f && introInputEnabled == false)
		{
			introInputEnabled = true;
			// This is the only place clicks are turned on; DoUpdate stays idle until it runs.
			isReadyToReceiveClicks = true;
		}
	}
}
