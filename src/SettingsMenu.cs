/*
 * Builds and runs the settings screen: sound on/off, music on/off, and a choice between pad and
 * path-drawing controls. Setup creates every sprite on a new layer, then calls Redraw for
 * positions and UpdateButtonAlphas to mirror the current csGameManager settings. A per-frame
 * coroutine detects presses and releases. DoClick tests hit areas in a fixed order (back,
 * controls, sound, music) and stops at the first match. The toggles write the settings, change
 * listener and start-menu music volumes, and refresh the highlights. Close logs the seconds spent
 * on the screen since Setup.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SettingsMenu : MonoBehaviour {
	public static Sprite Modal; // Background
	public static Sprite BackButton;
	public static Sprite SettingsTitle;
	public static Sprite Option_Sound_Text;
	public static Sprite Option_Sound_On;
	public static Sprite Option_Sound_Off;
	public static Sprite Option_Sound_Bar;
	public static Sprite Option_Music_Text;
	public static Sprite Option_Music_On;
	public static Sprite Option_Music_Off;
	public static Sprite Option_Music_Bar;
	public static Sprite SetControl_Text;
	public static Sprite SetControl_Selected;
	public static Sprite SetControl_DPad;
	public static Sprite SetControl_Line;
	public static GUIPanel Panel;
	public static GUIPanel Panel2;
	/// <summary>
	/// Written by Setup and read by Close to measure time on this screen.
	/// </summary>
	public static float TimeStarted;
	//------------------
	public static Sprite BG = null;
	
	// ---------- setup ----------- //
	public static int Setup()
	{
		// All sprites share this layer, whose number is returned to the caller.
		int layer = SpriteCollection.AddLayer();
		//*************************
		//			l0
		//*************************
		Material backgroundMat = Resources.Load("GUI/Materials/Backgrounds/mStartMenuBG") as Material;
		// Each language needs its own atlas materials, because the language appears twice in the
		// path, as folder and as suffix.
		Material titleAtlas = Resources.Load("GUI/Materials/" + csGameManager.CurrentLanguage + "/mTitleAtlas_" + csGameManager.CurrentLanguage) as Material;
		Material helpAtlas = Resources.Load("GUI/Materials/" + csGameManager.CurrentLanguage + "/mHelpAtlas_" + csGameManager.CurrentLanguage) as Material;
		float xm = GUIAtlas.AspectMod.x;
		float ym = GUIAtlas.AspectMod.y;
		
		// Background
		BG						 = new Sprite(backgroundMat);
		SpriteCollection.PushBack(layer, BG);
		BG.TexturePosition		 = new Rect(0,0,1024,1024);
		
		
		Modal = new Sprite(titleAtlas);
		SpriteCollection.PushBack(layer, Modal);
		Modal.TexturePosition = new Rect(GUIAtlas.TitleAtlas_GRAPHIC_BlackSpace);
		Modal.Alpha = 0.85f;
		
		Panel = new GUIPanel(layer, titleAtlas, GUIAtlas.TitleAtlas_9SLICE_Standard);
		// Panel2 (734x422) is 26 by 28 units smaller than Panel, giving a 13-unit side border;
		// Redraw sets it 2 units higher, so its top border is 12 units and its bottom 16.
		Panel.SetSize(new Vector2(760*xm, 450*ym));
		Panel.SetAlpha(1);
		
		Panel2 = new GUIPanel(layer, titleAtlas, GUIAtlas.TitleAtlas_9SLICE_Dimmer);
		Panel2.SetSize(new Vector2(734*xm, 422*ym));
		Panel2.SetAlpha(1);
		
		BackButton 				 = new Sprite(titleAtlas);
		SpriteCollection.PushBack(layer, BackButton);
		BackButton.TexturePosition = new Rect(GUIAtlas.TitleAtlas_GRAPHIC_BackButton);
		
		SettingsTitle				 = new Sprite(titleAtlas);
		SpriteCollection.PushBack(layer, SettingsTitle);		
		SettingsTitle.TexturePosition = new Rect(GUIAtlas.TitleAtlas_TEXT_SettingsTitle);
		
		//----
		Option_Sound_Text			 = new Sprite(titleAtlas);
		SpriteCollection.PushBack(layer, Option_Sound_Text);		
		Option_Sound_Text.TexturePosition = new Rect(GUIAtlas.TitleAtlas_TEXT_Sound);
		
		Option_Sound_On				 = new Sprite(titleAtlas);
		SpriteCollection.PushBack(layer, Option_Sound_On);		
		Option_Sound_On.TexturePosition = new Rect(GUIAtlas.TitleAtlas_TEXT_On);
		
		Option_Sound_Off			 = new Sprite(titleAtlas);
		SpriteCollection.PushBack(layer, Option_Sound_Off);		
		Option_Sound_Off.TexturePosition = new Rect(GUIAtlas.TitleAtlas_TEXT_Off);
		
		Option_Sound_Bar			 = new Sprite(titleAtlas);
		SpriteCollection.PushBack(layer, Option_Sound_Bar);		
		Option_Sound_Bar.TexturePosition = new Rect(GUIAtlas.TitleAtlas_GRAPHIC_SettingsBar);
		
		//----
		//----
		Option_Music_Text			 = new Sprite(titleAtlas);
		SpriteCollection.PushBack(layer, Option_Music_Text);		
		Option_Music_Text.TexturePosition = new Rect(GUIAtlas.TitleAtlas_TEXT_Music);
		
		Option_Music_On				 = new Sprite(titleAtlas);
		SpriteCollection.PushBack(layer, Option_Music_On);		
		Option_Music_On.TexturePosition = new Rect(GUIAtlas.TitleAtlas_TEXT_On);
		
		Option_Music_Off			 = new Sprite(titleAtlas);
		SpriteCollection.PushBack(layer, Option_Music_Off);		
		Option_Music_Off.TexturePosition = new Rect(GUIAtlas.TitleAtlas_TEXT_Off);
		
		Option_Music_Bar			 = new Sprite(titleAtlas);
		SpriteCollection.PushBack(layer, Option_Music_Bar);		
		Option_Music_Bar.TexturePosition = new Rect(GUIAtlas.TitleAtlas_GRAPHIC_SettingsBar);
		
		//----
		SetControl_Text = new Sprite(helpAtlas);
		SpriteCollection.PushBack(layer, SetControl_Text);
		SetControl_Text.TexturePosition = new Rect(GUIAtlas.HelpAtlas_TEXT_Controls);

		SetControl_DPad = new Sprite(helpAtlas);
		SpriteCollection.PushBack(layer, SetControl_DPad);
		SetControl_DPad.TexturePosition = new Rect(GUIAtlas.HelpAtlas_GRAPHIC_DPadControlPicture);
		
		SetControl_Line = new Sprite(helpAtlas);
		SpriteCollection.PushBack(layer, SetControl_Line);
		SetControl_Line.TexturePosition = new Rect(GUIAtlas.HelpAtlas_GRAPHIC_LineControlPicture);
		
		SetControl_Selected = new Sprite(helpAtlas);
		SpriteCollection.PushBack(layer, SetControl_Selected);
		SetControl_Selected.TexturePosition = new Rect(GUIAtlas.HelpAtlas_GRAPHIC_ControlSelector);

		TimeStarted = Time.time;
		
		// Redraw must come before UpdateButtonAlphas, because the selector copies the pad or line
		// picture's ScreenPosition.
		Redraw(Screen.width, Screen.height);
		UpdateButtonAlphas();
		
		return layer;
	}
	
	// -------------------------------------
	public static void Redraw(int screenWidth, int screenHeight)
	{
		float sw = screenWidth;
		float sh =screenHeight;
		float swh = sw/2;
		float shh = sh/2;
		float xm = GUIAtlas.AspectMod.x;
		float ym = GUIAtlas.AspectMod.y;
		
		// background
		BG.ScreenPosition   		 = new Rect(0, 0, sw,sh);	
		Modal.ScreenPosition		 = new Rect(0, 0, sw,sh);	
		
		// panel
		Panel.SetPosition(new Vector2(swh, shh + 7*ym));
		Panel2.SetPosition(new Vector2(swh, shh + 5*ym));
		
		// settings/back buttons
		BackButton.ScreenPosition = new Rect((70 - BackButton.TexturePosition.width*0.5f)*xm, sh - (70 + BackButton.TexturePosition.height*0.5f)*ym, BackButton.TexturePosition.width*xm, BackButton.TexturePosition.height*ym);
		// The title is centred horizontally, with its centre 220*ym above the middle of the
		// screen.
		SettingsTitle.ScreenPosition = new Rect(swh - SettingsTitle.TexturePosition.width*xm*0.5f, shh - (SettingsTitle.TexturePosition.height*0.5f+220)*ym, SettingsTitle.TexturePosition.width*xm, SettingsTitle.TexturePosition.height*ym);
		
		// choose control
		SetControl_Text.ScreenPosition = new Rect(swh - SetControl_Text.TexturePosition.width*.5f*xm, shh - (SetControl_Text.TexturePosition.height*0.5f + 140)*ym, SetControl_Text.TexturePosition.width*xm, SetControl_Text.TexturePosition.height*ym);
		// The control pictures sit 20*ym above a vertically centred position, with a 40*xm gap
		// straddling swh.
		SetControl_DPad.ScreenPosition = new Rect(swh - (SetControl_DPad.TexturePosition.width+20)*xm, shh - (SetControl_DPad.TexturePosition.height*0.5f+20)*ym, SetControl_DPad.TexturePosition.width*xm, SetControl_DPad.TexturePosition.height*ym);
		SetControl_Line.ScreenPosition= new Rect(swh + 20*xm, shh - (SetControl_Line.TexturePosition.height*0.5f+20)*ym, SetControl_Line.TexturePosition.width*xm, SetControl_Line.TexturePosition.height*ym);

		// sound options
		float yo = 150;
		Option_Sound_Text.ScreenPosition = new Rect(swh - (Option_Sound_Text.TexturePosition.width*.5f+100)*xm, shh + yo*ym, Option_Sound_Text.TexturePosition.width*xm, Option_Sound_Text.TexturePosition.height*ym);
		// Example at xm = 1 on a 1024-wide screen: On starts at 517, Off at 602, and a 4x18 bar at
		// 587 separates them, 10*ym below the row top.
		Option_Sound_On.ScreenPosition = new Rect(swh + 5*xm, shh + yo*ym, Option_Sound_On.TexturePosition.width*xm, Option_Sound_On.TexturePosition.height*ym);
		Option_Sound_Off.ScreenPosition = new Rect(swh + 90*xm, shh + yo*ym, Option_Sound_Off.TexturePosition.width*xm, Option_Sound_Off.TexturePosition.height*ym);
		Option_Sound_Bar.ScreenPosition = new Rect(swh + 75*xm, shh + (yo+10)*ym, 4*xm, 18*ym);
		
		// music options
		yo = 85;
		Option_Music_Text.ScreenPosition = new Rect(swh - (Option_Music_Text.TexturePosition.width*.5f+100)*xm, shh + yo*ym, Option_Music_Text.TexturePosition.width*xm, Option_Music_Text.TexturePosition.height*ym);
		Option_Music_On.ScreenPosition = new Rect(swh + 5*xm, shh + yo*ym, Option_Music_On.TexturePosition.width*xm, Option_Music_On.TexturePosition.height*ym);
		Option_Music_Off.ScreenPosition = new Rect(swh + 90*xm, shh + yo*ym, Option_Music_Off.TexturePosition.width*xm, Option_Music_Off.TexturePosition.height*ym);
		Option_Music_Bar.ScreenPosition = new Rect(swh + 75*xm, shh + (yo+10)*ym, 4*xm, 18*ym);
	}
	
	public static void UpdateButtonAlphas()
	{
		// The active option is drawn at full alpha and the other at 0.3.
		if(csGameManager.Setting_MusicEnabled == true)
		{
			Option_Music_On.Alpha = 1;
			Option_Music_Off.Alpha = .3f;
		}
		else
		{
			Option_Music_On.Alpha = .3f;
			Option_Music_Off.Alpha = 1f;
		}
	
		// Sound reads the inverse flag: "On" is highlighted when IsMuted is false.
		if(csGameManager.IsMuted == false)
		{
			Option_Sound_On.Alpha = 1;
			Option_Sound_Off.Alpha = .3f;
		}
		else
		{
			Option_Sound_On.Alpha = .3f;
			Option_Sound_Off.Alpha = 1f;
		}
		
		// Any scheme other than JoystickFixed puts the selector on the line picture, 3*AspectMod.x
		// to its left.
		if(csGameManager.ControlScheme == csGameManager.ControlSchemes.JoystickFixed)
		{
			SetControl_Selected.ScreenPosition = new Rect(SetControl_DPad.ScreenPosition.x - 3*GUIAtlas.AspectMod.x, SetControl_DPad.ScreenPosition.y, SetControl_DPad.ScreenPosition.width, SetControl_DPad.ScreenPosition.height);
		}	
		else
		{
			SetControl_Selected.ScreenPosition = new Rect(SetControl_Line.ScreenPosition.x - 3*GUIAtlas.AspectMod.x, SetControl_Line.ScreenPosition.y, SetControl_Line.ScreenPosition.width, SetControl_Line.ScreenPosition.height);			
		}
	}

	public static void Close()
	{
		// log time
		csGameManager.TrackEvent("Time Logged In Options Menu", Time.time - TimeStarted, true);
	}

	// ---------- MonaBehaviour Functions --------- //
	private void Awake()
	{
		// Input polling runs from this coroutine, once per frame after rendering.
		StartCoroutine(CoroutineUpdate());
	}

	IEnumerator CoroutineUpdate()
	{
		while(true)
		{
			yield return new WaitForEndOfFrame();
			DoUpdate();
		}
	}

	//------------
	void DoUpdate()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			csGameManager.DisplayMenu("StartMenu");
			return;
		}

		// A middle-button frame skips tracking, so the left-button state from the frame before is
		// kept.
		if (Input.GetKeyDown(KeyCode.Mouse2))
		{
			return;
		}

		mouseDownThisFrame = Input.GetKey(KeyCode.Mouse0);
		
		DoClick();
		
		// Updated after DoClick so the next frame can detect press and release edges.
		mouseDownLastFrame = mouseDownThisFrame;
	}	

	// ------------------ Clicked ------------------ //
	protected Vector2 mouseDown;
	protected Vector2 mouseUp;
	protected bool mouseDownLastFrame = false;
	protected bool mouseDownThisFrame = false;
	public void DoClick()
	{	
		float x = Input.mousePosition.x;
		// Flips y to match the top-down ScreenPosition rects.
		float y = Screen.height - Input.mousePosition.y;
		
		if(!mouseDownLastFrame && mouseDownThisFrame)
		{
			mouseDown = new Vector2(x, y);
		}
		
		if(mouseDownLastFrame && !mouseDownThisFrame)
		{
			float xm = GUIAtlas.AspectMod.x;
			float ym = GUIAtlas.AspectMod.y;
			
			mouseUp = new Vector2(x, y);

			// The back button is tested first and returns, so a tap there never reaches the option
			// checks.
			if(BackButton.ScreenPosition.Contains(mouseDown))
			{
				if(BackButton.ScreenPosition.Contains(mouseUp))
				{
					StartCoroutine("BackHit");
					return;
				}
			}

			// control scheme
			if(SetControl_DPad.ScreenPosition.Contains(mouseDown) && SetControl_DPad.ScreenPosition.Contains(mouseUp))
			{
				// Here a new scheme only moves the selector; it neither animates nor loads a
				// level.
				csGameManager.ControlScheme = csGameManager.ControlSchemes.JoystickFixed;
				UpdateButtonAlphas();
				return;
			}
			else if(SetControl_Line.ScreenPosition.Contains(mouseDown) && SetControl_Line.ScreenPosition.Contains(mouseUp))
			{
				csGameManager.ControlScheme = csGameManager.ControlSchemes.PathDrawing;
				UpdateButtonAlphas();
				return;
			}

			// sound options
			Rect tOn = new Rect(Option_Sound_On.ScreenPosition.x-20*xm,Option_Sound_On.ScreenPosition.y-20*ym,Option_Sound_On.ScreenPosition.width+40*xm, Option_Sound_On.ScreenPosition.height+40*ym);
			Rect tOff = new Rect(Option_Sound_Off.ScreenPosition.x-20*xm,Option_Sound_Off.ScreenPosition.y-20*ym,Option_Sound_Off.ScreenPosition.width+40*xm, Option_Sound_Off.ScreenPosition.height+40*ym);
			if(tOn.Contains(mouseDown) && tOn.Contains(mouseUp))
			{
				ToggleSound(true);
				return;
			}
			else if(tOff.Contains(mouseDown) && tOff.Contains(mouseUp))
			{
				ToggleSound(false);
				return;
			}

			// music options
			tOn = new Rect(Option_Music_On.ScreenPosition.x-20*xm,Option_Music_On.ScreenPosition.y-20*ym,Option_Music_On.ScreenPosition.width+40*xm, Option_Music_On.ScreenPosition.height+40*ym);
			tOff = new Rect(Option_Music_Off.ScreenPosition.x-20*xm,Option_Music_Off.ScreenPosition.y-20*ym,Option_Music_Off.ScreenPosition.width+40*xm, Option_Music_Off.ScreenPosition.height+40*ym);
			if(tOn.Contains(mouseDown) && tOn.Contains(mouseUp))
			{
				ToggleMusic(true);
			}
			else if(tOff.Contains(mouseDown) && tOff.Contains(mouseUp))
			{
				ToggleMusic(false);
			}
		}
	}

	/// <summary>
	/// DoClick starts this coroutine by its name string, so renaming the method breaks the back
	/// button.
	/// </summary>
	IEnumerator BackHit()
	{
		SelrolinGUIInterpolation.InterpolateGUI(BackButton, SelrolinGUIInterpolation.ModTypes.SCALE, SelrolinGUIInterpolation.InterpolationTypes.SHORTTHUMP, new Vector3(1,0,0), new Vector3(1,0,0), 2);
		csGameManager.PlaySound(csGameManager.sClick, Vector3.zero);
		yield return new WaitForSeconds(.4f);
		csGameManager.DisplayMenu("StartMenu");
	}
	
	// ------------------- Music and Sound ------------------- //
	public static void ToggleSound(bool val)
	{
		// Unmuting restores listener volume, and also restores the start-menu music source when
		// music is enabled. Muting only zeroes the listener and leaves the music source volume
		// unchanged.
		if(val == true)
		{
			csGameManager.IsMuted = false;
			AudioListener.volume = 1;

			if(csGameManager.Setting_MusicEnabled == true)
			{
				// Looked up by name on every call; when no object has that name, only the setting
				// and listener volume change.
				GameObject t = GameObject.Find("StartMenuController");
				if(t != null)
				{
					t.GetComponent<AudioSource>().volume = 1;
				}
			}
		}
		else
		{
			csGameManager.IsMuted = true;
			AudioListener.volume = 0;			
		}
		
		UpdateButtonAlphas();
	}
	
	public static void ToggleMusic(bool val)
	{		
		// The setting is stored even when no StartMenuController exists.
		csGameManager.Setting_MusicEnabled = val;
		
		GameObject t = GameObject.Find("StartMenuController");
		if(t != null)
		{
			if(val == true)
			{
				// Sets the source volume whether or not sound is muted; while muted, the listener
				// volume of 0 still keeps it silent.
				t.GetComponent<AudioSource>().volume = 1;
			}
			else
			{
				t.GetComponent<AudioSource>().volume = 0;
			}
		}

		// Refreshes both rows and the selector from the stored settings, using the static sprites
		// Setup created.
		UpdateButtonAlphas();
	}
}
