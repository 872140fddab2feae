/*
 * Builds a media gallery as a horizontal carousel of TotalPages entries, each with a thumbnail, a
 * title and a page dot. Entries other than the first whose saved MC value is not 1 also get a
 * dimmer panel and a lock. The static TouchX is the scroll offset and is kept across visits:
 * DoClick moves it during a drag, DoUpdate eases it to the nearest page, and UpdateIcons places
 * and fades every entry from it. Setup must run before Redraw or UpdateIcons, which index the
 * dictionaries it fills. A completed tap on an unlocked thumbnail plays a cutscene or opens
 * MediaViewer, and the back button or Escape returns to StartMenu.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MediaMenu : MonoBehaviour 
{
	/// <summary>
	/// Entries use indices 0 to TotalPages - 1. The atlas lookups receive index + 1, so their ids
	/// run from 1 to TotalPages.
	/// </summary>
	public static int TotalPages = 11;
	
	public static Sprite BG;
	public static Sprite BGTop;
	public static Sprite BGBottom;
	public static Sprite BGTopStretch;
	public static Sprite BGBottomStretch;
	public static Sprite ButtonBack;
	public static Sprite MediaTitle;
	public static Sprite Loading;
	public static Sprite LoadingBG;
	public static Sprite ImgActivePage;

	public static Dictionary<int, GUIPanel> Modals;
	public static Dictionary<int, Sprite> Titles;
	public static Dictionary<int, Sprite> Icons;
	public static Dictionary<int, Sprite> Locks;
	public static Dictionary<int, Sprite> InactivePages;

	/// <summary>
	/// Page spacing as a fraction of screen width; on a 1000-pixel screen, pages sit 620 apart.
	/// </summary>
	public static float dMod = 0.62f;

	public static float activePage = 0.0f;

	/// <summary>
	/// Zero centres page 0, and each later page lowers the offset by one spacing, so it is normally
	/// zero or negative.
	/// </summary>
	public static float TouchX = 0.0f;
	/// <summary>
	/// Holds 1 when the last drag moved the pointer left and -1 when it moved right. DoUpdate uses
	/// it to choose which page to snap to.
	/// </summary>
	public static float TouchXAccel = 0.0f;
	public static float lastDistance = 0.0f;
	public static bool Holding = false;
	/// <summary>
	/// Seconds the button has been held. A drag starts after 0.05 seconds, and a release counts as
	/// a tap only below 1 second.
	/// </summary>
	public static float HoldCounter = 0.0f;

	public static float TimeStarted = 0.0f;

	protected bool introFramesShown = false;

	protected bool Dragged = false;

	protected float startTime = 0.0f;

	protected Vector2 mouseDown;
	protected Vector2 mouseUp;
	protected Vector2 mouseHold;
	protected bool mouseDownLastFrame = false;
	protected bool mouseDownThisFrame = false;



	public static int Setup()
	{
		Material mTallyBG = Resources.Load("GUI/Materials/Backgrounds/mTallyBG") as Material;
		Material mMediaAtlas = Resources.Load("GUI/Materials/Generic/mMediaAtlas") as Material;
		Material mTitleAtlas = Resources.Load("GUI/Materials/" + csGameManager.CurrentLanguage + "/mTitleAtlas_" + csGameManager.CurrentLanguage) as Material;

		int layer = SpriteCollection.AddLayer();
		
		BG = new Sprite(mTallyBG);
		SpriteCollection.PushBack(layer,BG);
		BG.TexturePosition = new Rect(0, 0, 1024, 1024);
		
		BGBottomStretch = new Sprite(mTitleAtlas);
		SpriteCollection.PushBack(layer,BGBottomStretch);
		BGBottomStretch.TexturePosition = new Rect(GUIAtlas.TitleAtlas_GRAPHIC_FrameCenter);
		
		BGTopStretch = new Sprite(mTitleAtlas);
		SpriteCollection.PushBack(layer,BGTopStretch);
		BGTopStretch.TexturePosition = new Rect(GUIAtlas.TitleAtlas_GRAPHIC_FrameCenter);
		
		BGBottom = new Sprite(mTitleAtlas);
		SpriteCollection.PushBack(layer,BGBottom);
		BGBottom.TexturePosition = new Rect(GUIAtlas.TitleAtlas_GRAPHIC_FrameBottom);
		
		BGTop = new Sprite(mTitleAtlas);
		SpriteCollection.PushBack(layer,BGTop);
		BGTop.TexturePosition = new Rect(GUIAtlas.TitleAtlas_GRAPHIC_FrameTop);
		
		MediaTitle = new Sprite(mTitleAtlas);
		SpriteCollection.PushBack(layer,MediaTitle);
		MediaTitle.TexturePosition = new Rect(GUIAtlas.TitleAtlas_TEXT_MediaTitle);

		Icons = new Dictionary<int, Sprite>();
		Locks = new Dictionary<int, Sprite>();
		Titles = new Dictionary<int, Sprite>();
		InactivePages = new Dictionary<int, Sprite>();
		Modals = new Dictionary<int, GUIPanel>();
		
		for (int i = 0; i < TotalPages; i++)
		{
			Sprite sIcon = new Sprite(mMediaAtlas);
			SpriteCollection.PushBack(layer,sIcon);
			sIcon.TexturePosition = GetRectForIcon(i + 1);
			Icons.Add(i, sIcon);
			
			// Entry 0 never gets a lock. Any other entry is locked unless its saved MC value,
			// keyed by index + 1, is 1. Modals and Locks always receive the same keys together.
			if (i != 0 && PreviewLabs.PlayerPrefs.GetInt("MC" + (i + 1)) != 1)
			{
				GUIPanel modal = new GUIPanel(layer, mTitleAtlas, GUIAtlas.TitleAtlas_9SLICE_Dimmer);
				modal.SetSize(new Vector2(318.0f * GUIAtlas.AspectMod.x, 206.0f * GUIAtlas.AspectMod.y));
				Modals.Add(i, modal);

				Sprite lock1 = new Sprite(mTitleAtlas);
				SpriteCollection.PushBack(layer,lock1);
				lock1.TexturePosition = new Rect(GUIAtlas.TitleAtlas_GRAPHIC_MediaLock);
				Locks.Add(i, lock1);
			}


			Sprite sTitle = new Sprite(mTitleAtlas);
			SpriteCollection.PushBack(layer,sTitle);
			sTitle.TexturePosition = new Rect(GetRectForTitle(i + 1));
			Titles.Add(i, sTitle);

			Sprite sInactivePage = new Sprite(mTitleAtlas);
			SpriteCollection.PushBack(layer,sInactivePage);
			sInactivePage.TexturePosition = new Rect(GUIAtlas.TitleAtlas_GRAPHIC_PageDotBlack);
			InactivePages.Add(i, sInactivePage);
		}
		


		ButtonBack = new Sprite(mTitleAtlas);
		SpriteCollection.PushBack(layer,ButtonBack);
		ButtonBack.TexturePosition = new Rect(GUIAtlas.TitleAtlas_GRAPHIC_BackButton);

		ImgActivePage = new Sprite(mTitleAtlas);
		SpriteCollection.PushBack(layer,ImgActivePage);
		ImgActivePage.TexturePosition = new Rect(GUIAtlas.TitleAtlas_GRAPHIC_PageDotLight);
		
		TimeStarted = Time.time;

		// TouchX keeps its value from the last visit, so the active page is recomputed from it;
		// ResetPositions is what returns the carousel to page 0.
		activePage = Mathf.Round(Mathf.Abs(TouchX) / (Screen.width * dMod));
		Holding = false;

		Redraw(Screen.width, Screen.height);
		return layer;
	}
	
	public static void Redraw(int screenWidth, int screenHeight)
	{
		float w = screenWidth;
		float h = screenHeight;
		float halfW = w * 0.5f;
		float aX = GUIAtlas.AspectMod.x;
		float aY = GUIAtlas.AspectMod.y;
		
		BG.ScreenPosition = new Rect(0, 0, screenWidth, screenHeight);
		// The top and bottom frame pieces start outside the screen, above y = 0 and below y = h.
		// The 40-unit and 30-unit stretch strips lie just beyond them, ready for
		// HandleIntroAnimations to slide in.
		BGTopStretch.ScreenPosition = new Rect(0, (40.0f + GUIAtlas.TitleAtlas_GRAPHIC_FrameTop.height) * -aY, w, 40.0f * GUIAtlas.AspectMod.y);
		BGBottomStretch.ScreenPosition = new Rect(0, h + GUIAtlas.TitleAtlas_GRAPHIC_FrameBottom.height * aY, w, 30.0f * aY);
		BGTop.ScreenPosition = new Rect(0, GUIAtlas.TitleAtlas_GRAPHIC_FrameTop.height * -aY, w, GUIAtlas.TitleAtlas_GRAPHIC_FrameTop.height * aY);
		BGBottom.ScreenPosition = new Rect(0, h, w, GUIAtlas.TitleAtlas_GRAPHIC_FrameBottom.height * aY);
		MediaTitle.ScreenPosition = new Rect(halfW - (MediaTitle.TexturePosition.width * 0.5f) * aX, 25.0f * aY, MediaTitle.TexturePosition.width * aX, MediaTitle.TexturePosition.height * aY);
		ButtonBack.ScreenPosition = new Rect((70 - ButtonBack.TexturePosition.width * 0.5f) * aX, h - (70 + ButtonBack.TexturePosition.height * 0.5f) * aY, ButtonBack.TexturePosition.width * aX, ButtonBack.TexturePosition.height * aY);
		
		UpdateIcons ();
	}
	
	public static void UpdateIcons ()
	{
		float w = Screen.width;
		// Page i is centred at TouchX + spacing * i + halfW. With a 1000-pixel screen and TouchX =
		// -620, page 1 sits at 500, the centre, and page 0 at -120.
		float spacing = w * dMod;
		
		float h = Screen.height;
		float halfW = w * 0.5f;
		float halfH = h * 0.5f;
		float aX = GUIAtlas.AspectMod.x;
		float aY = GUIAtlas.AspectMod.y;
		
		for (int i = 0; i < TotalPages; i++)
		{
			Titles[i].ScreenPosition = new Rect(
			    TouchX + spacing * i + halfW - Titles[i].TexturePosition.width * aX * 0.5f,
			    halfH - (Titles[i].TexturePosition.height * 0.5f + 115.0f) * aY,
			    Titles[i].TexturePosition.width * aX,
			    Titles[i].TexturePosition.height * aY);
			
			Icons[i].ScreenPosition = new Rect(
			    TouchX + spacing * i + halfW - Icons[i].TexturePosition.width * aX * 0.5f,
			    halfH - (Icons[i].TexturePosition.height - 45.0f) * aY * 0.5f,
			    Icons[i].TexturePosition.width * aX,
			    Icons[i].TexturePosition.height * aY);
			
			// Locks is indexed whenever Modals has the key, which holds because Setup adds both
			// for the same entries.
			if (Modals.ContainsKey(i))
			{
				Modals[i].SetPosition(new Vector2(
				    TouchX + spacing * i + halfW - 1 * aX,
				    halfH + 23.0f * aY));
				
				Locks[i].ScreenPosition = new Rect(
				    TouchX + spacing * i + halfW - Locks[i].TexturePosition.width * aX * 0.5f,
				    halfH - (Locks[i].TexturePosition.height - 45.0f) * aY * 0.5f,
				    Locks[i].TexturePosition.width * aX,
				    Locks[i].TexturePosition.height * aY);
			}
			
			// Dots are 40 scaled units apart and 24 wide, shifted left by 12 so each one is
			// centred on its slot.
			InactivePages[i].ScreenPosition = new Rect(halfW - (i + 1.0f - TotalPages * 0.5f - 0.5f) * 40.0f * aX - 12.0f * aX, halfH + 220.0f * GUIAtlas.AspectY, 24.0f * aX, 24.0f * aY);

			// Opacity falls with the page's distance from the screen centre, measured in screen
			// widths. For page 0 at TouchX = -620 on a 1000-pixel screen, 1 - 0.62 * 1.5 = 0.07,
			// which is raised to the 0.2 floor; the centred page gets 1.
			float opacity = 1.0f - Mathf.Abs((spacing * i + TouchX) / Screen.width) * 1.5f;

			if (opacity < 0.2f)
			{
				opacity = 0.2f;
			}
			
			Titles[i].Alpha = opacity;
			Icons[i].Alpha = opacity;

			if (Modals.ContainsKey(i))
			{
				Modals[i].SetAlpha(opacity);
				Locks[i].Alpha = opacity;
			}
		}

		ImgActivePage.ScreenPosition = new Rect(halfW - (TotalPages * 0.5f - activePage - 0.5f) * 40.0f * aX - 12.0f * aX, halfH + 220.0f * GUIAtlas.AspectY, 24.0f * aX, 24.0f * aY);
	}

	public static void Close()
	{
		csGameManager.TrackEvent("Time Logged In Media Menu", Time.time - TimeStarted, true);
	}

	/// <summary>
	/// Takes effect on the next Setup, which derives activePage from TouchX.
	/// </summary>
	public static void ResetPositions()
	{
		activePage = 0;
		TouchX = 0;
	}
	
	void Awake()
	{
		// Zero marks the intro start time as unset; HandleIntroAnimations fills it in on its first
		// call.
		startTime = 0;
		StartCoroutine(CoroutineUpdate());
	}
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
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			csGameManager.DisplayMenu("StartMenu");
			return;
		}
		
		if (Input.GetKeyDown(KeyCode.Menu))
		{
			return;
		}

		float w = Screen.width * dMod;
		
		float touchDist = 0;
		
		if (touchDist != 0)
		{
			TouchX -= touchDist;
			
			if (TouchX > w * 0.48f)
			{
				TouchX = w * 0.48f;
			}
			
			if(TouchX < (TotalPages - 0.52f) * w * -1)
			{
				TouchX = (TotalPages - 0.52f) * w * -1;
			}
			
			if(touchDist > 0)
			{
				TouchXAccel = 1;
			}
			else if (touchDist < 0)
			{
				TouchXAccel = -1;
			}

			Holding = true;
		}
		else
		{
			Holding = false;
			mouseDownThisFrame = Input.GetKey(KeyCode.Mouse0);
			DoClick();
			mouseDownLastFrame = mouseDownThisFrame;
		}
		
		// This is the remainder of the scroll past the last whole page. C# % keeps the sign of
		// -TouchX, so the value is negative when TouchX is above zero, which pulls the carousel
		// back toward page 0. With w = 620 and TouchX = -700, distance is 80, and TouchX eases
		// back to -620.
		float distance = -TouchX % w;
		
		// A leftward drag more than 20% into a page makes distance negative so the carousel moves
		// on to the next page, unless it is already at the last one. With TouchX = -800, distance
		// 180 becomes -440, aiming at -1240.
		if (distance > w * 0.2f && TouchXAccel > 0 && TouchX > (TotalPages - 1) * -w)
		{
			distance = (w - (distance)) * -1;
		}
		
		// A rightward drag that has come back less than 20% of a page, leaving a remainder above
		// 80%, likewise aims at the higher page.
		if (distance > w * 0.8f && TouchXAccel < 0)
		{
			distance = (w - (distance)) * -1;
		}
		
		activePage = Mathf.Round(Mathf.Abs(TouchX) / w);
		
		if (!Holding)
		{
			// Each frame covers 5 * deltaTime of the remaining distance, an exponential ease of
			// about 8% per frame at 60 fps.
			TouchX += distance * Time.deltaTime * 5;
			
			if (Mathf.Abs(distance) < 1.0f)
			{
				// Under one pixel from the target, TouchX is rounded to an exact multiple of the
				// spacing. This makes the remainder zero, so the layout stops changing.
				TouchX = Mathf.Round(TouchX / w) * w;
			}
		}
		
		// Layout is redone only while dragging or while the remainder still changes, so a settled
		// carousel is not moved every frame.
		if (Holding || distance != lastDistance)
		{
			UpdateIcons();
		}
		
		lastDistance = distance;
	}

	//TOUCH INPUT
	public void DoClick()
	{
		float x = Input.mousePosition.x;
		float y = Screen.height - Input.mousePosition.y;

		if(!mouseDownLastFrame && mouseDownThisFrame){
			mouseHold = new Vector2(x, y);
			mouseDown = new Vector2(x, y);
			
		}

		// This release branch runs before the held branch below resets HoldCounter, so the tap
		// check still sees the full hold time.
		if(mouseDownLastFrame && !mouseDownThisFrame){
			mouseUp = new Vector2(x, y);
			
			if(HoldCounter < 1)
			{
				if (!Dragged)
				{
					// Only the centred page opens, and only if both the press and the release land
					// inside its thumbnail and its saved MC value is 1. MediaID is set as index +
					// 1.
					int aPage = (int)Mathf.Round(activePage);
					
					if (Icons[aPage].ScreenPosition.Contains(mouseDown))
					{
						if (Icons[aPage].ScreenPosition.Contains(mouseUp) && PreviewLabs.PlayerPrefs.GetInt("MC" + (aPage + 1)) == 1)
						{
							if (aPage == 0)
							{
								csGameManager.IsMediaCutscene = true; 
								csGameManager.LoadCutScene("csGameManager_Intro.mp4");
							}
							else if (aPage == 11)
							{
								csGameManager.IsMediaCutscene = true;
								csGameManager.LoadCutScene("csGameManager_Outro_" + csGameManager.CurrentLanguage + ".mp4");
							}
							else
							{
								csGameManager.MediaID = aPage + 1;
								csGameManager.DisplayMenu("MediaViewer");
							}
						}
					}
				}
				Dragged = false;
			}
			
			// The back button also needs both press and release inside it, and it is checked on
			// every release whatever the hold time.
			if (ButtonBack.ScreenPosition.Contains(mouseDown))
			{
				if (ButtonBack.ScreenPosition.Contains(mouseUp))
				{
					StartCoroutine("BackHit");
				}
			}
		}

		if(mouseDownLastFrame && mouseDownThisFrame){
			
			if (HoldCounter > 0.05f)
			{
				float spacing = Screen.width * dMod;
				// mouseHold is overwritten at the end of every call, so this is the pointer's
				// horizontal movement since the last frame, and the carousel follows it pixel for
				// pixel.
				float distanceX = mouseHold.x - x;
				TouchX -= distanceX;
				
				if (TouchX > spacing * 0.48f)
				{
					TouchX = spacing * 0.48f;
				}
				
				// TouchX stays within 0.48 of a page beyond either end. With w = 620 and 11 pages,
				// that range is -6497.6 to 297.6.
				if(TouchX < (TotalPages - 0.52f) * spacing * -1)
				{
					TouchX = (TotalPages - 0.52f) * spacing * -1;
				}
				
				if(distanceX > 0)
				{
					TouchXAccel = 1;
				}
				else if (distanceX < 0)
				{
					TouchXAccel = -1;
				}

				Holding = true;
			}
			
			HoldCounter += Time.deltaTime;
		}
		else
		{
			// Any frame without the button held both now and in the previous frame ends the hold,
			// so the next press counts from zero.
			HoldCounter = 0.0f;
			Holding = false;
		}
		
		mouseHold = new Vector2(x,y);
	}

	IEnumerator BackHit()
	{
		// The press animation and click sound get 0.4 seconds to show before the menu changes.
		SelrolinGUIInterpolation.InterpolateGUI(ButtonBack, SelrolinGUIInterpolation.ModTypes.SCALE, SelrolinGUIInterpolation.InterpolationTypes.SHORTTHUMP, new Vector3(1f,0f,0f), new Vector3(1.0f,0.0f,0.0f), 2.0f);
		
		csGameManager.PlaySound(csGameManager.sClick, Vector3.zero);
		yield return new WaitForSeconds(0.4f);
		csGameManager.DisplayMenu("StartMenu");
	}

	public void HandleIntroAnimations()
	{
		if (startTime == 0)
		{
			// realtimeSinceStartup ignores Time.timeScale, so the intro timing holds even when
			// game time is scaled.
			startTime = Time.realtimeSinceStartup;
		}
		
		float elapsed = Time.realtimeSinceStartup - startTime;
		
		if (elapsed > 0.1f && !introFramesShown)
		{
			// The flag makes the four frame pieces slide only once. Each moves over 0.2 seconds by
			// the frame height plus its 40-unit or 30-unit strip.
			introFramesShown = true;
			
			SelrolinGUIInterpolation.InterpolateGUI(BGTopStretch, SelrolinGUIInterpolation.ModTypes.POSITION, SelrolinGUIInterpolation.InterpolationTypes.EASEOUT, new Vector3(0,0,0), new Vector3(0, (GUIAtlas.TitleAtlas_GRAPHIC_FrameTop.height + 40.0f) * GUIAtlas.AspectMod.y,0), 0.2f);
			SelrolinGUIInterpolation.InterpolateGUI(BGBottomStretch, SelrolinGUIInterpolation.ModTypes.POSITION, SelrolinGUIInterpolation.InterpolationTypes.EASEOUT, new Vector3(0,0,0), new Vector3(0, -(GUIAtlas.TitleAtlas_GRAPHIC_FrameBottom.height + 30.0f) * GUIAtlas.AspectMod.y,0), 0.2f);
			SelrolinGUIInterpolation.InterpolateGUI(BGTop, SelrolinGUIInterpolation.ModTypes.POSITION, SelrolinGUIInterpolation.InterpolationTypes.EASEOUT, new Vector3(0,0,0), new Vector3(0, (GUIAtlas.TitleAtlas_GRAPHIC_FrameTop.height + 40.0f) * GUIAtlas.AspectMod.y,0), 0.2f);
			SelrolinGUIInterpolation.InterpolateGUI(BGBottom, SelrolinGUIInterpolation.ModTypes.POSITION, SelrolinGUIInterpolation.InterpolationTypes.EASEOUT, new Vector3(0,0,0), new Vector3(0, (GUIAtlas.TitleAtlas_GRAPHIC_FrameBottom.height + 30.0f) * -GUIAtlas.AspectMod.y,0), 0.2f);
		}
		
	}

	public static Rect GetRectForIcon(int id)
	{
		// Maps a 1-based id to its thumbnail rectangle. Ids outside 1 to 12 fall back to the intro
		// thumbnail.
		switch (id)
		{
	 		case 1: return new Rect(GUIAtlas.MediaAtlas_GRAPHIC_IntroVideoThumbnail);
	 		case 2: return new Rect(GUIAtlas.MediaAtlas_GRAPHIC_PrologueThumbnail);
	 		case 3: return new Rect(GUIAtlas.MediaAtlas_GRAPHIC_C1P1Thumbnail);
	 		case 4: return new Rect(GUIAtlas.MediaAtlas_GRAPHIC_C1P2Thumbnail);
	 		case 5: return new Rect(GUIAtlas.MediaAtlas_GRAPHIC_C1P3Thumbnail);
	 		case 6: return new Rect(GUIAtlas.MediaAtlas_GRAPHIC_C2P1Thumbnail);
	 		case 7: return new Rect(GUIAtlas.MediaAtlas_GRAPHIC_C2P2Thumbnail);
	 		case 8: return new Rect(GUIAtlas.MediaAtlas_GRAPHIC_C2P3Thumbnail);
	 		case 9: return new Rect(GUIAtlas.MediaAtlas_GRAPHIC_C3P1Thumbnail);
	 		case 10: return new Rect(GUIAtlas.MediaAtlas_GRAPHIC_C3P2Thumbnail);
	 		case 11: return new Rect(GUIAtlas.MediaAtlas_GRAPHIC_C3P3Thumbnail);
	 		case 12: return new Rect(GUIAtlas.MediaAtlas_GRAPHIC_OutroVideoThumbnail);
		}
		
		return new Rect(GUIAtlas.MediaAtlas_GRAPHIC_IntroVideoThumbnail);
	}
	
	public static Rect GetRectForTitle(int id)
	{
		// Uses the same 1-based ids as GetRectForIcon. Ids outside 1 to 12 give an empty
		// rectangle.
		switch (id)
		{
	 		case 1: return GUIAtlas.TitleAtlas_TEXT_IntroVideo;
	 		case 2: return GUIAtlas.TitleAtlas_TEXT_CritterConfinement;
	 		case 3: return GUIAtlas.TitleAtlas_TEXT_CrackInTheWall;
	 		case 4: return GUIAtlas.TitleAtlas_TEXT_CritterChemistry;
	 		case 5: return GUIAtlas.TitleAtlas_TEXT_TheHorror;
	 		case 6: return GUIAtlas.TitleAtlas_TEXT_OldSwitcheroo;
	 		case 7: return GUIAtlas.TitleAtlas_TEXT_CritterConveyor;
	 		case 8: return GUIAtlas.TitleAtlas_TEXT_SnackTime;
	 		case 9: return GUIAtlas.TitleAtlas_TEXT_CritterCaper;
	 		case 10: return GUIAtlas.TitleAtlas_TEXT_PerfectDisguise;
	 		case 11: return GUIAtlas.TitleAtlas_TEXT_GreatEscape;
	 		case 12: return GUIAtlas.TitleAtlas_TEXT_OutroVideo;
		}
		
		return new Rect(0,0,0,0);
	}
}
