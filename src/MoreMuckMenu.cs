/*
 * Builds a swipeable ad carousel on its own sprite layer and runs its input, page snapping and
 * image loading. Setup creates the layer with a background, back button, two titles and loading
 * text, and static fields hold the sprites and scroll state that the static and instance methods
 * share. After Start, a coroutine calls DoUpdate and HandleIntroAnimations at the end of every
 * frame. HandleIntroAnimations starts GetAdList once; GetAdList waits for the ad list, loads the
 * images, and adds one icon and one page dot per image. DoUpdate turns mouse drags into TouchX,
 * eases it toward a page on release, and calls UpdateIcons for layout; DoClick reads ButtonBack,
 * so Setup must run first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MoreMuckMenu : MonoBehaviour {
	
	public static Sprite BG;
	public static Sprite ButtonBack;
	
	public static Sprite ImgActivePage;
	
	public static Sprite TitleMore;
	public static Sprite TitleMuck;
	public static Sprite Loading;
	
	/// <summary>
	/// Keyed by page index 0 to TotalPages - 1 and filled by GetAdList. UpdateIcons and DoClick
	/// index it directly.
	/// </summary>
	public static Dictionary<int, Sprite> Icons;
	public static Dictionary<int, Sprite> InactivePages;
	
	public static List<string> AdURLs;
	public static List<string> ImageURLs;
	public static List<string> ImageNames;
	public static List<Texture2D> Images;
	
	/// <summary>
	/// Stays 0 until GetAdList sets it to ImageURLs.Count, so UpdateIcons lays nothing out before
	/// then.
	/// </summary>
	public static int TotalPages = 0;
	
	public static int HUDLayer;
	
	public static float activePage = 0f;
	
	/// <summary>
	/// Horizontal scroll offset in pixels: page n is centred at -n * iw. Example: width 1000, iw =
	/// 620, so page 2 is at -1240.
	/// </summary>
	public static float TouchX = 0f;
	/// <summary>
	/// Sign of the last drag, +1 or -1; it sets which way the release easing moves TouchX.
	/// </summary>
	public static float TouchXAccel = 0f;
	public static float dMod = 0.62f;
	
	public static float lastDistance = 0f;
	
	public static bool Holding = false;
	/// <summary>
	/// Seconds the current press has been held. A press of 1 s or more opens no ad.
	/// </summary>
	public static float HoldCounter = 0f;
	
	public static float TimeStarted = 0f;
	
	public static bool SetupCompleted = false;
	
	protected bool adListRequested;
	/// <summary>
	/// Set when the pointer moves more than 3 px in one held frame; it suppresses the tap and is
	/// cleared on each release.
	/// </summary>
	protected bool Dragged; 
	
	protected float startTime = 0f;
	
	protected Vector2 mouseDown;
	protected Vector2 mouseUp;
	protected Vector2 mouseHold;
	
	protected bool mouseDownLastFrame;
	protected bool mouseDownThisFrame;
	
	private static Material mTitleAtlas;
	
	/// <summary>
	/// Returns the new layer index, also kept in HUDLayer so GetAdList can add icons to the same
	/// layer.
	/// </summary>
	public static int Setup () {
		Material mBG = Resources.Load("GUI/Materials/Backgrounds/mStoreBG") as Material;
		
		mTitleAtlas = Resources.Load("GUI/Materials/" + csGameManager.CurrentLanguage + "/mTitleAtlas_" + csGameManager.CurrentLanguage) as Material;
		
		int Layer = SpriteCollection.AddLayer();
		HUDLayer = Layer;
		
		BG = new Sprite(mBG);
		SpriteCollection.PushBack(Layer, BG);
		BG.TexturePosition = new Rect(0f, 0f, 1024f, 1024f);
		
		ButtonBack = new Sprite(mTitleAtlas);
		SpriteCollection.PushBack(Layer, ButtonBack);
		ButtonBack.TexturePosition = new Rect(GUIAtlas.TitleAtlas_GRAPHIC_BackButton);
		
		TimeStarted = Time.time;
		
		// Setup initial state
		
		activePage = Mathf.Round(Mathf.Abs(TouchX) / Screen.width);
		Holding = false;
		
		
		TitleMore = new Sprite(mTitleAtlas);
		SpriteCollection.PushBack(Layer, TitleMore);
		TitleMore.TexturePosition = GUIAtlas.TitleAtlas_TEXT_MoreTitle;
		
		TitleMuck = new Sprite(mTitleAtlas);
		SpriteCollection.PushBack(Layer, TitleMuck);
		TitleMuck.TexturePosition = GUIAtlas.TitleAtlas_TEXT_MuckTitle;
		
		Loading = new Sprite(mTitleAtlas);
		SpriteCollection.PushBack(Layer, Loading);
		Loading.TexturePosition = GUIAtlas.TitleAtlas_TEXT_WhiteStrokedLoading;
		
		// Overrides the activePage computed just above, setting page and scroll to 0.
		ResetPositions();
		
		// Each TexturePosition is assigned above, so Redraw can size the sprites from it.
		Redraw(Screen.width, Screen.height);
		
		SetupCompleted = true;
		
		if (Application.internetReachability != NetworkReachability.NotReachable) {
			csGameManager.NewAdsExist = false;
		}
		
		return Layer;
	}

	/// <summary>
	/// Rects use a top-left origin (DoClick flips mouse y to match), so the back button is centred
	/// 70 scaled units from the left and bottom edges. The titles sit either side of the centre
	/// with a 5-unit gap.
	/// </summary>
	public static void Redraw ( int screenWidth, int screenHeight ) {
		float sw = screenWidth;
		float sh = screenHeight;
		float hw = sw * 0.5f;
		float hh = sh * 0.5f;
		
		float xm = GUIAtlas.AspectMod.x;
		float ym = GUIAtlas.AspectMod.y;
			
		
		
		BG.ScreenPosition = new Rect(0f,0f, screenWidth, screenHeight);
		ButtonBack.ScreenPosition = new Rect((70f - ButtonBack.TexturePosition.width * 0.5f) * xm, sh - (70f + ButtonBack.TexturePosition.height * 0.5f) * ym, ButtonBack.TexturePosition.width * xm, ButtonBack.TexturePosition.height * ym);
		
		TitleMore.ScreenPosition = new Rect(hw - (TitleMore.TexturePosition.width + 5f) * xm, 20f * ym, TitleMore.TexturePosition.width * xm, TitleMore.TexturePosition.height * ym);
		TitleMuck.ScreenPosition = new Rect((hw) + 5f * xm, 15f * ym, TitleMuck.TexturePosition.width * xm, TitleMuck.TexturePosition.height * ym);
		
		Loading.ScreenPosition = new Rect(hw - Loading.TexturePosition.width * 0.5f * xm, hh - Loading.TexturePosition.height * 0.5f * ym, Loading.TexturePosition.width * xm, Loading.TexturePosition.height * ym);
	}
	
	/// <summary>
	/// TouchX is clamped to [-(TotalPages - 1) * iw, 0], and icon i is centred at hw + TouchX + i *
	/// iw.
	/// </summary>
	public static void UpdateIcons () {
		float sw = Screen.width;
		float iw = sw * dMod;
		
		float sh = Screen.height;
		
		float hw = sw * 0.5f;
		float hh = sh * 0.5f;
		
		float xm = GUIAtlas.AspectMod.x;
		float ym = GUIAtlas.AspectMod.y;
		
		if (TouchX > 0f) { TouchX = 0f; }
		if (TouchX < (TotalPages - 1) * iw * -1f) { TouchX = (TotalPages - 1) * iw * -1f; }
		
		if (TotalPages > 0) {
			for (int i = 0; i < TotalPages; i++) {
				Icons[i].ScreenPosition = new Rect(TouchX + iw * i + hw - Icons[i].TexturePosition.width * xm * 0.5f, hh - (Icons[i].TexturePosition.height - 45f) * ym * 0.5f, Icons[i].TexturePosition.width * xm, Icons[i].TexturePosition.height * ym);
				// Dots are 24 units square, 40 units apart, centred horizontally and 220 units
				// below the centre.
				InactivePages[i].ScreenPosition = new Rect(hw - (i + 1f - TotalPages * 0.5f - 0.5f)*40f * xm - 12f * xm, hh + 220f * GUIAtlas.AspectY, 24f * xm, 24f * ym);
	
				// Icons fade and shrink with their offset from the centre, down to 0.2. Example:
				// width 1000, iw 620, icon 1 at TouchX 0 gives 1 - 0.93 = 0.07, which becomes 0.2.
				float modder = 1f - ( Mathf.Abs( (iw * i + TouchX) / Screen.width ) * 1.5f);
				if (modder < 0.2f) { modder = 0.2f; }
				
				Icons[i].Alpha = modder;
				Icons[i].Scale = modder;
			}
			
			ImgActivePage.ScreenPosition = new Rect(hw - (TotalPages * 0.5f - activePage - 0.5f)*40f * xm - 12f * xm, hh + 220f * GUIAtlas.AspectY, 24f * xm, 24f * ym);
		}
	}
	
	public static void Close () {
		// Reports the seconds since Setup.
		csGameManager.TrackEvent("Time Logged In More Muck Menu", Time.time - TimeStarted, true);
	}
	
	public static void ResetPositions () {
		activePage = 0f;
		TouchX = 0f;
	}
	
	void Start () {
		// Reset to 0 so that HandleIntroAnimations takes the real time on its first call.
		startTime = 0f;
		StartCoroutine(CoroutineUpdate());
	}
	
	protected IEnumerator CoroutineUpdate () {
		while (true) { 
			yield return new WaitForEndOfFrame();
			
			DoUpdate();
			
		    HandleIntroAnimations();
		}
	}
	
	protected void DoUpdate () {
		// Escape returns to the start menu and skips the rest of the frame's input.
		if (Input.GetKeyDown(KeyCode.Escape)) {
			csGameManager.DisplayMenu("StartMenu");
			return;
		}
		
		if (Input.GetKeyDown(KeyCode.Menu)) {
			return;
		}
			
		
		float iw = Screen.width * dMod;
		
		float touchDelta = 0f;
		
		if (touchDelta != 0f) {
			TouchX -= touchDelta;
			
			
			if (TouchX > iw * 0.48f) { TouchX = iw * 0.48f; }
			if (TouchX < (TotalPages - 0.52f) * iw * -1f) { TouchX = (TotalPages - 0.52f) * iw * -1f; }
			
			if (touchDelta > 0f) { TouchXAccel = 1f; }
			else if (touchDelta < 0f) { TouchXAccel = -1f; }
			
			Holding = true;
		}
		else {
			// Cleared here; DoClick sets it again while the mouse is held.
			Holding = false;
			
			// Sampled once per frame and compared with the last frame to find press and release
			// edges.
			mouseDownThisFrame = Input.GetKey(KeyCode.Mouse0);
			
			DoClick();
			
			mouseDownLastFrame = mouseDownThisFrame;
		}
		
		// Update Active Page
		float distance = Mathf.Abs(TouchX) % iw;
		// Folded distance from TouchX to the nearest page, at most iw / 2. Example: iw 620, TouchX
		// -800: 800 % 620 = 180, which is under 310, so distance = 180 and activePage = round(800
		// / 620) = 1.
		if (distance > iw * 0.5f) { distance = iw - distance; }
		activePage = Mathf.Round(Mathf.Abs(TouchX) / iw);
		
		if (!Holding) {
			// Moves in the direction of the last drag by a step proportional to distance. Example:
			// distance 180 at dt 0.016 is a 28.8 px step.
			TouchX -= distance * TouchXAccel * Time.deltaTime * 10f;
			if (TouchX < (TotalPages - 1) * iw * -1f) { TouchX = (TotalPages - 1) * iw * -1f; }
			
			const float snapper = 1f;
			// Within 1 px, TouchX jumps exactly onto the page, so distance becomes 0.
			if (distance < snapper) {
				TouchX = Mathf.Round(TouchX / iw) * iw;
			}
		}
		
		
		
		// Once distance stops changing and nothing is held, layout is skipped.
		if (Holding || distance != lastDistance) {
			UpdateIcons();
		}
		
		lastDistance = distance;
	}
	
	
	public void DoClick () {
		float x = Input.mousePosition.x;
		float y = Screen.height - Input.mousePosition.y;
		
		if (!mouseDownLastFrame && mouseDownThisFrame) {
			mouseHold = new Vector2(x, y);
			mouseDown = new Vector2(x, y);
		}
		// On release, a press counts as a tap only if it began and ended inside the same rect. A
		// drag of more than 3 pixels sets Dragged and cancels it.
		if (mouseDownLastFrame && !mouseDownThisFrame) {
			mouseUp = new Vector2(x, y);
			
			if (!Dragged) {
				// Only the icon at the rounded activePage can be tapped, and only after both
				// downloads finish. AdURLs shares the icon index.
				if (HoldCounter < 1f && csGameManager.AdDownloadCompleted && csGameManager.AdImageDownloadCompleted) {
					int i = (int) Mathf.Round(activePage);
					if (Icons.ContainsKey(i)) {
						if (Icons[i].ScreenPosition.Contains(mouseDown)) {
							if (Icons[i].ScreenPosition.Contains(mouseUp)) {
								Application.OpenURL(AdURLs[i]);
							}
						}
					}
				}
				
				if (ButtonBack.ScreenPosition.Contains(mouseDown)) {
					if (ButtonBack.ScreenPosition.Contains(mouseUp)) {
						StartCoroutine("BackHit");
					}
				}
			}
			
			Dragged = false;
		}
		if (mouseDownLastFrame && mouseDownThisFrame) {
			// Per-frame pointer delta; it is positive when the pointer moves left, which drives
			// TouchX toward higher pages. Example: 500 to 480 gives 20, so TouchX decreases by 20.
			float distance = mouseHold.x - x;
			
			if (distance > 0f) { TouchXAccel = 1f; }
			else if (distance < 0f) { TouchXAccel = -1f; }
			
			TouchX -= distance;
			
			if (TouchX > 0f) { TouchX = 0f; }
			
			float iw = Screen.width * dMod;
			if (TouchX < (TotalPages - 1) * iw * -1f) { TouchX = (TotalPages - 1) * iw * -1f; }
			
			Holding = true;
			
			HoldCounter += Time.deltaTime;
			
			// The threshold applies to one frame's movement, not to the total movement.
			if (distance > 3f || distance < -3f) {
				Dragged = true;
			}
		}
		else {
			HoldCounter = 0f;
			Holding = false;
		}
		
		// Updated every frame so that the next delta covers only one frame.
		mouseHold = new Vector2(x, y);
	}
	
	/// <summary>
	/// Waits 0.4 s after the scale animation and click sound so they play before the menu switches.
	/// </summary>
	IEnumerator BackHit () {
		SelrolinGUIInterpolation.InterpolateGUI(ButtonBack, SelrolinGUIInterpolation.ModTypes.SCALE, SelrolinGUIInterpolation.InterpolationTypes.SHORTTHUMP, new Vector3(1f, 0f, 0f), new Vector3(1f, 0f, 0f), 2f);
		csGameManager.PlaySound(csGameManager.sClick, Vector3.zero);
		yield return new WaitForSeconds(0.4f);
		csGameManager.DisplayMenu("StartMenu");
	}
	
	public void HandleIntroAnimations () {
		
		if (startTime == 0f) {
			// Uses real time, so the delay is unaffected by time scale.
			startTime = Time.realtimeSinceStartup;
		}
		
		float diff = Time.realtimeSinceStartup - startTime;
		
		// The ad list is requested once, about 0.1 s after the first update.
		if (diff > 0.1f) {
		    if (!adListRequested) {
		        adListRequested = true;
				
				StartCoroutine(GetAdList());
			}
		}
	}
	
	/// <summary>
	/// Loads each image in order, one at a time, either from a cached file named by ImageNames[i]
	/// under persistentDataPath or from its URL. ImageNames is indexed alongside ImageURLs, and
	/// Images keeps their order.
	/// </summary>
	protected IEnumerator GetAdList () {
		while (!csGameManager.AdDownloadCompleted) {
			yield return null;
		}
		
		Images = new List<Texture2D>();
		for (int i = 0; i < ImageURLs.Count; i++) {
			string localPath = Application.persistentDataPath + "/" + ImageNames[i];
			if (System.IO.File.Exists(localPath)) {
				WWW img = new WWW("file:///" + localPath);
				
			    yield return img;
			    
			    Images.Add(img.texture);
			}
			else {
			    WWW img = new WWW(ImageURLs[i]);
					
				yield return img;
				
				try { 
				} catch (System.Exception e) {
					Debug.Log("Ad Local Save Error: " + e.ToString());
				}
				
				Images.Add(img.texture);
			}
		}
		
		csGameManager.AdImageDownloadCompleted = true;
		
		print ("Ads downloaded.");
		
		
		// Each icon shows the loading text region until its texture arrives.
		TotalPages = ImageURLs.Count;
		Icons = new Dictionary<int, Sprite>();
		InactivePages = new Dictionary<int, Sprite>();
		for (int i = 0; i < TotalPages; i++) {
			Sprite Icon = new Sprite(mTitleAtlas);
			SpriteCollection.PushBack(HUDLayer, Icon);
			Icon.TexturePosition = new Rect(GUIAtlas.TitleAtlas_TEXT_WhiteStrokedLoading);
			Icons.Add(i, Icon);
			
			Sprite InactivePage = new Sprite(mTitleAtlas);
			SpriteCollection.PushBack(HUDLayer, InactivePage);
			InactivePage.TexturePosition = new Rect(GUIAtlas.TitleAtlas_GRAPHIC_PageDotBlack);
			InactivePages.Add(i, InactivePage);
		}
		
		ImgActivePage = new Sprite(mTitleAtlas);
		SpriteCollection.PushBack(HUDLayer, ImgActivePage);
		ImgActivePage.TexturePosition = new Rect(GUIAtlas.TitleAtlas_GRAPHIC_PageDotLight);
		
		activePage = 0f;
		
		UpdateIcons();
		
		while (!csGameManager.AdImageDownloadCompleted) {
			yield return null;
		}
		
		for (int i = 0; i < TotalPages; i++) {
			// Each icon gets its own material, and its TexturePosition covers the whole image, so
			// the icon's size follows the image's pixel size.
			Material mat = new Material(Shader.Find("Selrolin/HUDShader"));
			mat.mainTexture = Images[i];
			Icons[i].RenderMaterial = mat;
			
			Icons[i].TexturePosition = new Rect(0f,0f, Images[i].width, Images[i].height);
			
			UpdateIcons();
		}
		
		// Hides the central loading text once every icon has its texture.
		Loading.Alpha = 0f;
	}
}
