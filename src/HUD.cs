/*
 * Draws and drives the in-level HUD: a screen-wide fader, the pause button, a pop-up present, an
 * on-screen joystick and four power-up purchase buttons, all held in static fields so callers use
 * them without an instance. Setup builds the sprites on a new layer from a language-specific atlas
 * material, resets the shared flags and lays everything out. After that, the component's
 * coroutines poll the mouse at the end of every frame, turn presses, drags and releases into
 * joystick focus, touch, magnitude and swipe state on csGameManager, and re-lay the HUD every half
 * second. Purchase coroutines charge crystals, call a player activation method and animate the
 * matching button, and UpdatePurchaseButtons picks each button's look from the crystal count and
 * purchase flags.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HUD : MonoBehaviour
{
	public static Sprite GoggleOverlay;
	public static Sprite Alarm;
	public static Sprite Fader;
	public static Sprite Pause;
	public static Sprite ChallengeStar;
	public static Sprite Joystick;
	public static Sprite JoystickToggle;
	public static Sprite AnimStar;
	public static Sprite Crystal;
	public static Sprite Present;
	
	//VISUALS FOR LEVEL CONGRATS
	public static Sprite ChallengeName;

	//PowerUp Buttons
	public static Sprite Lightning_Button;
	public static Sprite Lightning_Image;
	
	public static Sprite Ghost_Button;
	public static Sprite Ghost_Image;
	
	public static Sprite Beaker_Button;
	public static Sprite Beaker_Image;
	
	public static Sprite WelkHat_Button;
	public static Sprite WelkHat_Image;
	
	public static TextLabel Lightning_Cost;
	public static TextLabel Ghost_Cost;
	public static TextLabel Beaker_Cost;
	public static TextLabel WelkHat_Cost;
	
	/// <summary>
	/// Purchase state kept as a string: each purchase coroutine sets it to "pending" when it starts
	/// and back to "no" when it finishes.
	/// </summary>
	protected string isConfirmingPickupPurchase = "no";
	
	//Currency HUD Panel
	public static TextLabel CurrencyCounter;
	
	//TextLabels
	public static TextLabel LevelText;
	public static TextLabel CoinText;
	public static TextLabel ChallengeText;
	
	//Tracking
	public static bool LastActive;
	/// <summary>
	/// Touch position from the previous frame. DoClick compares it with the current one to tell a
	/// drag from a still hold.
	/// </summary>
	protected Vector2 LastTouchPosition;

	//touch monitor
	protected Vector2 mouseDown;
	/// <summary>
	/// mouseDown and mouseUp hold where a press started and ended. The pause menu opens only if
	/// both lie inside the pause button.
	/// </summary>
	protected Vector2 mouseUp;
	/// <summary>
	/// Button state from the previous frame and from this one. Comparing the two finds the single
	/// frame where a press starts or ends.
	/// </summary>
	protected bool mouseDownLastFrame = false;
	protected bool mouseDownThisFrame = false;
	/// <summary>
	/// Seconds a press may last and still count as a swipe. DTimer counts how long the current
	/// press has been held, in scaled time.
	/// </summary>
	protected float SwipeTime = 0.5f;
	protected float DTimer = 0.0f;
	
	/// <summary>
	/// Set in Start to the live component.
	/// </summary>
	public static HUD instance = null;
	
	//Purchase flags
	public static bool DidPurchaseRampage = false;
	public static bool DidPurchaseFlash = false;
	public static bool DidPurchaseGhost = false;
	public static bool DidPurchaseWelkHat = false;
	
	

	/// <summary>
	/// CoroutineUpdate moves every pointer in this list each frame, and Close clears them.
	/// </summary>
	public static List<HUDPointer> EnemyPointers = new List<HUDPointer>();
	/// <summary>
	/// True from the frame a press starts until the frame it ends.
	/// </summary>
	public static bool DFocused = false;
	
	
	public static bool HideHudElements = false;
	public static bool FadeOutChallengeText = false;
	
	/// <summary>
	/// False for the first second after Awake, then true (see ReadyDelay).
	/// </summary>
	public static bool DelayCompleted = false;
	
	/// <summary>
	/// Knob travel limit in base-resolution pixels, scaled by GUIAtlas.AspectMod wherever it is
	/// used.
	/// </summary>
	public static float JoystickRadius = 80.0f;
	public static float AdjustedJoystickRadius = 0.0f;
	public static float AdjAspectDiv = 0.0f;
	
	/// <summary>
	/// If this is already true when Start runs, the goggle glow routine plays.
	/// </summary>
	public static bool CrystalGogglesActive = false;

	/// <summary>
	/// Creates the HUD sprites in a new sprite layer and returns that layer's index. All sprites
	/// share one atlas material chosen by the current language, and each gets its atlas rectangle
	/// after it is pushed. Redraw runs last because it reads the Fader, Pause and Present sprites,
	/// so they must already exist.
	/// </summary>
	public static int Setup ()
	{
		int layer = SpriteCollection.AddLayer ();
		
		Material mat = Resources.Load("GUI/Materials/"+csGameManager.CurrentLanguage+"/mHUDAtlas_"+csGameManager.CurrentLanguage) as Material;
		
		Pause = new Sprite (mat);
		SpriteCollection.PushBack (layer, Pause);
		Pause.TexturePosition = new Rect (GUIAtlas.HUDAtlas_GRAPHIC_PauseButton);
		
		// A non-zero selected chapter supplies both chapter and level; otherwise play starts at
		// chapter 1, level 1.
		if(xmGameData.selectChapterNum != 0)
		{
			csGameManager.CurrentChapter = xmGameData.selectChapterNum;
			csGameManager.CurrentLevel = xmGameData.selectLevelNum;
		}
		else
		{
			csGameManager.CurrentChapter = 1;
			csGameManager.CurrentLevel = 1;
	
		}
		
		Joystick = new Sprite (mat);
		SpriteCollection.PushBack (layer, Joystick);
		Joystick.TexturePosition = new Rect (GUIAtlas.HUDAtlas_GRAPHIC_LargeDPadCircle);
		
		JoystickToggle = new Sprite (mat);
		SpriteCollection.PushBack (layer, JoystickToggle);
		JoystickToggle.TexturePosition = new Rect (GUIAtlas.HUDAtlas_GRAPHIC_SmallDPadCircle);
		
		Fader = new Sprite(mat);
		SpriteCollection.PushBack (layer, Fader);
		Fader.TexturePosition = new Rect (GUIAtlas.HUDAtlas_GRAPHIC_Fader);
		
		Present = new Sprite(mat);
		SpriteCollection.PushBack (layer, Present);
		Present.TexturePosition = new Rect (GUIAtlas.HUDAtlas_GRAPHIC_Crystal);
		// Present starts invisible and stays so until FoundPresent raises its alpha.
		Present.Alpha = 0;
		
		DFocused = false;
		LastActive = false;
		
		HideHudElements = false;
		FadeOutChallengeText = false;
		
		DelayCompleted = false;
		
		// Squared so it can be compared with sqrMagnitude without a square root. With AspectMod
		// (1.5, 1.5): (80 × 1.5)² = 14400, a limit of 120 px. AdjAspectDiv is also a squared
		// distance: 6000 times screen width over base width, so 12000 at twice the base width.
		AdjustedJoystickRadius = Mathf.Pow(JoystickRadius * ((GUIAtlas.AspectMod.x + GUIAtlas.AspectMod.y) * 0.5f), 2);
		AdjAspectDiv = 6000 * (Screen.width/csGameManager.BaseResolution.x);
		
		Redraw (Screen.width, Screen.height);
		
		return layer;
	}

	public static void UpdateCurrencyCounter ()
	{
	}

	/// <summary>
	/// Lays the HUD out for the given screen size, sizing each sprite as its atlas size times
	/// AspectMod per axis. Example for Present: texture width 100, AspectMod.x 2, screen width 1280
	/// gives width 200 and x = 640 − 100 = 540, which centres it.
	/// </summary>
	public static void Redraw (int screenWidth, int screenHeight)
	{
		// The fader covers the screen; a found present pops in at its centre; the pause button sits
		// in the top left corner, as in PrologueHUD.
		Fader.ScreenPosition = new Rect (0, 0, screenWidth, screenHeight);
		Pause.ScreenPosition = new Rect (10, 10, Pause.TexturePosition.width * GUIAtlas.AspectMod.x, Pause.TexturePosition.height * GUIAtlas.AspectMod.y);
		Present.ScreenPosition = new Rect (screenWidth * 0.5f - Present.TexturePosition.width * 0.5f * GUIAtlas.AspectMod.x, screenHeight * 0.5f - Present.TexturePosition.height * 0.5f * GUIAtlas.AspectMod.y, Present.TexturePosition.width * GUIAtlas.AspectMod.x, Present.TexturePosition.height * GUIAtlas.AspectMod.y);
	}

	public static void FoundCrystal ()
	{
		xmGameData.getCrystal = true;
	}

	/// <summary>
	/// Makes the present visible and plays an elastic scale from 0 up to 1 on it.
	/// </summary>
	public static void FoundPresent ()
	{
		Present.Alpha = 1.0f;
		SelrolinGUIInterpolation.InterpolateGUI (Present, SelrolinGUIInterpolation.ModTypes.SCALE, SelrolinGUIInterpolation.InterpolationTypes.ELASTIC, new Vector3(0, 0, 0), new Vector3 (1.0f, 0, 0), 1);
	}

	/// <summary>
	/// Centres the large joystick circle on DFocus. In the two joystick schemes it shows only while
	/// a press is held, and in the two D-pad schemes it is placed every call. Any other scheme
	/// gives it a zero-size rectangle, leaving nothing to draw.
	/// </summary>
	public static void UpdateJoystick ()
	{
		if (csGameManager.ControlScheme == csGameManager.ControlSchemes.JoystickFixed || csGameManager.ControlScheme == csGameManager.ControlSchemes.JoystickOriginal)
		{
			if (DFocused)
			{
				Joystick.ScreenPosition = new Rect (csGameManager.DFocus.x - Joystick.TexturePosition.width * 0.5f * GUIAtlas.AspectMod.x, csGameManager.DFocus.y - Joystick.TexturePosition.height * 0.5f * GUIAtlas.AspectMod.y, Joystick.TexturePosition.width * GUIAtlas.AspectMod.x, Joystick.TexturePosition.height * GUIAtlas.AspectMod.y);
			}
			else
			{
				Joystick.ScreenPosition = new Rect (0, 0,0, 0);
			}
		}
		else if (csGameManager.ControlScheme == csGameManager.ControlSchemes.DPadLeft || csGameManager.ControlScheme == csGameManager.ControlSchemes.DPadRight)
		{
			Joystick.ScreenPosition = new Rect (csGameManager.DFocus.x - Joystick.TexturePosition.width * 0.5f * GUIAtlas.AspectMod.x, csGameManager.DFocus.y - Joystick.TexturePosition.height * 0.5f * GUIAtlas.AspectMod.y, Joystick.TexturePosition.width * GUIAtlas.AspectMod.x, Joystick.TexturePosition.height * GUIAtlas.AspectMod.y);
		}
		else
		{
			Joystick.ScreenPosition = new Rect (0, 0, 0, 0);
		}
	}
	
	/// <summary>
	/// Places the small knob. While HideHudElements is true, nothing changes and the knob keeps its
	/// last rectangle.
	/// </summary>
	public static void UpdateJoystickToggle ()
	{
		if (!HideHudElements)
		{
			if (csGameManager.ControlScheme == csGameManager.ControlSchemes.JoystickFixed)
			{
				if (DFocused)
				{
					// Squared distance from focus to finger, checked against the squared radius
					// from Setup.
					float Distance = (csGameManager.DFocus - csGameManager.DTouch).sqrMagnitude;
					if (Distance > AdjustedJoystickRadius	)
					{
						// Beyond the radius, the knob is pinned to the rim in the finger's
						// direction. Example: focus (400, 300), touch (600, 300), radius 80,
						// AspectMod 1 gives D = (−1, 0) and a knob centre of (480, 300).
						Vector2 D = new Vector2(csGameManager.DFocus.x - csGameManager.DTouch.x, csGameManager.DFocus.y - csGameManager.DTouch.y).normalized;
						float CX = csGameManager.DFocus.x - D.x * JoystickRadius * GUIAtlas.AspectMod.x;
						float CY = csGameManager.DFocus.y - D.y * JoystickRadius * GUIAtlas.AspectMod.y;
						JoystickToggle.ScreenPosition = new Rect (CX - JoystickToggle.TexturePosition.width * 0.5f * GUIAtlas.AspectMod.x, CY - JoystickToggle.TexturePosition.height * 0.5f * GUIAtlas.AspectMod.y, JoystickToggle.TexturePosition.width * GUIAtlas.AspectMod.x, JoystickToggle.TexturePosition.height * GUIAtlas.AspectMod.y);
					}
					else
					{
						// Inside the radius, the knob sits under the finger.
						JoystickToggle.ScreenPosition = new Rect (csGameManager.DTouch.x - JoystickToggle.TexturePosition.width * 0.5f * GUIAtlas.AspectMod.x, csGameManager.DTouch.y - JoystickToggle.TexturePosition.height * 0.5f * GUIAtlas.AspectMod.y, JoystickToggle.TexturePosition.width * GUIAtlas.AspectMod.x, JoystickToggle.TexturePosition.height * GUIAtlas.AspectMod.y);
					}
				}
				else
				{
					JoystickToggle.ScreenPosition = new Rect (0, 0, 0, 0);
				}
			}
			else if (csGameManager.ControlScheme == csGameManager.ControlSchemes.JoystickOriginal)
			{
				if (DFocused)
				{
					// In JoystickOriginal the knob follows the finger with no limit.
					JoystickToggle.ScreenPosition = new Rect (csGameManager.DTouch.x - JoystickToggle.TexturePosition.width * 0.5f * GUIAtlas.AspectMod.x, csGameManager.DTouch.y - JoystickToggle.TexturePosition.height * 0.5f * GUIAtlas.AspectMod.y, JoystickToggle.TexturePosition.width * GUIAtlas.AspectMod.x, JoystickToggle.TexturePosition.height * GUIAtlas.AspectMod.y);
				}
				else
				{
					JoystickToggle.ScreenPosition = new Rect (0, 0, 0, 0);
				}
			}
			else
			{
				JoystickToggle.ScreenPosition = new Rect (0, 0, 0, 0);
			}
		}
	}
	
	/// <summary>
	/// Clears each enemy pointer, then tells Pickup_TacoG the goggles are off.
	/// </summary>
	public static void Close ()
	{
		foreach (HUDPointer p in EnemyPointers)
		{
			p.Clear();
		}
		
		Pickup_TacoG.CrystalGogglesDeactivated();
	}
	
	/// <summary>
	/// Starts the input loop, the half-second layout refresh and the one-second ready delay.
	/// </summary>
	void Awake ()
	{
		
		LastTouchPosition = new Vector2(0,0);
		DTimer = 0.0f;
		
		StartCoroutine(CoroutineUpdate ());
		StartCoroutine(CoroutineRefresh());
		StartCoroutine(ReadyDelay());
	}

	/// <summary>
	/// Records the live instance. If the goggles are already active, it also plays their glow.
	/// </summary>
	void Start ()
	{
		instance = this;
		LastTouchPosition = new Vector2(0,0);
		DTimer = 0.0f;
		
		if(CrystalGogglesActive)
		StartCoroutine(GoggleGlowRoutine());
	}
	
	/// <summary>
	/// Waits on frames rather than seconds, so it keeps polling input even when Time.timeScale is
	/// almost zero, as it is while paused.
	/// </summary>
	IEnumerator CoroutineUpdate ()
	{
		while (true)
		{
			yield return new WaitForEndOfFrame ();
			DoUpdate ();
			
			foreach (HUDPointer p in EnemyPointers)
			{
				p.UpdatePosition();
			}
		}
	}

	/// <summary>
	/// WaitForSeconds counts scaled time, so a near-zero time scale stretches this delay.
	/// </summary>
	IEnumerator ReadyDelay ()
	{
		DelayCompleted = false;
		yield return new WaitForSeconds(1);
		DelayCompleted = true;
	}
	
	/// <summary>
	/// The order matters: this frame's button state is read, DoClick compares it with last frame's,
	/// and only then is it copied over. Copying earlier would hide every press start and end.
	/// </summary>
	void DoUpdate ()
	{
		mouseDownThisFrame = Input.GetKey(KeyCode.Mouse0);
		DoClick ();
		mouseDownLastFrame = mouseDownThisFrame;
		
		// The fader's alpha follows csGameManager.LevelFadeAlpha every frame.
		Fader.Alpha = csGameManager.LevelFadeAlpha;
	}
	
	//Hides or shows elements of the HUD. The thumbprint and fade overlay will still show.
	public static void ToggleHudDisplay ()
	{
		Debug.Log ("Toggling Hud Visibility");
		HideHudElements = !HideHudElements;
		Redraw (Screen.width, Screen.height);
	}
	
	/// <summary>
	/// Also runs on scaled time, so layout refreshes all but stop while the pause time scale is
	/// set.
	/// </summary>
	IEnumerator CoroutineRefresh ()
	{
		while (true)
		{
			yield return new WaitForSeconds (0.5f);
			Redraw (Screen.width, Screen.height);
		}
	}
	
	/// <summary>
	/// Turns the mouse button into joystick and swipe state on csGameManager. The press edge sets
	/// the focus, the release edge checks the pause button, and while held it updates touch,
	/// magnitude and the floating focus. Called once per frame from DoUpdate.
	/// </summary>
	public void DoClick ()
	{
		// Input.mousePosition measures y up from the bottom edge. Flipping it gives y down from
		// the top, the same space as the sprites' ScreenPosition rectangles.
		Vector2 touchPosition = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
		
		//mouse button on/off
		if(!mouseDownLastFrame && mouseDownThisFrame)
		{
			// Press start: the timer restarts, continued movement stops, and in the joystick
			// schemes the focus moves under the finger.
			mouseDown = new Vector2(touchPosition.x, touchPosition.y);
			csGameManager.ContinueMoving = false;
			DTimer = 0.0f;
			DFocused = true;
			
			if (csGameManager.ControlScheme == csGameManager.ControlSchemes.JoystickFixed ||
				csGameManager.ControlScheme == csGameManager.ControlSchemes.JoystickOriginal)
			{
				csGameManager.DFocus = new Vector2(touchPosition.x, touchPosition.y);
				
				UpdateJoystick();
			}
		}
		if(mouseDownLastFrame && !mouseDownThisFrame)
		{
			mouseUp = new Vector2(touchPosition.x, touchPosition.y);
			// A release after 0.5 s or more stops continued movement. A quicker release keeps
			// whatever the drag set.
			if(DTimer >= SwipeTime)
			{
				csGameManager.ContinueMoving = false;
			}

			DFocused = false;
			
			UpdateJoystick();
			UpdateJoystickToggle();
			
			// Pressed and released on the pause button during live gameplay: the pause menu, as
			// PrologueHUD opens it.
			if (Pause.ScreenPosition.Contains(mouseDown) && Pause.ScreenPosition.Contains(mouseUp) && !csGameManager.Player.HasDied && csGameManager.GameplayActive && !csGameManager.GameplayEnded)
			{
				csGameManager.PlaySound(csGameManager.sClick, Vector3.zero);
				// A tiny non-zero time scale leaves scaled time nearly still.
				Time.timeScale = 1e-17f;
				csGameManager.GameplayActive = false;
				csGameManager.DisplayMenu("NONE");
				csGameManager.DisplayMenu("PauseMenu");
			}
		}
		
		//SWIPE
		if(csGameManager.ControlScheme != csGameManager.ControlSchemes.PathDrawing)
		{
			// Once a press has lasted SwipeTime, continued movement stays off for the rest of it.
			if(DFocused && DTimer >= SwipeTime)
			{
				csGameManager.ContinueMoving = false;
			}
		
			//two fingers on the screen count as a pinch
			bool pinch = false;
			// Exactly two touches count as a pinch. The joystick then ignores the drag.
			if(Input.touchCount == 2)
			pinch = true;
			
		if(DFocused)
		{
			if(!pinch)
			{
				//HOLD
				DTimer += Time.deltaTime;
				
				//Swipe-drag
				if(csGameManager.Setting_SwipeEnabled)
				{
					// During the first 0.5 s of a press, a move of more than 5 squared pixels
					// (about 2.2 px) since the last frame switches on continued movement.
					if(DTimer < SwipeTime)
						{
						   if(Mathf.Abs((LastTouchPosition - touchPosition).sqrMagnitude) > 5){
						   
							csGameManager.ContinueMoving = true;
						   }
						}
				}
			
				//Raw Data
				csGameManager.DTouch = new Vector2(touchPosition.x, touchPosition.y);
				
				//Setting Dpad Hotspot
				float DSpot = (csGameManager.DTouch - csGameManager.DFocus).sqrMagnitude;
				
				
				//Alpha
				if(!HideHudElements)
				{
					// Both joystick sprites show at 0.6 alpha unless the HUD is hidden.
					Joystick.Alpha = 0.6f;
					JoystickToggle.Alpha = 0.6f;
				}
				
				// A floating D-pad: when the finger is past the squared limit, the focus moves
				// toward it by deltaTime of the gap each frame. At deltaTime 0.016 a 200 px gap
				// closes by 3.2 px.
				if (!csGameManager.Setting_FixedDPad)
				{
					if (DSpot > AdjAspectDiv)
					{
						csGameManager.DFocus -= (csGameManager.DFocus - csGameManager.DTouch) * Time.deltaTime;
		
						UpdateJoystick();
					}
				}
				
				//Calculate Magnitude - JOYSpot
				if (DSpot > AdjAspectDiv)
					DSpot = AdjAspectDiv;
					
				// The squared distance is clamped to AdjAspectDiv and divided by it, giving 0 to 1
				// that grows with the square of the distance, then rounded up to a tenth. With a
				// limit of 6000: 1500 gives 0.25, rounded to 0.3; 6000 or more gives 1.
				csGameManager.DMagnitude = DSpot / AdjAspectDiv;
				//Round up to nearest tenth
				csGameManager.DMagnitude = Mathf.Ceil(csGameManager.DMagnitude * 10) * 0.1f;
				
				//Update Joystick
				UpdateJoystickToggle();
			}
			else
			{
				
				// Pinch: touch snaps to the focus and both joystick sprites are hidden. DTimer
				// does not advance.
				csGameManager.DTouch = csGameManager.DFocus;
					Joystick.Alpha = 0.0f;
					JoystickToggle.Alpha = 0.0f;
			}

		}
		// Updated only in schemes other than PathDrawing.
		LastTouchPosition = new Vector2(touchPosition.x, touchPosition.y);
		
		}
		
	}
	
	
	/// <summary>
	/// Maps a text key to its rectangle in the HUD atlas. Matching is exact and case-sensitive, and
	/// any other key, null included, gets a zero-size rectangle.
	/// </summary>
	static Rect GetRectForText(string txt){
		switch(txt)
		{
		case "challenge":
			return GUIAtlas.HUDAtlas_TEXT_Challenge;
			
		case "training":
			return GUIAtlas.HUDAtlas_TEXT_Training;
		case "usethiscrystal":
			return GUIAtlas.HUDAtlas_TEXT_UseThisCrystal;
			
		case "youareoutofcrystals":
			return GUIAtlas.HUDAtlas_TEXT_YouAreOutOfCrystals;
		case "needmorecrystals":
			return GUIAtlas.HUDAtlas_TEXT_NeedMoreCrystals;
			
		case "sneaky":
			return GUIAtlas.HUDAtlas_TEXT_Sneaky;
		case "sneakyDesc":
			return GUIAtlas.HUDAtlas_TEXT_EscapeWithoutBeingDetected;
			
		case "showoff":		
			return GUIAtlas.HUDAtlas_TEXT_Showoff;
		case "showoffDesc":
			return GUIAtlas.HUDAtlas_TEXT_AlertAllCaptorsAndEscape;
			
		case "speedy":	
			return GUIAtlas.HUDAtlas_TEXT_Speedy;
		case "speedyDesc":
			return GUIAtlas.HUDAtlas_TEXT_EscapeBeforeTheTimerExpires;
			
		case "risky":
			return GUIAtlas.HUDAtlas_TEXT_Risky;
		case "riskyDesc":
			return GUIAtlas.HUDAtlas_TEXT_EscapeWithoutUsingAnyItems;
			
		case "heroic":	
			return GUIAtlas.HUDAtlas_TEXT_Heroic;	
		case"heroicDesc":
			return GUIAtlas.HUDAtlas_TEXT_RescueAllCrittersAndEscape;
		
		case "bonus":
			return GUIAtlas.HUDAtlas_TEXT_Bonus;
		case "bonusDesc":
			return GUIAtlas.HUDAtlas_TEXT_Collect_All_The_Crystals;
		
		case "butterflies":
			return GUIAtlas.HUDAtlas_TEXT_Butterflies;
		case "butterfliesDesc":
			return GUIAtlas.HUDAtlas_TEXT_Collect_The_Butterflies;
		
		case "bully":
			return GUIAtlas.HUDAtlas_TEXT_Clobber;
		case "bullyDesc":
			return GUIAtlas.HUDAtlas_TEXT_KnockOutAllCaptorsAndEscape;
		
		case "greedy":
			return GUIAtlas.HUDAtlas_TEXT_Greedy;
		case "greedyDesc":
			return GUIAtlas.HUDAtlas_TEXT_CollectAllItemsAndEscape;	
			
		case "clever":
			return GUIAtlas.HUDAtlas_TEXT_Clever;
		case "cleverDesc":
			return GUIAtlas.HUDAtlas_TEXT_KnockOutAllCaptorsAndEscape;
		}
		
		return new Rect(0,0,0,0);
		
		
	}
	
	/// <summary>
	/// Fades the goggle overlay in, waits 0.05 s, then tells Pickup_TacoG the goggles are on.
	/// </summary>
	IEnumerator GoggleGlowRoutine (){
		
		SelrolinGUIInterpolation.InterpolateGUI (GoggleOverlay, SelrolinGUIInterpolation.ModTypes.ALPHA, SelrolinGUIInterpolation.InterpolationTypes.ELASTIC, new Vector3(0,0,0), new Vector3(1.0f,0,0), 0.3f);
		
		yield return new WaitForSeconds(0.05f);
		
		Pickup_TacoG.CrystalGogglesActivated();
	}
	
	/// <summary>
	/// Each purchase runs in this order: mark pending, play the sound, set the purchase flag, call
	/// the player's activation method, add the cost to crystals spent, refresh the counter and
	/// buttons, then animate. The button pulses while the icon grows to 2× and fades out, then the
	/// icon returns to full size and alpha.
	/// </summary>
	IEnumerator PurchaseRampage (){
		isConfirmingPickupPurchase = "pending";
		
		csGameManager.PlaySound(csGameManager.sPurchase, Vector3.zero);
		
		DidPurchaseRampage = true;
		csGameManager.Player.ActivateInfiniHulk();
		csGameManager.PlayerCrystalsSpent += csGameManager.BeakerPurchaseCost;
		UpdateCurrencyCounter();
		// StartCoroutine with a string finds the coroutine method of that name on this component
		// at runtime.
		StartCoroutine("AnimateCurrencyCounter");
		csGameManager.InAppPurchasesThisSession ++;
		
		csGameManager.TrackEvent("Purchased Rampage", true);
		
		// Runs after the flag is set, so this button takes its bought look.
		UpdatePurchaseButtons();
		
		//Pulse Button & Cost

		SelrolinGUIInterpolation.InterpolateGUI (Beaker_Button, SelrolinGUIInterpolation.ModTypes.SCALE, SelrolinGUIInterpolation.InterpolationTypes.SHORTTHUMP, new Vector3(1, 0, 0), new Vector3 (1.0f, 0, 0), 1.2f);
		
		//Descend Icon
		SelrolinGUIInterpolation.InterpolateGUI (Beaker_Image, SelrolinGUIInterpolation.ModTypes.SCALE, SelrolinGUIInterpolation.InterpolationTypes.EASEOUT, new Vector3(1, 0, 0), new Vector3 (2.0f, 0, 0), 0.3f);
		
		SelrolinGUIInterpolation.InterpolateGUI (Beaker_Image, SelrolinGUIInterpolation.ModTypes.ALPHA, SelrolinGUIInterpolation.InterpolationTypes.EASEOUT, new Vector3(1, 0, 0), new Vector3 (0.0f, 0, 0), 0.3f);
		
		//Wait...
		float StartTime = Time.realtimeSinceStartup;
		// Unscaled time, so the 0.5 s wait ends on time whatever Time.timeScale is.
		float CurTime = Time.realtimeSinceStartup - StartTime;
		
		while(CurTime < 0.5f)
		{
				CurTime = Time.realtimeSinceStartup - StartTime;
				yield return null;
		}
		//Then Grow Icon
		SelrolinGUIInterpolation.InterpolateGUI (Beaker_Image, SelrolinGUIInterpolation.ModTypes.SCALE, SelrolinGUIInterpolation.InterpolationTypes.EASEOUT, new Vector3(0, 0, 0), new Vector3 (1.0f, 0, 0), 0.3f);
		SelrolinGUIInterpolation.InterpolateGUI (Beaker_Image, SelrolinGUIInterpolation.ModTypes.ALPHA, SelrolinGUIInterpolation.InterpolationTypes.EASEOUT, new Vector3(0, 0, 0), new Vector3 (1.0f, 0, 0), 0.3f);

		isConfirmingPickupPurchase = "no";
		
		DisablePurchaseDialogue();
	}

	
	/// <summary>
	/// Same steps as PurchaseRampage, with the ghost cost, activation, event name and sprites.
	/// </summary>
	IEnumerator PurchaseGhost (){
		isConfirmingPickupPurchase = "pending";
		
		csGameManager.PlaySound(csGameManager.sPurchase, Vector3.zero);
		
		DidPurchaseGhost = true;
		csGameManager.Player.ActivateInfiniGhost();
		csGameManager.PlayerCrystalsSpent += csGameManager.GhostPurchaseCost;
		UpdateCurrencyCounter();
		StartCoroutine("AnimateCurrencyCounter");
		csGameManager.InAppPurchasesThisSession ++;
		
		csGameManager.TrackEvent("Purchased Ghost", true);

		UpdatePurchaseButtons();
		
		//Pulse
		SelrolinGUIInterpolation.InterpolateGUI (Ghost_Button, SelrolinGUIInterpolation.ModTypes.SCALE, SelrolinGUIInterpolation.InterpolationTypes.SHORTTHUMP, new Vector3(1, 0, 0), new Vector3 (1.0f, 0, 0), 1.2f);
		
		SelrolinGUIInterpolation.InterpolateGUI (Ghost_Image, SelrolinGUIInterpolation.ModTypes.SCALE, SelrolinGUIInterpolation.InterpolationTypes.EASEOUT, new Vector3(1, 0, 0), new Vector3 (2.0f, 0, 0), 0.3f);
		
		SelrolinGUIInterpolation.InterpolateGUI (Ghost_Image, SelrolinGUIInterpolation.ModTypes.ALPHA, SelrolinGUIInterpolation.InterpolationTypes.EASEOUT, new Vector3(1, 0, 0), new Vector3 (0.0f, 0, 0), 0.3f);
		
		//Wait...
		float StartTime = Time.realtimeSinceStartup;
		float CurTime = Time.realtimeSinceStartup - StartTime;
		
		while(CurTime < 0.5f)
		{
				CurTime = Time.realtimeSinceStartup - StartTime;
				yield return null;
		}
		//Then Grow Icon
		SelrolinGUIInterpolation.InterpolateGUI (Ghost_Image, SelrolinGUIInterpolation.ModTypes.SCALE, SelrolinGUIInterpolation.InterpolationTypes.EASEOUT, new Vector3(0, 0, 0), new Vector3 (1.0f, 0, 0), 0.3f);
		SelrolinGUIInterpolation.InterpolateGUI (Ghost_Image, SelrolinGUIInterpolation.ModTypes.ALPHA, SelrolinGUIInterpolation.InterpolationTypes.EASEOUT, new Vector3(0, 0, 0), new Vector3 (1.0f, 0, 0), 0.3f);
		
		isConfirmingPickupPurchase = "no";
		
		DisablePurchaseDialogue();
	}

	/// <summary>
	/// Same steps as PurchaseRampage, with the lightning cost, activation, event name and sprites.
	/// </summary>
	IEnumerator PurchaseFlash (){
		isConfirmingPickupPurchase = "pending";
		
		csGameManager.PlaySound(csGameManager.sPurchase, Vector3.zero);
		
		DidPurchaseFlash = true;
		csGameManager.Player.ActivateInfiniLightning();
		csGameManager.PlayerCrystalsSpent += csGameManager.LightningPurchaseCost;
		UpdateCurrencyCounter();
		StartCoroutine("AnimateCurrencyCounter");
		csGameManager.InAppPurchasesThisSession ++;
		
		csGameManager.TrackEvent("Purchased Lightning", true);

		UpdatePurchaseButtons();
		
		//Pulse Button & Cost
		
		SelrolinGUIInterpolation.InterpolateGUI (Lightning_Button, SelrolinGUIInterpolation.ModTypes.SCALE, SelrolinGUIInterpolation.InterpolationTypes.SHORTTHUMP, new Vector3(1, 0, 0), new Vector3 (1.0f, 0, 0), 1.2f);

		//Descend Icon
		SelrolinGUIInterpolation.InterpolateGUI (Lightning_Image, SelrolinGUIInterpolation.ModTypes.SCALE, SelrolinGUIInterpolation.InterpolationTypes.EASEOUT, new Vector3(1, 0, 0), new Vector3 (2.0f, 0, 0), 0.3f);
		
		SelrolinGUIInterpolation.InterpolateGUI (Lightning_Image, SelrolinGUIInterpolation.ModTypes.ALPHA, SelrolinGUIInterpolation.InterpolationTypes.EASEOUT, new Vector3(1, 0, 0), new Vector3 (0.0f, 0, 0), 0.3f);
		
		//Wait...
		float StartTime = Time.realtimeSinceStartup;
		float CurTime = Time.realtimeSinceStartup - StartTime;
		
		while(CurTime < 0.5f)
		{
			CurTime = Time.realtimeSinceStartup - StartTime;
			yield return null;
		}
		//Then Grow Icon
		SelrolinGUIInterpolation.InterpolateGUI (Lightning_Image, SelrolinGUIInterpolation.ModTypes.SCALE, SelrolinGUIInterpolation.InterpolationTypes.EASEOUT, new Vector3(0, 0, 0), new Vector3 (1.0f, 0, 0), 0.3f);
		SelrolinGUIInterpolation.InterpolateGUI (Lightning_Image, SelrolinGUIInterpolation.ModTypes.ALPHA, SelrolinGUIInterpolation.InterpolationTypes.EASEOUT, new Vector3(0, 0, 0), new Vector3 (1.0f, 0, 0), 0.3f);
		
		isConfirmingPickupPurchase = "no";
		
		DisablePurchaseDialogue();
	}
	/// <summary>
	/// Same steps as PurchaseRampage, with the Welk hat cost, activation, event name and sprites.
	/// </summary>
	IEnumerator PurchaseWelkHat (){
		isConfirmingPickupPurchase = "pending";
		
		csGameManager.PlaySound(csGameManager.sPurchase, Vector3.zero);
		
		DidPurchaseWelkHat = true;
		csGameManager.Player.ActivateInfiniWelkUniform();
		csGameManager.PlayerCrystalsSpent += csGameManager.WelkHatPurchaseCost;
		UpdateCurrencyCounter();
		StartCoroutine("AnimateCurrencyCounter");
		csGameManager.InAppPurchasesThisSession ++;
		
		csGameManager.TrackEvent("Purchased Welk Hat", true);
		
		UpdatePurchaseButtons();
		
		//Pulse Button & Cost
		
		SelrolinGUIInterpolation.InterpolateGUI (WelkHat_Button, SelrolinGUIInterpolation.ModTypes.SCALE, SelrolinGUIInterpolation.InterpolationTypes.SHORTTHUMP, new Vector3(1, 0, 0), new Vector3 (1.0f, 0, 0), 1.2f);
		
		//Descend Icon
		SelrolinGUIInterpolation.InterpolateGUI (WelkHat_Image, SelrolinGUIInterpolation.ModTypes.SCALE, SelrolinGUIInterpolation.InterpolationTypes.EASEOUT, new Vector3(1, 0, 0), new Vector3 (2.0f, 0, 0), 0.3f);
		
		SelrolinGUIInterpolation.InterpolateGUI (WelkHat_Image, SelrolinGUIInterpolation.ModTypes.ALPHA, SelrolinGUIInterpolation.InterpolationTypes.EASEOUT, new Vector3(1, 0, 0), new Vector3 (0.0f, 0, 0), 0.3f);
		
		//Wait...
		float StartTime = Time.realtimeSinceStartup;
		float CurTime = Time.realtimeSinceStartup - StartTime;
		
		while(CurTime < 0.5f)
		{
			CurTime = Time.realtimeSinceStartup - StartTime;
			yield return null;
		}
		//Then Grow Icon
		SelrolinGUIInterpolation.InterpolateGUI (WelkHat_Image, SelrolinGUIInterpolation.ModTypes.SCALE, SelrolinGUIInterpolation.InterpolationTypes.EASEOUT, new Vector3(0, 0, 0), new Vector3 (1.0f, 0, 0), 0.3f);
		SelrolinGUIInterpolation.InterpolateGUI (WelkHat_Image, SelrolinGUIInterpolation.ModTypes.ALPHA, SelrolinGUIInterpolation.InterpolationTypes.EASEOUT, new Vector3(0, 0, 0), new Vector3 (1.0f, 0, 0), 0.3f);
		
		isConfirmingPickupPurchase = "no";
		
		DisablePurchaseDialogue();
	}
	
	/// <summary>
	/// Sets all four purchase flags, so UpdatePurchaseButtons shows every button as bought. It
	/// charges MightyMuckPurchaseCost once and animates only the WelkHat button and icon.
	/// </summary>
	IEnumerator PurchaseMightyMuck (){
		isConfirmingPickupPurchase = "pending";
		
		csGameManager.PlaySound(csGameManager.sPurchase, Vector3.zero);
		
		DidPurchaseFlash = true;
		DidPurchaseGhost = true;
		DidPurchaseRampage = true;
		DidPurchaseWelkHat = true;
		csGameManager.Player.ActivateMightyMuck();

		csGameManager.PlayerCrystalsSpent += csGameManager.MightyMuckPurchaseCost;
		UpdateCurrencyCounter();
		StartCoroutine("AnimateCurrencyCounter");
		csGameManager.InAppPurchasesThisSession ++;
		
		csGameManager.TrackEvent("Purchased Mighty Muck", true);

		UpdatePurchaseButtons();

		//Pulse Button & Cost
		
		SelrolinGUIInterpolation.InterpolateGUI (WelkHat_Button, SelrolinGUIInterpolation.ModTypes.SCALE, SelrolinGUIInterpolation.InterpolationTypes.SHORTTHUMP, new Vector3(1, 0, 0), new Vector3 (1.0f, 0, 0), 1.2f);
		
		//Descend Icon
		SelrolinGUIInterpolation.InterpolateGUI (WelkHat_Image, SelrolinGUIInterpolation.ModTypes.SCALE, SelrolinGUIInterpolation.InterpolationTypes.EASEOUT, new Vector3(1, 0, 0), new Vector3 (2.0f, 0, 0), 0.3f);
		
		SelrolinGUIInterpolation.InterpolateGUI (WelkHat_Image, SelrolinGUIInterpolation.ModTypes.ALPHA, SelrolinGUIInterpolation.InterpolationTypes.EASEOUT, new Vector3(1, 0, 0), new Vector3 (0.0f, 0, 0), 0.3f);
		
		//Wait...
		float StartTime = Time.realtimeSinceStartup;
		float CurTime = Time.realtimeSinceStartup - StartTime;
		
		while(CurTime < 0.5f)
		{
			CurTime = Time.realtimeSinceStartup - StartTime;
			yield return null;
		}
		//Then Grow Icon
		SelrolinGUIInterpolation.InterpolateGUI (WelkHat_Image, SelrolinGUIInterpolation.ModTypes.SCALE, SelrolinGUIInterpolation.InterpolationTypes.EASEOUT, new Vector3(0, 0, 0), new Vector3 (1.0f, 0, 0), 0.3f);
		SelrolinGUIInterpolation.InterpolateGUI (WelkHat_Image, SelrolinGUIInterpolation.ModTypes.ALPHA, SelrolinGUIInterpolation.InterpolationTypes.EASEOUT, new Vector3(0, 0, 0), new Vector3 (1.0f, 0, 0), 0.3f);
		
		isConfirmingPickupPurchase = "no";
		
		DisablePurchaseDialogue();
	}
	
	/// <summary>
	/// Gives each power-up button one of three looks. If it is affordable and not bought, it gets
	/// the normal background with the cost shown. If bought, it gets the selected background with
	/// the cost hidden. Otherwise it is dimmed with the cost shown. Every button sprite and cost
	/// label must be assigned before this runs.
	/// </summary>
	public static void UpdatePurchaseButtons ()
	{
		// Example: with 5 crystals and a cost of 10, the lightning button is not bought and not
		// affordable, so it falls through to the dimmed look.
		if(csGameManager.PlayerCrystals >= csGameManager.LightningPurchaseCost && !DidPurchaseFlash)
		{
			Lightning_Button.TexturePosition = new Rect(GUIAtlas.HUDAtlas_GRAPHIC_CrystalBG);
			Lightning_Image.TexturePosition = new Rect(GUIAtlas.HUDAtlas_GRAPHIC_LightningBolt);
			Lightning_Cost.SetAlpha(1);
		}
		else if(DidPurchaseFlash)
		{
			Lightning_Button.TexturePosition = new Rect(GUIAtlas.HUDAtlas_GRAPHIC_SelectedPowerupBG);
			Lightning_Image.TexturePosition = new Rect(GUIAtlas.HUDAtlas_GRAPHIC_LightningBolt);
			Lightning_Cost.SetAlpha(0);
		}
		else
		{
			Lightning_Button.TexturePosition = new Rect(GUIAtlas.HUDAtlas_GRAPHIC_CrystalBGDimmed);
			Lightning_Image.TexturePosition = new Rect(GUIAtlas.HUDAtlas_GRAPHIC_LightningBoltDimmed);
			Lightning_Cost.SetAlpha(1);
		}
		
		if(csGameManager.PlayerCrystals >= csGameManager.GhostPurchaseCost && !DidPurchaseGhost)
		{
			Ghost_Button.TexturePosition = new Rect(GUIAtlas.HUDAtlas_GRAPHIC_CrystalBG);
			Ghost_Image.TexturePosition = new Rect(GUIAtlas.HUDAtlas_GRAPHIC_Ghost);
			Ghost_Cost.SetAlpha(1);
		}
		else if(DidPurchaseGhost)
		{
			Ghost_Button.TexturePosition = new Rect(GUIAtlas.HUDAtlas_GRAPHIC_SelectedPowerupBG);
			Ghost_Image.TexturePosition = new Rect(GUIAtlas.HUDAtlas_GRAPHIC_Ghost);
			Ghost_Cost.SetAlpha(0);
		}
		else
		{
			Ghost_Button.TexturePosition = new Rect(GUIAtlas.HUDAtlas_GRAPHIC_CrystalBGDimmed);
			Ghost_Image.TexturePosition = new Rect(GUIAtlas.HUDAtlas_GRAPHIC_Ghost);
			Ghost_Cost.SetAlpha(1);
		}
		
		if(csGameManager.PlayerCrystals >= csGameManager.BeakerPurchaseCost && !DidPurchaseRampage)
		{
			Beaker_Button.TexturePosition = new Rect(GUIAtlas.HUDAtlas_GRAPHIC_CrystalBG);
			Beaker_Image.TexturePosition = new Rect(GUIAtlas.HUDAtlas_GRAPHIC_Rampage);
			Beaker_Cost.SetAlpha(1);
		}
		else if(DidPurchaseRampage)
		{
			Beaker_Button.TexturePosition = new Rect(GUIAtlas.HUDAtlas_GRAPHIC_SelectedPowerupBG);
			Beaker_Image.TexturePosition = new Rect(GUIAtlas.HUDAtlas_GRAPHIC_Rampage);
			Beaker_Cost.SetAlpha(0);
		}
		else
		{
			Beaker_Button.TexturePosition = new Rect(GUIAtlas.HUDAtlas_GRAPHIC_CrystalBGDimmed);
			Beaker_Image.TexturePosition = new Rect(GUIAtlas.HUDAtlas_GRAPHIC_RampageDimmed);
			Beaker_Cost.SetAlpha(1);
		}
		
		if(csGameManager.PlayerCrystals >= csGameManager.MightyMuckPurchaseCost && !DidPurchaseWelkHat)
		{
			WelkHat_Button.TexturePosition = new Rect(GUIAtlas.HUDAtlas_GRAPHIC_CrystalBG);
			WelkHat_Image.TexturePosition = new Rect(GUIAtlas.HUDAtlas_GRAPHIC_WelkHat);
			WelkHat_Cost.SetAlpha(1);
		}
		else if(DidPurchaseWelkHat)
		{
			WelkHat_Button.TexturePosition = new Rect(GUIAtlas.HUDAtlas_GRAPHIC_SelectedPowerupBG);
			WelkHat_Image.TexturePosition = new Rect(GUIAtlas.HUDAtlas_GRAPHIC_WelkHat);
			WelkHat_Cost.SetAlpha(0);
		}
		else
		{
			WelkHat_Button.TexturePosition = new Rect(GUIAtlas.HUDAtlas_GRAPHIC_CrystalBGDimmed);
			WelkHat_Image.TexturePosition = new Rect(GUIAtlas.HUDAtlas_GRAPHIC_WelkHatDimmed);
			WelkHat_Cost.SetAlpha(1);
		}
	}
	
	public void DisablePurchaseDialogue ()
	{
	}
}
