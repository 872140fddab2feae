/*
 * Runs a horizontally scrolling hat-customization screen. Setup builds every sprite on one new
 * layer: the 998 "return to normal" card first, then owned hats, then locked hats, and a hidden
 * purchase dialog. It then centers the equipped hat. Awake starts a per-frame coroutine in which
 * DoClick turns drags into a pixel offset, TouchX, and taps into actions, and DoUpdate eases
 * TouchX onto whole card slots while UpdateIcons places every card from it. Tapping a locked card
 * asks for confirmation, and a "Yes" answer through AlertButtonClicked runs PurchaseItem. Nearly
 * all state is static, so Setup must run before Redraw, UpdateIcons or the update loop touch any
 * sprite.
 */
using UnityEngine;
using System.Collections;

public class CustomizationMenu : MonoBehaviour 
{
	//Sprites and Textures
	public static Sprite BG;
	public static Sprite CenterPanel;
	public static Sprite ButtonBack;
	public static Sprite TitleText;
	public static Sprite LoadingBG;
	public static Sprite CurrencyContainer; 
	public static Sprite StoreButton;
	
	/// <summary>
	/// One shared border; UpdateIcons moves it onto whichever card's hat name matches
	/// csGameManager.ActiveHat.
	/// </summary>
	public static Sprite EquippedBorder;
	public static Sprite PP_TCB; //Purchase Popup - The Critter Book
	public static Sprite PP_BuyButton;
	public static Sprite PP_CancelButton;

	/// <summary>
	/// Background of the purchase dialog, kept at alpha 0 until DisplayPurchaseDialogue fades it
	/// in.
	/// </summary>
	public static GUIPanel PurchasePanel;
	public static Sprite PurchaseDialogue;
	
	//Text
	public static TextLabel CurrencyCounter;
	/// <summary>
	/// These dictionaries are all keyed by the same hat ids, taken from OrderedSet in Setup, so
	/// each card's parts are looked up with one id.
	/// </summary>
	public static System.Collections.Generic.Dictionary<int, TextLabel> Prices;
	public static System.Collections.Generic.Dictionary<int, Sprite> Containers;
	public static System.Collections.Generic.Dictionary<int, Sprite> Logos;
	public static System.Collections.Generic.Dictionary<int, Sprite> TypeIcons;
	public static System.Collections.Generic.Dictionary<int, Sprite> Titles;
	public static System.Collections.Generic.Dictionary<int, Sprite> Descriptions;
	public static System.Collections.Generic.Dictionary<int, Sprite> PriceContainers;
	
	/// <summary>
	/// Card order on screen: an id's index in this list is its slot index in the scrolling row.
	/// </summary>
	public static System.Collections.Generic.List<int> OrderedSet;
	
	/// <summary>
	/// Set in Awake to the component instance.
	/// </summary>
	public static CustomizationMenu CustomizationMenuInstance;
	
	/// <summary>
	/// Hat ids 1 to 17 are scanned. With 998 added the row holds 18 cards, so the last card sits
	/// TotalPages slots from the first.
	/// </summary>
	public static int TotalPages = 17;
	/// <summary>
	/// Slot width as a fraction of screen width: a 1000-pixel screen gives 300-pixel slots.
	/// </summary>
	public static float dMod = 0.3f;
	
	/// <summary>
	/// Slot index nearest the current scroll; Setup sets it to the equipped hat's index and
	/// DoUpdate recomputes it every frame.
	/// </summary>
	public static float activePage = 0;
	/// <summary>
	/// Scroll offset in pixels. Card n is centred at TouchX + n × slot width from the screen
	/// centre, so 0 centres the first card and -900 centres the fourth on a 1000-pixel screen.
	/// </summary>
	public static float TouchX = 0.0f;
	/// <summary>
	/// Direction of the latest drag step: 1 when the finger moved left, -1 when it moved right, 0
	/// before any drag. DoUpdate uses it to decide which slot to snap to.
	/// </summary>
	public static float TouchXAccel = 0.0f;
	/// <summary>
	/// Snap offset from the previous frame; DoUpdate redraws the cards only while holding or when
	/// this changes.
	/// </summary>
	public static float lastDistance = 0.0f;
	/// <summary>
	/// True while a drag is moving the row; the snap in DoUpdate is suspended until it clears.
	/// </summary>
	public static bool Holding = false;
	/// <summary>
	/// Seconds the pointer has been held down; drags start after 0.05 s, and releases under 1 s
	/// count as taps.
	/// </summary>
	public static float HoldCounter = 0.0f;
	public static float LastHoldTime = 0.0f;

	/// <summary>
	/// Holds the same layer index that Setup returns.
	/// </summary>
	public static int mLoadingLayer;

	/// <summary>
	/// While true, taps go to the purchase-dialog branch of DoClick and dragging is disabled.
	/// </summary>
	public static bool ActiveDialogue = false;
	/// <summary>
	/// When true, DoUpdate skips DoClick entirely, and the alert callbacks leave the dialog open.
	/// </summary>
	public static bool CannotSkipDialogue = false;
	
	/// <summary>
	/// Time.time when Setup ran; Close reports the time spent since then.
	/// </summary>
	public static float TimeStarted;
	
	protected bool bgFadedIn = false;
	protected bool centerPanelFadedIn = false;
	protected bool buttonBackFadedIn = false;
	
	protected bool showingHelp = false;
	/// <summary>
	/// Start of the intro timer; 0 means HandleIntroAnimations has not run yet.
	/// </summary>
	protected float startTime = 0;
	
	//Input
	protected Vector2 mouseDown;
	protected Vector2 mouseUp;
	/// <summary>
	/// Pointer position from the previous frame, so each drag step moves the row by one frame's
	/// motion.
	/// </summary>
	protected Vector2 mouseHold;
	/// <summary>
	/// Edge detection compares these two: down-then-down is a hold, up-then-down a press,
	/// down-then-up a release.
	/// </summary>
	protected bool mouseDownLastFrame;
	protected bool mouseDownThisFrame;
	/// <summary>
	/// Set by ItemHit, BackHit and the purchase coroutines; while true, releases are not treated as
	/// taps.
	/// </summary>
	protected bool isTapped = false;

	/// <summary>
	/// Hat id waiting for an answer from the purchase alert, or -1 when none is pending.
	/// </summary>
	public static int ConfirmationId = -1;

	/// <summary>
	/// Both atlases are loaded per language, from paths built with csGameManager.CurrentLanguage.
	/// </summary>
	private static Material HUDAtlas;
	private static Material mCustomizationAtlas;

	/// <summary>
	/// Real time of the previous DoUpdate; the snap step is scaled by the time since then.
	/// </summary>
	protected float lastTime;
		
	/// <summary>
	/// Rebuilds the whole menu and returns the index of the new sprite layer. Unlock state comes
	/// from PreviewLabs.PlayerPrefs keys "HAT1" to "HAT17", where 1 means owned; it decides card
	/// order, frame, dimming and price visibility.
	/// </summary>
	public static int Setup ()
	{		
		// Clears every existing layer first, so calling Setup again does not stack a second copy
		// of the menu.
		SpriteCollection.RemoveLayers();

		// Resources.Load returns null for a missing asset, and "as Material" also yields null for
		// a non-material, so a wrong language folder leaves these atlases null.
		HUDAtlas = Resources.Load ("GUI/Materials/" + csGameManager.CurrentLanguage + "/mHUDAtlas_" + csGameManager.CurrentLanguage) as Material;
		mCustomizationAtlas = Resources.Load ("GUI/Materials/" + csGameManager.CurrentLanguage + "/mCustomizationAtlas_" + csGameManager.CurrentLanguage) as Material;

		int CustomizationLayer = SpriteCollection.AddLayer();
		mLoadingLayer = CustomizationLayer;
		
		// A fresh menu opens with no dialog, so taps and drags start working at once.
		ActiveDialogue = false;
		CannotSkipDialogue = false;
		
		BG = new Sprite(mCustomizationAtlas);		
		SpriteCollection.PushBack(CustomizationLayer, BG);
		BG.TexturePosition = new Rect(GUIAtlas.CustomizationAtlas_GRAPHIC_Black);		
		// Semi-transparent black behind the menu.
		BG.Alpha = 0.6f;
				
		CenterPanel = new Sprite(mCustomizationAtlas);		
		SpriteCollection.PushBack(CustomizationLayer, CenterPanel);
		CenterPanel.TexturePosition = new Rect(GUIAtlas.CustomizationAtlas_GRAPHIC_DimmerSlice);
		
		TitleText = new Sprite(mCustomizationAtlas);		
		SpriteCollection.PushBack(CustomizationLayer, TitleText);
		TitleText.TexturePosition = new Rect(GUIAtlas.CustomizationAtlas_TEXT_HeadingCustomize);

		StoreButton = new Sprite(mCustomizationAtlas);		
		SpriteCollection.PushBack(CustomizationLayer, StoreButton);
		StoreButton.TexturePosition = new Rect(GUIAtlas.CustomizationAtlas_GRAPHIC_StoreButton);
		
		CurrencyContainer = new Sprite(mCustomizationAtlas);		
		SpriteCollection.PushBack(CustomizationLayer, CurrencyContainer);
		CurrencyContainer.TexturePosition = GUIAtlas.CustomizationAtlas_GRAPHIC_CurrencyContainer;
		CurrencyCounter = new TextLabel(CustomizationLayer, mCustomizationAtlas, GUIAtlas.CustomizationAtlas_NUMBERS_CurrencyFont);
		CurrencyCounter.SetText("C " + csGameManager.PlayerCrystals);
		
		EquippedBorder = new Sprite(mCustomizationAtlas);		
		SpriteCollection.PushBack(CustomizationLayer, EquippedBorder);	
		EquippedBorder.TexturePosition = new Rect(GUIAtlas.CustomizationAtlas_GRAPHIC_ItemEquipped);
		EquippedBorder.Scale = 1.15f;
		
		// New dictionaries each time; Add would throw on a duplicate id, and OrderedSet holds each
		// id once.
		Containers = new System.Collections.Generic.Dictionary<int, Sprite>();
		Logos = new System.Collections.Generic.Dictionary<int, Sprite>(); 
		TypeIcons = new System.Collections.Generic.Dictionary<int, Sprite>(); 
		Titles = new System.Collections.Generic.Dictionary<int, Sprite>(); 
		Descriptions = new System.Collections.Generic.Dictionary<int, Sprite>(); 
		PriceContainers = new System.Collections.Generic.Dictionary<int, Sprite>(); 
		Prices = new System.Collections.Generic.Dictionary<int, TextLabel>();
		
		//Build the Ordered Set here; NOW
		int NumberUnlocked = 0;
		OrderedSet = new System.Collections.Generic.List<int>();
		OrderedSet.Add(998); //Add Default Hat, Return to Normal Head
		// Two passes over 1 to 17 put owned hats before locked ones, each in ascending id order.
		// With only HAT3 and HAT10 owned, the order is 998, 3, 10, 1, 2, 4, 5 and so on.
		for(int i = 1; i <= TotalPages; i++ )
		{
			if( PreviewLabs.PlayerPrefs.GetInt("HAT" + i) == 1 )
			{
				NumberUnlocked++;
				OrderedSet.Add(i);
			}
		}
		
		for(int i = 1; i <= TotalPages; i++ )
		{
			if( PreviewLabs.PlayerPrefs.GetInt("HAT" + i) != 1 )
			{
				OrderedSet.Add(i);
			}
		}
		
		string Debugging = "Hat Order: [ ";
		
		// Counts slots so activePage can be set to the equipped hat's index. GetNameForHatId(998)
		// gives "Unknown", which never matches, and when nothing matches, activePage keeps its
		// earlier value.
		int InsertCount = 0;
		foreach( int id in OrderedSet )
		{
			string hatName = GetNameForHatId(id);
		    
			if( hatName == csGameManager.ActiveHat )
			{
				activePage = InsertCount; //Set the default position here too
			}
			InsertCount++;
			
			Debugging += id + ", ";
			
			// Owned hats and 998 get the purchased frame, locked ones the locked frame;
			// GetContainerRectForCustomization reads the unlock state.
			Sprite NewContainer = new Sprite(mCustomizationAtlas);		
			SpriteCollection.PushBack(CustomizationLayer, NewContainer);
			NewContainer.TexturePosition = GetContainerRectForCustomization(id);
			NewContainer.Scale = 1.15f;
			Containers.Add(id, NewContainer);
			
			Sprite NewLogo;
			Sprite NewType;
			Sprite NewTitle;
			Sprite NewDesc;

			// Hats 16 and 17 have their logo, title and description in the HUD atlas; the lookup
			// methods return HUDAtlas rects for exactly these ids, so the sprite must use the
			// matching material.
			if(hatName == "Pirate" || hatName == "Goggles" )
			{
				NewLogo = new Sprite(HUDAtlas);
				NewTitle = new Sprite(HUDAtlas);
				NewDesc = new Sprite(HUDAtlas);
			}
			else
			{
				NewLogo = new Sprite(mCustomizationAtlas);
				NewTitle = new Sprite(mCustomizationAtlas);
				NewDesc = new Sprite(mCustomizationAtlas);
			}
			
			SpriteCollection.PushBack(CustomizationLayer, NewLogo);
			NewLogo.TexturePosition = GetLogoRectForCustomization(id);
			NewLogo.Scale = 1.15f;
			Logos.Add(id, NewLogo);
			
			// Type icons always come from the customization atlas.
			Sprite NewIcon = new Sprite(mCustomizationAtlas);
			SpriteCollection.PushBack(CustomizationLayer, NewIcon);
			NewIcon.TexturePosition = GetTypeRectForCustomization(id);
			TypeIcons.Add(id, NewIcon);
			
			SpriteCollection.PushBack(CustomizationLayer, NewTitle);
			NewTitle.TexturePosition = GetTitleRectForCustomization(id);
			Titles.Add(id, NewTitle);
			
			SpriteCollection.PushBack(CustomizationLayer, NewDesc);
			NewDesc.TexturePosition = GetDescriptionRectForCustomization(id);
			Descriptions.Add(id, NewDesc);
			
			Sprite NewCont = new Sprite(mCustomizationAtlas);
			SpriteCollection.PushBack(CustomizationLayer, NewCont);
			// Small price frame under each card, paired with the price label below; both are
			// hidden for owned hats and 998.
			NewCont.TexturePosition = new Rect(GUIAtlas.CustomizationAtlas_GRAPHIC_CurrencyContainerSmall);
			PriceContainers.Add(id, NewCont);
			
			// Negative kerning tightens the digits; the text comes from GetPriceForListing.
			TextLabel NewPrice = new TextLabel(CustomizationLayer, mCustomizationAtlas, GUIAtlas.CustomizationAtlas_NUMBERS_CurrencyFont);
			NewPrice.Kerning = -2.0f;
			NewPrice.SetText(GetPriceForListing(id));
			Prices.Add(id, NewPrice);	
			
			//Handle Alpha
			if( id == 999 ) //All Hats
			{
				
			}
			else if( id == 998 ) //Return to Normal
			{
				// The 998 card costs nothing and is always selectable, so its price is hidden and
				// its logo stays fully opaque.
				NewCont.Alpha = 0.0f;
				NewPrice.SetAlpha(0.0f);
				NewLogo.Alpha = 1f; //Always available
			}
			else if( PreviewLabs.PlayerPrefs.GetInt("HAT" + id ) == 1)
			{
				NewCont.Alpha = 0.0f;
				NewPrice.SetAlpha(0.0f);
			}
			else
			{
				// Locked hats keep their price visible and show a dimmed logo.
				NewLogo.Alpha = 0.45f;
			}
		}
		
		Debugging += "]";
		Debug.Log(Debugging);
		
		ButtonBack = new Sprite(mCustomizationAtlas);		
		SpriteCollection.PushBack(CustomizationLayer, ButtonBack);
		ButtonBack.TexturePosition = new Rect(GUIAtlas.CustomizationAtlas_GRAPHIC_BackButton);
		
		// Full-screen black dimmer, invisible here; purchases and the dialog raise it to 0.85.
		LoadingBG = new Sprite(mCustomizationAtlas);		
		SpriteCollection.PushBack(CustomizationLayer, LoadingBG);
		LoadingBG.TexturePosition = new Rect(GUIAtlas.CustomizationAtlas_GRAPHIC_Black);
		LoadingBG.Alpha = 0;

		// 550 × 280 design units scaled by AspectMod. It stays at alpha 0 until the dialog opens.
		PurchasePanel = new GUIPanel(CustomizationLayer, HUDAtlas, GUIAtlas.HUDAtlas_9SLICE_Standard);
		PurchasePanel.SetSize(new Vector2(550.0f * GUIAtlas.AspectMod.x, 280 * GUIAtlas.AspectMod.y));
		PurchasePanel.SetAlpha(0.0f);
		
		// Dialog parts start hidden, by alpha 0 or scale 0, so they take no visible space until
		// DisplayPurchaseDialogue.
		PP_TCB = new Sprite(HUDAtlas);		
		SpriteCollection.PushBack(CustomizationLayer, PP_TCB);
		PP_TCB.TexturePosition = new Rect(GUIAtlas.HUDAtlas_GRAPHIC_OutofMoneyCritter);	
		PP_TCB.Alpha = 0.0f;
		PP_BuyButton = new Sprite(HUDAtlas);		
		SpriteCollection.PushBack(CustomizationLayer, PP_BuyButton);
		PP_BuyButton.TexturePosition = new Rect(GUIAtlas.HUDAtlas_TEXT_BuyMoreNowButton);	
		PP_BuyButton.Scale = 0.0f;
		PP_CancelButton = new Sprite(HUDAtlas);		
		SpriteCollection.PushBack(CustomizationLayer, PP_CancelButton);
		PP_CancelButton.TexturePosition = new Rect(GUIAtlas.HUDAtlas_GRAPHIC_CancelPurchaseButton);	
		PP_CancelButton.Scale = 0.0f;
		
		PurchaseDialogue = new Sprite(HUDAtlas);		
		SpriteCollection.PushBack(CustomizationLayer, PurchaseDialogue);
		PurchaseDialogue.TexturePosition = new Rect(GUIAtlas.HUDAtlas_TEXT_YouAreOutOfCrystals);	
		PurchaseDialogue.Alpha = 0.0f;
		
		// Uses scaled game time, unlike the real-time timers used elsewhere in this class.
		TimeStarted = Time.time;
		
		// Puts the equipped hat in the centre: activePage 3 on a 1000-pixel screen gives TouchX =
		// 1000 × 0.3 × -3 = -900.
		TouchX = Screen.width * dMod  * -activePage;
		
		Holding = false;
		
		// Needs every sprite above to exist, because Redraw and UpdateIcons read all of them.
		Redraw(Screen.width, Screen.height);
		
		return CustomizationLayer;
	}
	
	/// <summary>
	/// Lays out the fixed parts from the given screen size. Each sprite's TexturePosition width and
	/// height are its atlas size, scaled by AspectMod on screen. Rect Y grows downward, so
	/// subtracting from centerY moves things up.
	/// </summary>
	public static void Redraw(int screenWidth, int screenHeight)
	{		
		float FWidth = (float)screenWidth;
		float FHeight = (float)screenHeight;
		
		float centerX = FWidth * 0.5f;
		float centerY = FHeight * 0.5f;
		
		float xMod = GUIAtlas.AspectMod.x;
		float yMod = GUIAtlas.AspectMod.y;
		
		//Full-Screen Sprites and Textures
		BG.ScreenPosition = new Rect(0, 0, screenWidth, screenHeight);
		LoadingBG.ScreenPosition = new Rect(0, 0, screenWidth, screenHeight);
		
		// Full-width strip, centred vertically and raised 20 scaled units.
		CenterPanel.ScreenPosition = new Rect(0, centerY - ((CenterPanel.TexturePosition.height * 0.5f) + 20) * yMod, screenWidth, (CenterPanel.TexturePosition.height * yMod));
		
		// Pinned to the bottom-right corner.
		StoreButton.ScreenPosition = new Rect(FWidth - StoreButton.TexturePosition.width * xMod, FHeight - StoreButton.TexturePosition.height * yMod, StoreButton.TexturePosition.width * xMod, StoreButton.TexturePosition.height * yMod ); 
		//Center Sprites and Textures
		CurrencyContainer.ScreenPosition = new Rect(centerX - CurrencyContainer.TexturePosition.width * 0.5f * xMod, FHeight - (CurrencyContainer.TexturePosition.height + 44) * yMod, CurrencyContainer.TexturePosition.width * xMod, CurrencyContainer.TexturePosition.height * yMod );
		// Centred horizontally, 227 scaled units above centre.
		TitleText.ScreenPosition = new Rect(centerX - TitleText.TexturePosition.width * 0.5f * xMod, centerY - ((TitleText.TexturePosition.height * 0.5f) + 227) * yMod, TitleText.TexturePosition.width * xMod, TitleText.TexturePosition.height * yMod );
		
		// Back button centred on the point 65 scaled units in from the left edge and up from the
		// bottom.
		ButtonBack.ScreenPosition = new Rect((65 - ButtonBack.TexturePosition.width * 0.5f) * xMod, FHeight - (65 + ButtonBack.TexturePosition.height * 0.5f) * yMod, ButtonBack.TexturePosition.width * xMod, ButtonBack.TexturePosition.height * yMod);
		
		// Dialog panel centred, 5 scaled units above the middle.
		PurchasePanel.SetPosition(new Vector2(centerX,centerY - (5.0f * yMod)));
		
		// The cards and the counter read Screen directly, not the parameters passed here.
		UpdateIcons();
		UpdateCurrencyCounter();
	}
	
	/// <summary>
	/// Places every card's parts from TouchX: the card in slot n is offset by TouchX + n × slot
	/// width from the screen centre. With a 1000-pixel screen and TouchX = -600, slot 2 is centred
	/// and slot 3 sits 300 pixels to its right.
	/// </summary>
	public static void UpdateIcons()
	{
		float ScreenWidth = Screen.width;
		float distanceMod = ScreenWidth * dMod;
		
		float ScreenHeight = Screen.height;
		
		float centerX = ScreenWidth * 0.5f;
		float centerY = ScreenHeight * 0.5f;

		float xMod = GUIAtlas.AspectMod.x;
		float yMod = GUIAtlas.AspectMod.y;

		// Raises the whole card group by 35 scaled units. Each part is offset from the card
		// centre: logo 2 units down, price and price frame 98 down, title 102 up, description 163
		// down, type icon 83 right and 70 up.
		float yPosMod = 35.0f;
		float dCount = 0;
		
		foreach( int id in OrderedSet )
		{
			// dCount follows the OrderedSet position, which is why list order is screen order.
			float tPos = TouchX + (distanceMod * dCount);
			dCount++;
			
			Containers[id].ScreenPosition = new Rect(tPos + centerX - Containers[id].TexturePosition.width * xMod * 0.5f, centerY - (Containers[id].TexturePosition.height * 0.5f + yPosMod) * yMod, Containers[id].TexturePosition.width * xMod, Containers[id].TexturePosition.height * yMod); 
		
			Prices[id].SetPosition(new Rect(tPos + centerX - Prices[id].TotalWidth * 0.5f * xMod, centerY - (Prices[id].TotalHeight * 0.5f + yPosMod - 98) * yMod, 0, 0));
			PriceContainers[id].ScreenPosition = new Rect(tPos + centerX - PriceContainers[id].TexturePosition.width * xMod * 0.5f, centerY - (PriceContainers[id].TexturePosition.height * 0.5f + yPosMod - 98) * yMod, PriceContainers[id].TexturePosition.width * xMod, PriceContainers[id].TexturePosition.height * yMod); 
			
			Logos[id].ScreenPosition = new Rect(tPos + centerX - Logos[id].TexturePosition.width * xMod * 0.5f, centerY - (Logos[id].TexturePosition.height * 0.5f - 2 + yPosMod) * yMod, Logos[id].TexturePosition.width * xMod, Logos[id].TexturePosition.height * yMod); 
		
			TypeIcons[id].ScreenPosition = new Rect(tPos + centerX - (TypeIcons[id].TexturePosition.width * 0.5f - 83) * xMod , centerY - ((TypeIcons[id].TexturePosition.height * 0.5f) + 70 + yPosMod) * yMod , TypeIcons[id].TexturePosition.width * xMod, TypeIcons[id].TexturePosition.height * yMod );
			
			Titles[id].ScreenPosition = new Rect(tPos + centerX - Titles[id].TexturePosition.width * xMod * 0.5f, centerY - (Titles[id].TexturePosition.height * 0.5f + yPosMod + 102) * yMod, Titles[id].TexturePosition.width * xMod, Titles[id].TexturePosition.height * yMod); 
			Descriptions[id].ScreenPosition = new Rect(tPos + centerX - Descriptions[id].TexturePosition.width * xMod * 0.5f, centerY - (Descriptions[id].TexturePosition.height * 0.5f + yPosMod - 163) * yMod, Descriptions[id].TexturePosition.width * xMod, Descriptions[id].TexturePosition.height * yMod); 
		
			// If no card's name matches the active hat, for example while the 998 card is in use,
			// the border keeps its last position.
			if( csGameManager.ActiveHat == GetNameForHatId(id) )
			{
				EquippedBorder.ScreenPosition = new Rect(tPos + centerX - EquippedBorder.TexturePosition.width * xMod * 0.5f, centerY - (EquippedBorder.TexturePosition.height * 0.5f + yPosMod) * yMod, EquippedBorder.TexturePosition.width * xMod, EquippedBorder.TexturePosition.height * yMod); 
			}
		}
	}
	
	public static void UpdateCurrencyCounter()
	{
		CurrencyCounter.SetText("C " + csGameManager.PlayerCrystals);
		// Centred horizontally, with the label's bottom 51 scaled units above the screen's bottom
		// edge.
		CurrencyCounter.SetPosition(new Rect(Screen.width * 0.5f - CurrencyCounter.TotalWidth * 0.5f * GUIAtlas.AspectMod.x, Screen.height - (CurrencyCounter.TotalHeight + 51) * GUIAtlas.AspectMod.y,0,0));
	}
	
	/// <summary>
	/// Removes every sprite layer and reports the seconds since Setup through
	/// csGameManager.TrackEvent.
	/// </summary>
	public static void Close()
	{		
		// The alert callbacks test LoadingBG for null, so after Close they leave it alone.
		LoadingBG = null;
		
		SpriteCollection.RemoveLayers();

		csGameManager.TrackEvent("Time Logged In Store", (Time.time - TimeStarted), shouldSend:true);
		
		Debug.Log("CustomizationMenu was closed");
		
		if( CustomizationMenuInstance != null )
		{
			Debug.Log("Unregistering from Currency Update event");
		}
	}
	
	/// <summary>
	/// Returns the row to the first slot.
	/// </summary>
	public static void ResetPositions()
	{
		activePage = 0;
		TouchX = 0;
	}
		
	/// <summary>
	/// The update coroutine lives as long as this component, and Unity stops it when the component
	/// is destroyed or its object is deactivated.
	/// </summary>
	void Awake () 
	{		
		CustomizationMenuInstance = this;
		startTime = 0;	
		// Seeds lastTime so the first snap step uses a tiny time step instead of the whole time
		// since startup.
		lastTime = Time.realtimeSinceStartup;
		StartCoroutine(CoroutineUpdate());
	}
	
	void Start() 
	{

	}
	
	void Destroy()
	{
		Debug.Log("CustomizationMenu Instance was destroyed");
	}
	
	/// <summary>
	/// Scales the counter to 2 and fades it out over 0.5 s, waits 0.6 s of real time so both
	/// animations finish, then snaps it back to normal size and full opacity.
	/// </summary>
	IEnumerator AnimateCurrencyCounter()
    {
        CurrencyCounter.AnimateScale(2.0f, 0.5f, SelrolinGUIInterpolation.InterpolationTypes.EASEOUT);
        CurrencyCounter.AnimateAlpha(0, 0.5f, SelrolinGUIInterpolation.InterpolationTypes.EASEOUT);
        
        // Real time is unaffected by Time.timeScale; this local startTime is separate from the
        // field of the same name.
        float startTime = Time.realtimeSinceStartup;
        float dControl = Time.realtimeSinceStartup - startTime;
        
        while( dControl < 0.6f )
		{
			dControl = Time.realtimeSinceStartup - startTime;
			yield return null;
		}
		
        CurrencyCounter.SetScale(1.0f);
        CurrencyCounter.SetAlpha(1.0f);
    }
    
	/// <summary>
	/// Answer from the purchase alert. With a purchase pending, "Yes" starts PurchaseItem, which
	/// clears ConfirmationId when done, "No" drops the request, and any other text is ignored. With
	/// none pending, any button closes the current dialog unless it is marked unskippable.
	/// </summary>
	private void AlertButtonClicked(string text)
	{	
        if (ConfirmationId != -1)
        {
			if (text == "Yes")
			{
				StartCoroutine(PurchaseItem(ConfirmationId));	
			}
			else if( text == "No" )
			{
				ConfirmationId = -1;
				ActiveDialogue = false;
			}	            
        }
		//Ignore otherwise. If the user can't skip the message, you cannot attempt to close it with the Alert Button (Android Back)
	    else if( !CannotSkipDialogue )
		{
			ActiveDialogue = false;
			
			if( LoadingBG != null )
			{
				LoadingBG.Alpha = 0;
			}
		}
		
	}
	
	/// <summary>
	/// Cancel closes the dialog and dimmer unless CannotSkipDialogue is set.
	/// </summary>
	private void AlertButtonCanceled()
	{
		if( !CannotSkipDialogue )
		{
			ActiveDialogue = false;
			if( LoadingBG != null )
			{
				LoadingBG.Alpha = 0;
			}
		}
	}

	/// <summary>
	/// Runs once per frame after rendering: input and scrolling first, then the intro timer. The
	/// loop never exits by itself.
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
	
	void DoUpdate ()
	{
		// Escape returns to the pause menu and skips the rest of this frame, including input edge
		// tracking.
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			csGameManager.DisplayMenu("PauseMenu");
			return;
		}
		
		// The Menu key only ends this frame's update early.
		if (Input.GetKeyDown(KeyCode.Menu))
		{
			return;
		}

		//Editor Support
		mouseDownThisFrame = Input.GetKey(KeyCode.Mouse0);
		
		// With an unskippable dialog, no taps or drags are read, though the edge state below is
		// still updated.
		if( !CannotSkipDialogue )
		{
			DoClick();
		}
		
		// Must run after DoClick so that next frame's DoClick compares against this frame's button
		// state.
		mouseDownLastFrame = mouseDownThisFrame;
		
		//...Slide Stuff;
		float distanceMod = Screen.width * dMod;
		
		// On a 1000-pixel screen distanceMod is 300; take TouchX = -700. C# % keeps the dividend's
		// sign, so distance is 100 here, and when TouchX is positive after pulling past the first
		// card it is negative, pulling the row back to 0. Unchanged, a positive distance moves
		// TouchX up to the next slot toward zero.
		float distance = (-TouchX % distanceMod);
		// After a leftward drag, commit to the next page once the row has passed 20% of a slot. In
		// the example 100 > 60, so the offset becomes -200 and the snap heads for -900 instead of
		// -600. The TouchX test stops it aiming beyond the TotalPages slot, the last item's.
		if( distance > distanceMod * 0.2f && TouchXAccel > 0 && TouchX > TotalPages * -distanceMod)
		{
			distance = (distanceMod - distance) * -1;
		}
		// After a rightward drag, the row only moves on to the slot nearer zero once it has
		// travelled over 20% of a slot. At TouchX = -870, 870 % 300 = 270 > 240, so distance
		// becomes -30 and the row returns to -900 instead of going to -600.
		if( distance > distanceMod * 0.8f && TouchXAccel < 0 )
		{
			distance = (distanceMod - distance) * -1;
		}
		
		// -870 / 300 = 2.9, so activePage becomes 3.
		activePage = Mathf.Round(Mathf.Abs(TouchX) / distanceMod);
		
		// Each frame moves TouchX by 5 × elapsed seconds of the remaining distance: about 8% per
		// frame at 60 fps, an ease-out with no fixed duration.
		if( !Holding )
		{	
			//Snap Sprite to some Value
			TouchX += distance * (Time.realtimeSinceStartup - lastTime) * 5;
			// Within a pixel of the target, TouchX lands exactly on a slot multiple so it stops
			// creeping.
			if( Mathf.Abs(distance) < 1 )
			{
				TouchX = Mathf.Round(TouchX/distanceMod) * distanceMod;
			}
		}
		
		// At rest distance stays 0 from frame to frame, so the cards are not repositioned every
		// frame.
		if( Holding || distance != lastDistance )
		{
			UpdateIcons();
		}
		
		lastTime = Time.realtimeSinceStartup;
		lastDistance = distance;
	}
	
	public void DoClick ()
	{
		float X = Input.mousePosition.x;
		// Input.mousePosition has its origin at the bottom-left, and the sprite rects grow
		// downward, so Y is flipped.
		float Y = Screen.height - Input.mousePosition.y;
		
		// Down on both frames is a hold; holds only drag while no dialog is open.
		if (mouseDownLastFrame && mouseDownThisFrame) 
		{
			if( !ActiveDialogue )
			{
				// The first 0.05 s of a press does not move the row, so short taps do not shift
				// it. HoldCounter still grows below.
				if( HoldCounter > 0.05f ) //Wait a little to move: 
				{
					float distanceMod = Screen.width * dMod;
					
					// Per-frame motion: a finger moving 40 pixels left gives distance 40, TouchX
					// drops by 40, the row follows the finger and TouchXAccel becomes 1.
					float distance = mouseHold.x - X;
					TouchX -= distance;
					
					// Limit the drag to just under half a slot beyond either end; the last item sits
					// TotalPages slots in. In the example TouchX stays within [-5244, 144], i.e.
					// -(17 + 0.48) × 300 to 0.48 × 300.
					if( TouchX > distanceMod * 0.48f  )
					{
						TouchX = distanceMod * 0.48f;
					}
					if ( TouchX < (TotalPages +0.48f) * distanceMod * -1 )
					{
						TouchX = (TotalPages +0.48f) * distanceMod * -1;
					}
					
					if( distance > 0 )
					{
						TouchXAccel = 1;
					}
					else if( distance < 0 )
					{
						TouchXAccel = -1;
					}
					
					Holding = true;
				}
				// LastHoldTime was set on the press frame, so the first increment counts from the
				// moment of the press.
				HoldCounter += (Time.realtimeSinceStartup - LastHoldTime);
				LastHoldTime = Time.realtimeSinceStartup;
			}
		}
		else
		{
			// The release frame keeps the count, so the tap test below sees how long the press lasted.
			if( !mouseDownLastFrame )
			{
				HoldCounter = 0.0f;
			}
			Holding = false;
		}
		
		// Press edge: the start point is kept for the tap test on release.
		if (!mouseDownLastFrame && mouseDownThisFrame) 
		{
			mouseHold = new Vector2(X, Y);
			mouseDown = new Vector2(X, Y);
			LastHoldTime = Time.realtimeSinceStartup;
		}
		
		// Release edge. A tap needs a press under 1 s, and both the press and release points
		// inside the same rect, so a drag that starts on a button and ends elsewhere does nothing.
		if (mouseDownLastFrame && !mouseDownThisFrame) 
		{
			LastHoldTime = Time.realtimeSinceStartup;
			mouseUp = new Vector2(X, Y);
			
			if( HoldCounter < 1.0f && !isTapped ) 
			{
				//Check current menu
				if( !ActiveDialogue ) 
				{
					// Buttons are tested in a fixed order, and the first hit returns so only one
					// action runs.
					if( ButtonBack.ScreenPosition.Contains(mouseDown) )
					{		
						if( ButtonBack.ScreenPosition.Contains(mouseUp) )
						{
							StartCoroutine("BackHit");
							return;
						}
					}
					
					if( CurrencyContainer.ScreenPosition.Contains(mouseDown) )
					{		
						if( CurrencyContainer.ScreenPosition.Contains(mouseUp) )
						{
							// Opens the dialog with the "need more crystals" text.
							DisplayPurchaseDialogue(true);
							return;
						}
					}
					
					if( StoreButton.ScreenPosition.Contains(mouseDown) )
					{		
						if( StoreButton.ScreenPosition.Contains(mouseUp) )
						{
							// Without network access the Store is not opened, and an alert
							// explains why.
							if( Application.internetReachability == NetworkReachability.NotReachable )
							{
								csGameManager.ShowAlert("No internet connection!", "The Store requires an internet connection, please try again later.", "Okay");
								
							}
							else
							{	
								StoreMenu.ReturnToCustomizationMenu = true;
								csGameManager.DisplayMenu("StoreMenu");
							}
							return;
						}
					}
					
					// Card rects come from the last UpdateIcons, so off-screen cards only match
					// taps at their off-screen positions.
					foreach( System.Collections.Generic.KeyValuePair<int, Sprite> item in Containers )
					{					
						if( item.Value.ScreenPosition.Contains(mouseDown) )
						{					
							if( item.Value.ScreenPosition.Contains(mouseUp) )
							{
								if( item.Key == 999 ) //Buy All
								{
									ActiveDialogue = true;
									StartCoroutine(PurchaseAllItems(item.Key));
								}
								else if( item.Key == 998 ) //Remove All
								{
									StartCoroutine(ItemHit(item.Key, item.Value));
								}
								//Owned;
								else if( PreviewLabs.PlayerPrefs.GetInt("HAT" + item.Key ) == 1)
								{
									StartCoroutine(ItemHit(item.Key, item.Value));
								}
								else
								{
									// Asks the player; the purchase runs when the alert answers
									// "Yes" through AlertButtonClicked.
									ActiveDialogue = true;
									ConfirmPurchaseItem(item.Key);
								}
							}
						}
					}
				}
				//Purchase Dialogue operations;
				else if( !CannotSkipDialogue )
				{
					// With the dialog open, Buy opens the Store or, when offline, alerts and
					// closes the dialog; a tap anywhere else closes it.
					if( PP_BuyButton.ScreenPosition.Contains(mouseDown) ) //Purchase Button!
					{					
						if( PP_BuyButton.ScreenPosition.Contains(mouseUp) )
						{
							if( Application.internetReachability == NetworkReachability.NotReachable )
							{
								csGameManager.ShowAlert("No internet connection!", "The Store requires an internet connection, please try again later.", "Okay");
								DisablePurchaseDialogue();
								
							}
							else
							{
								StoreMenu.ReturnToCustomizationMenu = true;
								csGameManager.DisplayMenu("StoreMenu"); //Purchase Currency
							}
							return;
						}
					}
					
					// Reached by any tap outside Buy, so tapping off the dialog dismisses it.
					DisablePurchaseDialogue();
				}
			}
		}
		
		// Updated every frame, including frames without a press, so the next drag step starts from
		// the latest position.
		mouseHold = new Vector2(X, Y);
	}
	
	/// <summary>
	/// Equips a hat, or unequips when the tapped hat is already equipped or the card is 998, then
	/// returns to the pause menu after 0.4 s. isTapped blocks further taps meanwhile.
	/// </summary>
	IEnumerator ItemHit(int id, Sprite theButton)
	{	
		isTapped = true;
		
		csGameManager.PlaySound(csGameManager.sClick, Vector3.zero);
		
		string name = GetNameForHatId(id);
		// Tapping the equipped hat again switches back to "Basic", so a card acts as a toggle.
		if( name == csGameManager.ActiveHat || id == 998 ) //Return to Normal
		{
			csGameManager.Player.ActivateHat("Basic");
		}
		else
		{
			csGameManager.Player.ActivateHat(name);
		}
	
		// Moves EquippedBorder onto the newly active hat before the thump animation plays on it.
		UpdateIcons();
		
		SelrolinGUIInterpolation.InterpolateGUI(theButton, SelrolinGUIInterpolation.ModTypes.SCALE, SelrolinGUIInterpolation.InterpolationTypes.SHORTTHUMP, new Vector3(theButton.Scale,0,0), new Vector3(theButton.Scale,0,0), 2 );
		SelrolinGUIInterpolation.InterpolateGUI(EquippedBorder, SelrolinGUIInterpolation.ModTypes.SCALE, SelrolinGUIInterpolation.InterpolationTypes.SHORTTHUMP, new Vector3(EquippedBorder.Scale,0,0), new Vector3(EquippedBorder.Scale,0,0), 2 );

		// 0.4 s of real time gives the click animation time to be seen before the menu changes.
		float startTime = Time.realtimeSinceStartup;
		while (Time.realtimeSinceStartup - startTime < 0.4f)
		{
			yield return null;
		}

		csGameManager.DisplayMenu("PauseMenu");
	}
	
	/// <summary>
	/// Same pattern as ItemHit: block taps, animate, click, wait 0.4 s of real time, then go to the
	/// pause menu.
	/// </summary>
	IEnumerator BackHit()
    {
        isTapped = true;
        
        SelrolinGUIInterpolation.InterpolateGUI(ButtonBack, SelrolinGUIInterpolation.ModTypes.SCALE, SelrolinGUIInterpolation.InterpolationTypes.SHORTTHUMP, new Vector3(1, 0, 0), new Vector3(1, 0, 0), 2);
        csGameManager.PlaySound(csGameManager.sClick, Vector3.zero);
        
        float startTime = Time.realtimeSinceStartup;
        while (Time.realtimeSinceStartup - startTime < 0.4f)
		{
			yield return null;
		}

        csGameManager.DisplayMenu("PauseMenu");
    }
	
	/// <summary>
	/// Starts its timer on first call and marks bgFadedIn once 0.1 s have passed; no sprite is
	/// changed here.
	/// </summary>
	public void HandleIntroAnimations()
	{
		if( startTime == 0 )
		{
			startTime = Time.realtimeSinceStartup;
		}
		
		float dControl = Time.realtimeSinceStartup - startTime;
		
		if( dControl > 0.1f && !bgFadedIn )
		{
			bgFadedIn = true;
		}
	}
	
	/// <summary>
	/// Stores the id so AlertButtonClicked knows what to buy. The alert always quotes 200 crystals,
	/// the amount PurchaseItem checks and charges.
	/// </summary>
	void ConfirmPurchaseItem( int id )
	{
		ConfirmationId = id;
		csGameManager.ShowAlert("Purchase", "Buy " + GetNameForHatId(id) + " for 200 crystals?", "Yes", "No");
	}
	
	/// <summary>
	/// Buys hat id after a 0.4 s animation. With at least 200 crystals the spend is recorded, the
	/// hat saved as owned and equipped, and the menu closes to the pause menu. Otherwise the
	/// out-of-crystals dialog opens. Both paths end with no pending confirmation.
	/// </summary>
	IEnumerator PurchaseItem( int id )
	{	
		isTapped = true;
		
		// Dims the screen for the purchase animation; both outcomes clear it again.
		LoadingBG.Alpha = 0.85f;
		
		SelrolinGUIInterpolation.InterpolateGUI(Containers[id], SelrolinGUIInterpolation.ModTypes.SCALE, SelrolinGUIInterpolation.InterpolationTypes.SHORTTHUMP, new Vector3(Containers[id].Scale,0,0), new Vector3(Containers[id].Scale,0,0), 2 );
		csGameManager.PlaySound(csGameManager.sPurchase, Vector3.zero);

		float startTime = Time.realtimeSinceStartup;
		while (Time.realtimeSinceStartup - startTime < 0.4f)
		{
			yield return null;
		}

		// Checked after the wait, so the balance used is the one at that moment.
		if( csGameManager.PlayerCrystals >= 200 )
		{
			// The charge is recorded by raising PlayerCrystalsSpent, then the counter label is
			// refreshed and pulsed.
			csGameManager.PlayerCrystalsSpent += 200;
			UpdateCurrencyCounter();
			StartCoroutine("AnimateCurrencyCounter");

			csGameManager.TrackEvent("Purchased Hat: " + GetNameForHatId(id));
			Debug.Log("Purchasing Hat[" + id + "]: " + GetNameForHatId(id));
			
			// Persisting HAT{id} = 1 is what makes Setup treat the hat as owned next time.
			PreviewLabs.PlayerPrefs.SetInt("HAT" + id, 1);
			csGameManager.Player.ActivateHat(GetNameForHatId(id));
			
			csGameManager.PlaySound(csGameManager.sPurchase, Vector3.zero);
			
			isTapped = false;
			LoadingBG.Alpha = 0;
			csGameManager.DisplayMenu("PauseMenu");
		}
		else //Cannot Afford It
		{
			isTapped = false;
			DisplayPurchaseDialogue();
		}
		
		// Cleared after either outcome, so a later alert answer is not taken as confirming this
		// purchase.
		ConfirmationId = -1;
	}
	
	/// <summary>
	/// Same flow as PurchaseItem at 1000 crystals, but it unlocks several hats and rebuilds the
	/// menu instead of closing it.
	/// </summary>
	IEnumerator PurchaseAllItems( int id )
	{	
		isTapped = true;
		LoadingBG.Alpha = 0.85f;
		SelrolinGUIInterpolation.InterpolateGUI(Containers[id], SelrolinGUIInterpolation.ModTypes.SCALE, SelrolinGUIInterpolation.InterpolationTypes.SHORTTHUMP, new Vector3(Containers[id].Scale,0,0), new Vector3(Containers[id].Scale,0,0), 2 );
		csGameManager.PlaySound(csGameManager.sPurchase, Vector3.zero);
		
		float startTime = Time.realtimeSinceStartup;
		while (Time.realtimeSinceStartup - startTime < 0.4f)
		{
			yield return null;
		}
		
		// The id parameter only picks which card to animate.
		if( csGameManager.PlayerCrystals >= 1000 )
		{
			csGameManager.PlayerCrystalsSpent += 1000;
			
         	UpdateCurrencyCounter();
        	StartCoroutine("AnimateCurrencyCounter");
			
			Debug.Log("Purchasing All Hats");
		
			// Unlocks ids 1 through 14.
			for( int i = 1; i <= 14; i++ )
			{
				PreviewLabs.PlayerPrefs.SetInt("HAT" + i, 1);
			}
			
			csGameManager.PlaySound(csGameManager.sPurchase, Vector3.zero);
			
			isTapped = false;
			LoadingBG.Alpha = 0;
			
			// Switching to "NONE" before reopening makes the menu run Setup again with the new
			// unlock state.
			csGameManager.DisplayMenu("NONE");
			csGameManager.DisplayMenu("CustomizationMenu"); //Refresh the Display
		}
		else //Cannot Afford It
		{
			isTapped = false;
			DisplayPurchaseDialogue();
		}
	}
	
	/// <summary>
	/// Default form: the "out of crystals" text.
	/// </summary>
	public void DisplayPurchaseDialogue()
	{
		DisplayPurchaseDialogue(isContainer:false);
	}
	
	/// <summary>
	/// Shows the purchase dialog, using the "need more crystals" text when opened from the currency
	/// container. It resets first so a repeated call restarts the fade-ins from hidden, and sets
	/// ActiveDialogue so DoClick routes taps to the dialog.
	/// </summary>
	public void DisplayPurchaseDialogue(bool isContainer)
	{
		// Reset so that it's not yet visible.
		DisablePurchaseDialogue();
		
		// Set up the positions.
		float FWidth = (float)Screen.width;
		float FHeight = (float)Screen.height;
		
		float centerX = FWidth * 0.5f;
		float centerY = FHeight * 0.5f;
		
		float xMod = GUIAtlas.AspectMod.x;
		float yMod = GUIAtlas.AspectMod.y;

		// Display the loading image.
		LoadingBG.Alpha = 0.85f;
			
		// Must be set after DisablePurchaseDialogue, which clears it.
		ActiveDialogue = true;
		
		PP_BuyButton.Alpha = 1.0f;
		// The texture is chosen before the position is computed, because the rect is sized from
		// its width and height.
		if( isContainer )
		{
			PurchaseDialogue.TexturePosition = new Rect(GUIAtlas.HUDAtlas_TEXT_NeedMoreCrystals);	
		}
		else
		{
			PurchaseDialogue.TexturePosition = new Rect(GUIAtlas.HUDAtlas_TEXT_YouAreOutOfCrystals);
		}
		
		PurchaseDialogue.ScreenPosition = new Rect(centerX - PurchaseDialogue.TexturePosition.width * 0.5f * xMod, centerY - (PurchaseDialogue.TexturePosition.height * 0.5f - 20) * yMod, PurchaseDialogue.TexturePosition.width * xMod, PurchaseDialogue.TexturePosition.height * yMod);
				
		PP_TCB.TexturePosition = new Rect(GUIAtlas.HUDAtlas_GRAPHIC_OutofMoneyCritter);	
		PP_BuyButton.TexturePosition = new Rect(GUIAtlas.HUDAtlas_TEXT_BuyMoreNowButton);	
		
		PP_TCB.ScreenPosition = new Rect(centerX - PP_TCB.TexturePosition.width * 0.5f * xMod, centerY - (PP_TCB.TexturePosition.width * 0.5f + 132) * yMod, PP_TCB.TexturePosition.width * xMod, PP_TCB.TexturePosition.height * yMod);
		PP_BuyButton.ScreenPosition = new Rect(centerX - PP_BuyButton.TexturePosition.width * 0.5f * xMod, centerY - (PP_BuyButton.TexturePosition.width * 0.5f - 140) * yMod, PP_BuyButton.TexturePosition.width * xMod, PP_BuyButton.TexturePosition.height * yMod);
		
		SelrolinGUIInterpolation.InterpolateGUI(PurchaseDialogue, SelrolinGUIInterpolation.ModTypes.ALPHA, SelrolinGUIInterpolation.InterpolationTypes.EASEIN, new Vector3(0, 0, 0), new Vector3(1, 0, 0), 0.3f);
		
		SelrolinGUIInterpolation.InterpolateGUI(PP_TCB, SelrolinGUIInterpolation.ModTypes.ALPHA, SelrolinGUIInterpolation.InterpolationTypes.EASEIN, new Vector3( 0, 0, 0 ), new Vector3( 1, 0, 0 ), 0.2f );
		SelrolinGUIInterpolation.InterpolateGUI(PP_BuyButton, SelrolinGUIInterpolation.ModTypes.SCALE, SelrolinGUIInterpolation.InterpolationTypes.ELASTIC, new Vector3( 0, 0, 0 ), new Vector3( 1, 0, 0 ), 1.2f );
		
		PurchasePanel.AnimateAlpha(1.0f, 0.2f, SelrolinGUIInterpolation.InterpolationTypes.EASEIN);
	}
	
	/// <summary>
	/// Hides every dialog part, clears the dimmer and ActiveDialogue, and shrinks the buttons to
	/// scale 0; DisplayPurchaseDialogue starts by calling this.
	/// </summary>
	public void DisablePurchaseDialogue()
	{
		LoadingBG.Alpha = 0;
		ActiveDialogue = false;
		
		PP_TCB.Alpha = 0;
		PP_BuyButton.Scale = 0;
		PP_BuyButton.Alpha = 0;
		PP_CancelButton.Scale = 0;
		PP_CancelButton.Alpha = 0;
		
		PurchasePanel.SetAlpha(0.0f);
		
		PurchaseDialogue.Alpha = 0;
	}
	
	/// <summary>
	/// Ids 13, 14 and 15 list "C 0"; every other id, 998 included, lists "C 200". Only the label
	/// text depends on this.
	/// </summary>
	public static string GetPriceForListing(int id)
	{
		if( id == 13 || id == 14 || id == 15 )
		{
			return "C 0";
		}
		return "C 200";
	}
	
	/// <summary>
	/// The name is what ActivateHat receives and what is compared with ActiveHat.
	/// </summary>
	public static string GetNameForHatId( int id )
	{
		switch( id )
		{
			case 1:			return "Clown";
			case 2:			return "Cowboy";
			case 3:			return "Fire";
			case 4:			return "Fruit";
			case 5:			return "Hazmat";
			case 6:			return "Headphones";
			case 7:			return "Kilowatt";
			case 8:			return "Nerd";
			case 9:			return "Ninja";
			case 10:		return "Tophat";
			case 11:		return "Viking";
			case 12:		return "Winged";
			case 13:		return "Ninjette";
			case 14:		return "Brutus";
			case 15:		return "Santa";
			case 16:		return "Pirate";
			case 17:		return "Goggles";
			case 999:		return "All Hats";
		}
		// Any id without a case, 998 included, gives "Unknown".
		return "Unknown";
	}
	
	/// <summary>
	/// 998, 999 and owned hats get the purchased frame; everything else the locked one. It is read
	/// once per card in Setup.
	/// </summary>
	public static Rect GetContainerRectForCustomization( int id )
	{
		if( id == 999 || id == 998 )			return new Rect(GUIAtlas.CustomizationAtlas_GRAPHIC_ItemPurchased);
		else if( PreviewLabs.PlayerPrefs.GetInt("HAT" + id ) == 1 )
		{
			return new Rect(GUIAtlas.CustomizationAtlas_GRAPHIC_ItemPurchased);
		}
		else
		{
			return new Rect(GUIAtlas.CustomizationAtlas_GRAPHIC_ItemLocked);
		}
		
	}
	
	
	/// <summary>
	/// Each id maps to its illustration; 16 and 17 return HUD-atlas rects, matching the HUD
	/// material Setup gives those sprites.
	/// </summary>
	public static Rect GetLogoRectForCustomization( int id )
	{
		switch( id )
		{
			case 1:			return new Rect(GUIAtlas.CustomizationAtlas_GRAPHIC_JesterIllusCut);
			case 2:			return new Rect(GUIAtlas.CustomizationAtlas_GRAPHIC_CowboyIllusCut);
			case 3:			return new Rect(GUIAtlas.CustomizationAtlas_GRAPHIC_FiremanIllusCut);
			case 4:			return new Rect(GUIAtlas.CustomizationAtlas_GRAPHIC_FruitBasketIllusCut);
			case 5:			return new Rect(GUIAtlas.CustomizationAtlas_GRAPHIC_HazmatIllusCut);
			case 6:			return new Rect(GUIAtlas.CustomizationAtlas_GRAPHIC_McCritterIllusCut);
			case 7:			return new Rect(GUIAtlas.CustomizationAtlas_GRAPHIC_KilowattIllusCut);
			case 8:			return new Rect(GUIAtlas.CustomizationAtlas_GRAPHIC_ScientistIllusCut);
			case 9:			return new Rect(GUIAtlas.CustomizationAtlas_GRAPHIC_NinjaIllusCut);
			case 10:		return new Rect(GUIAtlas.CustomizationAtlas_GRAPHIC_TopHatIllusCut);
			case 11:		return new Rect(GUIAtlas.CustomizationAtlas_GRAPHIC_VikingHelmetIllusCut);
			case 12:		return new Rect(GUIAtlas.CustomizationAtlas_GRAPHIC_HermesIllusCut);
			case 13:		return new Rect(GUIAtlas.CustomizationAtlas_GRAPHIC_NinjetteIllusCut);
			case 14:		return new Rect(GUIAtlas.CustomizationAtlas_GRAPHIC_BrutusIllusCut);
			case 15:		return new Rect(GUIAtlas.CustomizationAtlas_GRAPHIC_SantaIllusCut);
			case 16:		return new Rect(GUIAtlas.HUDAtlas_GRAPHIC_PirateIllusCut);
			case 17:		return new Rect(GUIAtlas.HUDAtlas_GRAPHIC_GogglesIllusCut);
			case 998:		return new Rect(GUIAtlas.CustomizationAtlas_GRAPHIC_HelmetIllusCut);
			case 999:		return new Rect(GUIAtlas.CustomizationAtlas_GRAPHIC_BuyAllIllusCut);
		}
		// Unknown ids fall back to the same picture as 998.
		return new Rect(GUIAtlas.CustomizationAtlas_GRAPHIC_HelmetIllusCut);
	}
	
	/// <summary>
	/// Every hat uses one of two icons; ids outside 1 to 17 get an empty 0 × 0 rect.
	/// </summary>
	public static Rect GetTypeRectForCustomization( int id )
	{
		switch( id )
		{
			case 1:			return new Rect(GUIAtlas.CustomizationAtlas_GRAPHIC_MusicIcon);
			case 2:			return new Rect(GUIAtlas.CustomizationAtlas_GRAPHIC_MusicIcon);
			case 3:			return new Rect(GUIAtlas.CustomizationAtlas_GRAPHIC_ShieldIcon);
			case 4:			return new Rect(GUIAtlas.CustomizationAtlas_GRAPHIC_MusicIcon);
			case 5:			return new Rect(GUIAtlas.CustomizationAtlas_GRAPHIC_ShieldIcon);
			case 6:			return new Rect(GUIAtlas.CustomizationAtlas_GRAPHIC_MusicIcon);
			case 7:			return new Rect(GUIAtlas.CustomizationAtlas_GRAPHIC_ShieldIcon);
			case 8:			return new Rect(GUIAtlas.CustomizationAtlas_GRAPHIC_ShieldIcon);
			case 9:			return new Rect(GUIAtlas.CustomizationAtlas_GRAPHIC_ShieldIcon);
			case 10:		return new Rect(GUIAtlas.CustomizationAtlas_GRAPHIC_MusicIcon);
			case 11:		return new Rect(GUIAtlas.CustomizationAtlas_GRAPHIC_MusicIcon);
			case 12:		return new Rect(GUIAtlas.CustomizationAtlas_GRAPHIC_ShieldIcon);
			case 13:		return new Rect(GUIAtlas.CustomizationAtlas_GRAPHIC_MusicIcon);
			case 14:		return new Rect(GUIAtlas.CustomizationAtlas_GRAPHIC_MusicIcon);
			case 15:		return new Rect(GUIAtlas.CustomizationAtlas_GRAPHIC_MusicIcon);
			case 16:		return new Rect(GUIAtlas.CustomizationAtlas_GRAPHIC_MusicIcon);
			case 17:		return new Rect(GUIAtlas.CustomizationAtlas_GRAPHIC_ShieldIcon);
		}
		
		return new Rect(0,0,0,0);
	}
	
	/// <summary>
	/// Same layout as the logo lookup, but unknown ids get an empty rect instead of a fallback
	/// picture.
	/// </summary>
	public static Rect GetTitleRectForCustomization( int id )
	{
		switch( id )
		{
			case 1:			return new Rect(GUIAtlas.CustomizationAtlas_TEXT_Jester);
			case 2:			return new Rect(GUIAtlas.CustomizationAtlas_TEXT_Cowboy);
			case 3:			return new Rect(GUIAtlas.CustomizationAtlas_TEXT_Fireman);
			case 4:			return new Rect(GUIAtlas.CustomizationAtlas_TEXT_FruitBasket);
			case 5:			return new Rect(GUIAtlas.CustomizationAtlas_TEXT_Hazmat);
			case 6:			return new Rect(GUIAtlas.CustomizationAtlas_TEXT_McCritter);
			case 7:			return new Rect(GUIAtlas.CustomizationAtlas_TEXT_Kilowatt);
			case 8:			return new Rect(GUIAtlas.CustomizationAtlas_TEXT_Scientist);
			case 9:			return new Rect(GUIAtlas.CustomizationAtlas_TEXT_Ninja);
			case 10:		return new Rect(GUIAtlas.CustomizationAtlas_TEXT_TopHat);
			case 11:		return new Rect(GUIAtlas.CustomizationAtlas_TEXT_Viking);
			case 12:		return new Rect(GUIAtlas.CustomizationAtlas_TEXT_Hermes);
			case 13:		return new Rect(GUIAtlas.CustomizationAtlas_TEXT_Ninjette);
			case 14:		return new Rect(GUIAtlas.CustomizationAtlas_TEXT_Brutus);
			case 15:		return new Rect(GUIAtlas.CustomizationAtlas_TEXT_Santa);
			case 16:		return new Rect(GUIAtlas.HUDAtlas_TEXT_Pirate);
			case 17:		return new Rect(GUIAtlas.HUDAtlas_TEXT_Goggles);
			case 998:		return new Rect(GUIAtlas.CustomizationAtlas_TEXT_Helmet);
			case 999:		return new Rect(GUIAtlas.CustomizationAtlas_TEXT_BuyAll);
		}
		
		return new Rect(0,0,0,0);
	}
	
	/// <summary>
	/// 16 and 17 read from the HUD atlas; unknown ids get an empty rect.
	/// </summary>
	public static Rect GetDescriptionRectForCustomization( int id )
	{
		switch( id )
		{
			case 1:			return new Rect(GUIAtlas.CustomizationAtlas_TEXT_ClassClown);
			case 2:			return new Rect(GUIAtlas.CustomizationAtlas_TEXT_CountryWestern);
			case 3:			return new Rect(GUIAtlas.CustomizationAtlas_TEXT_ProtectAgainstFire);
			case 4:			return new Rect(GUIAtlas.CustomizationAtlas_TEXT_HaveTropicalTime);
			case 5:			return new Rect(GUIAtlas.CustomizationAtlas_TEXT_ProtectAgainstOoze);
			case 6:			return new Rect(GUIAtlas.CustomizationAtlas_TEXT_GrooveBeat);
			case 7:			return new Rect(GUIAtlas.CustomizationAtlas_TEXT_ProtectAgainstLasers);
			case 8:			return new Rect(GUIAtlas.CustomizationAtlas_TEXT_MakeFriendsScientists);
			case 9:			return new Rect(GUIAtlas.CustomizationAtlas_TEXT_BeStealthy);
			case 10:		return new Rect(GUIAtlas.CustomizationAtlas_TEXT_ShowcaseClassicStyle);
			case 11:		return new Rect(GUIAtlas.CustomizationAtlas_TEXT_FeelThunder);
			case 12:		return new Rect(GUIAtlas.CustomizationAtlas_TEXT_MoveFaster);
			case 13:		return new Rect(GUIAtlas.CustomizationAtlas_TEXT_NinjetteDesc);
			case 14:		return new Rect(GUIAtlas.CustomizationAtlas_TEXT_BrutusDesc);
			case 15:		return new Rect(GUIAtlas.CustomizationAtlas_TEXT_SantaDesc);
			case 16:		return new Rect(GUIAtlas.HUDAtlas_TEXT_PirateDesc);
			case 17:		return new Rect(GUIAtlas.HUDAtlas_TEXT_GogglesDesc);
			case 998:		return new Rect(GUIAtlas.CustomizationAtlas_TEXT_HelmetDesc);
			case 999:		return new Rect(GUIAtlas.CustomizationAtlas_TEXT_BuyAllOutfits);
		}
		
		return new Rect(0,0,0,0);
	}
}
