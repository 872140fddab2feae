/*
 * Builds and runs a two-page swipeable about screen. The static Setup loads atlas materials,
 * creates every sprite and panel on one new sprite layer, and returns that layer; Redraw and
 * UpdateIcons then position them. All state is static, so Setup must run before Redraw,
 * UpdateIcons or the per-frame loop touch any sprite. Each frame a coroutine started in Awake does
 * three things: DoClick reads the mouse and turns drags into a horizontal offset TouchX, DoUpdate
 * eases TouchX onto the nearest page, and UpdateIcons re-lays out the page content. Taps on the
 * link or the back button act on release, and Close reports the time spent since Setup.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
 
public class AboutPage : MonoBehaviour
{
	//Use these variables to define how many pages will be created
	public static int TotalPages = 2;	//Total number of pages to manage
	/// <summary>
	/// Page stride is Screen.width * dMod, so on a 1000-pixel screen pages sit 800 pixels apart.
	/// DoUpdate and DoClick use the same stride for clamping, snapping and working out activePage.
	/// </summary>
	public static float dMod = .8f;		//Define how far each page can be dragged
	
	
	//Stores the various resources needed to draw the screen
	public static Sprite BG;
	public static Sprite ButtonBack;
	/// <summary>
	/// Lighter dot drawn over one of the black page dots to mark activePage.
	/// </summary>
	public static Sprite ImgActivePage;
	
	public static Sprite TitleCritter;
	public static Sprite TitleEscape;
	
	public static Sprite EA_About;
	public static Sprite EA_TermsText;
	public static Sprite EA_EULA;
	public static Sprite EA_PrivacyPolicy;
	public static Sprite EA_TOS;
	public static Sprite EA_Warning;
	
	public static Sprite Credits_ProducedBySelrolin;
	public static Sprite Credits_Names1;
	public static Sprite Credits_Names2;
	
	public static Sprite Selrolin_Logo;
	public static Sprite Selrolin_DevelopedText;
	public static Sprite Selrolin_PrivacyPolicy;
	
	public static Sprite EvroTro_Logo;
	public static Sprite EvroTro_Critters;
	
	public static Sprite Social_Critter;
	public static Sprite Social_Facebook;
	public static Sprite Social_Twitter; 
	public static Sprite Social_Youtube;
	public static Sprite Social_BeSocial;
	
	//Used to hold the Panels to display
	public static Dictionary<int, Sprite> InactivePages;
	/// <summary>
	/// Both dictionaries are keyed by page index 0 to TotalPages-1 and are indexed directly by
	/// Redraw and UpdateIcons, so Setup must fill every index first.
	/// </summary>
	public static Dictionary<int, GUIPanel> Panels;
	
	
	//Other variables
	public static int HUDLayer;
	
	/// <summary>
	/// Always a whole number from Mathf.Round; only used to place ImgActivePage.
	/// </summary>
	public static float activePage; //The current page being drawn
	/// <summary>
	/// Horizontal scroll offset in pixels added to every page's x. 0 centres page 0, minus one
	/// stride centres page 1, and positive values show the gap left of page 0.
	/// </summary>
	public static float TouchX;
	/// <summary>
	/// Only its sign matters: 1 after the finger moved left, -1 after it moved right. It selects
	/// which snap rule DoUpdate applies once the finger is up.
	/// </summary>
	public static float TouchXAccel;
	/// <summary>
	/// rem from the previous frame; DoUpdate compares against it to skip relayout once scrolling
	/// has settled.
	/// </summary>
	public static float lastDistance;
	
	public static Boolean Holding; //Identifies if the user has the finger down
	/// <summary>
	/// Seconds of continuous hold. Drags start only after 0.05 and taps count only under 1.
	/// </summary>
	public static float HoldCounter; //How long a user has their finger down
	
	//Media Tracking Vars
	public static float TimeStarted;

    public static int Setup()
	{		
		// Forced back to 2 on every Setup, so any change made to the static between visits is
		// undone.
		TotalPages = 2;

		//LevelCompleteBG
		Material mBG = Resources.Load("GUI/Materials/Backgrounds/mStoreBG") as Material;
		// The language appears twice in the path, as folder and as file suffix, so each language
		// needs its own atlas material.
		Material mTextAtlasAbout = Resources.Load("GUI/Materials/"+csGameManager.CurrentLanguage+"/mAboutAtlas_"+csGameManager.CurrentLanguage) as Material;
		Material mTextAtlasSocial = Resources.Load("GUI/Materials/"+csGameManager.CurrentLanguage+"/mSocialAtlas_"+csGameManager.CurrentLanguage) as Material;
			
		//Add the base layers
		int baseLayer = SpriteCollection.AddLayer();
		// Kept in a static so other code can reach the layer; the same value is also returned.
		HUDLayer = baseLayer;
		
		BG = new Sprite(mBG);	SpriteCollection.PushBack(baseLayer, BG);					BG.TexturePosition = new Rect(0, 0, 1024, 1024);
		
		//----Components for the Dynamic Pages-------
		//Create the arrays with the count of the total number of stages
		InactivePages = new Dictionary<int, Sprite>();
		Panels = new Dictionary<int, GUIPanel>();
		
		//And create a panel for them to sit in, setting each one out a bit.
		for (int i = 0; i < TotalPages; i++)
		{
			GUIPanel p = new GUIPanel(baseLayer, mTextAtlasAbout, GUIAtlas.AboutAtlas_9SLICE_Standard);

			Panels.Add(i, p);
			
			// Every dot uses the same black-dot atlas region; Redraw gives each one its position.
			Sprite s = new Sprite(mTextAtlasAbout);	SpriteCollection.PushBack(baseLayer, s);	s.TexturePosition = new Rect(GUIAtlas.AboutAtlas_GRAPHIC_PageDotBlack);
			InactivePages.Add(i, s);
		}
		
		
		//EA_About
		EA_About = new Sprite(mTextAtlasAbout);	SpriteCollection.PushBack(baseLayer, EA_About);	EA_About.TexturePosition = new Rect(GUIAtlas.AboutAtlas_TEXT_AboutHeading);
		EA_TermsText = new Sprite(mTextAtlasAbout);	SpriteCollection.PushBack(baseLayer, EA_TermsText);	EA_TermsText.TexturePosition = new Rect(GUIAtlas.AboutAtlas_TEXT_TermsOfService);
		EA_EULA = new Sprite(mTextAtlasAbout);	SpriteCollection.PushBack(baseLayer, EA_EULA);	EA_EULA.TexturePosition = new Rect(GUIAtlas.AboutAtlas_TEXT_EulaButton);
		EA_PrivacyPolicy = new Sprite(mTextAtlasAbout);	SpriteCollection.PushBack(baseLayer, EA_PrivacyPolicy);	EA_PrivacyPolicy.TexturePosition = new Rect(GUIAtlas.AboutAtlas_TEXT_PrivacyPolicyButton);
		EA_TOS = new Sprite(mTextAtlasAbout);	SpriteCollection.PushBack(baseLayer, EA_TOS);	EA_TOS.TexturePosition = new Rect(GUIAtlas.AboutAtlas_TEXT_ByPurchasingYouAgree);
		EA_Warning = new Sprite(mTextAtlasAbout);	SpriteCollection.PushBack(baseLayer, EA_Warning);	EA_Warning.TexturePosition = new Rect(GUIAtlas.AboutAtlas_TEXT_TappingWillExitGame);
		
		//Credits_ProducedBySelrolin
		Credits_ProducedBySelrolin = new Sprite(mTextAtlasAbout);	SpriteCollection.PushBack(baseLayer, Credits_ProducedBySelrolin);	Credits_ProducedBySelrolin.TexturePosition = new Rect(GUIAtlas.AboutAtlas_TEXT_ProducedByTorlaNex);
		Credits_Names1= new Sprite(mTextAtlasAbout);	SpriteCollection.PushBack(baseLayer, Credits_Names1);	Credits_Names1.TexturePosition = new Rect(GUIAtlas.AboutAtlas_TEXT_Credits1);
		Credits_Names2 = new Sprite(mTextAtlasAbout);	SpriteCollection.PushBack(baseLayer, Credits_Names2);	Credits_Names2.TexturePosition = new Rect(GUIAtlas.AboutAtlas_TEXT_Credits2);
		
		//Selrolin_Logo
		Selrolin_Logo = new Sprite(mTextAtlasAbout);	SpriteCollection.PushBack(baseLayer, Selrolin_Logo);	Selrolin_Logo.TexturePosition = new Rect(GUIAtlas.AboutAtlas_TEXT_TorlaNexSmall);
		Selrolin_DevelopedText = new Sprite(mTextAtlasAbout);	SpriteCollection.PushBack(baseLayer, Selrolin_DevelopedText);	Selrolin_DevelopedText.TexturePosition = new Rect(GUIAtlas.AboutAtlas_TEXT_DevelopedTorlaNexPublishedZalrizo);
		Selrolin_PrivacyPolicy = new Sprite(mTextAtlasAbout);	SpriteCollection.PushBack(baseLayer, Selrolin_PrivacyPolicy);	Selrolin_PrivacyPolicy.TexturePosition = new Rect(GUIAtlas.AboutAtlas_TEXT_PrivacyPolicy);

		//EvroTro_Logo
		EvroTro_Logo = new Sprite(mTextAtlasAbout);	SpriteCollection.PushBack(baseLayer, EvroTro_Logo);	EvroTro_Logo.TexturePosition = new Rect(GUIAtlas.AboutAtlas_TEXT_EvroTro);
		EvroTro_Critters = new Sprite(mTextAtlasAbout);	SpriteCollection.PushBack(baseLayer, EvroTro_Critters);	EvroTro_Critters.TexturePosition = new Rect(GUIAtlas.AboutAtlas_TEXT_CrittersWereHarmed);

		//Social_Critter
		Social_Critter = new Sprite(mTextAtlasSocial);	SpriteCollection.PushBack(baseLayer, Social_Critter);	Social_Critter.TexturePosition = new Rect(GUIAtlas.SocialAtlas_Graphic_Critter);
		Social_Facebook = new Sprite(mTextAtlasSocial);	SpriteCollection.PushBack(baseLayer, Social_Facebook);	Social_Facebook.TexturePosition = new Rect(GUIAtlas.SocialAtlas_Graphic_Facebook);
		Social_Twitter = new Sprite(mTextAtlasSocial);	SpriteCollection.PushBack(baseLayer, Social_Twitter);	Social_Twitter.TexturePosition = new Rect(GUIAtlas.SocialAtlas_Graphic_Twitter);
		Social_Youtube = new Sprite(mTextAtlasSocial);	SpriteCollection.PushBack(baseLayer, Social_Youtube);	Social_Youtube.TexturePosition = new Rect(GUIAtlas.SocialAtlas_Graphic_Youtube);
		Social_BeSocial = new Sprite(mTextAtlasSocial);	SpriteCollection.PushBack(baseLayer, Social_BeSocial);	Social_BeSocial.TexturePosition = new Rect(GUIAtlas.SocialAtlas_Text_BeSocial);
		
		//TitleCritter
		TitleCritter = new Sprite(mTextAtlasAbout);	SpriteCollection.PushBack(baseLayer, TitleCritter);	TitleCritter.TexturePosition = new Rect(GUIAtlas.AboutAtlas_TEXT_CritterTitle);
		TitleEscape = new Sprite(mTextAtlasAbout);	SpriteCollection.PushBack(baseLayer, TitleEscape);	TitleEscape.TexturePosition = new Rect(GUIAtlas.AboutAtlas_TEXT_EscapeTitle);
		
		//ButtonBack
		ButtonBack = new Sprite(mTextAtlasAbout);	SpriteCollection.PushBack(baseLayer, ButtonBack);	ButtonBack.TexturePosition = new Rect(GUIAtlas.AboutAtlas_GRAPHIC_BackButton);
		
		//ImgActivePage
		ImgActivePage = new Sprite(mTextAtlasAbout);	SpriteCollection.PushBack(baseLayer, ImgActivePage);	ImgActivePage.TexturePosition = new Rect(GUIAtlas.AboutAtlas_GRAPHIC_PageDotLight);
		
		//Begin Media Tracking
		TimeStarted = Time.time;
		
		// TouchX is static and not cleared here, so reopening the menu resumes on the last page
		// shown unless ResetPositions ran first.
		activePage = Mathf.Round(Mathf.Abs(TouchX) / Screen.width);
		Holding = false;
		
		//Send the values of this menu to the manipulator and have it layout.
		Redraw(Screen.width, Screen.height);
		
		return baseLayer;
    }
	
	/// <summary>
	/// Lays out the parts that do not scroll (background, titles, back button, page dots) from the
	/// given size scaled by GUIAtlas.AspectMod, then hands the scrolling content to UpdateIcons.
	/// </summary>
	public static void Redraw(int screenWidth, int screenHeight)
	{
		float w = screenWidth;
		float h = screenHeight;
		
		float hw = w * .5f;

		float aspectX = GUIAtlas.AspectMod.x;
		float aspectY = GUIAtlas.AspectMod.y;
		
		//------BEGIN PAGES---------
		
		//Background
		BG.ScreenPosition = new Rect(0, 0, screenWidth, screenHeight);
		
		//Titles
		TitleCritter.ScreenPosition = new Rect(hw - ((TitleCritter.TexturePosition.width + 20 ) * aspectX), 25 * aspectY, TitleCritter.TexturePosition.width * aspectX, TitleCritter.TexturePosition.height * aspectY);
		// The two title halves meet at the centre. TitleCritter's right edge stops 20 scaled
		// pixels left of hw, and TitleEscape starts 20 scaled pixels right of it.
		TitleEscape.ScreenPosition = new Rect(hw + (20 * aspectX), 25 * aspectY, TitleEscape.TexturePosition.width * aspectX, TitleEscape.TexturePosition.height * aspectY);

		//Back Button
		ButtonBack.ScreenPosition = new Rect((70 - ButtonBack.TexturePosition.width * .5f) * aspectX, h - ((70 + ButtonBack.TexturePosition.height * .5f) * aspectY), ButtonBack.TexturePosition.width * aspectX, ButtonBack.TexturePosition.height * aspectY);

		//Dynamic pages for each section
		for (int i = 0; i < TotalPages; i++)
		{
			//InactivePages
			InactivePages[i].ScreenPosition = new Rect(hw - (((i + 1) - TotalPages * .5f) - .5f) * 40 * aspectX - 12 * aspectX, h - 25 * GUIAtlas.AspectY, 18 * aspectX, 18 * aspectY);
		}
		
		UpdateIcons();
	}
	
	/// <summary>
	/// Each item's x is TouchX + stride*page + hw, minus half its scaled width to centre it there.
	/// Because TouchX is in every x, a drag moves both pages together.
	/// </summary>
	public static void UpdateIcons()
	{
		float w = Screen.width;
		float xMod =  w * dMod;
		float h = Screen.height;
		
		float hw = w * .5f;
		// Vertical reference is 10 pixels below centre. Each item's y is hh minus (half height +
		// shifty) scaled, so a positive shifty raises an item; e.g. shifty 160 lifts the heading
		// 160 scaled pixels.
		float hh = (h * .5f) + 10;
		
		float aspectX = GUIAtlas.AspectMod.x;
		float aspectY = GUIAtlas.AspectMod.y;
		
		int i = 0;float shifty = 0;
		
		//EA_About
		i = 0;
		Sprite s = EA_About;
		shifty = 160;
		s.ScreenPosition = new Rect(TouchX + (xMod * i) + hw - ((s.TexturePosition.width * .5f) * aspectX), hh - ((s.TexturePosition.height * .5f + shifty) * aspectY), s.TexturePosition.width * aspectX, s.TexturePosition.height * aspectY);
		
		//Selrolin_PrivacyPolicy, the link under the heading
		s = Selrolin_PrivacyPolicy;
		shifty = -120;
		s.ScreenPosition = new Rect(TouchX + (xMod * i) + hw - ((s.TexturePosition.width * .5f) * aspectX), hh - ((s.TexturePosition.height * .5f + shifty) * aspectY), s.TexturePosition.width * aspectX, s.TexturePosition.height * aspectY);
		// Page 0's backing panel is 500x420 scaled, centred on the page's x and 35 scaled pixels
		// below hh, at 35% alpha.
		Panels[i].SetSize(new Vector2(500 * aspectX, 420 * aspectY));
		Panels[i].SetPosition(new Vector2(TouchX + (xMod * i) + hw, hh + (35 * aspectY)));
		Panels[i].SetAlpha(.35f);
		
		//Social_Critter
		i = 1;
		s = Social_Critter;
		shifty = -80;
		// The -10 inside the offset moves this graphic 10 scaled pixels right of the page centre.
		s.ScreenPosition = new Rect(TouchX + (xMod * i) + hw - (((s.TexturePosition.width * .5f) - 10) * aspectX), hh - ((s.TexturePosition.height * .5f + shifty) * aspectY), s.TexturePosition.width * aspectX, s.TexturePosition.height * aspectY);
		
		//Social_Facebook
		s = Social_Facebook;
		shifty = 110;
		s.ScreenPosition = new Rect(TouchX + (xMod * i) + hw - ((s.TexturePosition.width * .5f) * aspectX), hh - ((s.TexturePosition.height * .5f + shifty) * aspectY), s.TexturePosition.width * aspectX, s.TexturePosition.height * aspectY);
		
		//Social_Twitter
		s = Social_Twitter;
		shifty = 70;
		// The +150 here and -150 below put the two side icons 150 scaled pixels left and right of
		// centre, both 70 above hh, with the middle icon at 110.
		s.ScreenPosition = new Rect(TouchX + (xMod * i) + hw - (((s.TexturePosition.width * .5f) + 150) * aspectX), hh - ((s.TexturePosition.height * .5f + shifty) * aspectY), s.TexturePosition.width * aspectX, s.TexturePosition.height * aspectY);
		
		//Social_Youtube
		s = Social_Youtube;
		shifty = 70;
		s.ScreenPosition = new Rect(TouchX + (xMod * i) + hw - (((s.TexturePosition.width * .5f) - 150) * aspectX), hh - ((s.TexturePosition.height * .5f + shifty) * aspectY), s.TexturePosition.width * aspectX, s.TexturePosition.height * aspectY);
		
		//Social_BeSocial
		s = Social_BeSocial;
		shifty = -180;
		s.ScreenPosition = new Rect(TouchX + (xMod * i) + hw - ((s.TexturePosition.width * .5f) * aspectX), hh - ((s.TexturePosition.height * .5f + shifty) * aspectY), s.TexturePosition.width * aspectX, s.TexturePosition.height * aspectY);
		
		Panels[i].SetSize(new Vector2(490 * aspectX, 400 * aspectY));
		Panels[i].SetPosition(new Vector2(TouchX + (xMod * i) + hw, hh + (45 * aspectY)));
		Panels[i].SetAlpha(.35f);
		

		// With 2 pages, activePage 0 gives hw - 32*aspectX and activePage 1 gives hw + 8*aspectX.
		// These are exactly the two x values Redraw gives the black dots, so the light dot always
		// covers one of them.
		ImgActivePage.ScreenPosition = new Rect(hw - (((TotalPages * .5f) - activePage - .5f) * 40 * aspectX) - (12 * aspectX), h - 25 * GUIAtlas.AspectY, 18 * aspectX, 18 * aspectY);
	}
	
	
	/// <summary>
	/// Reports Time.time minus TimeStarted, so Setup must have run for this visit; otherwise the
	/// value counts from an older start.
	/// </summary>
	public static void Close()
	{
		//Log the time the user spent in this menu
		csGameManager.TrackEvent("Time Logged In Media Menu", Time.time - TimeStarted, true);
	}
	
	
	/// <summary>
	/// Puts the offset and page index back on page 0; sprites move on the next UpdateIcons call.
	/// </summary>
	public static void ResetPositions()
	{
		activePage = 0;
		TouchX = 0;
	}
	
	void Awake()
	{
		// Zeroing startTime makes HandleIntroAnimations take its first pass as the start point.
		startTime = 0;
		
		StartCoroutine(CoroutineUpdate());
	}
	
	/// <summary>
	/// Runs once per frame after rendering, while this component's GameObject is active. Input,
	/// scrolling and layout all happen here rather than in Update.
	/// </summary>
	IEnumerator CoroutineUpdate()
	{
		while (true)
		{
			yield return new WaitForEndOfFrame();
			
			DoUpdate();
			HandleIntroAnimations();
		}
	}
	
	
	void DoUpdate()
	{
		// Escape leaves at once, skipping drag and tap handling for this frame.
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			csGameManager.DisplayMenu("StartMenu");
			return;
		}
		
		if (Input.GetKeyDown(KeyCode.Menu))
		{
			return;
		}
		
		
		//Check to see if the TouchX needs to be changed
        float subX = 0;
		// One page stride; rem and the snapping below are measured in these units.
		float w = Screen.width * dMod;
		
		if (subX != 0)
		{
			TouchX -= subX;
			if (TouchX > w * .48f)
			{
				TouchX = w * .48f;
			}	
			if (TouchX < (TotalPages - .52f) * w * -1)
			{
				TouchX = (TotalPages - .52f) * w * -1;
			}

			if (subX > 0)
			{
				TouchXAccel = 1;
			}
			else if (subX < 0)
			{
				TouchXAccel = -1;
			}
			Holding = true;
		}
		else
		{
			Holding = false;
			// The button state is sampled before DoClick and saved as the last state after it.
			// This order is what gives DoClick its press and release edges.
			mouseDownThisFrame = Input.GetKey(KeyCode.Mouse0);
			DoClick();
			mouseDownLastFrame = mouseDownThisFrame;
		}
		
		//Use Modulo arithmatic to find out where the user is
		float rem = ((-TouchX) % w);
		
		//Have moved more than 20%, set TouchXAccel to cause a shift in the current position
		if (rem > w * .2f && TouchXAccel > 0 && TouchX > (TotalPages - 1) * -w)
		{
			// The last drag went left, more than 20% into a page, and not on the last page. rem
			// becomes the distance to the next page, e.g. 300 becomes -500, so TouchX heads to
			// -800.
			rem = (w - rem) * -1;
		}
		
		//Have at least surpased 80%, cause a shift in the current position
		if (rem > w * .8f && TouchXAccel < 0)
		{
			// The last drag went right but TouchX is still beyond 80% of the page. E.g. rem 700
			// becomes -100, so TouchX settles on -800 instead of returning to 0.
			rem = (w - rem) * -1;
		}
		
		// E.g. TouchX -500 with stride 800 gives 0.625, which rounds to page 1.
		activePage = Mathf.Round(Mathf.Abs(TouchX) / w);
		if (!Holding)
		{
			// While released, each frame closes 5*deltaTime of the remaining gap, about 8% at 60
			// frames per second, so motion slows near the target.
			TouchX += rem * Time.deltaTime * 5;
			
			if ( Mathf.Abs(rem) < 1)
			{
				// Within one pixel, TouchX snaps exactly onto a multiple of the stride so rem
				// settles at 0.
				TouchX = Mathf.Round(TouchX / w) * w;
			}
		}
		
		// Layout runs while dragging or still easing, and is skipped once rem stops changing.
		if (Holding || rem != lastDistance)
		{
			UpdateIcons();
		}
		lastDistance = rem;
	}
	
	public void DoClick()
	{
		float mx = Input.mousePosition.x;
		// Y is flipped so points match the top-left origin of the ScreenPosition rects used in the
		// Contains tests.
		float my = Screen.height - Input.mousePosition.y;
		
		if (!mouseDownLastFrame && mouseDownThisFrame)
		{
			mouseHold = new Vector2(mx, my);
			mouseDown = new Vector2(mx, my);
		}
		
		//first need to find out if the mouse button has been released
		if (mouseDownLastFrame && !mouseDownThisFrame)
		{
			mouseUp = new Vector2(mx, my);
			// Taps count only when released within a second of the press. HoldCounter is read
			// here, before the branch below resets it on this same release frame.
			if (HoldCounter < 1)
			{
				// Both press and release must fall inside the same rect, so a drag that starts on
				// an item and ends elsewhere does nothing.
				if (Selrolin_PrivacyPolicy.ScreenPosition.Contains(mouseDown))
				{
					if (Selrolin_PrivacyPolicy.ScreenPosition.Contains(mouseUp))
					{
						Application.OpenURL("http://www.torlanex.com/privacypolicy.html");
					}
				}
				else if (Selrolin_Logo.ScreenPosition.Contains(mouseDown))
				{
					if (Selrolin_Logo.ScreenPosition.Contains(mouseUp))
					{
					}
				}
				else if (EvroTro_Logo.ScreenPosition.Contains(mouseDown))
				{
					if (EvroTro_Logo.ScreenPosition.Contains(mouseUp))
					{
					}
				}
				else if (Social_Facebook.ScreenPosition.Contains(mouseDown))
				{
					if (Social_Facebook.ScreenPosition.Contains(mouseUp))
					{
					}
				}
				else if (Social_Twitter.ScreenPosition.Contains(mouseDown))
				{
					if (Social_Twitter.ScreenPosition.Contains(mouseUp))
					{
					}
				}
				else if (Social_Youtube.ScreenPosition.Contains(mouseDown))
				{
					if (Social_Youtube.ScreenPosition.Contains(mouseUp))
					{
					}
				}
			}
			
			// The back button is tested outside the one-second limit, so a long press on it still
			// exits. The coroutine is started by name, so the string must match BackHit exactly.
			if (ButtonBack.ScreenPosition.Contains(mouseDown))
			{
				if (ButtonBack.ScreenPosition.Contains(mouseUp))
				{
					StartCoroutine("BackHit");
				}
			}
		}
		
		//This will test to see if the user is traveling from point a to the end point
		if (mouseDownLastFrame && mouseDownThisFrame)
		{
			// Movement is ignored for the first 0.05 seconds of a hold, so a short tap does not
			// nudge the pages.
			if (HoldCounter > .05f)
			{
				//This tells me the button has been held down for a specific amount of time
				float w = Screen.width * dMod;
				// mouseHold holds last frame's position, so subX is this frame's movement. A
				// finger moving left gives a positive subX and moves TouchX left.
				float subX = mouseHold.x - mx;
				TouchX -= subX;
				// Clamps TouchX to 0.48 of a stride past either end. With 2 pages and stride 800,
				// TouchX stays between -1184 and 384.
				if (TouchX > w * .48f)
				{
					TouchX = w * .48f;
				}	
				if (TouchX < (TotalPages - .52f) * w * -1)
				{
					TouchX = (TotalPages - .52f) * w * -1;
				}
	
				if (subX > 0)
				{
					TouchXAccel = 1;
				}
				else if (subX < 0)
				{
					TouchXAccel = -1;
				}
				Holding = true;
			}
			
			HoldCounter += Time.deltaTime;
		}
		else
		{
			// Any frame without a hold spanning two frames, including the release frame, clears
			// the counter.
			HoldCounter = 0;
			Holding = false;
		}
		
		// Updated on every call so the next frame's drag delta starts from here.
		mouseHold = new Vector2(mx, my);
	}
	
	#region Mobage Legal(TOS) UI Responders
	/// <summary>
	/// These dismiss handlers only write a log line and change no state.
	/// </summary>
	public void OnMobageLegalDismiss()
	{
		Debug.Log("Mobage Legal(TOS) UI Dismissed");
	}
	
	public void OnMobageAgreementDismiss()
	{
		Debug.Log("Mobage Agreement(EULA) UI Dismissed");

	}
	
	public void OnMobageContactDismiss()
	{
		Debug.Log("Mobage Contact UI Dismissed");
	}
	#endregion
	
	protected float startTime;
	/// <summary>
	/// Plays a scale thump on the back button and a click sound, then waits 0.4 seconds before
	/// switching to the start menu.
	/// </summary>
	IEnumerator BackHit()
	{
		SelrolinGUIInterpolation.InterpolateGUI(ButtonBack, SelrolinGUIInterpolation.ModTypes.SCALE, SelrolinGUIInterpolation.InterpolationTypes.SHORTTHUMP, new Vector3(1,0,0), new Vector3(1, 0, 0), 2);
		csGameManager.PlaySound(csGameManager.sClick, Vector3.zero);
		yield return new WaitForSeconds(.4f);
		
		csGameManager.DisplayMenu("StartMenu");
	}
	
	protected Boolean introDelayPassed = false;
	/// <summary>
	/// Uses realtimeSinceStartup, so timeScale has no effect. Once 0.1 seconds have passed it sets
	/// introDelayPassed, and later calls change nothing.
	/// </summary>
	public void HandleIntroAnimations()
	{
		//Setup everything off the realtime since start
		if (startTime == 0)
		{
			startTime = Time.realtimeSinceStartup;
		}
		
		float seconds = Time.realtimeSinceStartup - startTime;
		if (seconds > .1f && !introDelayPassed)
		{
			introDelayPassed = true;
		}
		
	}
	
	/// <summary>
	/// Press, release and last-frame mouse points in top-left-origin screen pixels, written and
	/// read only by DoClick.
	/// </summary>
	protected Vector2 mouseDown;
	protected Vector2 mouseUp;
	protected Vector2 mouseHold;
	protected bool mouseDownLastFrame;
	protected bool mouseDownThisFrame;
}
