/*
 * Plays a timed motion-comic cutscene for csGameManager.MotionComicId, then shows the next area's
 * title card and loads the level. The static Setup adds a sprite layer, picks the comic material
 * and one horizontal strip of its atlas, records a seen flag in PreviewLabs PlayerPrefs, and
 * builds the shared static sprites. The component then runs DoUpdate after every frame: while
 * ComicIsPlaying it advances the panel script from a real-time clock, and a double tap or Escape
 * calls ComicCompleted. That starts ShowTitle, which fades the title in and later sets
 * isLoadingLevel, so the next DoUpdate loads the level.
 */
using System.Collections;
using UnityEngine;
public class MotionComic:MonoBehaviour
{
  /// <summary>
  /// Vertical stretch applied to every panel height. Methods below declare a local named ys that
  /// hides this constant, which is why they write MotionComic.ys when they mean it.
  /// </summary>
  protected const float ys=1.12f;
  /// <summary>
  /// Static sprites are created by Setup and read by the instance methods and Redraw, so Setup must
  /// run before the component's Awake and before Redraw.
  /// </summary>
  public static Sprite Image=null;
  public static Sprite TopBar;
  public static Sprite BottomBar;
  public static Sprite Text;
  public static Sprite LoadingText;
  public static Sprite LoadingTextNE;
  public static bool FadeOut=false;
  public static float WaitTimer=0f;
  public static Sprite Loading;
  public static Sprite LoadingBG;
  protected Vector2 mouseDown=new Vector2();
  protected Vector2 mouseUp=new Vector2();
  protected bool mouseDownLastFrame=false;
  protected bool mouseDownThisFrame=false;
  protected float startTime=0f;
  /// <summary>
  /// One-shot flags for the timed steps of an IntroAnimation method: each step fires on the first
  /// frame past its time and sets its flag so it never fires again in this instance.
  /// </summary>
  protected bool step1Done=false;
  protected bool step2Done=false;
  protected bool step3Done=false;
  protected bool step4Done=false;
  protected bool step5Done=false;
  protected bool step6Done=false;
  /// <summary>
  /// Static, so it keeps its value when one comic chains into the next; a new instance can then
  /// start its timeline on its first frame.
  /// </summary>
  public static bool ComicIsPlaying=false;
  /// <summary>
  /// True for one second after a first tap; a second tap inside that window skips the comic.
  /// </summary>
  protected bool Tapped=false;
  /// <summary>
  /// Set by ShowTitle after the title card has been shown; from then on DoUpdate loads the level
  /// instead of animating.
  /// </summary>
  protected bool isLoadingLevel=false;
  /// <summary>
  /// Guards ComicCompleted so the title card and level load are started only once.
  /// </summary>
  protected bool ComicHasCompleted=false;
  public static int Setup()
  {
    // The layer index is returned so the caller can refer to every sprite added below.
    int L=SpriteCollection.AddLayer();
    // Both atlases come from a per-language folder, so the bars, title text and skip hint match
    // csGameManager.CurrentLanguage.
    Material mTopBars=Resources.Load("GUI/Materials/"+csGameManager.CurrentLanguage+"/mTitleAtlas_"+csGameManager.CurrentLanguage) as Material;
    Material mTextBar=Resources.Load("GUI/Materials/"+csGameManager.CurrentLanguage+"/mLoadingTextAtlas_"+csGameManager.CurrentLanguage) as Material;
    Material mComic;
    Rect texturePosition=new Rect(0f,0f,0f,0f);
    // Each id selects a comic material and one of three horizontal strips of its 1024-wide atlas
    // (top, middle or bottom), and writes a PlayerPrefs flag. Several ids, including the default,
    // write the same key MC3.
    switch(csGameManager.MotionComicId)
    {
      case 1:
      {
        mComic=Resources.Load("MotionComics/mComic1") as Material;
        texturePosition=new Rect(0f,0f,1024f,342f);
        PreviewLabs.PlayerPrefs.SetInt("MC3",1);
      }
      break;
      case 2:
      {
        mComic=Resources.Load("MotionComics/mComic1") as Material;
        texturePosition=new Rect(0f,342f,1024f,341f);
        PreviewLabs.PlayerPrefs.SetInt("MC3",1);
      }
      break;
      case 3:
      {
        mComic=Resources.Load("MotionComics/mComic1") as Material;
        texturePosition=new Rect(0f,683f,1024f,341f);
        PreviewLabs.PlayerPrefs.SetInt("MC3",1);
      }
      break;
      case 4:
      {
        mComic=Resources.Load("MotionComics/mComic2") as Material;
        texturePosition=new Rect(0f,0f,1024f,342f);
        PreviewLabs.PlayerPrefs.SetInt("MC2",1);
      }
      break;
      case 5:
      {
        mComic=Resources.Load("MotionComics/mComic2") as Material;
        texturePosition=new Rect(0f,343f,1024f,338f);
        PreviewLabs.PlayerPrefs.SetInt("MC5",1);
      }
      break;
      case 6:
      {
        mComic=Resources.Load("MotionComics/mComic2") as Material;
        texturePosition=new Rect(0f,683f,1024f,341f);
        PreviewLabs.PlayerPrefs.SetInt("MC4",1);
      }
      break;
      case 7:
      {
        mComic=Resources.Load("MotionComics/mComic3") as Material;
        texturePosition=new Rect(0f,0f,1024f,342f);
        PreviewLabs.PlayerPrefs.SetInt("MC6",1);
      }
      break;
      case 8:
      {
        mComic=Resources.Load("MotionComics/mComic3") as Material;
        texturePosition=new Rect(0f,343f,1024f,338f);
        PreviewLabs.PlayerPrefs.SetInt("MC7",1);
      }
      break;
      case 9:
      {
        mComic=Resources.Load("MotionComics/mComic3") as Material;
        texturePosition=new Rect(0f,683f,1024f,341f);
        PreviewLabs.PlayerPrefs.SetInt("MC8",1);
      }
      break;
      case 10:
      {
        mComic=Resources.Load("MotionComics/mComic4") as Material;
        texturePosition=new Rect(0f,0f,1024f,342f);
        PreviewLabs.PlayerPrefs.SetInt("MC9",1);
      }
      break;
      case 11:
      {
        mComic=Resources.Load("MotionComics/mComic4") as Material;
        texturePosition=new Rect(0f,343f,1024f,338f);
        PreviewLabs.PlayerPrefs.SetInt("MC10",1);
      }
      break;
      case 12:
      {
        mComic=Resources.Load("MotionComics/mComic4") as Material;
        texturePosition=new Rect(0f,683f,1024f,341f);
        PreviewLabs.PlayerPrefs.SetInt("MC11",1);
      }
      break;
      default:
      {
        mComic=Resources.Load("MotionComics/mComic1") as Material;
        texturePosition=new Rect(0f,0f,1024f,342f);
        PreviewLabs.PlayerPrefs.SetInt("MC3",1);
      }
      break;
    }
    // Scale from the base resolution to the real screen. For a 1920-wide screen with a 1280-wide
    // base, scaleX is 1.5, so the -450 offset for comic 2 becomes -675 pixels.
    float scaleX=Screen.width/csGameManager.BaseResolution.x;
    float scaleY=Screen.height/csGameManager.BaseResolution.y;
    Image=new Sprite(mComic);
    SpriteCollection.PushBack(L,Image);
    Image.TexturePosition=texturePosition;
    // Default placement at the origin, sized from the strip with the 1.12 vertical stretch. Every
    // IntroAnimation except 2 and 3 replaces it at 0.1 seconds.
    Image.ScreenPosition=new Rect(0f,0f,Image.TexturePosition.width*GUIAtlas.AspectMod.x,Image.TexturePosition.height*ys*GUIAtlas.AspectMod.y);
    // Comics 2 and 3 follow comic 1 directly, so they start already visible at scale 2 and shifted
    // left. Every other id starts fully transparent and fades in from its own script.
    switch(csGameManager.MotionComicId)
    {
      case 2:
      {
        Image.Scale=2f;
        Image.ScreenPosition=new Rect(-450f*scaleX,150f*scaleY,Image.TexturePosition.width*scaleX,Image.TexturePosition.height*ys*scaleY);
      }
      break;
      case 3:
      {
        Image.Scale=2f;
        Image.ScreenPosition=new Rect(-550f*scaleX,150f*scaleY,Image.TexturePosition.width*scaleX,Image.TexturePosition.height*ys*scaleY);
      }
      break;
      default:
        Image.Alpha=0f;
      break;
    }
    //Define here for use further in the method.
    scaleX=GUIAtlas.AspectMod.x;
    scaleY=GUIAtlas.AspectMod.y;
    TopBar=new Sprite(mTopBars);
    SpriteCollection.PushBack(L,TopBar);
    TopBar.TexturePosition=new Rect(GUIAtlas.TitleAtlas_GRAPHIC_BlackSpace);
    // Black letterbox bar, 80 scaled units tall across the top.
    TopBar.ScreenPosition=new Rect(0f,0f,Screen.width,80f*GUIAtlas.AspectMod.y);
    BottomBar=new Sprite(mTopBars);
    SpriteCollection.PushBack(L,BottomBar);
    BottomBar.TexturePosition=new Rect(GUIAtlas.TitleAtlas_GRAPHIC_BlackSpace);
    // Starts 80 units above the bottom but is 120 units tall, so it reaches past the bottom edge
    // and no gap can show there.
    BottomBar.ScreenPosition=new Rect(0f,Screen.height-80f*GUIAtlas.AspectMod.y,Screen.width,120f*GUIAtlas.AspectMod.y);
    Text=new Sprite(mTextBar);
    SpriteCollection.PushBack(L,Text);
    Text.TexturePosition=new Rect(GUIAtlas.LoadingTextAtlas_TEXT_GreyTapAgainToSkip);
    // The skip hint is centred horizontally with its bottom edge 20 scaled units above the
    // screen's bottom. It stays hidden until ResetTap fades it in.
    Text.ScreenPosition=new Rect(Screen.width*0.5f-Text.TexturePosition.width*0.5f*scaleX,Screen.height-(Text.TexturePosition.height+20f)*scaleY,Text.TexturePosition.width*scaleX,Text.TexturePosition.height*scaleY);
    Text.Alpha=0f;
    LoadingBG=new Sprite(mTopBars);
    SpriteCollection.PushBack(L,LoadingBG);
    LoadingBG.TexturePosition=new Rect(GUIAtlas.TitleAtlas_GRAPHIC_BlackSpace);
    // LoadingBG and Loading get their screen rects from Redraw at the end of Setup.
    LoadingBG.Alpha=0f;
    Loading=new Sprite(mTopBars);
    SpriteCollection.PushBack(L,Loading);
    Loading.TexturePosition=new Rect(GUIAtlas.TitleAtlas_TEXT_WhiteStrokedLoading);
    Loading.Alpha=0f;
    LoadingTextNE=new Sprite(mTextBar);
    SpriteCollection.PushBack(L,LoadingTextNE);
    // Comic 4 gets an empty texture region, so no "now entering" line is drawn above its title.
    if(csGameManager.MotionComicId!=4)
    {
      LoadingTextNE.TexturePosition=new Rect(GUIAtlas.LoadingTextAtlas_TEXT_GreyNowEntering);
    }
    else
    {
      LoadingTextNE.TexturePosition=new Rect(0f,0f,0f,0f);
    }
    // Centred horizontally and placed 90 scaled units above the vertical centre, so it sits above
    // the area title.
    LoadingTextNE.ScreenPosition=new Rect(Screen.width*0.5f-LoadingTextNE.TexturePosition.width*0.5f*scaleX,(Screen.height*0.5f)-(LoadingTextNE.TexturePosition.height*0.5f+90f)*scaleY,LoadingTextNE.TexturePosition.width*scaleX,LoadingTextNE.TexturePosition.height*scaleY);
    LoadingTextNE.Alpha=0f;
    LoadingText=new Sprite(mTextBar);
    SpriteCollection.PushBack(L,LoadingText);
    // The area title for the current id; an id outside 1 to 12 gets an empty region and draws
    // nothing.
    LoadingText.TexturePosition=new Rect(GetRectForComicId(csGameManager.MotionComicId));
    LoadingText.ScreenPosition=new Rect(Screen.width*0.5f-LoadingText.TexturePosition.width*0.5f*scaleX,Screen.height*0.5f-LoadingText.TexturePosition.height*0.5f*scaleY,LoadingText.TexturePosition.width*scaleX,LoadingText.TexturePosition.height*scaleY);
    LoadingText.Alpha=0f;
    // Lays out LoadingBG and Loading for the current screen size, since Setup itself gives them no
    // screen rect.
    Redraw(Screen.width,Screen.height);
    return L;
  }
  /// <summary>
  /// Maps a comic id to the atlas region of the title shown after it. Ids 1 to 3 share one title
  /// because they form one chained sequence. Any other id returns an all-zero rect.
  /// </summary>
  public static Rect GetRectForComicId(int id)
  {
    switch(id)
    {
      case 1:
        return GUIAtlas.LoadingTextAtlas_TEXT_BlueTheWard;
      case 2:
        return GUIAtlas.LoadingTextAtlas_TEXT_BlueTheWard;
      case 3:
        return GUIAtlas.LoadingTextAtlas_TEXT_BlueTheWard;
      case 4:
        return GUIAtlas.LoadingTextAtlas_TEXT_BluePrologue;
      case 5:
        return GUIAtlas.LoadingTextAtlas_TEXT_BlueMuckScience;
      case 6:
        return GUIAtlas.LoadingTextAtlas_TEXT_BlueOozeProcessing;
      case 7:
        return GUIAtlas.LoadingTextAtlas_TEXT_BlueDetentionCenter;
      case 8:
        return GUIAtlas.LoadingTextAtlas_TEXT_BlueLogistics;
      case 9:
        return GUIAtlas.LoadingTextAtlas_TEXT_BlueLaunchZone;
      case 10:
        return GUIAtlas.LoadingTextAtlas_TEXT_BlueGuardQuarters;
      case 11:
        return GUIAtlas.LoadingTextAtlas_TEXT_BlueTechnicalSecurity;
      case 12:
        return GUIAtlas.LoadingTextAtlas_TEXT_BlueWelkHQ;
    }
    return new Rect(0f,0f,0f,0f);
  }
  /// <summary>
  /// Stretches LoadingBG over the whole screen and centres Loading using the aspect factors. For a
  /// 200 by 50 region on a 1280 by 720 screen with AspectMod (1,1), Loading gets the rect (540,
  /// 335, 200, 50).
  /// </summary>
  public static void Redraw(int screenWidth,int screenHeight)
  {
    float w=screenWidth;
    float h=screenHeight;
    float halfWidth=w*0.5f;
    float halfHeight=h*0.5f;
    float xs=GUIAtlas.AspectMod.x;
    // This local hides the class constant ys; here it is the vertical aspect factor, not the 1.12
    // stretch.
    float ys=GUIAtlas.AspectMod.y;
    LoadingBG.ScreenPosition=new Rect(0f,0f,screenWidth,screenHeight);
    Loading.ScreenPosition=new Rect(halfWidth-Loading.TexturePosition.width*xs*0.5f,halfHeight-Loading.TexturePosition.height*ys*0.5f,Loading.TexturePosition.width*xs,Loading.TexturePosition.height*ys);
  }
  public static void Close()
  {
  }
  private void Awake()
  {
    // A start time of zero means the timeline has not started; HandleIntroAnimations stamps the
    // real time on its first call while the comic is playing.
    startTime=0f;
    // When a previous comic in a chain left ComicIsPlaying true, this starts the timeline at once
    // rather than waiting a frame.
    HandleIntroAnimations();
    StartCoroutine(CoroutineUpdate());
    // Started by name so it runs one frame later and begins playback even if nothing has been
    // clicked.
    StartCoroutine("SkipTitle");
  }
  /// <summary>
  /// Loops for the life of the component and runs DoUpdate after each frame has been rendered,
  /// rather than in Update.
  /// </summary>
  private IEnumerator CoroutineUpdate()
  {
    while(true)
    {
      yield return new WaitForEndOfFrame();
      DoUpdate();
    }
  }
  private void DoUpdate()
  {
    // Escape skips at any time. ComicCompleted ignores it unless the comic is playing and not yet
    // completed.
    if(Input.GetKeyDown(KeyCode.Escape))
    {
      ComicCompleted();
    }
    else
    {
      if(Input.GetKeyDown(KeyCode.Menu))
      {
      }
      else
      {
          // The previous frame's button state must be stored after DoClick, so that DoClick sees
          // both the last frame and this one and can detect press and release edges.
          if(isLoadingLevel==false)
          {
            mouseDownThisFrame=Input.GetKey(KeyCode.Mouse0);
            DoClick();
            mouseDownLastFrame=mouseDownThisFrame;
            HandleIntroAnimations();
          }
          else
          {
            // Comic 4 loads a level named "Level" plus csGameManager.PrologueLevelId through Unity
            // directly. Every other id goes through csGameManager.LoadLevel with the current
            // level.
            switch(csGameManager.MotionComicId)
            {
              case 4:
                Application.LoadLevel("Level"+csGameManager.PrologueLevelId);
              break;
              default:
                csGameManager.LoadLevel(csGameManager.CurrentLevel);
              break;
            }
          }
        }
    }
  }
  /// <summary>
  /// Detects press and release from two sampled button states; only the release drives behaviour.
  /// The y value is flipped so the origin is the top-left, matching the sprite screen rects.
  /// </summary>
  public void DoClick()
  {
     float xPos=Input.mousePosition.x;
     float yPos=Screen.height-Input.mousePosition.y;
     if(mouseDownLastFrame==false&&mouseDownThisFrame==true)
     {
        mouseDown=new Vector2(xPos,yPos);
     }
     if(mouseDownLastFrame==true&&mouseDownThisFrame==false)
     {
        mouseUp=new Vector2(xPos,yPos);
        // While playing, the first release starts ResetTap, which shows the hint and opens a
        // one-second window. A release inside that window completes the comic.
        if(ComicIsPlaying==true)
        {
          if(ComicHasCompleted==false)
          {
            if(Tapped==true)
            {
              ComicCompleted();
            }
            else
            {
              StartCoroutine("ResetTap");
            }
          }
        }
        else
        {
          // If the comic is not playing, a release starts it and hides the title card elements.
          ComicIsPlaying=true;
          LoadingBG.Alpha=0f;
          LoadingText.Alpha=0f;
          LoadingTextNE.Alpha=0f;
        }
    }
  }
  /// <summary>
  /// Waits one frame, then starts playback and hides the title elements in the same way a release
  /// does in DoClick. It does nothing if playback has already started.
  /// </summary>
  private IEnumerator SkipTitle()
  {
    yield return null;
    if(ComicIsPlaying==false)
    {
       ComicIsPlaying=true;
       LoadingBG.Alpha=0f;
       LoadingText.Alpha=0f;
       LoadingTextNE.Alpha=0f;
    }
  }
  /// <summary>
  /// Fades the skip hint to 0.7 alpha over 0.3 seconds, keeps Tapped true for one second, then
  /// fades the hint back to zero and clears Tapped.
  /// </summary>
  private IEnumerator ResetTap()
  {
     SelrolinGUIInterpolation.InterpolateGUI(Text,SelrolinGUIInterpolation.ModTypes.ALPHA,SelrolinGUIInterpolation.InterpolationTypes.EASEOUT,new Vector3(0f,0f,0f),new Vector3(0.7f,0f,0f),0.3f);
     Tapped=true;
     yield return new WaitForSeconds(1f);
     SelrolinGUIInterpolation.InterpolateGUI(Text,SelrolinGUIInterpolation.ModTypes.ALPHA,SelrolinGUIInterpolation.InterpolationTypes.EASEOUT,new Vector3(0f,0f,0f),new Vector3(0f,0f,0f),0.3f);
     Tapped=false;
  }
  /// <summary>
  /// Real time since startup drives every timeline, so the steps keep to schedule whatever
  /// Time.timeScale is. Ids outside 1 to 12 do nothing here, so such a comic only ends through
  /// Escape or a double tap.
  /// </summary>
  public void HandleIntroAnimations()
  {
     if(ComicIsPlaying==true)
     {
        if(startTime==0f)
        {
          startTime=Time.realtimeSinceStartup;
        }
        switch(csGameManager.MotionComicId)
        {
           case 1:
              IntroAnimation_1();
           break;
           case 2:
              IntroAnimation_2();
           break;
           case 3:
              IntroAnimation_3();
           break;
           case 4:
              IntroAnimation_4();
           break;
           case 5:
              IntroAnimation_5();
           break;
           case 6:
              IntroAnimation_6();
           break;
           case 7:
              IntroAnimation_7();
           break;
           case 8:
              IntroAnimation_8();
           break;
           case 9:
              IntroAnimation_9();
           break;
           case 10:
              IntroAnimation_10();
           break;
           case 11:
              IntroAnimation_11();
           break;
           case 12:
              IntroAnimation_12();
           break;
        }
     }
  }
  /// <summary>
  /// The guard makes repeated calls harmless: Escape, a double tap and a script's final step can
  /// all reach this method, but ShowTitle starts at most once.
  /// </summary>
  public void ComicCompleted()
  {
     if(ComicIsPlaying==true&&ComicHasCompleted==false)
     {
        ComicHasCompleted=true;
        StartCoroutine("ShowTitle");
     }
  }
  /// <summary>
  /// Clearing ComicIsPlaying stops HandleIntroAnimations from advancing the script. The fades take
  /// 0.5 seconds, and the 1.5-second wait leaves the title on screen for about one more second
  /// before the level load.
  /// </summary>
  private IEnumerator ShowTitle()
  {
     ComicIsPlaying=false;
     // The background stops at 0.85 alpha, so the last panel still shows faintly behind the title.
     SelrolinGUIInterpolation.InterpolateGUI(LoadingBG,SelrolinGUIInterpolation.ModTypes.ALPHA,SelrolinGUIInterpolation.InterpolationTypes.EASEOUT,new Vector3(0f,0f,0f),new Vector3(0.85f,0f,0f),0.5f);
     SelrolinGUIInterpolation.InterpolateGUI(LoadingText,SelrolinGUIInterpolation.ModTypes.ALPHA,SelrolinGUIInterpolation.InterpolationTypes.EASEOUT,new Vector3(0f,0f,0f),new Vector3(1f,0f,0f),0.5f);
     SelrolinGUIInterpolation.InterpolateGUI(LoadingTextNE,SelrolinGUIInterpolation.ModTypes.ALPHA,SelrolinGUIInterpolation.InterpolationTypes.EASEOUT,new Vector3(0f,0f,0f),new Vector3(1f,0f,0f),0.5f);
     yield return new WaitForSeconds(1.5f);
     isLoadingLevel=true;
  }
  /// <summary>
  /// First panel of the chained sequence 1 to 3. This method sizes by screen-to-base ratio rather
  /// than AspectMod, and its local ys hides the class constant.
  /// </summary>
  public void IntroAnimation_1()
  {
     float time=Time.realtimeSinceStartup-startTime;
     float xs=Screen.width/csGameManager.BaseResolution.x;
     float ys=Screen.height/csGameManager.BaseResolution.y;
     // At 0.1 seconds the panel is placed at (100, 150) base units, set to scale 1.4 and faded in
     // over one second.
     if(time>0.1f&&step1Done==false)
     {
        step1Done=true;
        Image.Scale=1.4f;
        Image.ScreenPosition=new Rect(100f*xs,150f*ys,Image.TexturePosition.width*xs,Image.TexturePosition.height*MotionComic.ys*ys);
        SelrolinGUIInterpolation.InterpolateGUI(Image,SelrolinGUIInterpolation.ModTypes.ALPHA,SelrolinGUIInterpolation.InterpolationTypes.EASEIN,new Vector3(0f,0f,0f),new Vector3(1f,0f,0f),1f);
     }
     // At 2 seconds it zooms from 1.4 to 2 and pans toward -650 scaled units over one second.
     if(time>2f&&step2Done==false)
     {
        step2Done=true;
        SelrolinGUIInterpolation.InterpolateGUI(Image,SelrolinGUIInterpolation.ModTypes.SCALE,SelrolinGUIInterpolation.InterpolationTypes.EASEINOUT,new Vector3(1.4f,0f,0f),new Vector3(2f,0f,0f),1f);
        SelrolinGUIInterpolation.InterpolateGUI(Image,SelrolinGUIInterpolation.ModTypes.POSITION,SelrolinGUIInterpolation.InterpolationTypes.EASEINOUT,new Vector3(0f,0f,0f),new Vector3(-650f*xs,0f,0f),1f);
     }
     // At 4 seconds, unless the comic was skipped, the static id becomes 2 and the menu is shown
     // again, so Setup's case 2 and a fresh timeline take over. ComicIsPlaying stays true, so the
     // next panel starts without a tap.
     if(time>4f&&step4Done==false)
     {
        step4Done=true;
        if(ComicHasCompleted==false)
        {
           csGameManager.MotionComicId=2;
           csGameManager.DisplayMenu("NONE");
           csGameManager.DisplayMenu("MotionComic");
        }
     }
  }
  /// <summary>
  /// Second chained panel, which starts visible and already shifted by Setup. An elastic pan runs
  /// from 0.1 seconds, and at 1.2 seconds it hands off to id 3 in the same way as IntroAnimation_1.
  /// </summary>
  public void IntroAnimation_2()
  {
     float time=Time.realtimeSinceStartup-startTime;
     float xs=GUIAtlas.AspectMod.x;
     if(time>0.1f&&step1Done==false)
     {
        step1Done=true;
        SelrolinGUIInterpolation.InterpolateGUI(Image,SelrolinGUIInterpolation.ModTypes.POSITION,SelrolinGUIInterpolation.InterpolationTypes.ELASTIC,new Vector3(0f,0f,0f),new Vector3(-100f*xs,0f,0f),1f);
     }
     if(time>1.2f&&step4Done==false)
     {
        step4Done=true;
        if(ComicHasCompleted==false)
        {
           csGameManager.MotionComicId=3;
           csGameManager.DisplayMenu("NONE");
           csGameManager.DisplayMenu("MotionComic");
        }
     }
  }
  /// <summary>
  /// Last chained panel: it pans and zooms to 1.3 linearly over three seconds, fades out from 2 to
  /// 3 seconds, and completes at 3.5 seconds. The whole chain runs about 4 + 1.2 + 3.5 = 8.7
  /// seconds.
  /// </summary>
  public void IntroAnimation_3()
  {
     float time=Time.realtimeSinceStartup-startTime;
     float xs=GUIAtlas.AspectMod.x;
     if(time>0.1f&&step1Done==false)
     {
        step1Done=true;
        SelrolinGUIInterpolation.InterpolateGUI(Image,SelrolinGUIInterpolation.ModTypes.POSITION,SelrolinGUIInterpolation.InterpolationTypes.LINEAR,new Vector3(0f,0f,0f),new Vector3(450f*xs,0f,0f),3f);
        SelrolinGUIInterpolation.InterpolateGUI(Image,SelrolinGUIInterpolation.ModTypes.SCALE,SelrolinGUIInterpolation.InterpolationTypes.LINEAR,new Vector3(Image.Scale,0f,0f),new Vector3(1.3f,0f,0f),3f);
     }
     if(time>1f&&step2Done==false)
     {
        step2Done=true;
     }
     if(time>2f&&step3Done==false)
     {
        step3Done=true;
        SelrolinGUIInterpolation.InterpolateGUI(Image,SelrolinGUIInterpolation.ModTypes.ALPHA,SelrolinGUIInterpolation.InterpolationTypes.EASEIN,new Vector3(1f,0f,0f),new Vector3(0f,0f,0f),1f);
     }
     if(time>3.5f&&step4Done==false)
     {
        step4Done=true;
        ComicCompleted();
     }
  }
  /// <summary>
  /// Prologue script, the longest at 10 seconds. The final fade starts at 7.5 seconds and lasts
  /// two, ending at 9.5, so the completion at 10 seconds comes after a short black hold.
  /// </summary>
  public void IntroAnimation_4()
  {
     float time=Time.realtimeSinceStartup-startTime;
     float xs=GUIAtlas.AspectMod.x;
     float ys=GUIAtlas.AspectMod.y;
     if(time>0.1f&&step1Done==false)
     {
        step1Done=true;
        Image.Scale=2.05f;
        Image.ScreenPosition=new Rect(-500f*xs,250f*ys,Image.TexturePosition.width*xs,Image.TexturePosition.height*MotionComic.ys*ys);
        SelrolinGUIInterpolation.InterpolateGUI(Image,SelrolinGUIInterpolation.ModTypes.ALPHA,SelrolinGUIInterpolation.InterpolationTypes.EASEIN,new Vector3(0f,0f,0f),new Vector3(1f,0f,0f),1f);
     }
     if(time>1f&&step2Done==false)
     {
        step2Done=true;
        // Both position steps end on offsets scaled by AspectMod. The second starts at 3 seconds,
        // just as the 2-second first step ends at 1 + 2.
        SelrolinGUIInterpolation.InterpolateGUI(Image,SelrolinGUIInterpolation.ModTypes.POSITION,SelrolinGUIInterpolation.InterpolationTypes.LINEAR,new Vector3(0f,0f,0f),new Vector3(400f*xs,-170f*ys,0f),2f);
     }
     if(time>3f&&step3Done==false)
     {
        step3Done=true;
        SelrolinGUIInterpolation.InterpolateGUI(Image,SelrolinGUIInterpolation.ModTypes.POSITION,SelrolinGUIInterpolation.InterpolationTypes.LINEAR,new Vector3(0f,0f,0f),new Vector3(580f*xs,0f,0f),2.5f);
     }
     // The zoom to 2.6 and the last pan both take three seconds from 6.5, so they are still
     // running when the fade-out starts at 7.5.
     if(time>6.5f&&step4Done==false)
     {
        step4Done=true;
        SelrolinGUIInterpolation.InterpolateGUI(Image,SelrolinGUIInterpolation.ModTypes.SCALE,SelrolinGUIInterpolation.InterpolationTypes.LINEAR,new Vector3(Image.Scale,0f,0f),new Vector3(2.6f,0f,0f),3f);
        SelrolinGUIInterpolation.InterpolateGUI(Image,SelrolinGUIInterpolation.ModTypes.POSITION,SelrolinGUIInterpolation.InterpolationTypes.LINEAR,new Vector3(0f,0f,0f),new Vector3(100f*xs,0f,0f),3f);
     }
     if(time>7.5f&&step5Done==false)
     {
        step5Done=true;
        SelrolinGUIInterpolation.InterpolateGUI(Image,SelrolinGUIInterpolation.ModTypes.ALPHA,SelrolinGUIInterpolation.InterpolationTypes.LINEAR,new Vector3(1f,0f,0f),new Vector3(0f,0f,0f),2f);
     }
     if(time>10f&&step6Done==false)
     {
        step6Done=true;
        ComicCompleted();
     }
  }
  /// <summary>
  /// Starts zoomed in at 2.2, then zooms out to 1.8 while easing the pan toward (-840, -100) over
  /// three seconds. It fades from 4 to 5 seconds and completes at 5.
  /// </summary>
  public void IntroAnimation_5()
  {
     float time=Time.realtimeSinceStartup-startTime;
     float xs=GUIAtlas.AspectMod.x;
     float ys=GUIAtlas.AspectMod.y;
     if(time>0.1f&&step1Done==false)
     {
        step1Done=true;
        Image.Scale=2.2f;
        Image.ScreenPosition=new Rect(480f*xs,270f*ys,Image.TexturePosition.width*xs,Image.TexturePosition.height*MotionComic.ys*ys);
        SelrolinGUIInterpolation.InterpolateGUI(Image,SelrolinGUIInterpolation.ModTypes.ALPHA,SelrolinGUIInterpolation.InterpolationTypes.EASEIN,new Vector3(0f,0f,0f),new Vector3(1f,0f,0f),1f);
     }
     if(time>1f&&step2Done==false)
     {
        step2Done=true;
        SelrolinGUIInterpolation.InterpolateGUI(Image,SelrolinGUIInterpolation.ModTypes.SCALE,SelrolinGUIInterpolation.InterpolationTypes.LINEAR,new Vector3(Image.Scale,0f,0f),new Vector3(1.8f,0f,0f),3f);
        SelrolinGUIInterpolation.InterpolateGUI(Image,SelrolinGUIInterpolation.ModTypes.POSITION,SelrolinGUIInterpolation.InterpolationTypes.EASEOUT,new Vector3(0f,0f,0f),new Vector3(-840f*xs,-100f*ys,0f),3f);
     }
     if(time>4f&&step3Done==false)
     {
        step3Done=true;
        SelrolinGUIInterpolation.InterpolateGUI(Image,SelrolinGUIInterpolation.ModTypes.ALPHA,SelrolinGUIInterpolation.InterpolationTypes.EASEIN,new Vector3(1f,0f,0f),new Vector3(0f,0f,0f),1f);
     }
     if(time>5f&&step4Done==false)
     {
        step4Done=true;
        ComicCompleted();
     }
  }
  /// <summary>
  /// The panel is centred vertically, then lifted by 200 scaled units. On a 720-high screen with a
  /// 341-high strip and ys of 1, y is 360 - (170.5 + 200) = -10.5. It zooms from 2.5 to 1.25 at 2
  /// seconds, fades from 5 and completes at 6.
  /// </summary>
  public void IntroAnimation_6()
  {
     float time=Time.realtimeSinceStartup-startTime;
     float xs=GUIAtlas.AspectMod.x;
     float ys=GUIAtlas.AspectMod.y;
     float screenHeight=Screen.height;
     float halfScreenHeight=screenHeight*0.5f;
     if(time>0.1f&&step1Done==false)
     {
        step1Done=true;
        Image.Scale=2.5f;
        Image.ScreenPosition=new Rect(0f*xs,halfScreenHeight-(Image.TexturePosition.height*0.5f+200f)*ys,Image.TexturePosition.width*xs,Image.TexturePosition.height*MotionComic.ys*ys);
        SelrolinGUIInterpolation.InterpolateGUI(Image,SelrolinGUIInterpolation.ModTypes.ALPHA,SelrolinGUIInterpolation.InterpolationTypes.EASEIN,new Vector3(0f,0f,0f),new Vector3(1f,0f,0f),1f);
     }
     if(time>2f&&step2Done==false)
     {
        step2Done=true;
        SelrolinGUIInterpolation.InterpolateGUI(Image,SelrolinGUIInterpolation.ModTypes.SCALE,SelrolinGUIInterpolation.InterpolationTypes.EASEOUT,
        new Vector3(Image.Scale,0f,0f),new Vector3(1.25f,0f,0f),1f);
        SelrolinGUIInterpolation.InterpolateGUI(Image,SelrolinGUIInterpolation.ModTypes.POSITION,
        SelrolinGUIInterpolation.InterpolationTypes.EASEOUT,new Vector3(0f,0f,0f),new Vector3(0f,175f*ys,0f),1f);
     }
     if(time>5f&&step3Done==false)
     {
        step3Done=true;
        SelrolinGUIInterpolation.InterpolateGUI(Image,SelrolinGUIInterpolation.ModTypes.ALPHA,
        SelrolinGUIInterpolation.InterpolationTypes.EASEIN,new Vector3(1f,0f,0f),new Vector3(0f,0f,0f),1f);
     }
     if(time>6f&&step4Done==false)
     {
        step4Done=true;
        ComicCompleted();
     }
  }
  /// <summary>
  /// Holds at scale 2 for three seconds, then eases to 1.4 while panning toward (-600, 50). It
  /// fades from 5 to 6 seconds and completes at 6.
  /// </summary>
  public void IntroAnimation_7()
  {
     float time=Time.realtimeSinceStartup-startTime;
     float xs=GUIAtlas.AspectMod.x;
     float ys=GUIAtlas.AspectMod.y;
     if(time>0.1f&&step1Done==false)
     {
        step1Done=true;
        Image.Scale=2f;
        Image.ScreenPosition=new Rect(500f*xs,120f*ys,Image.TexturePosition.width*xs,Image.TexturePosition.height*MotionComic.ys*ys);
        SelrolinGUIInterpolation.InterpolateGUI(Image,SelrolinGUIInterpolation.ModTypes.ALPHA,
        SelrolinGUIInterpolation.InterpolationTypes.EASEIN,new Vector3(0f,0f,0f),new Vector3(1f,0f,0f),1f);
     }
     if(time>3f&&step2Done==false)
     {
        step2Done=true;
        SelrolinGUIInterpolation.InterpolateGUI(Image,SelrolinGUIInterpolation.ModTypes.SCALE,
        SelrolinGUIInterpolation.InterpolationTypes.EASEOUT,new Vector3(Image.Scale,0f,0f),new Vector3(1.4f,0f,0f),1f);
        SelrolinGUIInterpolation.InterpolateGUI(Image,SelrolinGUIInterpolation.ModTypes.POSITION,
        SelrolinGUIInterpolation.InterpolationTypes.EASEOUT,new Vector3(0f,0f,0f),new Vector3(-600f*xs,50f*ys,0f),1f);
     }
     if(time>5f&&step3Done==false)
     {
        step3Done=true;
        SelrolinGUIInterpolation.InterpolateGUI(Image,SelrolinGUIInterpolation.ModTypes.ALPHA,
        SelrolinGUIInterpolation.InterpolationTypes.EASEIN,new Vector3(1f,0f,0f),new Vector3(0f,0f,0f),1f);
     }
     if(time>6f&&step4Done==false)
     {
        step4Done=true;
        ComicCompleted();
     }
  }
  /// <summary>
  /// The panel is centred vertically, then raised 35 scaled units. On a 720-high screen with the
  /// 338-high strip and ys of 1, y is 360 - (169 + 35) = 156. It zooms in to 1.6 at 1 second and
  /// completes at 5.
  /// </summary>
  public void IntroAnimation_8()
  {
     float time=Time.realtimeSinceStartup-startTime;
     float xs=GUIAtlas.AspectMod.x;
     float ys=GUIAtlas.AspectMod.y;
     float screenHeight=Screen.height;
     float halfScreenHeight=screenHeight*0.5f;
     if(time>0.1f&&step1Done==false)
     {
        step1Done=true;
        Image.Scale=1.3f;
        Image.ScreenPosition=new Rect(20f*xs,halfScreenHeight-(Image.TexturePosition.height*0.5f+35f)*ys,Image.TexturePosition.width*xs,Image.TexturePosition.height*MotionComic.ys*ys);
        SelrolinGUIInterpolation.InterpolateGUI(Image,SelrolinGUIInterpolation.ModTypes.ALPHA,SelrolinGUIInterpolation.InterpolationTypes.EASEIN,new Vector3(0f,0f,0f),new Vector3(1f,0f,0f),1f);
     }
     if(time>1f&&step2Done==false)
     {
        step2Done=true;
        SelrolinGUIInterpolation.InterpolateGUI(Image,SelrolinGUIInterpolation.ModTypes.SCALE,SelrolinGUIInterpolation.InterpolationTypes.EASEOUT,
        new Vector3(Image.Scale,0f,0f),new Vector3(1.6f,0f,0f),1f);
        SelrolinGUIInterpolation.InterpolateGUI(Image,SelrolinGUIInterpolation.ModTypes.POSITION,SelrolinGUIInterpolation.InterpolationTypes.EASEOUT,
        new Vector3(0f,0f,0f),new Vector3(-270f*xs,0f*ys,0f),1f);
     }
     if(time>4f&&step3Done==false)
     {
        step3Done=true;
        SelrolinGUIInterpolation.InterpolateGUI(Image,SelrolinGUIInterpolation.ModTypes.ALPHA,
        SelrolinGUIInterpolation.InterpolationTypes.EASEIN,new Vector3(1f,0f,0f),new Vector3(0f,0f,0f),1f);
     }
     if(time>5f&&step4Done==false)
     {
        step4Done=true;
        ComicCompleted();
     }
  }
  /// <summary>
  /// Holds at scale 2, zooms out to 1.3 with a pan toward -510 at 3 seconds, fades from 5 and
  /// completes at 6.
  /// </summary>
  public void IntroAnimation_9()
  {
     float time=Time.realtimeSinceStartup-startTime;
     float xs=GUIAtlas.AspectMod.x;
     float ys=GUIAtlas.AspectMod.y;
     if(time>0.1f&&step1Done==false)
     {
        step1Done=true;
        Image.Scale=2f;
        Image.ScreenPosition=new Rect(400f*xs,150f*ys,Image.TexturePosition.width*xs,Image.TexturePosition.height*MotionComic.ys*ys);
        SelrolinGUIInterpolation.InterpolateGUI(Image,SelrolinGUIInterpolation.ModTypes.ALPHA,
        SelrolinGUIInterpolation.InterpolationTypes.EASEIN,new Vector3(0f,0f,0f),new Vector3(1f,0f,0f),1f);
     }
     if(time>3f&&step2Done==false)
     {
        step2Done=true;
        SelrolinGUIInterpolation.InterpolateGUI(Image,SelrolinGUIInterpolation.ModTypes.SCALE,
        SelrolinGUIInterpolation.InterpolationTypes.EASEOUT,new Vector3(Image.Scale,0f,0f),new Vector3(1.3f,0f,0f),1f);
        SelrolinGUIInterpolation.InterpolateGUI(Image,SelrolinGUIInterpolation.ModTypes.POSITION,
        SelrolinGUIInterpolation.InterpolationTypes.EASEOUT,new Vector3(0f,0f,0f),new Vector3(-510f*xs,0f,0f),1f);
     }
     if(time>5f&&step3Done==false)
     {
        step3Done=true;
        SelrolinGUIInterpolation.InterpolateGUI(Image,SelrolinGUIInterpolation.ModTypes.ALPHA,
        SelrolinGUIInterpolation.InterpolationTypes.EASEIN,new Vector3(1f,0f,0f),new Vector3(0f,0f,0f),1f);
     }
     if(time>6f&&step4Done==false)
     {
        step4Done=true;
        ComicCompleted();
     }
  }
  /// <summary>
  /// Two pans overlap: the eased one runs from 0.5 to 1.5 seconds, and the elastic one starts at
  /// 1.5. The fade runs from 4 to 5 seconds, and step5Done rather than step4Done marks completion
  /// at 5.
  /// </summary>
  public void IntroAnimation_10()
  {
     float time=Time.realtimeSinceStartup-startTime;
     float xs=GUIAtlas.AspectMod.x;
     float ys=GUIAtlas.AspectMod.y;
     if(time>0.1f&&step1Done==false)
     {
        step1Done=true;
        Image.Scale=2f;
        Image.ScreenPosition=new Rect(280f*xs,150f*ys,Image.TexturePosition.width*xs,Image.TexturePosition.height*MotionComic.ys*ys);
        SelrolinGUIInterpolation.InterpolateGUI(Image,SelrolinGUIInterpolation.ModTypes.ALPHA,
        SelrolinGUIInterpolation.InterpolationTypes.EASEIN,new Vector3(0f,0f,0f),new Vector3(1f,0f,0f),1f);
     }
     if(time>0.5f&&step2Done==false)
     {
        step2Done=true;
        SelrolinGUIInterpolation.InterpolateGUI(Image,SelrolinGUIInterpolation.ModTypes.POSITION,
        SelrolinGUIInterpolation.InterpolationTypes.EASEOUT,new Vector3(0f,0f,0f),new Vector3(-160f*xs,0f,0f),1f);
        SelrolinGUIInterpolation.InterpolateGUI(Image,SelrolinGUIInterpolation.ModTypes.SCALE,
        SelrolinGUIInterpolation.InterpolationTypes.EASEOUT,new Vector3(Image.Scale,0f,0f),new Vector3(1.3f,0f,0f),1f);
     }
     if(time>1.5f&&step3Done==false)
     {
        step3Done=true;
        SelrolinGUIInterpolation.InterpolateGUI(Image,SelrolinGUIInterpolation.ModTypes.POSITION,
        SelrolinGUIInterpolation.InterpolationTypes.ELASTIC,new Vector3(0f,0f,0f),new Vector3(-200f*xs,0f,0f),1f);
     }
     if(time>4f&&step4Done==false)
     {
        step4Done=true;
        SelrolinGUIInterpolation.InterpolateGUI(Image,SelrolinGUIInterpolation.ModTypes.ALPHA,
        SelrolinGUIInterpolation.InterpolationTypes.EASEIN,new Vector3(1f,0f,0f),new Vector3(0f,0f,0f),1f);
     }
     if(time>5f&&step5Done==false)
     {
        step5Done=true;
        ComicCompleted();
     }
  }
  /// <summary>
  /// The panel is centred vertically. On a 720-high screen with the 338-high strip and ys of 1, y
  /// is 360 - 169 = 191. It zooms out to 1.3 at 3 seconds and completes at 6.
  /// </summary>
  public void IntroAnimation_11()
  {
     float time=Time.realtimeSinceStartup-startTime;
     float xs=GUIAtlas.AspectMod.x;
     float ys=GUIAtlas.AspectMod.y;
     float screenHeight=Screen.height;
     float halfScreenHeight=screenHeight*0.5f;
     if(time>0.1f&&step1Done==false)
     {
        step1Done=true;
        Image.Scale=2f;
        Image.ScreenPosition=new Rect(190f*xs,halfScreenHeight-Image.TexturePosition.height*0.5f*ys,Image.TexturePosition.width*xs,Image.TexturePosition.height*MotionComic.ys*ys);
        SelrolinGUIInterpolation.InterpolateGUI(Image,SelrolinGUIInterpolation.ModTypes.ALPHA,SelrolinGUIInterpolation.InterpolationTypes.EASEIN,new Vector3(0f,0f,0f),new Vector3(1f,0f,0f),1f);
     }
     if(time>3f&&step2Done==false)
     {
        step2Done=true;
        SelrolinGUIInterpolation.InterpolateGUI(Image,SelrolinGUIInterpolation.ModTypes.SCALE,
        SelrolinGUIInterpolation.InterpolationTypes.EASEOUT,new Vector3(Image.Scale,0f,0f),new Vector3(1.3f,0f,0f),1f);
        SelrolinGUIInterpolation.InterpolateGUI(Image,SelrolinGUIInterpolation.ModTypes.POSITION,
        SelrolinGUIInterpolation.InterpolationTypes.EASEOUT,new Vector3(0f,0f,0f),new Vector3(-200f*xs,-35f*ys,0f),1f);
     }
     if(time>5f&&step3Done==false)
     {
        step3Done=true;
        SelrolinGUIInterpolation.InterpolateGUI(Image,SelrolinGUIInterpolation.ModTypes.ALPHA,
        SelrolinGUIInterpolation.InterpolationTypes.EASEIN,new Vector3(1f,0f,0f),new Vector3(0f,0f,0f),1f);
     }
     if(time>6f&&step4Done==false)
     {
        step4Done=true;
        ComicCompleted();
     }
  }
  /// <summary>
  /// Starts at scale 1.8 and eases to 1.7 while panning toward -700 at 1.5 seconds. It fades from 4
  /// to 5 seconds and completes at 5, after which ShowTitle shows the title returned for id 12.
  /// </summary>
  public void IntroAnimation_12()
  {
     float time=Time.realtimeSinceStartup-startTime;
     float xs=GUIAtlas.AspectMod.x;
     float ys=GUIAtlas.AspectMod.y;
     if(time>0.1f&&step1Done==false)
     {
        step1Done=true;
        Image.Scale=1.8f;
        Image.ScreenPosition=new Rect(400f*xs,150f*ys,Image.TexturePosition.width*xs,Image.TexturePosition.height*MotionComic.ys*ys);
        SelrolinGUIInterpolation.InterpolateGUI(Image,SelrolinGUIInterpolation.ModTypes.ALPHA,SelrolinGUIInterpolation.InterpolationTypes.EASEIN,new Vector3(0f,0f,0f),new Vector3(1f,0f,0f),1f);
     }
     if(time>1.5f&&step2Done==false)
     {
        step2Done=true;
        SelrolinGUIInterpolation.InterpolateGUI(Image,SelrolinGUIInterpolation.ModTypes.SCALE,
        SelrolinGUIInterpolation.InterpolationTypes.EASEOUT,new Vector3(Image.Scale,0f,0f),new Vector3(1.7f,0f,0f),1f);
        SelrolinGUIInterpolation.InterpolateGUI(Image,SelrolinGUIInterpolation.ModTypes.POSITION,
        SelrolinGUIInterpolation.InterpolationTypes.EASEOUT,new Vector3(0f,0f,0f),new Vector3(-700f*xs,0f,0f),1f);
     }
     if(time>4f&&step3Done==false)
     {
        step3Done=true;
        SelrolinGUIInterpolation.InterpolateGUI(Image,SelrolinGUIInterpolation.ModTypes.ALPHA,
        SelrolinGUIInterpolation.InterpolationTypes.EASEIN,new Vector3(1f,0f,0f),new Vector3(0f,0f,0f),1f);
     }
     if(time>5f&&step4Done==false)
     {
        step4Done=true;
        ComicCompleted();
     }
  }
}
