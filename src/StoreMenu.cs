/*
 * Runs an in-game crystal store screen. Setup builds sprites and text labels on one fresh
 * SpriteCollection layer, and Redraw and UpdateIcons place them. A coroutine started in Awake then
 * calls DoUpdate every frame to read pointer input. Horizontal drags move the shared static
 * TouchX, which scrolls TotalPages listing cards as a carousel and eases them onto the nearest
 * card on release. A tap on the centered card starts a GooglePlayBilling purchase behind a dimming
 * overlay, and the billing callbacks registered in Awake clear it, credit crystals and refresh the
 * counter. Close removes the layers and unregisters those callbacks, while static scroll state
 * survives between openings.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PreviewLabs;

public class StoreMenu : MonoBehaviour
{
  public static Sprite BG;
  public static Sprite ButtonBack;
  public static Sprite TitleStore;
  public static Sprite TitleCritter;
  public static Sprite TitleEscape;
  public static Sprite Loading;
  public static Sprite LoadingBG;
  public static Sprite LuminContainer;
  public static Sprite MobaCoinStore;
  public static TextLabel CurrencyCounter;
  public static TextLabel MobaCointer;
  public static Sprite HelpText;
  /// <summary>
  /// Keyed by page index 0 to TotalPages - 1, like Containers, PriceContainers and NoAdMarkers;
  /// Setup recreates all four dictionaries on each call.
  /// </summary>
  public static Dictionary<int,TextLabel> Prices;

  public static Dictionary<int,Sprite> Containers;
  public static Dictionary<int,Sprite> PriceContainers;
  public static Dictionary<int,Sprite> NoAdMarkers;

  /// <summary>
  /// Set in Awake; Close needs it to unregister the billing handlers, because Close is static.
  /// </summary>
  public static StoreMenu StoreMenuInstance;

  /// <summary>
  /// Number of carousel cards; the listing lookup tables below only know ids 1 to 4 and fall back
  /// to defaults for others.
  /// </summary>
  public static int TotalPages = 4;

  /// <summary>
  /// Card spacing as a fraction of screen width: d = Screen.width * dMod, so on a 1000-pixel screen
  /// the cards sit 450 pixels apart.
  /// </summary>
  public static float dMod = 0.45f;

  /// <summary>
  /// Index of the card nearest the center, kept as a whole-number float; DoClick rounds it to pick
  /// which card a tap buys.
  /// </summary>
  public static float activePage = 0f;

  /// <summary>
  /// Horizontal scroll offset in screen pixels. Card i is centered when TouchX equals -d * i, so
  /// the value is zero or negative except during overscroll of up to 0.48 * d.
  /// </summary>
  public static float TouchX = 0f;

  /// <summary>
  /// Direction of the last drag step: 1 after the pointer moved left, -1 after it moved right;
  /// DoUpdate uses it to choose which card to snap toward.
  /// </summary>
  public static float TouchXAccel = 0f;
  /// <summary>
  /// Snap distance from the previous frame; DoUpdate repositions cards only when it changes or a
  /// drag is active.
  /// </summary>
  public static float lastDistance = 0f;

  /// <summary>
  /// Holding marks a drag in progress and suspends snapping; HoldCounter sums the seconds of
  /// continuous press, measured against LastHoldTime.
  /// </summary>
  public static bool Holding = false;
  public static float HoldCounter = 0f;
  public static float LastHoldTime = 0f;

  /// <summary>
  /// Layer created by Setup; ShowPurchaseDialogue adds its overlay sprite to it.
  /// </summary>
  public static int mLoadingLayer;

  /// <summary>
  /// While true, taps no longer scroll or buy; a short release closes the panel instead, unless
  /// CannotSkipDialogue is set.
  /// </summary>
  public static bool ShowingErrorPanel;
  /// <summary>
  /// Set while a billing request is pending; DoUpdate then skips all click handling.
  /// </summary>
  public static bool IsMakingPurchase = false;
  public static bool CannotSkipDialogue = false;

  /// <summary>
  /// Real time when Setup ran, used by Close to report the seconds spent in the store.
  /// </summary>
  public static float TimeStarted;

  /// <summary>
  /// These flags are checked in this order to pick the menu BackHit returns to; each is cleared
  /// when used, and StartMenu is the fallback.
  /// </summary>
  public static bool ReturnToPauseMenu = false;
  public static bool ReturnToCustomizationMenu = false;
  public static bool ReturnToLevelSelectMenu = false;

  /// <summary>
  /// Turned on by HandleIntroAnimations once 0.1 seconds have passed; a startTime of zero means
  /// timing has not started.
  /// </summary>
  protected bool introDelayPassed = false;

  protected bool showingHelp = false;

  protected float startTime = 0f;

  /// <summary>
  /// Press, release and previous-frame pointer positions in screen pixels, with y measured from the
  /// top so they match sprite ScreenPosition rects.
  /// </summary>
  protected Vector2 mouseDown;
  protected Vector2 mouseUp;
  protected Vector2 mouseHold;
  /// <summary>
  /// Pointer state for edge detection: a press begins when last is false and this is true, and a
  /// release is the reverse.
  /// </summary>
  protected bool mouseDownLastFrame;
  protected bool mouseDownThisFrame;

  /// <summary>
  /// Title atlas material kept after Setup so ShowPurchaseDialogue can build its overlay sprite
  /// from it.
  /// </summary>
  private static Material mTitleAtlas;
  /// <summary>
  /// Starts false, so the first purchase completion after launch skips the counter animation;
  /// OnPurchaseCompleted sets it true afterwards.
  /// </summary>
  public static bool AnimateCurrency = false;

  /// <summary>
  /// Real time of the previous DoUpdate, giving the frame delta for the snap easing.
  /// </summary>
  protected float lastTime;

  /// <summary>
  /// Builds the store screen from scratch and returns the new layer index. It must run before
  /// Redraw, UpdateIcons or DoUpdate touch the sprites, since those use the static fields assigned
  /// here.
  /// </summary>
  public static int Setup()
  {
    // Clears every existing layer so the store replaces whatever screen was showing.
    SpriteCollection.RemoveLayers();

    Material mBG = (Material)Resources.Load("GUI/Materials/Backgrounds/mStoreBG");
    // Atlas paths include the current language twice, as a folder and as a suffix, so each
    // language has its own text art.
    mTitleAtlas = (Material)Resources.Load("GUI/Materials/" + csGameManager.CurrentLanguage + "/mTitleAtlas_" + csGameManager.CurrentLanguage);

    Material mAboutAtlas = (Material)Resources.Load("GUI/Materials/" + csGameManager.CurrentLanguage + "/mAboutAtlas_" + csGameManager.CurrentLanguage);

    Material mStoreAtlas = (Material)Resources.Load("GUI/Materials/" + csGameManager.CurrentLanguage + "/mStoreAtlas_" + csGameManager.CurrentLanguage);

    int Layer = SpriteCollection.AddLayer();
    mLoadingLayer = Layer;

    ShowingErrorPanel = false;
    // Reset here so flags left over from an earlier opening cannot block taps on this one.
    IsMakingPurchase = false;

    BG = new Sprite(mBG);
    SpriteCollection.PushBack(Layer,BG);
    BG.TexturePosition = new Rect(0f,0f,1024f,1024f);

    TitleStore = new Sprite(mTitleAtlas);
    SpriteCollection.PushBack(Layer,TitleStore);
    TitleStore.TexturePosition = new Rect(GUIAtlas.TitleAtlas_TEXT_Store);

    TitleCritter = new Sprite(mTitleAtlas);
    SpriteCollection.PushBack(Layer,TitleCritter);
    TitleCritter.TexturePosition = new Rect(GUIAtlas.TitleAtlas_TEXT_CritterTitle);

    TitleEscape = new Sprite(mTitleAtlas);
    SpriteCollection.PushBack(Layer,TitleEscape);
    TitleEscape.TexturePosition = new Rect(GUIAtlas.TitleAtlas_TEXT_EscapeTitle);

    LuminContainer = new Sprite(mAboutAtlas);
    SpriteCollection.PushBack(Layer,LuminContainer);
    LuminContainer.TexturePosition = GUIAtlas.AboutAtlas_GRAPHIC_CrystalBGPanel;

    // Counter text is the letter P followed by the crystal count; TextLabel.SetText skips any
    // character the number map lacks.
    CurrencyCounter = new TextLabel(Layer,mTitleAtlas,GUIAtlas.TitleAtlas_NUMBERS_Teal);
    CurrencyCounter.SetText("P" + csGameManager.PlayerCrystals.ToString());

    Containers = new Dictionary<int, Sprite>();
    PriceContainers = new Dictionary<int, Sprite>();
    Prices = new Dictionary<int, TextLabel>();
    NoAdMarkers = new Dictionary<int, Sprite>();

    // Builds one card per page: listing art, price backdrop, price label and no-ads marker, each
    // stored under the page index.
    for (int i = 0; i < TotalPages; i ++)
    {
      Sprite tC = new Sprite(mStoreAtlas);
      SpriteCollection.PushBack(Layer,tC);

      // Index 0 falls to the default case, so each index from 0 to 3 gets its own card art.
      switch (i)
      {
        case 3:
        tC.TexturePosition = new Rect(GUIAtlas.StoreAtlas_GRAPHIC_StoreButton500);
        break;
      case 2:
        tC.TexturePosition = new Rect(GUIAtlas.StoreAtlas_GRAPHIC_StoreButton100);
        break;
      case 1:
        tC.TexturePosition = new Rect(GUIAtlas.StoreAtlas_GRAPHIC_StoreButton25);
        break;

      default:
        tC.TexturePosition = new Rect(GUIAtlas.StoreAtlas_GRAPHIC_StoreButton10);
        break;
      }

      Containers.Add(i,tC);

      Sprite pC = new Sprite(mAboutAtlas);
      SpriteCollection.PushBack(Layer,pC);
      pC.TexturePosition = new Rect(GUIAtlas.AboutAtlas_GRAPHIC_CrystalBGPanel);
      pC.Scale = 1.30f;

      PriceContainers.Add(i,pC);

      TextLabel l = new TextLabel(Layer, mTitleAtlas, GUIAtlas.TitleAtlas_NUMBERS_BlueGradient);
      l.Kerning = -2f;
      // Listing ids are 1-based, so page 0 shows the price for listing 1.
      l.SetText(GetPriceForListing(i + 1));
      Prices.Add(i,l);

      Sprite n = new Sprite(mTitleAtlas);
      SpriteCollection.PushBack(Layer,n);
      n.TexturePosition = new Rect(GUIAtlas.TitleAtlas_GRAPHIC_NoAdMarker);
      NoAdMarkers.Add(i,n);

    }

    ButtonBack = new Sprite(mTitleAtlas);
    SpriteCollection.PushBack(Layer,ButtonBack);
    ButtonBack.TexturePosition = new Rect(GUIAtlas.TitleAtlas_GRAPHIC_BackButton);

    HelpText = new Sprite(mTitleAtlas);
    SpriteCollection.PushBack(Layer,HelpText);
    HelpText.TexturePosition = new Rect(GUIAtlas.TitleAtlas_TEXT_TheseCrystalsFromPauseMenu);

    TimeStarted = Time.time;

    // A zero TouchX counts as never set and becomes -d, centering card 1. ResetPositions relies on
    // this, and a store left exactly on card 0 also reopens on card 1.
    if (TouchX == 0f)
    {
      TouchX = -Screen.width * dMod;
    }
    // DoUpdate recomputes activePage each frame, using d as the divisor.
    activePage = Mathf.Round(Mathf.Abs(TouchX) / Screen.width);
    Holding = false;

    Redraw(Screen.width,Screen.height);

    return Layer;
  }

  /// <summary>
  /// Places the fixed parts of the screen, then the cards and counter. Sizes come from atlas rects
  /// in texture pixels multiplied by GUIAtlas.AspectMod; UpdateIcons and UpdateCurrencyCounter read
  /// Screen directly rather than these arguments.
  /// </summary>
  public static void Redraw(int screenWidth, int screenHeight)
  {
    float x = screenWidth;
    float y = screenHeight;

    float centerWidth = x * 0.50f;

    float xMod = GUIAtlas.AspectMod.x;
    float yMod = GUIAtlas.AspectMod.y;

    BG.ScreenPosition = new Rect(0f,0f,screenWidth, screenHeight);
    // Crystal panel is centered horizontally, with its bottom edge 20 scaled units above the
    // screen bottom.
    LuminContainer.ScreenPosition = new Rect((centerWidth - (LuminContainer.TexturePosition.width * 0.5f) * xMod),y - ((LuminContainer.TexturePosition.height + 20f) * yMod),LuminContainer.TexturePosition.width * xMod, LuminContainer.TexturePosition.height * yMod);


    // The two title halves sit on either side of the center with a 20-unit gap, and the store
    // title sits further right.
    TitleCritter.ScreenPosition = new Rect(centerWidth - ((TitleCritter.TexturePosition.width + 20f)) * xMod ,  25f * yMod,TitleCritter.TexturePosition.width * xMod, TitleCritter.TexturePosition.height * yMod);
    TitleEscape.ScreenPosition = new Rect(centerWidth + (20f) * xMod ,  25f * yMod,TitleEscape.TexturePosition.width * xMod, TitleEscape.TexturePosition.height * yMod);
    TitleStore.ScreenPosition = new Rect(centerWidth + 280f * xMod ,  10f * yMod,TitleStore.TexturePosition.width * xMod, TitleStore.TexturePosition.height * yMod);

    // Back button is centered 65 scaled units in from the left and bottom edges; DoClick tests
    // taps against this rect.
    ButtonBack.ScreenPosition = new Rect((65f - ButtonBack.TexturePosition.width * 0.5f) * xMod, (y - (65f + ButtonBack.TexturePosition.height * 0.5f) * yMod),ButtonBack.TexturePosition.width * xMod, ButtonBack.TexturePosition.height * yMod);
    HelpText.ScreenPosition = new Rect((centerWidth - (HelpText.TexturePosition.width * 0.5f) * xMod),150 * yMod, HelpText.TexturePosition.width * xMod, HelpText.TexturePosition.height * yMod);

    UpdateIcons();
    UpdateCurrencyCounter();
  }

  /// <summary>
  /// Positions and fades every card from TouchX, with card i at offset t = TouchX + d * i from the
  /// screen center. On a 1000-pixel screen with TouchX = -450, card 1 has t = 0 and full alpha.
  /// Card 2 has t = 450, so its art alpha is 1 - 0.45 * 1.5 = 0.325 and its price alpha is 1 - 0.45
  /// * 3 = -0.35.
  /// </summary>
  public static void UpdateIcons()
  {

    float sW = Screen.width;
    float d = sW * dMod;

    float sH = Screen.height;
    float cW = sW * 0.5f;
    float cH = sH * 0.5f;

    float xMod = GUIAtlas.AspectMod.x;
    float yMod = GUIAtlas.AspectMod.y;

    for (int i = 0; i < TotalPages; i ++)
    {
      float t = TouchX + (d * i);

      // Price text is centered on its card using TotalWidth, which is in texture units and is
      // therefore scaled by xMod here.
      Prices[i].SetPosition(new Rect(t + cW - (Prices[i].TotalWidth * 0.5f) * xMod, cH - (Prices[i].TotalHeight * 0.5f - 200f) * yMod, 0f,0f));

      Containers[i].ScreenPosition = new Rect(t + cW - (Containers[i].TexturePosition.width * xMod) * 0.5f, cH - (Containers[i].TexturePosition.height - 75f) * (yMod) * 0.5f, Containers[i].TexturePosition.width * xMod , Containers[i].TexturePosition.height * yMod);
      PriceContainers[i].ScreenPosition = new Rect(t + cW - (PriceContainers[i].TexturePosition.width * xMod) * 0.5f, cH - (PriceContainers[i].TexturePosition.height - 400f) * (yMod) * 0.5f, PriceContainers[i].TexturePosition.width * xMod , PriceContainers[i].TexturePosition.height * yMod);

      // The no-ads marker shows only until OnPurchaseCompleted has set the paying-user preference;
      // after that it gets an empty rect.
      if(PreviewLabs.PlayerPrefs.GetInt("FLE_uniquePayingUser") == 0){
        NoAdMarkers[i].ScreenPosition = new Rect(t + cW - ((NoAdMarkers[i].TexturePosition.width * 0.5f + 120f) * xMod), cH - ((NoAdMarkers[i].TexturePosition.height * 0.5f + 75f) * yMod), NoAdMarkers[i].TexturePosition.width * xMod, NoAdMarkers[i].TexturePosition.height * yMod);
      }
      else{
        NoAdMarkers[i].ScreenPosition = new Rect(0f, 0f, 0f, 0f);
      }

      // Labels fade twice as fast as the card art, so only the price near the center stays
      // readable.
      float totalAlpha = 1f - Mathf.Abs((t / Screen.width)) * 1.5f;

      float labelAlpha = 1f - Mathf.Abs((t / Screen.width)) * 3f;

      Prices[i].SetAlpha(labelAlpha);
      NoAdMarkers[i].Alpha = totalAlpha;
      Containers[i].Alpha = totalAlpha;
      PriceContainers[i].Alpha = totalAlpha;
    }
  }

  /// <summary>
  /// Refreshes the counter from csGameManager.PlayerCrystals and re-centers it, because its width
  /// changes with the number of digits.
  /// </summary>
  public static void UpdateCurrencyCounter()
  {
    CurrencyCounter.SetText("P" + csGameManager.PlayerCrystals.ToString());

    CurrencyCounter.SetPosition(new Rect(Screen.width * 0.5f - CurrencyCounter.TotalWidth * 0.5f * GUIAtlas.AspectMod.x, Screen.height - (CurrencyCounter.TotalHeight + 27f )* GUIAtlas.AspectMod.y,0f,0f));
  }

  /// <summary>
  /// Tears the screen down. The overlay reference is dropped before the layers go, the session time
  /// is reported, and the billing handlers added in Awake are removed so later callbacks do not
  /// reach this instance.
  /// </summary>
  public static void Close()
  {
    LoadingBG = null;
    SpriteCollection.RemoveLayers();
    csGameManager.TrackEvent("Time Logged In Store", Time.time - TimeStarted, true);
    if (StoreMenuInstance != null)
    {
      GooglePlayBilling.PurchaseCompleted -= StoreMenuInstance.OnPurchaseCompleted;
      GooglePlayBilling.PurchaseFailed -= StoreMenuInstance.OnPurchaseFailed;
      GooglePlayBilling.PurchaseCancelled -= StoreMenuInstance.OnPurchaseCancelled;
    }
  }

  /// <summary>
  /// Zero TouchX makes the next Setup start on card 1, because Setup treats zero as unset.
  /// </summary>
  public static void ResetPositions()
  {
    activePage = 0f;
    TouchX = 0f;
  }

  /// <summary>
  /// Registers this instance for static access and billing callbacks, then starts the per-frame
  /// coroutine that drives input.
  /// </summary>
  void Awake()
  {
    StoreMenuInstance = this;
    GooglePlayBilling.PurchaseCompleted += OnPurchaseCompleted;
    GooglePlayBilling.PurchaseFailed += OnPurchaseFailed;
    GooglePlayBilling.PurchaseCancelled += OnPurchaseCancelled;
    startTime = 0f;
    StartCoroutine(CoroutineUpdate());

    lastTime = Time.realtimeSinceStartup;

  }

  void Start()
  {
  }
  void OnDestroy()
  {
    Debug.Log("StoreMenu Instance was destroyed");
  }

  /// <summary>
  /// Pops the counter by scaling it toward 2 and fading it toward 0 over 0.5 seconds. It waits 0.6
  /// seconds of real time so the tweens finish, then restores scale and alpha to 1. It clears
  /// AnimateCurrency at once, and OnPurchaseCompleted sets it back after starting this.
  /// </summary>
  private IEnumerator AnimateCurrencyCounter()
  {
    AnimateCurrency = false;
    CurrencyCounter.AnimateScale(2f, .5f, SelrolinGUIInterpolation.InterpolationTypes.EASEOUT);
    CurrencyCounter.AnimateAlpha(0f, .5f, SelrolinGUIInterpolation.InterpolationTypes.EASEOUT);

    float start = Time.realtimeSinceStartup;
    float dif = Time.realtimeSinceStartup - start;
    while (dif < 0.6f) {
      dif = Time.realtimeSinceStartup - start;
      yield return null;
    }
    CurrencyCounter.SetScale(1f);
    CurrencyCounter.SetAlpha(1f);
  }

  /// <summary>
  /// Each failure handler shows a native alert, hides the overlay that ShowPurchaseDialogue just
  /// rebuilt, and re-enables taps. ShowingErrorPanel stays true until an alert callback, a tap or
  /// the next Setup clears it.
  /// </summary>
  public void OnPurchaseCancelled(string productId, string payload)
  {
    ShowPurchaseDialogue ("Transaction Cancelled", "Did not purchase item.");
    LoadingBG.Alpha = 0f;
    IsMakingPurchase = false;
    CannotSkipDialogue = false;
  }

  public void OnPurchaseFailed(string productId, string payload)
  {
    ShowPurchaseDialogue ("Transaction Failed", "Please try again later.");
    LoadingBG.Alpha = 0f;
    IsMakingPurchase = false;
    CannotSkipDialogue = false;
  }

  /// <summary>
  /// Credits the bought crystals and refreshes the screen. The first completed purchase also sets
  /// the paying-user preference, which hides the no-ads markers on the next UpdateIcons.
  /// </summary>
  public void OnPurchaseCompleted(string productId, string payload)
  {
    Debug.Log("Purchase Complete: "+productId);
    csGameManager.TrackEvent("Purchased[Android - Google]: " + productId, true);
    csGameManager.TrackEvent("Purchased: " + productId, true);

    ShowPurchaseDialogue("Congratulations", "You have purchased " + GetNameForListing(productId));
    if(PreviewLabs.PlayerPrefs.GetInt("FLE_uniquePayingUser") == 0){
      PreviewLabs.PlayerPrefs.SetInt("FLE_uniquePayingUser", 1);
      csGameManager.TrackEvent("FLE_uniquePayingUser");
    }

    Dictionary<string, string> IAPdict = new Dictionary<string, string>();
    IAPdict.Add("IAP", productId);

    // Unknown product ids leave val at 0, so nothing is credited; the test product credits 1.
    int val = 0;
    switch (productId) {
      case ("torlanex.csGameManager.200crystals"):
        val = 200;
        break;

      case ("torlanex.csGameManager.500crystals"):
        val = 500;
        break;

      case ("torlanex.csGameManager.2000crystals"):
        val = 2000;
        break;

      case ("torlanex.csGameManager.5000crystals"):
        val = 5000;
        break;

      case ("android.test.purchased"):
        val = 1;
        break;

    }
    LoadingBG.Alpha = 0f;
    IsMakingPurchase = false;
    CannotSkipDialogue = false;
    csGameManager.PlayerCrystalsPurchased += val;

    // Counter and cards are refreshed so the new total and any hidden markers show at once.
    UpdateCurrencyCounter();
    UpdateIcons();

    // StartCoroutine runs AnimateCurrencyCounter up to its first yield, which clears the flag, so
    // the assignment below re-arms it; every completion after the first animates.
    if (AnimateCurrency)
    {
      StartCoroutine("AnimateCurrencyCounter");
    }
    AnimateCurrency = true;

  }

  /// <summary>
  /// Alert callbacks close the panel and hide the overlay only when the dialogue is skippable.
  /// </summary>
  private void AlertButtonClicked(string text)
  {
    if (!CannotSkipDialogue) {
      ShowingErrorPanel = false;
      if (LoadingBG != null)
      {
        LoadingBG.Alpha = 0f;
      }
    }
  }

  private void AlertButtonCanceled()
  {
    if (!CannotSkipDialogue){
      ShowingErrorPanel = false;
      if (LoadingBG != null) {
        LoadingBG.Alpha = 0f;
      }
    }
  }

  public static void ShowPurchaseDialogue(string title, string msg) {
    ShowPurchaseDialogue(title, msg, false);
  }

  /// <summary>
  /// Marks a panel as open and draws a full-screen overlay at 0.85 alpha on the store layer. Any
  /// earlier overlay sprite is removed from the layer and replaced, so repeated calls do not stack
  /// overlays.
  /// </summary>
  public static void ShowPurchaseDialogue(string title, string msg, bool notSkippable) {
    ShowingErrorPanel = true;
    CannotSkipDialogue = notSkippable;
    // A dialogue the player may dismiss is a native alert; its button answers AlertButtonClicked.
    if (!notSkippable)
      csGameManager.ShowAlert(title, msg, "Okay");
    if (LoadingBG != null)
    {
      SpriteCollection.Remove(mLoadingLayer, LoadingBG);
    }
    LoadingBG = null;
    if (LoadingBG == null)
    {
      LoadingBG = new Sprite(mTitleAtlas);
      SpriteCollection.PushBack(mLoadingLayer, LoadingBG);
    }
    LoadingBG.TexturePosition = new Rect(GUIAtlas.TitleAtlas_GRAPHIC_BlackSpace);
    LoadingBG.ScreenPosition = new Rect(0f, 0f, (float)Screen.width, (float)Screen.height);
    LoadingBG.Alpha = .85f;
  }

  /// <summary>
  /// Loops at the end of each frame, after rendering, calling DoUpdate and then the intro timer; it
  /// ends only when Unity stops this MonoBehaviour's coroutines.
  /// </summary>
  private IEnumerator CoroutineUpdate(){
    while(true)
    {
      yield return new WaitForEndOfFrame();
      DoUpdate();
      HandleIntroAnimations();
    }
  }

  /// <summary>
  /// Reads input and eases the carousel. It handles the pointer, computes s, the signed distance to
  /// the snap target, moves TouchX by a share of s scaled by real frame time, and redraws the cards
  /// if anything moved.
  /// </summary>
  private void DoUpdate() {
    // Escape or Menu pressed this frame skips input and easing for that frame only.
    if (Input.GetKeyDown(KeyCode.Escape))
    {
      return;
    }
    if (Input.GetKeyDown(KeyCode.Menu))
    {
      return;
    }
    mouseDownThisFrame = Input.GetKey(KeyCode.Mouse0);
    if (!IsMakingPurchase)
    {
      DoClick();
    }

    mouseDownLastFrame = mouseDownThisFrame;

    float sW = Screen.width;
    float d = sW * dMod;

    // C# % keeps the dividend's sign. With d = 450 and TouchX = -500, s = 50 pulls TouchX back up
    // to -450 (card 1); in overscroll at TouchX = 100, s = -100 pulls it back to 0.
    float s = -TouchX % d;

    // After a leftward drag past 20% of a gap, the snap goes forward instead. TouchX = -650 gives
    // s = 200 > 90, which becomes -250 and carries TouchX to -900 (card 2); the last condition
    // stops this beyond the final card.
    if (s > d * .2f && TouchXAccel > 0f && TouchX > (TotalPages - 1) * (d * -1))
    {
      s = (d - s) * -1;
    }

    // After a rightward drag, the snap still goes forward when the offset is already past 80% of
    // the gap, that is, closer to the next card.
    if (s > d * .8f && TouchXAccel < 0f)
    {
      s = (d - s) * -1;
    }

    activePage = Mathf.Round(Mathf.Abs(TouchX) / d);

    if (!Holding)
    {
      // Each frame closes a share of the remaining distance equal to 5 times the real frame delta,
      // an ease-out that keeps running when Time.timeScale is zero.
      TouchX += s * (Time.realtimeSinceStartup - lastTime) * 5;
      if (Mathf.Abs(s) < 1f)
      {
        // Within one pixel, TouchX locks onto the nearest multiple of d so s settles to exactly
        // zero.
        TouchX = Mathf.Round(TouchX / d) * d;
      }
    }

    // Cards are repositioned only while dragging or while the snap distance is still changing.
    if (Holding || s != lastDistance)
    {
      UpdateIcons();
    }

    lastTime = Time.realtimeSinceStartup;

    lastDistance = s;
  }

  //DoMouseEvents
  public void DoClick()
  {
    // Handles drag, tap and dismissal from the pointer state that DoUpdate stored. Y is flipped so
    // positions match sprite rects, whose origin is the top-left.
    float mouseX = Input.mousePosition.x;
    float mouseY = Screen.height - Input.mousePosition.y;

    if (mouseDownLastFrame && mouseDownThisFrame)
    {
      if (!ShowingErrorPanel) {
        // A press counts as a drag only after more than 0.05 seconds of holding; before that,
        // movement does not scroll.
        if (HoldCounter > 0.05f)
        {
          float sW = Screen.width;
          float d = sW * dMod;

          // dX is the pointer movement since the previous frame, because mouseHold is refreshed at
          // the end of every call.
          float dX = mouseHold.x - mouseX;
          TouchX -= dX;

          // The clamp allows overscroll of 0.48 * d past the first and last cards. With 4 pages,
          // TouchX stays between 0.48 * d and -3.48 * d, so the rounded activePage remains 0 to 3.
          if (TouchX > d * 0.48f)
          {
            TouchX = d * 0.48f;
          }

          if (TouchX < (TotalPages - 0.52f) * d * -1)
          {
            TouchX = (TotalPages - 0.52f) * d * -1;
          }

          if(dX > 0)
          {
            TouchXAccel = 1f;
          }
          else if (dX < 0)
          {
            TouchXAccel = -1f;
          }
          Holding = true;
        }
        HoldCounter += Time.realtimeSinceStartup - LastHoldTime;
        LastHoldTime = Time.realtimeSinceStartup;
      }
    }
    else
    {
      // Any frame that does not continue a press ends the drag, which lets DoUpdate resume
      // snapping.
      HoldCounter = 0f;
      Holding = false;
    }

    if (mouseDownLastFrame == false && mouseDownThisFrame == true)
    {
      mouseHold = new Vector2(mouseX, mouseY);
      mouseDown = new Vector2(mouseX, mouseY);
    }

    if (mouseDownLastFrame == true && mouseDownThisFrame == false)
    {
      LastHoldTime = Time.realtimeSinceStartup;
      mouseUp = new Vector2(mouseX,mouseY);

      // A release counts as a tap only if the press lasted under one second; longer holds just end
      // a drag.
      if (HoldCounter < 1f) {
        if (!ShowingErrorPanel) {
          // Press and release must both fall inside the same target, so a drag that merely passes
          // over a button does not trigger it.
          if (ButtonBack.ScreenPosition.Contains(mouseDown) && ButtonBack.ScreenPosition.Contains(mouseUp))
          {
            StartCoroutine("BackHit");
          }

          else
          {
            // Only the centered card responds, chosen from activePage as last computed by
            // DoUpdate.
            int page = (int)Mathf.Round(activePage);

            if (Containers[page].ScreenPosition.Contains(mouseDown))
            {
              if (Containers[page].ScreenPosition.Contains(mouseUp))
              {
                // Set before the coroutine starts so further taps are ignored while the purchase
                // begins.
                ShowingErrorPanel = true;
                StartCoroutine(PurchaseItem(page + 1));
              }
            }
          }
        }
        else if (!CannotSkipDialogue) {
          // With a skippable panel open, any short tap closes it.
          ShowingErrorPanel = false;
          if (LoadingBG != null)
          {
            LoadingBG.Alpha = 0f;
          }
        }
      }

    }

    mouseHold = new Vector2(mouseX, mouseY);
  }

  /// <summary>
  /// Plays the press feedback and waits 0.4 seconds of real time so it is visible, then switches
  /// menus.
  /// </summary>
  private IEnumerator BackHit()
  {
    SelrolinGUIInterpolation.InterpolateGUI(ButtonBack, SelrolinGUIInterpolation.ModTypes.SCALE, SelrolinGUIInterpolation.InterpolationTypes.SHORTTHUMP, new Vector3(1f, 0f, 0f), new Vector3(1f, 0f, 0f), 2f);
    csGameManager.PlaySound (csGameManager.sClick, Vector3.zero);

    float start = Time.realtimeSinceStartup;

    while (Time.realtimeSinceStartup - start < 0.4f)
    {
      yield return null;
    }

    if (ReturnToPauseMenu)
    {
      ReturnToPauseMenu = false;
      csGameManager.DisplayMenu("PauseMenu");
    }
    else if ( ReturnToCustomizationMenu)
    {
      ReturnToCustomizationMenu = false;
      csGameManager.DisplayMenu("CustomizationMenu");
    }
    else if ( ReturnToLevelSelectMenu)
    {
      ReturnToLevelSelectMenu = false;
      csGameManager.DisplayMenu("LevelSelect");
    }
    else
    {
      csGameManager.DisplayMenu("StartMenu");
    }
  }

  /// <summary>
  /// Measures real time from the first call; introDelayPassed turns on once more than 0.1 seconds
  /// have passed.
  /// </summary>
  public void HandleIntroAnimations()
  {
    if (startTime == 0f)
    {
      startTime = Time.realtimeSinceStartup;
    }

    float dif = Time.realtimeSinceStartup - startTime;

    if (dif > .1f && introDelayPassed == false)
    {
      introDelayPassed = true;
    }
  }

  /// <summary>
  /// id is the 1-based listing id, one more than the card index. Taps are locked and a
  /// non-skippable overlay is shown before the billing request, and the billing callbacks undo
  /// both.
  /// </summary>
  private IEnumerator PurchaseItem(int id) {

    SelrolinGUIInterpolation.InterpolateGUI(Containers[id-1], SelrolinGUIInterpolation.ModTypes.SCALE, SelrolinGUIInterpolation.InterpolationTypes.SHORTTHUMP, new Vector3(1f, 0f, 0f), new Vector3(1f, 0f, 0f), 2f);

    csGameManager.PlaySound (csGameManager.sPurchase, Vector3.zero);

    IsMakingPurchase = true;
    ShowPurchaseDialogue("Purchasing", "Please wait...", true);
    GooglePlayBilling.Purchase(GetProductIdForListing(id));

    yield return(new WaitForSeconds(0f));
  }

  /// <summary>
  /// Listing ids 1 to 4 map to crystal amounts; this, GetIntAmountForListing and
  /// GetProductIdForListing fall back to the first listing for any other id.
  /// </summary>
  public static string GetAmountForListing(int id)
  {
    switch (id)
    {
    case 1:
      return "200";
    case 2:
      return "500";
    case 3:
      return "2000";
    case 4:
      return "5000";
    }

    return "200";
  }

  /// <summary>
  /// Reverse lookup by product id; anything unknown, including the test product, reads as 1
  /// Crystal.
  /// </summary>
  public static string GetNameForListing(string productId)
  {
    switch (productId)
    {
    case "torlanex.csGameManager.200crystals":
      return "200 Crystals";
    case "torlanex.csGameManager.500crystals":
      return "500 Crystals";
    case "torlanex.csGameManager.2000crystals":
      return "2000 Crystals";
    case "torlanex.csGameManager.5000crystals":
      return "5000 Crystals";
    }

    return "1 Crystal";
  }

  /// <summary>
  /// Unknown ids return the generic word item.
  /// </summary>
  public static string GetNameForId(int id)
  {
    switch (id)
    {
    case 1:
      return "200 Crystals";
    case 2:
      return "500 Crystals";
    case 3:
      return "2000 Crystals";
    case 4:
      return "5000 Crystals";
    }

    return "item";
  }

  public static int GetIntAmountForListing(int id)
  {
    switch (id)
    {
    case 1:
      return 200;
    case 2:
      return 500;
    case 3:
      return 2000;
    case 4:
      return 5000;
    }

    return 200;
  }

  public static string GetProductIdForListing(int id)
  {
    switch (id)
    {
    case 1:
      return "torlanex.csGameManager.200crystals";
    case 2:
      return "torlanex.csGameManager.500crystals";
    case 3:
      return "torlanex.csGameManager.2000crystals";
    case 4:
      return "torlanex.csGameManager.5000crystals";
    }

    return "torlanex.csGameManager.200crystals";
  }

  /// <summary>
  /// Fixed price strings shown on the cards; unknown ids show --.
  /// </summary>
  public static string GetDefaultPriceForListing(int id)
  {
    switch (id)
    {
    case 1:
      return "$0.99";
    case 2:
      return "$1.99";
    case 3:
      return "$4.99";
    case 4:
      return "$9.99";
    }

    return "--";
  }


  /// <summary>
  /// Price source used by Setup; it returns the fixed default price for the id.
  /// </summary>
  public static string GetPriceForListing(int id)
  {
    return GetDefaultPriceForListing(id);
  }
}
