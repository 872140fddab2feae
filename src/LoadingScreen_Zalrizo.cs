/*
 * Shows the centred Zalrizo logo on its own sprite layer and, once it has faded, displays
 * LoadingScreen_TorlaNex as the next splash screen. Setup builds the layer and sprite before the
 * end-of-frame coroutine reads them. Escape, a mouse release or a 2.5-second timer sets the static
 * FadeOut flag. DoUpdate then fades the logo at 2 alpha per second and switches screens once the
 * alpha is clamped to zero.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LoadingScreen_Zalrizo : MonoBehaviour
{
	public static Sprite ZalrizoLogo = null;
	public static bool FadeOut = false;

	protected Vector2 mouseDown;
	protected Vector2 mouseUp;
	protected bool mouseDownLastFrame = false;
	protected bool mouseDownThisFrame = false;


	public static int Setup()
	{
		int layer = SpriteCollection.AddLayer();

		Material mAboutAtlas = Resources.Load("GUI/Materials/" + csGameManager.CurrentLanguage + "/mAboutAtlas_" + csGameManager.CurrentLanguage) as Material;

		ZalrizoLogo = new Sprite(mAboutAtlas);
		SpriteCollection.PushBack(layer,ZalrizoLogo);
		ZalrizoLogo.TexturePosition = new Rect(GUIAtlas.AboutAtlas_GRAPHIC_ZalrizoLogo);

		FadeOut = false;

		Redraw(Screen.width, Screen.height);
		return layer;
	}
	
	public static void Redraw(int screenWidth, int screenHeight)
	{
		float w = screenWidth;
		float h = screenHeight;
		float halfW = w * 0.5f;
		float halfH = h * 0.5f;
		ZalrizoLogo.ScreenPosition = new Rect(halfW - (ZalrizoLogo.TexturePosition.width * 0.5f) * (GUIAtlas.AspectMod.x), halfH - (ZalrizoLogo.TexturePosition.height *0.5f) * (GUIAtlas.AspectMod.y), ZalrizoLogo.TexturePosition.width * (GUIAtlas.AspectMod.x), ZalrizoLogo.TexturePosition.height * (GUIAtlas.AspectMod.y));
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

		mouseDownThisFrame = Input.GetKey(KeyCode.Mouse0);
		DoClick();
		mouseDownLastFrame = mouseDownThisFrame;
		
		if (FadeOut && ZalrizoLogo.Alpha > 0)
		{
			ZalrizoLogo.Alpha -= Time.deltaTime * 2.0f;
			
			if (ZalrizoLogo.Alpha < 0)
			{
				ZalrizoLogo.Alpha = 0;
			}
			
			if (ZalrizoLogo.Alpha == 0)
			{
				FadeOut = false;
				csGameManager.DisplayMenu("LoadingScreen_TorlaNex");
			}
		}
	}
	
	public void DoClick()
	{
		float x = Input.mousePosition.x;
		// Input.mousePosition counts y upward from the bottom of the screen, so flipping it gives
		// a top-down y, like the ScreenPosition rects.
		float y = Screen.height - Input.mousePosition.y;

		if(!mouseDownLastFrame && mouseDownThisFrame){
			mouseDown = new Vector2(x, y);
		}

		if(mouseDownLastFrame && !mouseDownThisFrame){
			mouseUp = new Vector2(x, y);
			if (!FadeOut)
			{
				// A release ends the screen only by starting the fade; the switch to the next
				// screen waits until the alpha reaches zero.
				FadeOut = true;
			}
		}
	}

	IEnumerator Autoskip()
	{
		// Autoskip is started by name in Awake, so the fade starts after 2.5 seconds even with no
		// input.
		yield return new WaitForSeconds(2.5f);
		FadeOut = true;
	}
}
