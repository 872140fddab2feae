/*
 * Shows one centred logo on its own sprite layer, then fades it out and opens the start menu.
 * Setup creates the layer and sprite, and it must run before the per-frame work, which reads the
 * sprite. Once the component is awake, a coroutine calls DoUpdate at the end of each frame.
 * Escape, a mouse release or a 2.5-second timer sets the static FadeOut flag. DoUpdate then lowers
 * the alpha and, at zero, asks StartMenu to use its intro background and displays it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LoadingScreen_TorlaNex : MonoBehaviour
{
	public static Sprite SelrolinLogo = null;
	public static bool FadeOut = false;

	public static Sprite Fader = null;

	protected Vector2 mouseDown;
	protected Vector2 mouseUp;
	protected bool mouseDownLastFrame = false;
	protected bool mouseDownThisFrame = false;

	protected bool playAnim1 = false;
	protected bool playAnim2 = false;
	public static float WaitTimer = 0;


	public static int Setup()
	{
		int layer = SpriteCollection.AddLayer();

		Material mAboutAtlas = Resources.Load("GUI/Materials/" + csGameManager.CurrentLanguage + "/mAboutAtlas_" + csGameManager.CurrentLanguage) as Material;
		SelrolinLogo = new Sprite(mAboutAtlas);
		SpriteCollection.PushBack(layer,SelrolinLogo);
		SelrolinLogo.TexturePosition = new Rect(GUIAtlas.AboutAtlas_TEXT_SelrolinSplat);

		FadeOut = false;

		Redraw(Screen.width, Screen.height);
		return layer;
	}
	
	public static void Redraw(int screenWidth, int screenHeight)
	{
		// The logo is centred by taking half its scaled size off the screen centre. For a
		// 1024-wide screen, a 400-wide texture and an AspectMod.x of 1, the left edge is 512 - 200
		// = 312.
		float halfW = screenWidth * 0.5f;
		float halfH = screenHeight * 0.5f;
		SelrolinLogo.ScreenPosition = new Rect(halfW - (SelrolinLogo.TexturePosition.width * 0.5f) * GUIAtlas.AspectMod.x, halfH - (SelrolinLogo.TexturePosition.height * 0.5f) * GUIAtlas.AspectMod.y, SelrolinLogo.TexturePosition.width * GUIAtlas.AspectMod.x, SelrolinLogo.TexturePosition.height * GUIAtlas.AspectMod.y);
	}

	public static void Close()
	{

	}
	
	void Awake()
	{
		StartCoroutine(CoroutineUpdate());
		
		StartCoroutine("Autoskip");
	}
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
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			FadeOut = true;
			return;
		}
		
		if (Input.GetKeyDown(KeyCode.Menu))
		{
			return;
		}

		// The previous frame's state is saved only after DoClick, so DoClick can compare the two
		// states and find the frame of a press or a release.
		mouseDownThisFrame = Input.GetKey(KeyCode.Mouse0);
		DoClick();
		mouseDownLastFrame = mouseDownThisFrame;
		
		if (FadeOut && SelrolinLogo.Alpha > 0)
		{
			// Alpha drops by 2 per second, so an alpha of 1 is gone in about half a second. It is
			// clamped to exactly zero so that the equality check below can fire.
			SelrolinLogo.Alpha -= Time.deltaTime * 2.0f;
			
			if (SelrolinLogo.Alpha < 0)
			{
				SelrolinLogo.Alpha = 0;
			}
			
			if (SelrolinLogo.Alpha == 0)
			{
				FadeOut = false;

				StartMenu.UseIntroBG = true;

				csGameManager.DisplayMenu("StartMenu");
			}
		}
	}
	
	public void DoClick()
	{
		float x = Input.mousePosition.x;
		float y = Screen.height - Input.mousePosition.y;
		
		if(!mouseDownLastFrame && mouseDownThisFrame){
			mouseDown = new Vector2(x, y);
		}
		
		if(mouseDownLastFrame && !mouseDownThisFrame){
			mouseUp = new Vector2(x, y);
			
			if (!FadeOut)
			{
				FadeOut = true;
			}
		}
	}

	IEnumerator Autoskip()
	{
		yield return new WaitForSeconds(2.5f);
		FadeOut = true;
	}
}
