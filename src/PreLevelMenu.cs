/*
 * Builds, lays out and animates the screen shown before a level loads, then loads that level after
 * the player taps. Setup is static: it creates every sprite on a new SpriteCollection layer, adds
 * a briefing panel only when the current level's FirstTimeDisplay is set, and calls Redraw to
 * position everything. The sprites live in static fields shared with the instance code, so Setup
 * must run before this component wakes. Once awake, a coroutine runs once per frame, polling the
 * mouse and stepping a fixed timeline of slides, fades and scale-ins. After two seconds a mouse
 * release shows the loading overlay and sets isLoadingLevel, and the next pass loads the scene
 * named "Level" plus csGameManager.CurrentLevel.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Static members hold the shared sprites and the layout code; instance members hold the per-frame
/// input and timeline state of the running screen.
/// </summary>
public class PreLevelMenu : MonoBehaviour {

	/// <summary>
	/// Three header pieces laid side by side in Redraw; only Title2's region depends on the
	/// FirstTimeDisplay category. All three start at scale 0 and are scaled in from 10 to 1 in
	/// turn.
	/// </summary>
	public static Sprite Title1, Title2, Title3;
	/// <summary>
	/// Picture chosen from the FirstTimeDisplay name; it keeps its default region when the name has
	/// no case in Setup.
	/// </summary>
	public static Sprite IllusImage;
	public static Sprite TapToContinue;
	
	/// <summary>
	/// Full-screen backdrop; the four frame sprites below start just off the top and bottom edges
	/// and slide in during the intro.
	/// </summary>
	public static Sprite BG;
	public static Sprite BGTop,BGBottom;
	public static Sprite BGTopStretch, BGBottomStretch;
	public static Sprite Loading, LoadingBG;
	
	/// <summary>
	/// Dark nine-slice pieces that fade to full alpha over the panel; BD and LD both use the centre
	/// slice, stretched into a band and a thin strip.
	/// </summary>
	public static Sprite PanelCoverBL, PanelCoverBC, PanelCoverBR, PanelCoverBD, PanelCoverLD;
	/// <summary>
	/// Setup assigns this only when the level has a FirstTimeDisplay.
	/// </summary>
	public static GUIPanel MainPanel;
	public static Sprite TitleText,DescriptionText;
	
	// Inputs
	protected Vector2 mouseDown;
	/// <summary>
	/// Press and release points in screen pixels with the origin at the top left, since DoClick
	/// flips the y of Input.mousePosition.
	/// </summary>
	protected Vector2 mouseUp;
	/// <summary>
	/// Button state from the previous and current frame; comparing the two finds press and release
	/// edges.
	/// </summary>
	protected bool mouseDownLastFrame = false;
	protected bool mouseDownThisFrame = false;
	/// <summary>
	/// One flag per timeline step in HandleIntroAnimations; a step runs once, when its time has
	/// passed and its flag is still false. Awake presets the panel, text and header flags when
	/// there is no briefing.
	/// </summary>
	protected bool introFramesShown = false;
	protected bool introPanelShown = false;
	protected bool introTitle1Shown = false;
	protected bool introTapPromptShown = false;
	protected bool introInputEnabled = false;
	protected bool introTextShown = false;
	protected bool introTitle2Shown = false;
	protected bool introTitle3Shown = false;
	/// <summary>
	/// Real time of the first HandleIntroAnimations call; 0 means not yet recorded.
	/// </summary>
	protected float startTime = 0f;
	/// <summary>
	/// Set 2 s into the timeline; until then releases are ignored.
	/// </summary>
	protected bool ReadyToContinue = false;
	/// <summary>
	/// Once set, the coroutine stops updating input and animations and loads the level instead.
	/// </summary>
	protected bool isLoadingLevel = false;
	
	/// <summary>
	/// Builds all sprites for this screen on a new layer and returns that layer's handle. It reads
	/// the current zone, chapter and adjusted level index from csGameManager, so those must point
	/// at an existing level.
	/// </summary>
	public static int Setup()
	{
		var sl = SpriteCollection.AddLayer();

		// Textures
		var texLoadingText = Resources.Load("GUI/Materials/" +
		                                       csGameManager.CurrentLanguage + "/mLoadingTextAtlas_" + csGameManager.CurrentLanguage) as Material;
		// The text atlas above is picked by CurrentLanguage, so headings, names and descriptions
		// follow the language; this graphics atlas is the same for every language.
		var texLoadingGraphics = Resources.Load("GUI/Materials/Generic/mLoadingGraphicsAtlas") as Material;
		var texTallyBG = Resources.Load("GUI/Materials/Backgrounds/mTallyBG") as Material;
		
		// Sprites
		BG = new Sprite(texTallyBG); SpriteCollection.PushBack(sl, BG); BG.TexturePosition = new Rect(0,0,1024,1024);
		// Both stretch sprites share the frame-centre region of the text atlas; their on-screen
		// size is set only in Redraw.
		BGBottomStretch = new Sprite(texLoadingText); SpriteCollection.PushBack(sl, BGBottomStretch); BGBottomStretch.TexturePosition = new Rect(GUIAtlas.LoadingTextAtlas_GRAPHIC_FrameCenter);
		BGTopStretch = new Sprite(texLoadingText); SpriteCollection.PushBack(sl, BGTopStretch); BGTopStretch.TexturePosition = new Rect(GUIAtlas.LoadingTextAtlas_GRAPHIC_FrameCenter);
		BGBottom = new Sprite(texLoadingText); SpriteCollection.PushBack(sl, BGBottom); BGBottom.TexturePosition = new Rect(GUIAtlas.LoadingTextAtlas_GRAPHIC_FrameBottom);
		BGTop = new Sprite(texLoadingText); SpriteCollection.PushBack(sl, BGTop); BGTop.TexturePosition = new Rect(GUIAtlas.LoadingTextAtlas_GRAPHIC_FrameTop);
		
		

		// Determine if this should be displayed
		int adjustedIndex = csGameManager.GetAdjustedIndex();
		// Redraw, Awake and CoroutineUpdate repeat this lookup; they must all see the same
		// FirstTimeDisplay so the sprites they touch match the ones built here.
		LevelData level = csGameManager.Zones[csGameManager.CurrentZone].Chapters[csGameManager.CurrentChapter].Levels[adjustedIndex];
		// A null FirstTimeDisplay means no briefing: panel, covers, illustration and titles are
		// not created, and Redraw skips them.
		if (level.FirstTimeDisplay != null)
		{
			// FirstTimeDisplay is read as "Category_Name", for example "Enemy_Ghost". It must hold
			// at least one underscore because parts[1] is always read.
			string[] parts = level.FirstTimeDisplay.Split('_');
			
			// Create the panel
			MainPanel = new GUIPanel(sl,texLoadingGraphics,GUIAtlas.LoadingGraphicsAtlas_9SLICE_Standard);
			// 550 by 290 units scaled per axis by AspectMod, e.g. 825 by 435 when AspectMod is 1.5
			// on both axes.
			MainPanel.SetSize(new Vector2(550 * GUIAtlas.AspectMod.x, 290 * GUIAtlas.AspectMod.y));
			MainPanel.SetAlpha(0); // Set to 0 by default before animation
						
			// Panel covers
			PanelCoverBL = new Sprite(texLoadingGraphics); SpriteCollection.PushBack(sl,PanelCoverBL); PanelCoverBL.TexturePosition = GUIAtlas.LoadingGraphicsAtlas_9SLICE_Dark["BL"];
			// Each cover starts hidden and is faded to 1 by the 0.3 s timeline step.
			PanelCoverBL.Alpha = 0;
			PanelCoverBC = new Sprite(texLoadingGraphics); SpriteCollection.PushBack(sl,PanelCoverBC); PanelCoverBC.TexturePosition = GUIAtlas.LoadingGraphicsAtlas_9SLICE_Dark["BC"];
			PanelCoverBC.Alpha = 0;
			PanelCoverBR = new Sprite(texLoadingGraphics); SpriteCollection.PushBack(sl,PanelCoverBR); PanelCoverBR.TexturePosition = GUIAtlas.LoadingGraphicsAtlas_9SLICE_Dark["BR"];
			PanelCoverBR.Alpha = 0;
			PanelCoverBD = new Sprite(texLoadingGraphics); SpriteCollection.PushBack(sl,PanelCoverBD); PanelCoverBD.TexturePosition = GUIAtlas.LoadingGraphicsAtlas_9SLICE_Dark["CC"];
			PanelCoverBD.Alpha = 0;
			PanelCoverLD = new Sprite(texLoadingGraphics); SpriteCollection.PushBack(sl,PanelCoverLD); PanelCoverLD.TexturePosition = GUIAtlas.LoadingGraphicsAtlas_9SLICE_Dark["CC"];
			PanelCoverLD.Alpha = 0;
			
			// Character Illustration
			IllusImage = new Sprite(texLoadingGraphics); SpriteCollection.PushBack(sl,IllusImage); 
			// Its region is set by the name switch below; the 0.5 s step shows it at once.
			IllusImage.Alpha = 0;
			
			// Main Panel Text
			TitleText = new Sprite(texLoadingText); SpriteCollection.PushBack(sl,TitleText);
			// Both regions are set from the name through GetRectForTitle and GetRectForDescription
			// below.
			DescriptionText= new Sprite(texLoadingText); SpriteCollection.PushBack(sl,DescriptionText);
	
			// Header Text
			Title1 = new Sprite(texLoadingText); SpriteCollection.PushBack(sl,Title1); Title1.TexturePosition = GUIAtlas.LoadingTextAtlas_TEXT_OrangeHeadingNew; Title1.Scale = 0;
			// Title2 gets its region from the category switch below; "Obstacle" and "Trap" both
			// use the trap heading, and a category with no case leaves the region unassigned.
			Title2 = new Sprite(texLoadingText); SpriteCollection.PushBack(sl,Title2); Title2.Scale = 0;
			Title3 = new Sprite(texLoadingText); SpriteCollection.PushBack(sl,Title3); Title3.TexturePosition = GUIAtlas.LoadingTextAtlas_TEXT_OrangeHeadingExclamationMark; Title3.Scale = 0;
			
			switch (parts[0])
			{
			case "Challenge": Title2.TexturePosition = GUIAtlas.LoadingTextAtlas_TEXT_OrangeHeadingChallenge; break;
			case "Enemy": Title2.TexturePosition = GUIAtlas.LoadingTextAtlas_TEXT_OrangeHeadingEnemy; break;
			case "Obstacle": Title2.TexturePosition = GUIAtlas.LoadingTextAtlas_TEXT_OrangeHeadingTrap; break;
			case "Pickup": Title2.TexturePosition = GUIAtlas.LoadingTextAtlas_TEXT_OrangeHeadingItem; break;
			case "Trap": Title2.TexturePosition = GUIAtlas.LoadingTextAtlas_TEXT_OrangeHeadingTrap; break;
			}
			
			// These lookups lowercase the name and so match any casing, while the illustration
			// switch below compares case-sensitively: "ghost" gets a title and description but
			// keeps the default picture, while "Ghost" gets all three.
			TitleText.TexturePosition = GetRectForTitle(parts[1]);
			DescriptionText.TexturePosition = GetRectForDescription(parts[1]);
			
            // Names not listed leave IllusImage at its default region.
            switch (parts[1])
            {
            case "Sneaky": IllusImage.TexturePosition = GUIAtlas.LoadingGraphicsAtlas_GRAPHIC_SneakyIllustration; break;
            case "Ghost": IllusImage.TexturePosition = GUIAtlas.LoadingGraphicsAtlas_GRAPHIC_GhostIllustration; break;
            case "Speedy": IllusImage.TexturePosition = GUIAtlas.LoadingGraphicsAtlas_GRAPHIC_SpeedyIllustration; break;
            case "Flash": IllusImage.TexturePosition = GUIAtlas.LoadingGraphicsAtlas_GRAPHIC_FlashIllustration; break;
            case "Rampage": IllusImage.TexturePosition = GUIAtlas.LoadingGraphicsAtlas_GRAPHIC_RampageIllustration; break;
            case "Bully": IllusImage.TexturePosition = GUIAtlas.LoadingGraphicsAtlas_GRAPHIC_ClobberIllustration; break;
            case "Greedy": IllusImage.TexturePosition = GUIAtlas.LoadingGraphicsAtlas_GRAPHIC_GreedyIllustration; break;
            case "OozePit": IllusImage.TexturePosition = GUIAtlas.LoadingGraphicsAtlas_GRAPHIC_OozePitIllustration; break;
            case "WelkScientist": IllusImage.TexturePosition = GUIAtlas.LoadingGraphicsAtlas_GRAPHIC_ScientistIllustration; break;
            case "SwitchesAndDoors": IllusImage.TexturePosition = GUIAtlas.LoadingGraphicsAtlas_GRAPHIC_SwitchesDoorsIllustration; break;
            case "Risky": IllusImage.TexturePosition = GUIAtlas.LoadingGraphicsAtlas_GRAPHIC_RiskyIllustration; break;
            case "Gaseous": IllusImage.TexturePosition = GUIAtlas.LoadingGraphicsAtlas_GRAPHIC_GaseousIllustration; break;
            case "Heroic": IllusImage.TexturePosition = GUIAtlas.LoadingGraphicsAtlas_GRAPHIC_HeroicIllustration; break;
            case "Firepit": IllusImage.TexturePosition = GUIAtlas.LoadingGraphicsAtlas_GRAPHIC_FirePitIllustration; break;
            case "TCB3": IllusImage.TexturePosition = GUIAtlas.LoadingGraphicsAtlas_GRAPHIC_TCBIllustration; break;
            case "Showoff": IllusImage.TexturePosition = GUIAtlas.LoadingGraphicsAtlas_GRAPHIC_ShowOffIllustration; break;
            case "WelkUniform": IllusImage.TexturePosition = GUIAtlas.LoadingGraphicsAtlas_GRAPHIC_WelkHatIllustration; break;
            case "Clever": IllusImage.TexturePosition = GUIAtlas.LoadingGraphicsAtlas_GRAPHIC_CleverIllustration; break;
            case "Guardamaton": IllusImage.TexturePosition = GUIAtlas.LoadingGraphicsAtlas_GRAPHIC_GuardamatonIllustration; break;
            case "LaserGrid": IllusImage.TexturePosition = GUIAtlas.LoadingGraphicsAtlas_GRAPHIC_LaserIllustration; break;
            }
		}
		
		// Built whether or not there is a briefing; hidden until the 1.8 s step fades it in.
		TapToContinue = new Sprite(texLoadingText); SpriteCollection.PushBack(sl, TapToContinue); TapToContinue.TexturePosition = GUIAtlas.LoadingTextAtlas_TEXT_DarkOrangeTapToContinue; TapToContinue.Alpha = 0;
		
		// LEVEL LOADING
		// Loading BG
		LoadingBG = new Sprite(texLoadingGraphics); SpriteCollection.PushBack(sl,LoadingBG); LoadingBG.TexturePosition = new Rect(GUIAtlas.LoadingGraphicsAtlas_GRAPHIC_BlackSpace);
		// Hidden until DoClick sets it to 0.85 on an accepted release, dimming the screen behind
		// the Loading label.
		LoadingBG.Alpha = 0;
		
		// Loading Label
		Loading = new Sprite(texLoadingText); SpriteCollection.PushBack(sl,Loading); Loading.TexturePosition = new Rect(GUIAtlas.LoadingTextAtlas_TEXT_WhiteStrokedLoading);
		Loading.Alpha = 0;
		
		// Must come after every sprite is created, since Redraw reads their texture regions to
		// size them.
		Redraw(Screen.width,Screen.height);
		
		return sl;
	}
	
	/// <summary>
	/// Positions every sprite for the given screen size from its texture region scaled by
	/// AspectMod. Needs Setup to have run; the briefing block uses sprites that exist only when the
	/// level's FirstTimeDisplay was non-null during Setup.
	/// </summary>
	public static void Redraw(int screenWidth, int screenHeight) {	
		// Screen dimensions
		LevelData level = csGameManager.Zones[csGameManager.CurrentZone].Chapters[csGameManager.CurrentChapter].Levels[csGameManager.GetAdjustedIndex()];

		float SW = screenWidth;
		float SH = screenHeight;
		// Screen centre; the panel, covers, titles, illustration and Loading label are all placed
		// relative to it.
		float CX = SW * 0.5f;
		float CY = SH * 0.5f;
		float XMOD = GUIAtlas.AspectMod.x;
		float YMOD = GUIAtlas.AspectMod.y;
	
		BG.ScreenPosition = new Rect(0,0,SW,SH);	
		
		// Each frame pair is stacked just off screen. With a top frame 40 high and YMOD 1, BGTop
		// spans y -40 to 0 and BGTopStretch spans -136 to -40; at the bottom, BGBottom starts at
		// SH and BGBottomStretch starts right under it.
		BGTopStretch.ScreenPosition = new Rect(0,(96+GUIAtlas.LoadingTextAtlas_GRAPHIC_FrameTop.height) * -YMOD,SW,96 * YMOD);											
		BGBottomStretch.ScreenPosition = new Rect(0,SH + GUIAtlas.LoadingTextAtlas_GRAPHIC_FrameBottom.height*YMOD,SW, 74 * YMOD);	
		BGTop.ScreenPosition = new Rect(0,GUIAtlas.LoadingTextAtlas_GRAPHIC_FrameTop.height*-YMOD,SW,GUIAtlas.LoadingTextAtlas_GRAPHIC_FrameTop.height * YMOD);		
		BGBottom.ScreenPosition = new Rect(0,SH ,SW,GUIAtlas.LoadingTextAtlas_GRAPHIC_FrameBottom.height * YMOD);		
		
		// MAIN PANEL POSITION AND COVERS
		// Only run if first time display
		if (level.FirstTimeDisplay != null)
		{
			// HEADER OFFSET
			float Title1W = Title1.TexturePosition.width * XMOD;
			float Title2W = Title2.TexturePosition.width * XMOD;
			float Title3W = Title3.TexturePosition.width * XMOD;
			// Total header width, used to centre the three parts as one row.
			float tW = Title1W + Title2W + Title3W;
			
			// Header
			Title1.ScreenPosition = new Rect(CX - (tW*0.5f), 60 * YMOD, Title1W, Title1.TexturePosition.height * YMOD);		
			// The gaps of 10 and 5 are plain pixels, not scaled by XMOD. Example: CX 512, XMOD 1
			// and widths 200, 150 and 30 give tW 380, so Title1 starts at 322, Title2 at 532 and
			// Title3 at 677.
			Title2.ScreenPosition = new Rect(CX - (tW*0.5f) + Title1W + 10, 60 * YMOD, Title2W, Title2.TexturePosition.height * YMOD);		
			Title3.ScreenPosition = new Rect(CX - (tW*0.5f) + Title1W + Title2W + 5, 60 * YMOD, Title3W, Title3.TexturePosition.height * YMOD);		
			
			// Shifts the illustration down from the centre.
			float adj = 20 * XMOD;
			// The panel centre sits 10 units above the screen centre.
			MainPanel.SetPosition(new Vector2(CX,CY - 10 * YMOD));
			
			// Panel covers
			
			PanelCoverBR.ScreenPosition = new Rect(CX + 217 * XMOD,CY +  68 * YMOD,PanelCoverBR.TexturePosition.width * XMOD,PanelCoverBR.TexturePosition.height * YMOD);
			PanelCoverBL.ScreenPosition = new Rect(CX - (216 + PanelCoverBL.TexturePosition.width) * XMOD,CY +  68 * YMOD,PanelCoverBL.TexturePosition.width * XMOD,PanelCoverBL.TexturePosition.height * YMOD);
			PanelCoverBC.ScreenPosition = new Rect(CX - 216 * XMOD,CY +  68 * YMOD, 433 * XMOD,PanelCoverBL.TexturePosition.height * YMOD);
			// With XMOD 1 and BL width w, BD is a 136-high band from CY-68 to CY+68, spanning from
			// 3 units inside BL's left edge to 2 units inside BR's right edge; LD is a 5-high
			// strip with the same span at CY-80.
			PanelCoverBD.ScreenPosition = new Rect(CX - (213 + PanelCoverBL.TexturePosition.width) * XMOD,CY -  68 * YMOD, (428 + PanelCoverBL.TexturePosition.width*2) * XMOD,136 * YMOD);
			PanelCoverLD.ScreenPosition = new Rect(CX - (213 + PanelCoverBL.TexturePosition.width) * XMOD,CY -  80 * YMOD, (428 + PanelCoverBL.TexturePosition.width*2) * XMOD,5 * YMOD);
			
			// Main panel text
			TitleText.ScreenPosition = new Rect(CX - TitleText.TexturePosition.width*0.5f*XMOD,CY - 120 * YMOD, TitleText.TexturePosition.width * XMOD, TitleText.TexturePosition.height * YMOD);
			DescriptionText.ScreenPosition = new Rect(CX - DescriptionText.TexturePosition.width*0.5f*XMOD,CY + 140 * YMOD, DescriptionText.TexturePosition.width * XMOD, DescriptionText.TexturePosition.height * YMOD);
			
			// Every Redraw call sets these back to 0; only the 0.5 s step of HandleIntroAnimations
			// sets them to 1.
			TitleText.Alpha = 0; DescriptionText.Alpha = 0;
			
			// Centred horizontally, and placed vertically at the screen centre plus adj.
			IllusImage.ScreenPosition = new Rect(CX - IllusImage.TexturePosition.width * XMOD * 0.5f, CY - IllusImage.TexturePosition.height * YMOD * 0.5f + adj, IllusImage.TexturePosition.width * XMOD, IllusImage.TexturePosition.height * YMOD);
		}
		
		// TAP TO CONTINUE PROMPT
		
		TapToContinue.ScreenPosition = new Rect(CX - TapToContinue.TexturePosition.width * XMOD * 0.5f,SH - 64 * YMOD, TapToContinue.TexturePosition.width * XMOD, TapToContinue.TexturePosition.height * YMOD);
		
		// LEVELED LOADING BG
		LoadingBG.ScreenPosition = new Rect(0,0,screenWidth,screenHeight);
		// The Loading label is centred on the screen over the full-screen LoadingBG.
		Loading.ScreenPosition = new Rect(CX - Loading.TexturePosition.width * XMOD * 0.5f, CY - Loading.TexturePosition.height * YMOD * 0.5f, Loading.TexturePosition.width * XMOD, Loading.TexturePosition.height * YMOD);
	}	
 
	
	public static void Close()
	{
		
	}
	
	/// <summary>
	/// Resetting startTime and ReadyToContinue makes the timeline begin on the coroutine's first
	/// pass.
	/// </summary>
	private void Awake()
	{
		startTime = 0;
		ReadyToContinue = false;
		// Without a briefing there is no panel, text or header to animate: those steps count as done.
		LevelData level = csGameManager.Zones[csGameManager.CurrentZone].Chapters[csGameManager.CurrentChapter].Levels[csGameManager.GetAdjustedIndex()];
		// introFramesShown and introTapPromptShown are not preset, so the frame slide and the tap
		// prompt run with or without a briefing.
		introPanelShown = introTitle1Shown = introTextShown = introTitle2Shown = introTitle3Shown = level.FirstTimeDisplay == null;
		StartCoroutine(CoroutineUpdate());
	}
	
	/// <summary>
	/// Runs for the life of the component; WaitForEndOfFrame makes each pass happen once per frame,
	/// after rendering.
	/// </summary>
	private IEnumerator CoroutineUpdate() {
		while (true) {
			yield return new WaitForEndOfFrame();
			
			// Once loading starts, input and the timeline are no longer updated.
			if (isLoadingLevel)
			{
				int adjustedIndex = csGameManager.GetAdjustedIndex();
				LevelData level = csGameManager.Zones[csGameManager.CurrentZone].Chapters[csGameManager.CurrentChapter].Levels[adjustedIndex];
			
				// With a briefing, DisplayMenu("NONE") is called first; both branches load the
				// scene named "Level" followed by CurrentLevel, e.g. "Level7" when CurrentLevel is
				// 7.
				if (level.FirstTimeDisplay != null)
				{
					csGameManager.DisplayMenu("NONE"); 
					Application.LoadLevel("Level" + csGameManager.CurrentLevel );
				}
				else
				{
					Application.LoadLevel("Level" + csGameManager.CurrentLevel );
				}
			}
			else
			{
				// Update
				DoUpdate();
				
				HandleIntroAnimations();
			}
		}	
	}
	
	/// <summary>
	/// DoClick must read the new state before mouseDownLastFrame is overwritten, or no edge would
	/// ever be seen.
	/// </summary>
	private void DoUpdate() {
		// GetKey reports the held state, so a press or release shows only as a change from the
		// previous frame.
		mouseDownThisFrame = Input.GetKey(KeyCode.Mouse0);
		DoClick();
		mouseDownLastFrame = mouseDownThisFrame;
	}
	
	/// <summary>
	/// A press only records its point; the release is what starts loading, and only after
	/// ReadyToContinue is set.
	/// </summary>
	public void DoClick() {	
		float mx = Input.mousePosition.x;
		// Flips y so the origin is at the top left, e.g. y 100 on a 768-high screen becomes 668.
		float my = (Screen.height - Input.mousePosition.y);
		if (!mouseDownLastFrame && mouseDownThisFrame)
			mouseDown = new Vector2(mx,my);

		if (mouseDownLastFrame && !mouseDownThisFrame)
		{
			mouseUp = new Vector2(mx,my);
			if (ReadyToContinue)
			{
				isLoadingLevel = true;
				// Shows the dim overlay and label on this frame; the next coroutine pass does the
				// load.
				LoadingBG.Alpha = 0.85f;
				Loading.Alpha = 1f;
			}
		}	
	}
	
	/// <summary>
	/// Runs a fixed timeline measured in real time from its first call, so Time.timeScale has no
	/// effect on it. Each step fires once, on the first call past its threshold; a slow frame can
	/// fire several steps in one call.
	/// </summary>
	public void HandleIntroAnimations()
	{
		if (startTime == 0) startTime = Time.realtimeSinceStartup;
		float t = Time.realtimeSinceStartup - startTime;
		
		if (t > 0.1f && !introFramesShown)
		{
			introFramesShown = true;
			// The frames slide over 0.2 s: BGTop moves down by its height plus 96 and BGBottom up
			// by its height plus 74, the combined height of each frame and its stretch; the
			// stretch pieces move 124 down and 104 up, all scaled by AspectMod.y.
			SelrolinGUIInterpolation.InterpolateGUI(BGTopStretch, SelrolinGUIInterpolation.ModTypes.POSITION, SelrolinGUIInterpolation.InterpolationTypes.EASEOUT, new Vector3(0,0,0), new Vector3(0,124 * GUIAtlas.AspectMod.y,0), 0.2f);
			SelrolinGUIInterpolation.InterpolateGUI(BGBottomStretch, SelrolinGUIInterpolation.ModTypes.POSITION, SelrolinGUIInterpolation.InterpolationTypes.EASEOUT, new Vector3(0,0,0), new Vector3(0,-104 * GUIAtlas.AspectMod.y,0), 0.2f);
			SelrolinGUIInterpolation.InterpolateGUI(BGTop, SelrolinGUIInterpolation.ModTypes.POSITION, SelrolinGUIInterpolation.InterpolationTypes.EASEOUT, new Vector3(0,0,0), new Vector3(0,GUIAtlas.LoadingTextAtlas_GRAPHIC_FrameTop.height*(GUIAtlas.AspectMod.y) + (96*GUIAtlas.AspectMod.y),0), 0.2f);
			SelrolinGUIInterpolation.InterpolateGUI(BGBottom, SelrolinGUIInterpolation.ModTypes.POSITION, SelrolinGUIInterpolation.InterpolationTypes.EASEOUT, new Vector3(0,0,0), new Vector3(0,(GUIAtlas.LoadingTextAtlas_GRAPHIC_FrameBottom.height + (74))*-GUIAtlas.AspectMod.y,0), 0.2f);
		}
		
		if (t > 0.3f && !introPanelShown)
		{
			introPanelShown = true;
			// The panel fades to 0.6 alpha while the covers fade to 1, both over 0.3 s. For ALPHA
			// and SCALE only the x of the start and end vectors carries a value.
			MainPanel.AnimateAlpha(0.6f, 0.3f,SelrolinGUIInterpolation.InterpolationTypes.EASEIN);
			SelrolinGUIInterpolation.InterpolateGUI(PanelCoverBL, SelrolinGUIInterpolation.ModTypes.ALPHA, SelrolinGUIInterpolation.InterpolationTypes.EASEIN, new Vector3(0,0,0), new Vector3(1,0,0), 0.3f);
			SelrolinGUIInterpolation.InterpolateGUI(PanelCoverBC, SelrolinGUIInterpolation.ModTypes.ALPHA, SelrolinGUIInterpolation.InterpolationTypes.EASEIN, new Vector3(0,0,0), new Vector3(1,0,0), 0.3f);
			SelrolinGUIInterpolation.InterpolateGUI(PanelCoverBR, SelrolinGUIInterpolation.ModTypes.ALPHA, SelrolinGUIInterpolation.InterpolationTypes.EASEIN, new Vector3(0,0,0), new Vector3(1,0,0), 0.3f);
			SelrolinGUIInterpolation.InterpolateGUI(PanelCoverBD, SelrolinGUIInterpolation.ModTypes.ALPHA, SelrolinGUIInterpolation.InterpolationTypes.EASEIN, new Vector3(0,0,0), new Vector3(1,0,0), 0.3f);
			SelrolinGUIInterpolation.InterpolateGUI(PanelCoverLD, SelrolinGUIInterpolation.ModTypes.ALPHA, SelrolinGUIInterpolation.InterpolationTypes.EASEIN, new Vector3(0,0,0), new Vector3(1,0,0), 0.3f);
		}
		
		if (t > 0.5f && !introTextShown)
		{
			introTextShown = true;
			// Text and illustration appear at once, with no fade.
			TitleText.Alpha = 1;
			DescriptionText.Alpha = 1;
			IllusImage.Alpha = 1;	
		}
		
		if (t > 0.6f && !introTitle1Shown)
		{
			introTitle1Shown = true;

			// Scale-in from 10 to 1 over 0.2 s; Title2 and Title3 follow 0.1 s apart.
			SelrolinGUIInterpolation.InterpolateGUI(Title1, SelrolinGUIInterpolation.ModTypes.SCALE, SelrolinGUIInterpolation.InterpolationTypes.EASEOUT, new Vector3(10,0,0), new Vector3(1,0,0), 0.2f);
		}
		
		if (t > 0.7f && !introTitle2Shown)
		{
			introTitle2Shown = true;
			SelrolinGUIInterpolation.InterpolateGUI(Title2, SelrolinGUIInterpolation.ModTypes.SCALE, SelrolinGUIInterpolation.InterpolationTypes.EASEOUT, new Vector3(10,0,0), new Vector3(1,0,0), 0.2f);
		}
		
		if (t > 0.8f && !introTitle3Shown)
		{
			introTitle3Shown = true;
			SelrolinGUIInterpolation.InterpolateGUI(Title3, SelrolinGUIInterpolation.ModTypes.SCALE, SelrolinGUIInterpolation.InterpolationTypes.EASEOUT, new Vector3(10,0,0), new Vector3(1,0,0), 0.2f);
		}
		
		// The prompt fades in at 1.8 s, 0.2 s before releases are accepted at 2.0 s.
		if (t > 1.8f && !introTapPromptShown) 
		{
			introTapPromptShown = true;	
			
			SelrolinGUIInterpolation.InterpolateGUI(TapToContinue, SelrolinGUIInterpolation.ModTypes.ALPHA, SelrolinGUIInterpolation.InterpolationTypes.EASEIN, new Vector3(0,0,0), new Vector3(1,0,0), 0.2f);
		}
		
		if (t > 2.0f && !introInputEnabled) 
		{
			introInputEnabled = true;	
			ReadyToContinue = true;
		}
		
	}
	
	/// <summary>
	/// Maps a FirstTimeDisplay name, in any casing, to its title region in the text atlas; an
	/// unknown name gets a zero rect, which Redraw turns into a zero-sized sprite. ToLower is
	/// called on s, so it must not be null.
	/// </summary>
	public static Rect GetRectForTitle(string s)
	{
		switch(s.ToLower())
		{
		case "sneaky": return new Rect(GUIAtlas.LoadingTextAtlas_TEXT_BlackSneaky);
		case "ghost":return new Rect(GUIAtlas.LoadingTextAtlas_TEXT_BlackGhost);
		case "speedy":return new Rect(GUIAtlas.LoadingTextAtlas_TEXT_BlackSpeedy);
		case "flash":return new Rect(GUIAtlas.LoadingTextAtlas_TEXT_BlackFlash);
		case "rampage":return new Rect(GUIAtlas.LoadingTextAtlas_TEXT_BlackRampage);
		// "bully" uses the Clobber title region, matching the Clobber picture chosen in Setup.
		case "bully":return new Rect(GUIAtlas.LoadingTextAtlas_TEXT_BlackClobber);
		case "greedy":return new Rect(GUIAtlas.LoadingTextAtlas_TEXT_BlackGreedy);
		case "oozepit":return new Rect(GUIAtlas.LoadingTextAtlas_TEXT_BlackOozePits);
		case "welkscientist":return new Rect(GUIAtlas.LoadingTextAtlas_TEXT_BlackWelkScientist);
		case "switchesanddoors":return new Rect(GUIAtlas.LoadingTextAtlas_TEXT_BlackSwitchesAndDoors);
		case "risky":return new Rect(GUIAtlas.LoadingTextAtlas_TEXT_BlackRisky);
		case "gaseous":return new Rect(GUIAtlas.LoadingTextAtlas_TEXT_BlackGaseous);
		case "heroic":return new Rect(GUIAtlas.LoadingTextAtlas_TEXT_BlackHeroic);
		case "firepit":return new Rect(GUIAtlas.LoadingTextAtlas_TEXT_BlackFirePits);
		case "tcb3":return new Rect(GUIAtlas.LoadingTextAtlas_TEXT_BlackTCB);
		case "showoff":return new Rect(GUIAtlas.LoadingTextAtlas_TEXT_BlackShowoff);
		case "welkuniform":return new Rect(GUIAtlas.LoadingTextAtlas_TEXT_BlackWelkUniform);
		case "clever":return new Rect(GUIAtlas.LoadingTextAtlas_TEXT_BlackClever);
		case "guardamaton":return new Rect(GUIAtlas.LoadingTextAtlas_TEXT_BlackGuardamaton);
		case "lasergrid":return new Rect(GUIAtlas.LoadingTextAtlas_TEXT_BlackLaserGrid);
		}
		return new Rect(0,0,0,0);
	}
	
	/// <summary>
	/// Same keys and zero-rect fallback as GetRectForTitle, but returns the description region;
	/// "bully" and "clever" share one description.
	/// </summary>
	public static Rect GetRectForDescription(string s)
	{
		switch(s.ToLower())
		{
		case "sneaky": return new Rect(GUIAtlas.LoadingTextAtlas_TEXT_GreyEscapeWithoutBeingDetected);
		case "ghost":return new Rect(GUIAtlas.LoadingTextAtlas_TEXT_GreyBecomeInvisibleEnemies);
		case "speedy":return new Rect(GUIAtlas.LoadingTextAtlas_TEXT_GreyEscapeBeforeTimerExpires);
		case "flash":return new Rect(GUIAtlas.LoadingTextAtlas_TEXT_GreyIncreaseYourSpeed);
		case "rampage":return new Rect(GUIAtlas.LoadingTextAtlas_TEXT_GreyDominateYourEnemies);
		case "bully":return new Rect(GUIAtlas.LoadingTextAtlas_TEXT_GreyKnockOutAllCaptors);
		case "greedy":return new Rect(GUIAtlas.LoadingTextAtlas_TEXT_GreyCollectAllItems);
		case "oozepit":return new Rect(GUIAtlas.LoadingTextAtlas_TEXT_GreyBewareOfOoze);
		case "welkscientist":return new Rect(GUIAtlas.LoadingTextAtlas_TEXT_GreyAlertAllGuards);
		case "switchesanddoors":return new Rect(GUIAtlas.LoadingTextAtlas_TEXT_GreyStepOnSwitches);
		case "risky":return new Rect(GUIAtlas.LoadingTextAtlas_TEXT_GreyEscapeWithoutItems);
		case "gaseous":return new Rect(GUIAtlas.LoadingTextAtlas_TEXT_GreyNoxiousFumesDazeEnemies);
		case "heroic":return new Rect(GUIAtlas.LoadingTextAtlas_TEXT_GreyRescueAllCritters);
		case "firepit":return new Rect(GUIAtlas.LoadingTextAtlas_TEXT_GreyFlamesTorchMuck);
		case "tcb3":return new Rect(GUIAtlas.LoadingTextAtlas_TEXT_GreyTestControlBots);
		case "showoff":return new Rect(GUIAtlas.LoadingTextAtlas_TEXT_GreyAlertAllCaptors);
		case "welkuniform":return new Rect(GUIAtlas.LoadingTextAtlas_TEXT_GreyBlendWithYourEnemies);
		case "clever":return new Rect(GUIAtlas.LoadingTextAtlas_TEXT_GreyKnockOutAllCaptors);
		case "guardamaton":return new Rect(GUIAtlas.LoadingTextAtlas_TEXT_GreyProgrammedSeekDestroy);
		case "lasergrid":return new Rect(GUIAtlas.LoadingTextAtlas_TEXT_GreyApproachWithCaution);
		}
		return new Rect(0,0,0,0);
	}
	
	
	
}
