/*
 * Builds and runs the game's title screen. Setup loads the intro prefab, creates every button and
 * badge sprite from the current language's title atlas on a new sprite-collection layer, resets
 * the gear and badge state, and calls Redraw to place the sprites for the current screen. Once the
 * component wakes, a coroutine calls DoUpdate after every frame; it quits on Back, tracks the
 * primary button, hands press and release to DoClick, and fades the intro backdrop. Most state
 * sits in static fields shared by the static methods and the instance, so Setup must have built
 * the sprites before DoUpdate reaches DoClick. Close destroys the intro object and the snow
 * particle system.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Collections;

/// <summary>
/// A MonoBehaviour whose static fields hold the screen's sprites and flags, so the static Setup,
/// Redraw and Close share them with the instance's update coroutine.
/// </summary>
public class StartMenu : MonoBehaviour {
	
	/// <summary>
	/// Button sprites, all created by Setup and pushed onto the layer it returns; Redraw sizes and
	/// places only play, info, media and options, plus the backdrop.
	/// </summary>
	public static Sprite ButtonPlay;
	public static Sprite ButtonInfo;
	public static Sprite ButtonMedia;
	public static Sprite ButtonOptions;
	public static Sprite ButtonCrystal;
	public static Sprite ButtonGear;
	public static Sprite ButtonStore;
	
	/// <summary>
	/// AdExclamation and GearExclamation are badges cut from the same atlas region.
	/// </summary>
	public static Sprite AdExclamation;
	public static Sprite GearExclamation;
	public static Sprite NoMoreAds;
	
	public static Sprite StoreButton;
	
	public static List<Sprite> Particles;
	public static Sprite IntroBG;
	
	public static Sprite StartMenuBG = null;
	
	/// <summary>
	/// Set before Setup runs. When true, Setup adds a full-screen backdrop at alpha 1, and DoUpdate
	/// fades it and then clears this flag so the fade stops.
	/// </summary>
	public static bool UseIntroBG;
	
	/// <summary>
	/// Holds the instantiated intro prefab until Close destroys it.
	/// </summary>
	public static GameObject Intro;
	
	public static float TimeStarted;
	
	/// <summary>
	/// Gear slide values; Setup resets them to 0, a limit of 120, and the inverse 1/120 (about
	/// 0.00833), so code can multiply by the inverse in place of dividing by the limit.
	/// </summary>
	public static float ButtonGearX;
	public static float ButtonGearXLimit;
	public static float ButtonGearXLimitInv;
	/// <summary>
	/// ButtonGearAnimateOut flips on every gear animation and picks the branch the next tap runs;
	/// false means the next tap takes the "Slide Out" branch.
	/// </summary>
	public static bool ButtonGearAnimate;
	public static bool ButtonGearAnimateOut;
	
	/// <summary>
	/// Returns the index of the new sprite layer. The atlas material path is built from the current
	/// language, so each language loads its own title atlas.
	/// </summary>
	public static int Setup () 
	{
		// The reference is kept so Close can destroy the instance; a second Setup without Close
		// replaces the reference, and Close then destroys only the newer object.
		Intro = (GameObject)GameObject.Instantiate(Resources.Load("Intros/MainIntro")); //Moving this here, destroy in close
		
		Material IconAtlas = Resources.Load("GUI/Materials/" + csGameManager.CurrentLanguage + "/mTitleAtlas_" + csGameManager.CurrentLanguage) as Material;
		int layer = SpriteCollection.AddLayer();
		
		IsShowingAdExclamation = false;
		MobageOptionsOpened = false;
		
		ButtonPlay = new Sprite(IconAtlas);
		SpriteCollection.PushBack(layer, ButtonPlay);
		ButtonPlay.TexturePosition = GUIAtlas.TitleAtlas_TEXT_PlayButton;
		
		ButtonCrystal = new Sprite(IconAtlas);
		SpriteCollection.PushBack(layer, ButtonCrystal);
		ButtonCrystal.TexturePosition = GUIAtlas.TitleAtlas_GRAPHIC_CrystalButton;
		
		ButtonInfo = new Sprite(IconAtlas);
		SpriteCollection.PushBack(layer, ButtonInfo);
		ButtonInfo.TexturePosition = GUIAtlas.TitleAtlas_GRAPHIC_InfoButton;
		
		ButtonMedia = new Sprite(IconAtlas);
		SpriteCollection.PushBack(layer, ButtonMedia);
		ButtonMedia.TexturePosition = GUIAtlas.TitleAtlas_GRAPHIC_MediaButton;
		
		ButtonOptions = new Sprite(IconAtlas);
		SpriteCollection.PushBack(layer, ButtonOptions);
		ButtonOptions.TexturePosition = GUIAtlas.TitleAtlas_GRAPHIC_SettingsButton;

		ButtonStore = new Sprite(IconAtlas);
		SpriteCollection.PushBack(layer, ButtonStore);
		// On the one production API checked here, the store corner gets an empty texture region,
		// so it shows no atlas graphic.
		if(csGameManager.ProductionAPI == csGameManager.ProductionAPIs.MOBAGE)
		{
			ButtonStore.TexturePosition = new Rect();
		}
		else
		{
			ButtonStore.TexturePosition = GUIAtlas.TitleAtlas_GRAPHIC_RightCornerSplat;
		}
		
		AdExclamation = new Sprite(IconAtlas);
		SpriteCollection.PushBack(layer, AdExclamation);
		AdExclamation.TexturePosition = GUIAtlas.TitleAtlas_GRAPHIC_AdExclamation;
		
		ButtonGear = new Sprite(IconAtlas);
		SpriteCollection.PushBack(layer, ButtonGear);
		ButtonGear.TexturePosition = GUIAtlas.TitleAtlas_GRAPHIC_GearButton;
		
		StoreButton = new Sprite(IconAtlas);
		// The only sprite added with PushFront rather than PushBack. Its texture region is a fixed
		// rectangle, not an atlas constant.
		SpriteCollection.PushFront(layer, StoreButton);
		StoreButton.TexturePosition = new Rect(417, 128, 326, 129);
		
		GearExclamation = new Sprite(IconAtlas);
		SpriteCollection.PushBack(layer, GearExclamation);
		GearExclamation.TexturePosition = GUIAtlas.TitleAtlas_GRAPHIC_AdExclamation;
		
		NoMoreAds = new Sprite(IconAtlas);
		SpriteCollection.PushBack(layer, NoMoreAds);
		NoMoreAds.TexturePosition = GUIAtlas.TitleAtlas_GRAPHIC_NoMoreAds;
		
		ButtonGearX = 0f;
		ButtonGearXLimit = 120f;
		ButtonGearXLimitInv = 1f/ButtonGearXLimit;
		ButtonGearAnimate = false;
		ButtonGearAnimateOut = false;
		
		// The backdrop sprite is always made; the intro flag sets whether it shows.
		IntroBG = new Sprite(IconAtlas);
		SpriteCollection.PushBack(layer, IntroBG);
		IntroBG.TexturePosition = GUIAtlas.TitleAtlas_GRAPHIC_WhiteSpace;
		
		if(UseIntroBG)
		{
		IntroBG.Alpha = 1f;
		}
		else
		{
		IntroBG.Alpha = 0f;
		}
		
		TimeStarted = Time.time;
		
		// Runs last because Redraw reads the TexturePosition size of each sprite set above.
		Redraw(Screen.width, Screen.height);
		
		return layer;
	}
	
	/// <summary>
	/// Sizes each sprite as its texture size times AspectMod and anchors it to the screen. Rects
	/// use a top-left origin, matching the flipped y in DoClick. Play is centred and shifted 100 px
	/// down. For example, on a 1280x720 screen with a 400x200 texture and mod 1, play gets
	/// x=640-200=440, y=360-100+100=360, w=400, h=200.
	/// </summary>
	public static void Redraw(int screenWidth, int screenHeight)
	{
		float screenWidthf = screenWidth;
		float screenHeightf = screenHeight;
		float screenWidthHalf = screenWidthf * 0.5f;
		float screenHeightHalf = screenHeightf * 0.5f;
		
		float modX = GUIAtlas.AspectMod.x;
		float modY = GUIAtlas.AspectMod.y;
		
		IntroBG.ScreenPosition = new Rect(0, 0, screenWidthf, screenHeightf);
		
		ButtonPlay.ScreenPosition = new Rect(screenWidthHalf - ((ButtonPlay.TexturePosition.width * modX) * 0.5f), screenHeightHalf - ((ButtonPlay.TexturePosition.height * 0.5f) * modY) + 100, (ButtonPlay.TexturePosition.width * modX), (ButtonPlay.TexturePosition.height * modY));
		
		// Info sits against the right edge at the top, and media against the left edge at the
		// bottom.
		ButtonInfo.ScreenPosition = new Rect(screenWidthf - (ButtonInfo.TexturePosition.width * modX), 0.1f, (ButtonInfo.TexturePosition.width * modX), (ButtonInfo.TexturePosition.height * modY));
		ButtonMedia.ScreenPosition = new Rect(0.1f, screenHeightf - (ButtonMedia.TexturePosition.height * modY), (ButtonMedia.TexturePosition.width * modX), (ButtonMedia.TexturePosition.height * modY));
		ButtonOptions.ScreenPosition = new Rect(screenWidthf - (ButtonOptions.TexturePosition.width * 1f * modX), screenHeightf - (ButtonOptions.TexturePosition.height * 1f * modY), (ButtonOptions.TexturePosition.width * modX), (ButtonOptions.TexturePosition.height * modY));
	}
	
	public static bool IsShowingAdExclamation = false;
	public static bool IsShowingGearExclamation = false;
	
	/// <summary>
	/// Places the badge 97 scaled units from the left and 112 from the bottom; with modY 1 on a
	/// 720-high screen, y=608. It then sets the flag and runs a one-second scale thump from 0 to 1.
	/// </summary>
	public static void ShowAdExclamation()
	{
		float modX = GUIAtlas.AspectMod.x;
		float modY = GUIAtlas.AspectMod.y;
		
		float screenHeightf = Screen.height;
		
		IsShowingAdExclamation = true;
		
		AdExclamation.ScreenPosition = new Rect(
			97.0f*modX, 
			screenHeightf-(112.0f*modY), 
			AdExclamation.TexturePosition.width * modX,
			AdExclamation.TexturePosition.height * modY
			);
		
		SelrolinGUIInterpolation.InterpolateGUI(AdExclamation, SelrolinGUIInterpolation.ModTypes.SCALE, SelrolinGUIInterpolation.InterpolationTypes.THUMP, new Vector3(0.0f, 0.0f, 0.0f), new Vector3(1.0f, 0.0f, 0.0f), 1.0f);
	}
	
	/// <summary>
	/// Each object is checked first, so Close works whether or not it was created.
	/// </summary>
	public static void Close()
	{
		if(Intro != null) // if we haven't destroyed it, destroy it!
		{
			GameObject.Destroy(Intro);
		}
		if(snowParticles != null)
		{
			snowParticles.Destroy();
		}
	}
	
	public static StartMenu StartMenuInstance;
	
	// Use this for initialization
	void Awake ()
	{
		// Assigned in both Awake and Start.
		StartMenuInstance = this;
		
		// Input is polled through this coroutine, not through Update, so polling starts as soon as
		// the component wakes.
		StartCoroutine(CoroutineUpdate());
	}
	
	// Use this for initialization
	void Start ()
	{
		StartMenuInstance = this;
		Debug.Log("[START MENU] FLE_uniquePayingUser: " + PreviewLabs.PlayerPrefs.GetInt("FLE_uniquePayingUser"));
	}
	
	/// <summary>
	/// Re-thumps the ad badge every second while its flag is set. The loop has no exit, so it runs
	/// until the coroutine is stopped or the object is destroyed.
	/// </summary>
	IEnumerator AdExclamationLoop()
	{
		while(true)
		{
			yield return new WaitForSeconds(1.0f);

			if(IsShowingAdExclamation)
			{
				SelrolinGUIInterpolation.InterpolateGUI(AdExclamation, SelrolinGUIInterpolation.ModTypes.SCALE, SelrolinGUIInterpolation.InterpolationTypes.THUMP, new Vector3(1.0f, 0.0f, 0.0f), new Vector3(1.0f, 0.0f, 0.0f), 1.0f);
			}
		}
	}
	
	/// <summary>
	/// Does the same for the gear badge, driven by IsShowingGearExclamation.
	/// </summary>
	IEnumerator GearExclamationLoop()
	{
		while(true)
		{
			yield return new WaitForSeconds(1.0f);

			if(IsShowingGearExclamation)
			{
				SelrolinGUIInterpolation.InterpolateGUI(GearExclamation, SelrolinGUIInterpolation.ModTypes.SCALE, SelrolinGUIInterpolation.InterpolationTypes.THUMP, new Vector3(1.0f, 0.0f, 0.0f), new Vector3(1.0f, 0.0f, 0.0f), 1.0f);
			}
		}
	}
	
	/// <summary>
	/// WaitForEndOfFrame resumes after each frame is rendered, so DoUpdate runs once per frame,
	/// late in it.
	/// </summary>
	IEnumerator CoroutineUpdate()
	{
		while (true)
		{
			yield return new WaitForEndOfFrame();
			DoUpdate();
		}
	}
	
	void DoUpdate()
	{
		// if BACK is pressed
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			// The return skips click handling and the fade for this frame.
			Application.Quit();
			return;
		}
		
		// If option is pressed
		if(Input.GetKeyDown(KeyCode.Menu))
		{
			// A Menu key press skips clicks and the backdrop fade for that frame.
			return;
		}
		
		mouseDownThisFrame = Input.GetKey(KeyCode.Mouse0);
		
        DoClick();

        // Stored after DoClick so that the next frame's DoClick can compare against this frame to
        // find press and release edges. It still runs when DoClick returns early.
        mouseDownLastFrame = mouseDownThisFrame;

        if (UseIntroBG && (IntroBG.Alpha > 0))
        {
            // Fades at 4 alpha per second, so full opacity is gone in 0.25 s; at 60 fps each frame
            // takes off about 0.067, roughly 15 frames. The value is clamped at 0, and only then
            // is the flag cleared.
            IntroBG.Alpha = IntroBG.Alpha - (Time.deltaTime * 4);
            if (IntroBG.Alpha < 0)
			{
              IntroBG.Alpha = 0;
			}
			
			if(IntroBG.Alpha == 0)
			{
				UseIntroBG = false;
			}
        }
    }
	
	#region Touches
	
	/// <summary>
	/// Press and release positions, kept in the same top-left coordinates as the sprite rects.
	/// </summary>
	protected Vector2 mouseDown;
	protected Vector2 mouseUp;
	
	protected bool mouseDownLastFrame;
	protected bool mouseDownThisFrame;
	
	public static bool MobageOptionsOpened;
	
	/// <summary>
	/// Records the position on the press edge. On the release edge it tests the buttons in order:
	/// gear, info, options, media, crystal, play, StoreButton, ButtonStore. A button fires only
	/// when both press and release fall inside it, so dragging off cancels the tap. The first match
	/// returns, which settles any overlap. For example, a press on the gear released elsewhere
	/// skips the gear, and every later button also fails because the press was not inside it.
	/// </summary>
	public void DoClick()
	{
        float x = Input.mousePosition.x;
        // Input.mousePosition counts y up from the bottom, so it is flipped to match the top-down
        // sprite rects.
        float y = Screen.height - Input.mousePosition.y;

        if (!mouseDownLastFrame && mouseDownThisFrame)
        {
            mouseDown.x = x;
            mouseDown.y = y;
        }

        if (mouseDownLastFrame && !mouseDownThisFrame)
        {
            mouseUp.x = x;
            mouseUp.y = y;

			if(ButtonGear.ScreenPosition.Contains(mouseDown))
			{
	           	if (ButtonGear.ScreenPosition.Contains(mouseUp))
	            {
					// Stores GEAR as 1 and hides the gear badge, then starts the slide by name.
					PreviewLabs.PlayerPrefs.SetInt("GEAR", 1);
					StartMenu.IsShowingGearExclamation = false;
					GearExclamation.Alpha = 0.0f;
					
					StartCoroutine("AnimateButtonGear");
					return;
	            }
			}
			
			if(ButtonInfo.ScreenPosition.Contains(mouseDown))
			{
	           	if (ButtonInfo.ScreenPosition.Contains(mouseUp))
	            {
					csGameManager.PlaySound(csGameManager.sClick, Vector3.zero);
					csGameManager.DisplayMenu("AboutPage");
					return;
	            }
			}
			
			if(ButtonOptions.ScreenPosition.Contains(mouseDown))
			{
	           	if (ButtonOptions.ScreenPosition.Contains(mouseUp))
	            {
					csGameManager.PlaySound(csGameManager.sClick, Vector3.zero);
					csGameManager.DisplayMenu("SettingsMenu");
					return;
	            }
			}
			
			if(ButtonMedia.ScreenPosition.Contains(mouseDown))
			{
	           	if (ButtonMedia.ScreenPosition.Contains(mouseUp))
	            {
					csGameManager.PlaySound(csGameManager.sClick, Vector3.zero);
					// Opens a fixed web address in the system browser.
					Application.OpenURL("http://www.baidu.com");
					return;
	            }
			}

			// The crystal only plays the click sound and a pop animation; it opens no menu.
			if(ButtonCrystal.ScreenPosition.Contains(mouseDown))
			{
	           	if (ButtonCrystal.ScreenPosition.Contains(mouseUp))
	            {
					csGameManager.PlaySound(csGameManager.sClick, Vector3.zero);

					// Smoosh!
	                SelrolinGUIInterpolation.InterpolateGUI(ButtonCrystal, SelrolinGUIInterpolation.ModTypes.SCALE, SelrolinGUIInterpolation.InterpolationTypes.SHORTTHUMP, new Vector3(1.0F, 0.0f, 0.0f), new Vector3(1.0F, 0.0f, 0.0f), 2.0f); //pop out sprite
					return;
				}
			}
			
				
			

			if(ButtonPlay.ScreenPosition.Contains(mouseDown))
			{
	           	if (ButtonPlay.ScreenPosition.Contains(mouseUp))
	            {
					// PlayHit delays the menu switch so the pop animation shows first.
					StartCoroutine("PlayHit");
					return;
	            }
			}
			
			if(StoreButton.ScreenPosition.Contains(mouseDown))
			{
				if (StoreButton.ScreenPosition.Contains(mouseUp))
				{
					StartCoroutine("StoreButtonHit");
					return;
				}
			}
			
			if(ButtonStore.ScreenPosition.Contains(mouseDown))
			{
				if(ButtonStore.ScreenPosition.Contains(mouseUp))
				{
					// The last check, so it needs no return.
					StartCoroutine("StoreHit");
					
				}
			}
        }
    }
	
	#endregion
	
	public void OnMobageCommunityDismiss()
	{
		Debug.Log("Mobage Community UI Dismissed");
	}
	
	/// <summary>
	/// isAnimatingGear blocks new gear taps until the current slide's 0.5 s wait ends, so opposing
	/// interpolations never stack.
	/// </summary>
	protected bool isAnimatingGear = false;
	protected bool isAnimatingMobage = false;
	
	/// <summary>
	/// The two branches mirror each other: their scale pairs are swapped and their position offsets
	/// negated, so each tap undoes the one before. For example, info moves by (120*modX, -5*modY)
	/// in one branch and (-120*modX, 5*modY) in the other; with modX 1.5 that is 180 px either way.
	/// </summary>
	IEnumerator AnimateButtonGear()
	{
		if(!isAnimatingGear)
		{
			isAnimatingGear = true;
			
			float modX = GUIAtlas.AspectMod.x;
			float modY = GUIAtlas.AspectMod.y;
			
			if(ButtonGearAnimateOut)
			{
				// Slide In
				SelrolinGUIInterpolation.InterpolateGUI(ButtonGear, SelrolinGUIInterpolation.ModTypes.SCALE, SelrolinGUIInterpolation.InterpolationTypes.THUMP, new Vector3(1.0f, 0.0f, 0.0f), new Vector3(1.0f, 0.0f, 0.0f), 1.0f);
				
				SelrolinGUIInterpolation.InterpolateGUI(ButtonInfo, SelrolinGUIInterpolation.ModTypes.SCALE, SelrolinGUIInterpolation.InterpolationTypes.EASEOUT, new Vector3(1.0f, 0.0f, 0.0f), new Vector3(0.3f, 0.0f, 0.0f), 0.5f);
				SelrolinGUIInterpolation.InterpolateGUI(ButtonMedia, SelrolinGUIInterpolation.ModTypes.SCALE, SelrolinGUIInterpolation.InterpolationTypes.EASEOUT, new Vector3(1.0f, 0.0f, 0.0f), new Vector3(0.3f, 0.0f, 0.0f), 0.5f);
				SelrolinGUIInterpolation.InterpolateGUI(ButtonCrystal, SelrolinGUIInterpolation.ModTypes.SCALE, SelrolinGUIInterpolation.InterpolationTypes.EASEOUT, new Vector3(1.0f, 0.0f, 0.0f), new Vector3(0.3f, 0.0f, 0.0f), 0.5f);
				SelrolinGUIInterpolation.InterpolateGUI(ButtonOptions, SelrolinGUIInterpolation.ModTypes.SCALE, SelrolinGUIInterpolation.InterpolationTypes.EASEOUT, new Vector3(1.0f, 0.0f, 0.0f), new Vector3(0.3f, 0.0f, 0.0f), 0.5f);
				
				SelrolinGUIInterpolation.InterpolateGUI(ButtonInfo, SelrolinGUIInterpolation.ModTypes.POSITION, SelrolinGUIInterpolation.InterpolationTypes.EASEOUT, new Vector3(0.0f, 0.0f, 0.0f), new Vector3(120.0f*modX, -5.0f*modY, 0.0f), 0.5f);
				SelrolinGUIInterpolation.InterpolateGUI(ButtonMedia, SelrolinGUIInterpolation.ModTypes.POSITION, SelrolinGUIInterpolation.InterpolationTypes.EASEOUT, new Vector3(0.0f, 0.0f, 0.0f), new Vector3(-120.0f*modX, -5.0f*modY, 0.0f), 0.5f);
				SelrolinGUIInterpolation.InterpolateGUI(ButtonCrystal, SelrolinGUIInterpolation.ModTypes.POSITION, SelrolinGUIInterpolation.InterpolationTypes.EASEOUT, new Vector3(0.0f, 0.0f, 0.0f), new Vector3(-235f*modX, -10.0f*modY, 0.0f), 0.5f);
				SelrolinGUIInterpolation.InterpolateGUI(ButtonOptions, SelrolinGUIInterpolation.ModTypes.POSITION, SelrolinGUIInterpolation.InterpolationTypes.EASEOUT, new Vector3(0.0f, 0.0f, 0.0f), new Vector3(0.0f*modX, -120.0f*modY, 0.0f), 0.5f);
			}
			else
			{
				// Slide Out
				SelrolinGUIInterpolation.InterpolateGUI(ButtonGear, SelrolinGUIInterpolation.ModTypes.SCALE, SelrolinGUIInterpolation.InterpolationTypes.THUMP, new Vector3(1.0f, 0.0f, 0.0f), new Vector3(1.0f, 0.0f, 0.0f), 1.0f);
				
				SelrolinGUIInterpolation.InterpolateGUI(ButtonInfo, SelrolinGUIInterpolation.ModTypes.SCALE, SelrolinGUIInterpolation.InterpolationTypes.EASEOUT, new Vector3(0.3f, 0.0f, 0.0f), new Vector3(1.0f, 0.0f, 0.0f), 0.5f);
				SelrolinGUIInterpolation.InterpolateGUI(ButtonMedia, SelrolinGUIInterpolation.ModTypes.SCALE, SelrolinGUIInterpolation.InterpolationTypes.EASEOUT, new Vector3(0.3f, 0.0f, 0.0f), new Vector3(1.0f, 0.0f, 0.0f), 0.5f);
				SelrolinGUIInterpolation.InterpolateGUI(ButtonCrystal, SelrolinGUIInterpolation.ModTypes.SCALE, SelrolinGUIInterpolation.InterpolationTypes.EASEOUT, new Vector3(0.3f, 0.0f, 0.0f), new Vector3(1.0f, 0.0f, 0.0f), 0.5f);
				SelrolinGUIInterpolation.InterpolateGUI(ButtonOptions, SelrolinGUIInterpolation.ModTypes.SCALE, SelrolinGUIInterpolation.InterpolationTypes.EASEOUT, new Vector3(0.3f, 0.0f, 0.0f), new Vector3(1.0f, 0.0f, 0.0f), 0.5f);
				
				SelrolinGUIInterpolation.InterpolateGUI(ButtonInfo, SelrolinGUIInterpolation.ModTypes.POSITION, SelrolinGUIInterpolation.InterpolationTypes.EASEOUT, new Vector3(0.0f, 0.0f, 0.0f), new Vector3(-120.0f*modX, 5.0f*modY, 0.0f), 0.5f);
				SelrolinGUIInterpolation.InterpolateGUI(ButtonMedia, SelrolinGUIInterpolation.ModTypes.POSITION, SelrolinGUIInterpolation.InterpolationTypes.EASEOUT, new Vector3(0.0f, 0.0f, 0.0f), new Vector3(120.0f*modX, 5.0f*modY, 0.0f), 0.5f);
				SelrolinGUIInterpolation.InterpolateGUI(ButtonCrystal, SelrolinGUIInterpolation.ModTypes.POSITION, SelrolinGUIInterpolation.InterpolationTypes.EASEOUT, new Vector3(0.0f, 0.0f, 0.0f), new Vector3(235f*modX, 10.0f*modY, 0.0f), 0.5f);
				SelrolinGUIInterpolation.InterpolateGUI(ButtonOptions, SelrolinGUIInterpolation.ModTypes.POSITION, SelrolinGUIInterpolation.InterpolationTypes.EASEOUT, new Vector3(0.0f, 0.0f, 0.0f), new Vector3(0.0f*modX, 120.0f*modY, 0.0f), 0.5f);
			}
			
            csGameManager.PlaySound(csGameManager.sClick, Vector3.zero);
			ButtonGearAnimate = true;
			// Flipped after the interpolations start, so the next tap takes the other branch.
			ButtonGearAnimateOut = !ButtonGearAnimateOut;
			
			// Matches the 0.5 s interpolation length before the lock is released.
			yield return new WaitForSeconds(0.5f);
			
			isAnimatingGear = false;
		}
		
		yield return null;
	}
	
	/// <summary>
	/// Plays the pop on StoreButton and waits 0.4 s; nothing follows the wait.
	/// </summary>
	IEnumerator StoreButtonHit()
	{
		SelrolinGUIInterpolation.InterpolateGUI(StoreButton, SelrolinGUIInterpolation.ModTypes.SCALE, SelrolinGUIInterpolation.InterpolationTypes.SHORTTHUMP, new Vector3(1.0F, 0.0f, 0.0f), new Vector3(1.0F, 0.0f, 0.0f), 2.0f); //pop out sprite
		yield return new WaitForSeconds(0.4f);
	}
	
	IEnumerator PlayHit()
	{
		// The 2.0 is the pop's duration argument; the menu change below comes after only 0.4 s.
		SelrolinGUIInterpolation.InterpolateGUI(ButtonPlay, SelrolinGUIInterpolation.ModTypes.SCALE, SelrolinGUIInterpolation.InterpolationTypes.SHORTTHUMP, new Vector3(1.0F, 0.0f, 0.0f), new Vector3(1.0F, 0.0f, 0.0f), 2.0f); //pop out sprite
		csGameManager.PlaySound(csGameManager.sClick, Vector3.zero);
		
		yield return new WaitForSeconds(0.4f);
		
		csGameManager.DisplayMenu("ChapterSelect");
	}
	
	/// <summary>
	/// Waits one frame, then checks Application.internetReachability. NotReachable shows an alert;
	/// any other state opens the store menu. Reachability only reports whether a network route
	/// exists.
	/// </summary>
	IEnumerator StoreHit()
	{
		yield return null;
		
		if(Application.internetReachability == NetworkReachability.NotReachable)
		{
			csGameManager.ShowAlert("No internet connection!", "The Store requires an internet connection, please try again later.", "Okay");
		}
		else 
		{
			csGameManager.DisplayMenu("StoreMenu");
		}
	}
	
	/// <summary>
	/// Destroyed by Close whenever it is set.
	/// </summary>
	public static SelrolinParticle2dSystem snowParticles;
	
}
