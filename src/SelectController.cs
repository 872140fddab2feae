/*
 * Shows a one-time control-scheme picker over the start-menu background. The static Setup builds
 * every sprite on a new layer. Redraw lays the sprites out around the screen centre, and
 * UpdateButtonAlphas moves the selector frame onto the chosen picture. A MonoBehaviour instance
 * polls input once per frame through a coroutine and turns a press and release on the same picture
 * into a choice. SetScheme then stores that choice, waits briefly and hands off to the level. The
 * sprites are static, so Setup must run before Redraw, UpdateButtonAlphas or click handling
 * touches them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SelectController : MonoBehaviour {
	public static Sprite Modal; // Background
	public static Sprite SetControl_Text;
	public static Sprite SetControl_Selected;
	public static Sprite SetControl_DPad;
	public static Sprite SetControl_Line;
	public static GUIPanel Panel;
	public static GUIPanel Panel2;
	/// <summary>
	/// Set by Setup from Time.time; nothing in this class reads it back.
	/// </summary>
	public static float TimeStarted;
	/// <summary>
	/// True from Setup until Close. Setup raises it together with
	/// csGameManager.HasShownControlSelection, so the picker counts as shown as soon as it is
	/// built.
	/// </summary>
	public static bool ControlSelectionActive;
	//------------------
	public static Sprite BG = null;
	
	// ---------- setup ----------- //
	public static int Setup()
	{
		// Every sprite below goes onto this one layer in creation order, and the layer number is
		// returned to the caller.
		int layer = SpriteCollection.AddLayer();
		//*************************
		//			l0
		//*************************
		Material backgroundMat = Resources.Load("GUI/Materials/Backgrounds/mStartMenuBG") as Material;
		// The language appears twice in each path, as folder and as file suffix, so each language
		// needs its own pair of atlas materials.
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
		
		// Panel2 is 26 by 28 units smaller than Panel (674x272 against 700x300), which leaves a
		// 13-unit side border and a 14-unit top and bottom border before aspect scaling.
		Panel = new GUIPanel(layer, titleAtlas, GUIAtlas.TitleAtlas_9SLICE_Standard);
		Panel.SetSize(new Vector2(700*xm, 300*ym));
		Panel.SetAlpha(1);
		
		Panel2 = new GUIPanel(layer, titleAtlas, GUIAtlas.TitleAtlas_9SLICE_Dimmer);
		Panel2.SetSize(new Vector2(674*xm, 272*ym));
		Panel2.SetAlpha(1);
		
		SetControl_Text = new Sprite(titleAtlas);
		SpriteCollection.PushBack(layer, SetControl_Text);
		SetControl_Text.TexturePosition = new Rect(GUIAtlas.TitleAtlas_TEXT_ChooseControlScheme);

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
		
		// Layout has to follow sprite creation because Redraw sizes each screen rect from its
		// TexturePosition.
		Redraw(Screen.width, Screen.height);
		
		csGameManager.HasShownControlSelection = true;
		ControlSelectionActive = true;		
		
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
		// Panel2's centre sits 2*ym less in y than Panel's (shh+5 against shh+7).
		Panel2.SetPosition(new Vector2(swh, shh + 5*ym));
		
		// choose control
		SetControl_Text.ScreenPosition = new Rect(swh - SetControl_Text.TexturePosition.width*.5f*xm, shh - (SetControl_Text.TexturePosition.height*0.5f + 75)*ym, SetControl_Text.TexturePosition.width*xm, SetControl_Text.TexturePosition.height*ym);
		// Example with a 1024-wide screen and xm = 1: the line picture starts at 532 and the pad
		// picture ends at 492, leaving a 40-unit gap centred on 512. Both pictures sit 45*ym
		// further down than if they were vertically centred.
		SetControl_DPad.ScreenPosition = new Rect(swh - (SetControl_DPad.TexturePosition.width+20)*xm, shh - (SetControl_DPad.TexturePosition.height*0.5f-45)*ym, SetControl_DPad.TexturePosition.width*xm, SetControl_DPad.TexturePosition.height*ym);
		SetControl_Line.ScreenPosition= new Rect(swh + 20*xm, shh - (SetControl_Line.TexturePosition.height*0.5f-45)*ym, SetControl_Line.TexturePosition.width*xm, SetControl_Line.TexturePosition.height*ym);
	}
	
	public static void UpdateButtonAlphas()
	{
		if(csGameManager.ControlScheme == csGameManager.ControlSchemes.JoystickFixed)
		{
			// The selector copies the chosen picture's size and shifts 3*AspectMod.x to its left,
			// so Redraw must already have placed the pictures. Any scheme other than JoystickFixed
			// lands on the line picture.
			SetControl_Selected.ScreenPosition = new Rect(SetControl_DPad.ScreenPosition.x - 3*GUIAtlas.AspectMod.x, SetControl_DPad.ScreenPosition.y, SetControl_DPad.ScreenPosition.width, SetControl_DPad.ScreenPosition.height);
		}	
		else
		{
			SetControl_Selected.ScreenPosition = new Rect(SetControl_Line.ScreenPosition.x - 3*GUIAtlas.AspectMod.x, SetControl_Line.ScreenPosition.y, SetControl_Line.ScreenPosition.width, SetControl_Line.ScreenPosition.height);			
		}
	}

	public static void Close()
	{
		// Only clears the flag; the layer and sprites stay as Setup left them.
		ControlSelectionActive = false;
	}

	// ---------- MonaBehaviour Functions --------- //
	private void Awake()
	{
		// Polling runs from this coroutine, once per frame after WaitForEndOfFrame, while the
		// component's object stays active.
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
		// Escape returns to the start menu and skips click handling for this frame.
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			csGameManager.DisplayMenu("StartMenu");
			return;
		}

		// A middle-button press frame returns before the edge tracking, so mouseDownLastFrame
		// keeps its value from the frame before.
		if (Input.GetKeyDown(KeyCode.Mouse2))
		{
			return;
		}

		mouseDownThisFrame = Input.GetKey(KeyCode.Mouse0);
		
		DoClick();
		
		// Stored only after DoClick, so DoClick compares this frame's left-button state with the
		// previous frame's.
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
		// Input.mousePosition counts y up from the bottom; flipping it puts the point in the same
		// top-down space as the ScreenPosition rects.
		float y = Screen.height - Input.mousePosition.y;
		
		if(!mouseDownLastFrame && mouseDownThisFrame)
		{
			mouseDown = new Vector2(x, y);
		}
		
		if(mouseDownLastFrame && !mouseDownThisFrame)
		{
			mouseUp = new Vector2(x, y);

			// A choice counts only when both press and release fall inside the same picture;
			// dragging from one picture to the other selects nothing.
			if(SetControl_DPad.ScreenPosition.Contains(mouseDown) && SetControl_DPad.ScreenPosition.Contains(mouseUp))
			{
				StartCoroutine(SetScheme(csGameManager.ControlSchemes.JoystickFixed));
			}
			else if(SetControl_Line.ScreenPosition.Contains(mouseDown) && SetControl_Line.ScreenPosition.Contains(mouseUp))
			{
				StartCoroutine(SetScheme(csGameManager.ControlSchemes.PathDrawing));
			}

		}
	}

	IEnumerator SetScheme(csGameManager.ControlSchemes scheme)
	{
		if(scheme == csGameManager.ControlSchemes.JoystickFixed)
		{
			SelrolinGUIInterpolation.InterpolateGUI(SetControl_DPad, SelrolinGUIInterpolation.ModTypes.SCALE, SelrolinGUIInterpolation.InterpolationTypes.SHORTTHUMP,  new Vector3(1, 0, 0),  new Vector3(1, 0, 0), 2);
		}
		else
		{
			SelrolinGUIInterpolation.InterpolateGUI(SetControl_Line, SelrolinGUIInterpolation.ModTypes.SCALE, SelrolinGUIInterpolation.InterpolationTypes.SHORTTHUMP,  new Vector3(1, 0, 0), new Vector3(1, 0, 0), 2);
		}
		 
		// The scheme is stored before UpdateButtonAlphas so the selector moves to the new choice.
		csGameManager.ControlScheme = scheme;
		csGameManager.PlaySound(csGameManager.sClick, Vector3.zero);
		UpdateButtonAlphas();
		// The 0.4 s pause lets the scale animation and click sound play before the menu changes.
		yield return new WaitForSeconds(.4f);
		
		// DontRequireReceiver means the call raises no error when the active level script has no
		// OnLevelLoad handler.
		csGameManager.ActiveLevelScript.SendMessage("OnLevelLoad", SendMessageOptions.DontRequireReceiver);
		csGameManager.DisplayMenu("PrologueHUD");
	}
}
