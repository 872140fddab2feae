/*
 * Shows one horizontal strip of a comic atlas, chosen by the current media ID, between frame bars
 * that start off-screen and slide in or out on a tap. All sprites and pan/zoom state are static
 * fields: Setup fills them and returns the sprite layer, Redraw lays them out, and UpdateImage
 * places the comic from TouchX, TouchY and ZoomLevel. Setup must run before the component's frame
 * loop, because DoUpdate and Redraw use the static sprites and the cached ax and ay. Each frame,
 * two touches change the zoom, while a single-pointer drag feeds TouchXAccel, which DoUpdate
 * drains into TouchX. A release that was not a drag either triggers the back button or toggles the
 * bars.
 */
using UnityEngine;
using System.Collections;

public class MediaViewer : MonoBehaviour
{

	public static Sprite BG;
	public static Sprite BGTop;
	public static Sprite BGBottom;
	public static Sprite BGTopStretch;
	public static Sprite BGBottomStretch;
	public static Sprite ButtonBack;

	public static Sprite Image;
	public static Sprite Loading;
	public static Sprite LoadingBG;

	public static Sprite Title;
	
	protected bool introDelayPassed = false;

	/// <summary>
	/// TouchX and TouchY offset the comic from the screen centre in pixels. TouchXAccel is drag
	/// distance that has not yet been applied to TouchX; DoUpdate drains it over later frames.
	/// </summary>
	public static float TouchX;
	public static float TouchY;
	public static float TouchXAccel;
	public static float TouchYAccel;
	/// <summary>
	/// Set in Setup and read by Close to log the seconds spent on this screen.
	/// </summary>
	public static float TimeStarted;

	/// <summary>
	/// True while the bars have been slid onto the screen. LoadBars and UnloadBars check it so that
	/// repeated calls never stack their offsets.
	/// </summary>
	public static bool BarsLoaded = false;
	public static float ZoomLevel = 1.0f;
	/// <summary>
	/// TH and BH are the heights of the top and bottom stretch strips before scaling by
	/// GUIAtlas.AspectMod.y.
	/// </summary>
	public static float TH = 65.0f;
	public static float BH = 50.0f;

	/// <summary>
	/// Zero means not yet stamped; HandleIntroAnimations sets it on its first call.
	/// </summary>
	protected float startTime = 0.0f;

	public static int Setup()
	{
		int layer = SpriteCollection.AddLayer();

		Material mTitleAtlas = Resources.Load("GUI/Materials/" + csGameManager.CurrentLanguage + "/mTitleAtlas_" + csGameManager.CurrentLanguage) as Material;
		// Cached before any layout, because Redraw and UpdateImage read ax and ay; until this runs
		// they are zero and give zero-size sprites.
		ax = GUIAtlas.AspectMod.x;
		ay = GUIAtlas.AspectMod.y;
		//. Set up sprites
		BG = new Sprite (mTitleAtlas);
		SpriteCollection.PushBack (layer, BG);
		BG.TexturePosition = new Rect (GUIAtlas.TitleAtlas_GRAPHIC_BlackSpace);
		
		
		Material image = null;
		Rect imageRect = new Rect(0.0f, 0.0f, 0.0f, 0.0f);
		// Each comic atlas is 1024 wide and split into three horizontal strips starting at y 0,
		// 343 and 683. For example, IDs 2, 5 and 4 take the top, middle and bottom strips of
		// mComic2. Any other ID, including 1, falls back to the top strip of mComic1.
		switch(csGameManager.MediaID)
		{
			case 3:
				image = Resources.Load("MotionComics/mComic1") as Material;
				imageRect = new Rect(0.0f, 0.0f, 1024.0f, 342.0f);
			break;
			case 2:
				image = Resources.Load("MotionComics/mComic2") as Material;
				imageRect = new Rect(0.0f, 0.0f, 1024.0f, 342.0f);
			break;
			case 5:
				image = Resources.Load("MotionComics/mComic2") as Material;
				imageRect = new Rect(0.0f, 343.0f, 1024.0f, 338.0f);
			break;
			case 4:
				image = Resources.Load("MotionComics/mComic2") as Material;
				imageRect = new Rect(0.0f, 683.0f, 1024.0f, 341.0f);
			break;
			case 6:
				image = Resources.Load("MotionComics/mComic3") as Material;
				imageRect = new Rect(0.0f, 0.0f, 1024.0f, 342.0f);
			break;
			case 7:
				image = Resources.Load("MotionComics/mComic3") as Material;
				imageRect = new Rect(0.0f, 343.0f, 1024.0f, 338.0f);
			break;
			case 8:
				image = Resources.Load("MotionComics/mComic3") as Material;
				imageRect = new Rect(0.0f, 683.0f, 1024.0f, 341.0f);
			break;
			case 9:
				image = Resources.Load("MotionComics/mComic4") as Material;
				imageRect = new Rect(0.0f, 0.0f, 1024.0f, 342.0f);
			break;
			case 10:
				image = Resources.Load("MotionComics/mComic4") as Material;
				imageRect = new Rect(0.0f, 343.0f, 1024.0f, 338.0f);
			break;
			case 11:
				image = Resources.Load("MotionComics/mComic4") as Material;
				imageRect = new Rect(0.0f, 683.0f, 1024.0f, 341.0f);
			break;
			default:
				image = Resources.Load("MotionComics/mComic1") as Material;
				imageRect = new Rect(0.0f, 0.0f, 1024.0f, 342.0f);
			break;
		}
		
		Image = new Sprite (image);
		SpriteCollection.PushBack (layer, Image);
		Image.TexturePosition = imageRect;

		BGBottomStretch = new Sprite (mTitleAtlas);
		SpriteCollection.PushBack (layer, BGBottomStretch);
		BGBottomStretch.TexturePosition = new Rect (GUIAtlas.TitleAtlas_GRAPHIC_FrameCenter);
		BGTopStretch = new Sprite (mTitleAtlas);
		SpriteCollection.PushBack (layer, BGTopStretch);
		BGTopStretch.TexturePosition = new Rect (GUIAtlas.TitleAtlas_GRAPHIC_FrameCenter);
		BGBottom = new Sprite (mTitleAtlas);
		SpriteCollection.PushBack (layer, BGBottom);
		BGBottom.TexturePosition = new Rect (GUIAtlas.TitleAtlas_GRAPHIC_FrameBottom);
		BGTop = new Sprite (mTitleAtlas);
		SpriteCollection.PushBack (layer, BGTop);
		BGTop.TexturePosition = new Rect (GUIAtlas.TitleAtlas_GRAPHIC_FrameTop);
		Title = new Sprite (mTitleAtlas);
		SpriteCollection.PushBack (layer, Title);
		Title.TexturePosition = new Rect (MediaMenu.GetRectForTitle(csGameManager.MediaID));
		ButtonBack = new Sprite (mTitleAtlas);
		SpriteCollection.PushBack (layer, ButtonBack);
		ButtonBack.TexturePosition = new Rect (GUIAtlas.TitleAtlas_GRAPHIC_BackButton);
		
		
		// Pan and zoom are static, so they are reset here so that every visit starts centred at
		// zoom 1.
		TouchX = 0.0f;
		TouchY = 0.0f;
		TouchXAccel = 0.0f;
		TouchYAccel = 0.0f;
		ZoomLevel = 1.0f;

		TimeStarted = Time.time;

		// The bars start hidden; Redraw places them just outside the screen edges.
		BarsLoaded = false;

		Redraw (Screen.width, Screen.height);

		return layer;
	}

	/// <summary>
	/// Uses top-down pixel coordinates. BGTop ends exactly at y 0 and BGTopStretch sits TH higher;
	/// BGBottom starts at the screen height and BGBottomStretch sits below it. For example, with a
	/// frame-top height of 100 and ay of 1, BGTop spans -100..0 and BGTopStretch spans -165..-100.
	/// </summary>
	public static void Redraw(int screenWidth, int screenHeight)
	{
		float sw = screenWidth;
		float sh = screenHeight;
		float w2 = sw * 0.5f;
		
		BG.ScreenPosition = new Rect (0.0f,
		                              0.0f,
		                              screenWidth,
		                              screenHeight);
		
		BGTopStretch.ScreenPosition = new Rect (0.0f,
		                                        (TH + GUIAtlas.TitleAtlas_GRAPHIC_FrameTop.height) * -GUIAtlas.AspectMod.y,
		                                        sw,
		                                        TH * GUIAtlas.AspectMod.y);
		BGBottomStretch.ScreenPosition = new Rect (0.0f,
		                                           sh + (GUIAtlas.TitleAtlas_GRAPHIC_FrameBottom.height * GUIAtlas.AspectMod.y),
		                                           sw,
		                                           BH * GUIAtlas.AspectMod.y);
		
		BGTop.ScreenPosition = new Rect (0.0f,
		                                 GUIAtlas.TitleAtlas_GRAPHIC_FrameTop.height * -GUIAtlas.AspectMod.y,
		                                 sw,
		                                 GUIAtlas.TitleAtlas_GRAPHIC_FrameTop.height * GUIAtlas.AspectMod.y);
		BGBottom.ScreenPosition = new Rect (0.0f,
		                                    sh,
		                                    sw,
		                                    GUIAtlas.TitleAtlas_GRAPHIC_FrameBottom.height * GUIAtlas.AspectMod.y);
		
		Title.ScreenPosition = new Rect (w2 - (Title.TexturePosition.width * 0.5f) * GUIAtlas.AspectMod.x,
		                                 (-40.0f - (Title.TexturePosition.height * 0.5f)) * GUIAtlas.AspectMod.y,
		                                 Title.TexturePosition.width * GUIAtlas.AspectMod.x,
		                                 Title.TexturePosition.height * GUIAtlas.AspectMod.y);

		// Centred 70 units from the left and 70 units below the bottom edge, so it stays hidden
		// until LoadBars lifts it by 140.
		ButtonBack.ScreenPosition = new Rect ((70.0f - ButtonBack.TexturePosition.width * 0.5f) * ax,
		                                      sh + ((70.0f - ButtonBack.TexturePosition.height * 0.5f) * ay),
		                                      ButtonBack.TexturePosition.width * GUIAtlas.AspectMod.x,
		                                      ButtonBack.TexturePosition.height * GUIAtlas.AspectMod.y);
		// Called last so the comic is placed with the current ax, ay, pan and zoom.
		UpdateImage();
	}

	/// <summary>
	/// Example with a 1280x720 screen, ax and ay of 1, a 1024x342 strip, no pan and zoom 1: x = 640
	/// - 512 = 128 and y = 360 - 171 = 189. At zoom 1.5, y becomes 360 - 256.5 = 103.5, while x is
	/// unchanged.
	/// </summary>
	public static void UpdateImage()
	{
		float h2 = Screen.height * 0.5f;
		float w2 = Screen.width * 0.5f;
		Image.ScreenPosition = new Rect (w2 + TouchX - ((Image.TexturePosition.width * 0.5f) * ax), 
		                                 h2 + TouchY - ((Image.TexturePosition.height * 0.5f) * ZoomLevel * ay),
		                                 Image.TexturePosition.width * ax , 
		                                 Image.TexturePosition.height * ay);
		Image.Scale = ZoomLevel;
	}

	/// <summary>
	/// Copies of GUIAtlas.AspectMod taken in Setup.
	/// </summary>
	public static float ax = 0.0f;
	public static float ay = 0.0f;

	/// <summary>
	/// Every move lasts 0.2 s with ease-out, and each offset is the negation of the matching one in
	/// UnloadBars. With these offsets, BGTopStretch goes from -(FrameTop.height + TH)·ay to 0, and
	/// BGTop ends at TH·ay, directly below it. The bottom bars mirror this.
	/// </summary>
	public static void LoadBars()
	{
		if(!BarsLoaded)
		{
			// Set before the animations start, so a second call in the same state does nothing.
			BarsLoaded = true;
			SelrolinGUIInterpolation.InterpolateGUI(Title, SelrolinGUIInterpolation.ModTypes.POSITION, SelrolinGUIInterpolation.InterpolationTypes.EASEOUT, new Vector3(0.0f, (0.0f), 0.0f), new Vector3(0.0f, (80.0f) * GUIAtlas.AspectMod.y, 0.0f), 0.2f);
			SelrolinGUIInterpolation.InterpolateGUI(ButtonBack, SelrolinGUIInterpolation.ModTypes.POSITION, SelrolinGUIInterpolation.InterpolationTypes.EASEOUT, new Vector3(0.0f, (0.0f), 0.0f), new Vector3(0.0f, (-140.0f) * GUIAtlas.AspectMod.y, 0.0f), 0.2f);
			
			SelrolinGUIInterpolation.InterpolateGUI(BGTopStretch, SelrolinGUIInterpolation.ModTypes.POSITION, SelrolinGUIInterpolation.InterpolationTypes.EASEOUT, new Vector3(0.0f, (0.0f), 0.0f), new Vector3(0.0f, ((GUIAtlas.TitleAtlas_GRAPHIC_FrameTop.height + TH)) * GUIAtlas.AspectMod.y, 0.0f), 0.2f);
			SelrolinGUIInterpolation.InterpolateGUI(BGBottomStretch, SelrolinGUIInterpolation.ModTypes.POSITION, SelrolinGUIInterpolation.InterpolationTypes.EASEOUT, new Vector3(0.0f, (0.0f), 0.0f), new Vector3(0.0f, (-(GUIAtlas.TitleAtlas_GRAPHIC_FrameBottom.height + BH)) * GUIAtlas.AspectMod.y, 0.0f), 0.2f);
			
			SelrolinGUIInterpolation.InterpolateGUI(BGTop, SelrolinGUIInterpolation.ModTypes.POSITION, SelrolinGUIInterpolation.InterpolationTypes.EASEOUT, new Vector3(0.0f, (0.0f), 0.0f), new Vector3(0.0f, ((GUIAtlas.TitleAtlas_GRAPHIC_FrameTop.height + TH)) * GUIAtlas.AspectMod.y, 0.0f), 0.2f);
			SelrolinGUIInterpolation.InterpolateGUI(BGBottom, SelrolinGUIInterpolation.ModTypes.POSITION, SelrolinGUIInterpolation.InterpolationTypes.EASEOUT, new Vector3(0.0f, (0.0f), 0.0f), new Vector3(0.0f, ((GUIAtlas.TitleAtlas_GRAPHIC_FrameBottom.height + BH)) * -GUIAtlas.AspectMod.y, 0.0f), 0.2f);
		}
	}
	
	public static void UnloadBars()
	{
		if(BarsLoaded)
		{
			BarsLoaded = false;
			SelrolinGUIInterpolation.InterpolateGUI(Title, SelrolinGUIInterpolation.ModTypes.POSITION, SelrolinGUIInterpolation.InterpolationTypes.EASEOUT, new Vector3(0.0f, (0.0f), 0.0f), new Vector3(0.0f, (-80.0f) * GUIAtlas.AspectMod.y, 0.0f), 0.2f);
			SelrolinGUIInterpolation.InterpolateGUI(ButtonBack, SelrolinGUIInterpolation.ModTypes.POSITION, SelrolinGUIInterpolation.InterpolationTypes.EASEOUT, new Vector3(0.0f, (0.0f), 0.0f), new Vector3(0.0f, (140.0f) * GUIAtlas.AspectMod.y, 0.0f), 0.2f);
			
			SelrolinGUIInterpolation.InterpolateGUI(BGTopStretch, SelrolinGUIInterpolation.ModTypes.POSITION, SelrolinGUIInterpolation.InterpolationTypes.EASEOUT, new Vector3(0.0f, (0.0f), 0.0f), new Vector3(0.0f, ((GUIAtlas.TitleAtlas_GRAPHIC_FrameTop.height + TH)) * -GUIAtlas.AspectMod.y, 0.0f), 0.2f);
			// The two minus signs cancel, so this move is downward.
			SelrolinGUIInterpolation.InterpolateGUI(BGBottomStretch, SelrolinGUIInterpolation.ModTypes.POSITION, SelrolinGUIInterpolation.InterpolationTypes.EASEOUT, new Vector3(0.0f, (0.0f), 0.0f), new Vector3(0.0f, (-(GUIAtlas.TitleAtlas_GRAPHIC_FrameBottom.height + BH)) * -GUIAtlas.AspectMod.y, 0.0f), 0.2f);
			
			SelrolinGUIInterpolation.InterpolateGUI(BGTop, SelrolinGUIInterpolation.ModTypes.POSITION, SelrolinGUIInterpolation.InterpolationTypes.EASEOUT, new Vector3(0.0f, (0.0f), 0.0f), new Vector3(0.0f, ((GUIAtlas.TitleAtlas_GRAPHIC_FrameTop.height + TH)) * -GUIAtlas.AspectMod.y, 0.0f), 0.2f);
			SelrolinGUIInterpolation.InterpolateGUI(BGBottom, SelrolinGUIInterpolation.ModTypes.POSITION, SelrolinGUIInterpolation.InterpolationTypes.EASEOUT, new Vector3(0.0f, (0.0f), 0.0f), new Vector3(0.0f, ((GUIAtlas.TitleAtlas_GRAPHIC_FrameBottom.height + BH)) * GUIAtlas.AspectMod.y, 0.0f), 0.2f);
		}
	}

	/// <summary>
	/// Must be called by whatever leaves this screen; the value is measured from the TimeStarted
	/// stamp set in Setup.
	/// </summary>
	public static void Close()
	{
		csGameManager.TrackEvent("Time Logged In Media Menu", Time.time - TimeStarted, true);
	}
	
	/* Unity Functions */
	void Awake()
	{
		// Clearing this makes HandleIntroAnimations take a fresh timestamp.
		startTime = 0.0f;
		// Runs for as long as Unity keeps this object's coroutines alive; nothing in the loop
		// stops it.
		StartCoroutine(CoroutineUpdate());
	}
	
	IEnumerator CoroutineUpdate()
	{
		while(true)
		{
			// Input is handled after each frame has rendered, so changes show on the next frame.
			yield return new WaitForEndOfFrame();
			DoUpdate();
			HandleIntroAnimations();
		}
	}
	
	/// <summary>
	/// Marks the current press as a gesture, either a pinch or a drag with momentum, so that its
	/// release does not toggle the bars. DoClick clears it on every release.
	/// </summary>
	protected bool Dragged = false;

	void DoUpdate()
	{
		// The back key returns to the media menu straight away, without BackHit's animation and
		// sound and without calling Close here.
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			csGameManager.DisplayMenu("MediaMenu");
			return;
		}
		
		// Returning here skips the pinch, drag and momentum handling for this frame.
		if(Input.GetKeyDown(KeyCode.Menu))
		{
			return;
		}

		bool dirty = false;
		// Compares the squared finger distance now with the squared distance a frame ago. Example:
		// fingers 300 px apart, then 400 px apart, give 160000 - 90000 = 70000, and 70000 ×
		// 0.000005 adds 0.35 to the zoom. The result is clamped to 1..1.9.
		if (Input.touchCount > 1)
		{
            // Store both touches.
            Touch touchZero = Input.GetTouch(0);
            Touch touchOne = Input.GetTouch(1);
            
            // Find the magnitude of the vector (the distance) between the touches in each frame.
            Vector2 touchDelta = touchZero.position - touchOne.position;
            Vector2 prevTouchDelta = touchZero.position - touchZero.deltaPosition - (touchOne.position - touchOne.deltaPosition);
            float pinchAmount = (touchDelta.sqrMagnitude - prevTouchDelta.sqrMagnitude);
            
            ZoomLevel += pinchAmount * 0.000005f;
            
            if (ZoomLevel < 1.0f)
            	ZoomLevel = 1.0f;
            if (ZoomLevel > 1.9f)
            	ZoomLevel = 1.9f;

            // The vertical offset is derived from the zoom rather than dragged. For example, zoom
            // 1.5 on a strip 342 high with ay of 1 gives 85.5.
            TouchY = (ZoomLevel - 1.0f) * Image.TexturePosition.height * 0.5f * GUIAtlas.AspectMod.y;
            dirty = true;
            Dragged = true;
		} 
		else 
		{
			// Unity also reports a single touch as mouse button 0 by default, so one code path
			// handles both drag and tap.
			mouseDownThisFrame = Input.GetKey(KeyCode.Mouse0);
			DoClick();
			// Must come after DoClick, because DoClick detects press and release by comparing this
			// frame's flag with last frame's.
			mouseDownLastFrame = mouseDownThisFrame;
		}
		// Each frame moves TouchX by a share of the pending drag equal to 6·deltaTime. Example:
		// with 100 pending at 60 fps, 10 is applied and 90 remains. The total movement approaches
		// the full drag, and the image follows the finger's direction.
		if (TouchXAccel != 0.0f)
		{
			float friction = TouchXAccel * Time.deltaTime * 6.0f;
			TouchXAccel -= friction;
			TouchX -= friction;
			
			// At zoom 1, xm is 0, so there is no horizontal pan. At zoom 1.5 with a 1024-wide
			// image, TouchX is held within -256..256.
			float xm = (ZoomLevel - 1.0f) * Image.ScreenPosition.width * -(0.5f);
			
			if (TouchX < xm)
				TouchX = xm;
			if (TouchX > -xm)
				TouchX = -xm;
			
			dirty = true;

			// A step of more than one pixel counts as a drag, so the release that ends it will not
			// toggle the bars.
			if (Mathf.Abs(friction) > 1.0f)
				Dragged = true;
		}
		if(dirty)
		{
			dirty = false;
			UpdateImage();
		}
	}

	/// <summary>
	/// Converts the mouse y to top-down coordinates so it can be compared with ScreenPosition
	/// rectangles. The flags comparing last frame and this frame give the press and release edges.
	/// </summary>
	public void DoClick()
	{
		float mx = Input.mousePosition.x;
		float my = Screen.height - Input.mousePosition.y;
		if (!mouseDownLastFrame && mouseDownThisFrame)
		{
			mouseHold = new Vector2(mx, my);
			mouseDown = new Vector2(mx, my);
		} 

		if (mouseDownLastFrame && !mouseDownThisFrame)
		{
			mouseUp = new Vector2(mx, my);
			// The back button fires only if both the press and the release land on it.
			if(ButtonBack.ScreenPosition.Contains(mouseDown) && ButtonBack.ScreenPosition.Contains(mouseUp))
			{
				StartCoroutine("BackHit");
			} 
			else 
			{
				if (!Dragged) 
				{
					if (BarsLoaded) 
					{
						UnloadBars ();
					} 
					else 
					{
						LoadBars ();
					}
				}
			}
			// Cleared on every release, so the next tap starts as a plain tap.
			Dragged = false;
		}
		
		// While the pointer is held, each frame's horizontal movement is added to the pending
		// drag; dragging left gives a positive amount.
		if (mouseDownLastFrame && mouseDownThisFrame)
		{
			TouchXAccel += (mouseHold.x - mx);
		}
		// Updated every frame so that the next frame measures only the new movement.
		mouseHold = new Vector2(mx, my);
	}

	/// <summary>
	/// Plays a thump on the button and a click sound, then waits 0.4 s of scaled time before
	/// switching menus.
	/// </summary>
	IEnumerator BackHit()
	{
		SelrolinGUIInterpolation.InterpolateGUI(ButtonBack, SelrolinGUIInterpolation.ModTypes.SCALE, SelrolinGUIInterpolation.InterpolationTypes.SHORTTHUMP, new Vector3(1.0f, 0.0f, 0.0f), new Vector3(1.0f, 0.0f, 0.0f), 2.0f);
		csGameManager.PlaySound(csGameManager.sClick, Vector3.zero);
		yield return new WaitForSeconds(0.4f);
		csGameManager.DisplayMenu("MediaMenu");
	}

	/// <summary>
	/// Uses real time, so the time scale does not affect it; introDelayPassed is set once 0.1 s has
	/// passed since the first call.
	/// </summary>
	public void HandleIntroAnimations()
	{
		if(startTime == 0.0f)
			startTime = Time.realtimeSinceStartup;
		
		float timePassed = Time.realtimeSinceStartup - startTime;
		

		if(timePassed > 0.1f && !introDelayPassed)
		{
			introDelayPassed = true;
		}
	}
	
	/// <summary>
	/// Pointer positions in top-down screen pixels, written only by DoClick.
	/// </summary>
	protected Vector2 mouseDown;
	protected Vector2 mouseUp;
	protected Vector2 mouseHold;
	protected bool mouseDownLastFrame = false;
	protected bool mouseDownThisFrame = false;

	/// <summary>
	/// Maps media IDs 1 to 12 to title-text regions of the title atlas; any other ID gives an empty
	/// rectangle.
	/// </summary>
	public static Rect GetRectForTitle(int id)
	{
		switch(id)
		{
		case 1:
			return GUIAtlas.TitleAtlas_TEXT_IntroVideo;
		case 2:
			return GUIAtlas.TitleAtlas_TEXT_CritterConfinement;
		case 3:
			return GUIAtlas.TitleAtlas_TEXT_CrackInTheWall;
		case 4:
			return GUIAtlas.TitleAtlas_TEXT_TheHorror;
		case 5:
			return GUIAtlas.TitleAtlas_TEXT_CritterChemistry;
		case 6:
			return GUIAtlas.TitleAtlas_TEXT_OldSwitcheroo;
		case 7:
			return GUIAtlas.TitleAtlas_TEXT_CritterConveyor;
		case 8:
			return GUIAtlas.TitleAtlas_TEXT_SnackTime;
		case 9:
			return GUIAtlas.TitleAtlas_TEXT_CritterCaper;
		case 10:
			return GUIAtlas.TitleAtlas_TEXT_PerfectDisguise;
		case 11:
			return GUIAtlas.TitleAtlas_TEXT_GreatEscape;
		case 12:
			return GUIAtlas.TitleAtlas_TEXT_OutroVideo;
		default:
			return new Rect (0.0f, 0.0f, 0.0f, 0.0f);
		}
	}
}
