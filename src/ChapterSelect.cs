/*
 * Builds and runs a horizontally scrolling chapter menu. Setup creates one sprite set per chapter,
 * plus a social page and shared widgets, all in one new sprite layer, and stores them in static
 * dictionaries keyed by chapter index. Redraw places every sprite from the shared scroll offset
 * TouchX, so Setup must run before Redraw, DoUpdate or DoClick read those dictionaries. Each frame
 * CoroutineUpdate calls DoUpdate, which reads the mouse through DoClick, drags or snaps TouchX and
 * redraws when needed. A confirmed tap starts a coroutine that animates the pressed sprites, then
 * switches menu or flags a level load that a later frame performs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PreviewLabs;

/// <summary>
/// Chapter select need to access to:
/// - List Chapter
/// - Check current chapter user choose
/// - Check user's unlocked chapters
/// </summary>
public class ChapterSelect : MonoBehaviour{

	/// <summary>
	/// Distance between neighbouring pages as a fraction of screen width. On a 1000 px wide screen
	/// pages sit 570 px apart, and page n is centred when TouchX is -570 * n.
	/// </summary>
	public static float dMod = 0.57f;
	
	public static Sprite ButtonBack;
	public static Sprite ImgActivePage;
	public static Sprite Loading;
	public static Sprite LoadingBG;
	public static Sprite TitleWelk;
	public static Sprite TitleTower;
	
	public static Sprite ChallengeCountImg;
	public static TextLabel ChallengeCountText;
	public static Sprite FacebookLikeButton;
	public static Sprite FreeCrystalsAmount;
	public static Sprite GetFreeCrystals;
	public static Sprite LikeUs;

	/// <summary>
	/// Set while a cover from ShowPurchaseDialogue is up; the alert handlers clear it only when
	/// CannotSkipDialogue is false.
	/// </summary>
	public static bool ShowingErrorPanel;	
	public static bool IsMakingPurchase;

	/// <summary>
	/// When true, AlertButtonClicked and AlertButtonCanceled leave the dark cover and
	/// ShowingErrorPanel as they are.
	/// </summary>
	public static bool CannotSkipDialogue;
	
	/// <summary>
	/// Screen positions with y measured from the top, as DoClick flips Input.mousePosition.
	/// mouseDown is where the current press began, mouseUp is where it ended, and mouseHold is the
	/// position from the previous DoClick call.
	/// </summary>
	protected Vector2 mouseDown;
	protected Vector2 mouseUp;
	protected Vector2 mouseHold;	
	/// <summary>
	/// Edge detection for the left button: a press starts when last frame was up and this frame is
	/// down, and a release is the reverse.
	/// </summary>
	protected bool mouseDownLastFrame;	
	protected bool mouseDownThisFrame;
		
	/// <summary>
	/// Page state kept as floats. activePage is -TouchX divided by the page spacing and rounded, so
	/// it is -1 on the social page and 0 to lastChapter on the chapters.
	/// </summary>
	public static float activeZone;
	public static float activeChapter;
	public static float activePage;
	/// <summary>
	/// Index of the last chapter page. Setup starts it at -1 and adds one per chapter, so seven
	/// chapters give 6. It bounds dragging and snapping and centres the page-dot row.
	/// </summary>
	public static float lastChapter;
	/// <summary>
	/// Horizontal scroll offset in pixels, added to every page position. A value of 0 centres
	/// chapter 0, and a value of +spacing centres the social page.
	/// </summary>
	public static float TouchX;
	/// <summary>
	/// Sign of the last drag step: 1 when the finger moved left (TouchX fell), -1 when it moved
	/// right. Snapping uses it to pick the neighbouring page.
	/// </summary>
	public static float TouchXAccel;
	/// <summary>
	/// Snap distance from the previous DoUpdate, compared with the new one so that an idle screen
	/// is not redrawn every frame.
	/// </summary>
	public static float lastDistance;
	/// <summary>
	/// True only in a frame where DoClick moved TouchX by dragging. DoUpdate clears it before
	/// calling DoClick and skips snapping while it is set.
	/// </summary>
	public static bool Holding;
	/// <summary>
	/// Seconds the button has been held. A drag starts only after 0.05 s, and a release counts as a
	/// tap only below 1 s.
	/// </summary>
	public static float HoldCounter;
	
	/// <summary>
	/// While set, CoroutineUpdate calls csGameManager.LoadLevel(LevelToLoad) instead of DoUpdate at
	/// each end of frame, and DoClick ignores taps and drags.
	/// </summary>
	public static bool isLoadingLevel;		
	public static int LevelToLoad;
	/// <summary>
	/// Time.time at Setup; Close reports the time spent on this screen from it.
	/// </summary>
	public static float TimeStarted;	
	
	public static ChapterSelect ChapterSelectInstance;

    /// <summary>
    /// Chapter 6 gets entries only in ChapterNameSprites, ChapterTextSprites and
    /// InactivePageSprites among these, so lookups in the others must skip it. InactivePageSprites
    /// also holds key -1 for the social page.
    /// </summary>
    public static Dictionary<int, Sprite> ZoneBGSprites; //MainBackground
    public static Dictionary<int, Sprite> ChapterCtnrSprites;
    public static Dictionary<int, Sprite> ChapterCBarSprites;
    public static Dictionary<int, Sprite> ChapterLogoSprites;
    public static Dictionary<int, Sprite> ChapterNameSprites;
    public static Dictionary<int, TextLabel> ChapterTextSprites;
    public static Dictionary<int, Sprite> ChapterStarSprites;
    public static Dictionary<int, Sprite> InactivePageSprites;


	/// <summary>
	/// The chain, padlock and modal entries exist only for chapters Setup marks locked, so they may
	/// be read only where ChapterLocks[index] is true. ChapterLocks has an entry for every chapter,
	/// including 6.
	/// </summary>
	public static Dictionary<int, Sprite> LeftChainSprites;
	public static Dictionary<int, Sprite> RightChainSprites;
	public static Dictionary<int, Sprite> ChapterLockSprites;	
	public static Dictionary<int, bool> ChapterLocks;
	public static Dictionary<int, GUIPanel> ChapterModals;
	
	/// <summary>
	/// Pieces of chapter 6's card: a background, three portion boxes and three icons, each box and
	/// icon pair tied to one of csGameManager.GHP1, GHP2 and GHP3.
	/// </summary>
	public static Sprite GH_BG;
	public static Sprite GH_P1;
	public static Sprite GH_P2;
	public static Sprite GH_P3;
	public static Sprite GH_I1;
	public static Sprite GH_I2;
	public static Sprite GH_I3;
	
	/// <summary>
	/// Chapter and zone of the tapped card. They are stored before GotoLevelSelect starts because
	/// starting a coroutine by name passes no arguments.
	/// </summary>
	protected int cIndex;
	protected int zIndex;
	/// <summary>
	/// Set when a chapter coroutine starts; while it is true, DoClick handles no further taps or
	/// drags.
	/// </summary>
	protected bool isTapped;
	
	/// <summary>
	/// Layer created by Setup. ShowPurchaseDialogue adds its replacement cover sprite here, using
	/// the mTitleAtlas material kept alongside it.
	/// </summary>
	public static int mLoadingLayer;
	public static Material mTitleAtlas;

	/// <summary>
	/// False until the first press after Setup. DoUpdate does no snapping before it, so the opening
	/// page stays exactly where Setup put it.
	/// </summary>
	public static bool HasTouched = false;


    /// <summary>
    /// Loads the atlases for the current language, creates every sprite of the menu in one new
    /// layer and fills the static dictionaries. It then sets the opening page from
    /// csGameManager.CurrentChapter, lays everything out with Redraw and returns the layer index.
    /// Each call replaces the dictionaries, so code that reads them must run after it.
    /// </summary>
    public static int Setup()
	{
		HasTouched = false;				
		Material BGMaterial = Resources.Load("GUI/Materials/Backgrounds/mStoreBG") as Material;
		Material mChapterAtlas = Resources.Load("GUI/Materials/Generic/mChapterAtlas") as Material;
		// The lite and title atlases are picked per language: language code X loads
		// GUI/Materials/X/mTitleAtlas_X.
		Material mLiteAtlas = Resources.Load("GUI/Materials/" + csGameManager.CurrentLanguage + "/mLiteAtlas_" + csGameManager.CurrentLanguage) as Material;
		mTitleAtlas = Resources.Load("GUI/Materials/" + csGameManager.CurrentLanguage + "/mTitleAtlas_" + csGameManager.CurrentLanguage) as Material;
	
		isLoadingLevel = false;

		#region Canvas init
		Sprite mapSprite;
		Sprite ctnrSprite;
		Sprite cBarSprite;
		Sprite logoSprite;
		Sprite nameSprite;
		TextLabel textSprite;
		Sprite starSprite;
		Sprite pageSprite;

		Sprite lcSprite;
		Sprite rcSprite;
		Sprite lockSprite;
		GUIPanel modalSprite;
		
		// Every sprite below goes into this one layer. The caller receives it as the return value,
		// and ShowPurchaseDialogue reuses it through mLoadingLayer.
		int TopLayer = SpriteCollection.AddLayer();
		mLoadingLayer = TopLayer;
		
		//ZONE BACKGROUND
		ZoneBGSprites = new Dictionary<int, Sprite>();
		
		//CHAPTER CONTAINERS
		ChapterCtnrSprites = new Dictionary<int, Sprite>();
		
		//CHAPTER logo for COMPLETION BARS
		ChapterCBarSprites = new Dictionary<int, Sprite>();
		
		//CHAPTER LOGOS
		ChapterLogoSprites = new Dictionary<int, Sprite>();
		
		//CHAPTER NAMES
		ChapterNameSprites = new Dictionary<int, Sprite>();
		
		//CHAPTER TEXTS
		ChapterTextSprites = new Dictionary<int, TextLabel>();
		
		//CHAPTER STARS
		ChapterStarSprites = new Dictionary<int, Sprite>();
		
		//CHAPTER INACTIVE PAGES
		InactivePageSprites = new Dictionary<int, Sprite>();
		
		//*NEW*CHAPTER FRONT CHAIN FOR LOCKING
		LeftChainSprites = new Dictionary<int, Sprite>();

		//*NEW*CHAPTER FRONT CHAIN FOR LOCKING
		RightChainSprites = new Dictionary<int, Sprite>();
		
		//*NEW*CHAPTER DRAW FOR LOCKED CHAPTERS
		ChapterLockSprites = new Dictionary<int, Sprite>();
		
		//CHAPTER LOCKS
		ChapterLocks = new Dictionary<int, bool>();
		
		//*NEW*CHAPTER MODALS
		ChapterModals = new Dictionary<int, GUIPanel>();
		
		// Incremented once per chapter at the end of the inner loop, so it ends at the number of
		// chapters minus one.
		lastChapter = -1;

		// Sum of the A values of every level in chapters that show a count/total label; it is
		// displayed as completion/396.
		int completion = 0;
		
		foreach (ZoneData zone in csGameManager.Zones)
        {
			// Each zone gets a full-screen background cut from the store background material.
			mapSprite = new Sprite(BGMaterial);
			SpriteCollection.PushBack(TopLayer, mapSprite);
			mapSprite.TexturePosition = new Rect(0, 0, 1024, 1024);

			ZoneBGSprites.Add(zone.Index, mapSprite);
			
			foreach (ChapterData c in zone.Chapters)
            {
                #region Grassy Hill
                // Chapter 6 is drawn from the GH_ sprites instead of a container. It is always
                // recorded as unlocked and adds nothing to the completion total.
                if (c.Index == 6) //Add stuff for grassy hill
                {
                    ChapterLocks.Add(c.Index, false);
                    //BACKGROUND BOX
                    GH_BG = new Sprite(mChapterAtlas);
                    SpriteCollection.PushBack(TopLayer, GH_BG);

                    //PORTION BOX 1
                    GH_P1 = new Sprite(mChapterAtlas);
                    SpriteCollection.PushBack(TopLayer, GH_P1);
                    GH_P1.TexturePosition = new Rect(GUIAtlas.ChapterAtlas_GRAPHIC_BrokenGrassHill1);

                    //PORTION BOX 2
                    GH_P2 = new Sprite(mChapterAtlas);
                    SpriteCollection.PushBack(TopLayer, GH_P2);
                    GH_P2.TexturePosition = new Rect(GUIAtlas.ChapterAtlas_GRAPHIC_BrokenGrassHill2);

                    //PORTION BOX 3
                    GH_P3 = new Sprite(mChapterAtlas);
                    SpriteCollection.PushBack(TopLayer, GH_P3);
                    GH_P3.TexturePosition = new Rect(GUIAtlas.ChapterAtlas_GRAPHIC_BrokenGrassHill3);

                    //ICON 1
                    GH_I1 = new Sprite(mChapterAtlas);
                    SpriteCollection.PushBack(TopLayer, GH_I1);

                    //ICON 2
                    GH_I2 = new Sprite(mChapterAtlas);
                    SpriteCollection.PushBack(TopLayer, GH_I2);
                    GH_I2.TexturePosition = new Rect(GUIAtlas.ChapterAtlas_GRAPHIC_TeddyBearDimmed);

                    //ICON 3
                    GH_I3 = new Sprite(mChapterAtlas);
                    SpriteCollection.PushBack(TopLayer, GH_I3);
                    GH_I3.TexturePosition = new Rect(GUIAtlas.ChapterAtlas_GRAPHIC_CrayonDimmed);

                    //NAME
                    nameSprite = new Sprite(mTitleAtlas);
                    // The name texture and label text of chapter 6 are set only in the all-found
                    // branch below.
                    SpriteCollection.PushBack(TopLayer, nameSprite);
                    ChapterNameSprites.Add(c.Index, nameSprite);

                    //TEXT
                    textSprite = new TextLabel(TopLayer, mTitleAtlas, GUIAtlas.TitleAtlas_NUMBERS_WhiteStroke);
                    ChapterTextSprites.Add(c.Index, textSprite);

                    // With all three flags set, the full card is shown, the boxes and icons are
                    // hidden, and the label shows the total butterflies collected. Otherwise the
                    // dimmed card shows each box at full or 0.2 alpha by its flag, and each icon
                    // switches between its plain and dimmed texture.
                    if (csGameManager.GHP1 && csGameManager.GHP2 && csGameManager.GHP3)
                    {
                        //IF ALL BUTTERFLIES IN GRASS HILL ARE FOUND//
                        GH_BG.TexturePosition = new Rect(GUIAtlas.ChapterAtlas_GRAPHIC_ChapterButtonGrassyHill);
                        GH_P1.Alpha = 0;
                        GH_P2.Alpha = 0;
                        GH_P3.Alpha = 0;
                        GH_I1.Alpha = 0;
                        GH_I2.Alpha = 0;
                        GH_I3.Alpha = 0;

                        textSprite.SetText(csGameManager.TotalButterfliesCollected.ToString());
                        nameSprite.TexturePosition = new Rect(c.guiTextRect);
                    }
                    else {
                        GH_BG.TexturePosition = new Rect(GUIAtlas.ChapterAtlas_GRAPHIC_ChapterButtonGrassyHillDimmed);

                        if (csGameManager.GHP1)
                        {
                            GH_I1.TexturePosition = new Rect(GUIAtlas.ChapterAtlas_GRAPHIC_Blocks);
                            GH_P1.Alpha = 1;
                            GH_I1.Alpha = 1;
                        }
                        else
                        {
                            GH_I1.TexturePosition = new Rect(GUIAtlas.ChapterAtlas_GRAPHIC_BlocksDimmed);
                            GH_P1.Alpha = 0.2f;
                            GH_I1.Alpha = 1;
                        }

                        if (csGameManager.GHP2)
                        {
                            GH_I2.TexturePosition = new Rect(GUIAtlas.ChapterAtlas_GRAPHIC_TeddyBear);
                            GH_P2.Alpha = 1;
                            GH_I2.Alpha = 1;
                        }
                        else
                        {
                            GH_I2.TexturePosition = new Rect(GUIAtlas.ChapterAtlas_GRAPHIC_TeddyBearDimmed);
                            GH_P2.Alpha = 0.2f;
                            GH_I2.Alpha = 1;
                        }

                        if (csGameManager.GHP3)
                        {
                            GH_I3.TexturePosition = new Rect(GUIAtlas.ChapterAtlas_GRAPHIC_Crayon);
                            GH_P3.Alpha = 1;
                            GH_I3.Alpha = 1;
                        }
                        else
                        {
                            GH_I3.TexturePosition = new Rect(GUIAtlas.ChapterAtlas_GRAPHIC_CrayonDimmed);
                            GH_P3.Alpha = 0.2f;
                            GH_I3.Alpha = 1;
                        }
                    }
                }
                else
                {
                #endregion

                //create the container for each chapter
                ctnrSprite = new Sprite(mChapterAtlas);
                SpriteCollection.PushBack(TopLayer, ctnrSprite);
                ctnrSprite.TexturePosition = new Rect(GUIAtlas.ChapterAtlas_GRAPHIC_ChapterIconBG);
                ChapterCtnrSprites.Add(c.Index, ctnrSprite);

                //create a sprite for the chapter logo
                if (c.Index == 2 || c.Index == 3) //for custom materials
                {
                    // Chapters 2 and 3 take their logo from the language-specific lite atlas; the
                    // rect still comes from c.guiLogoRect.
                    logoSprite = new Sprite(mLiteAtlas);
                }
                else {
                    logoSprite = new Sprite(mChapterAtlas);
                }
                
                SpriteCollection.PushBack(TopLayer, logoSprite);
                logoSprite.TexturePosition = new Rect(c.guiLogoRect);
                ChapterLogoSprites.Add(c.Index, logoSprite);

                //create a completion panel
                cBarSprite = new Sprite(mChapterAtlas);
                SpriteCollection.PushBack(TopLayer, cBarSprite);
                cBarSprite.TexturePosition = new Rect(GUIAtlas.ChapterAtlas_GRAPHIC_ChapterCompletionPanel);
                ChapterCBarSprites.Add(c.Index, cBarSprite);

                //create a chapter text for each container
                if (c.Index == 4)
                {
                    // Chapter 4's name comes from the lite atlas, and every other chapter's name
                    // from the title atlas.
                    nameSprite = new Sprite(mLiteAtlas);
                }
                else {
                    nameSprite = new Sprite(mTitleAtlas);
                }
                SpriteCollection.PushBack(TopLayer, nameSprite);
                nameSprite.TexturePosition = new Rect(c.guiTextRect);
                ChapterNameSprites.Add(c.Index, nameSprite);

                //create a chapter percentage
                textSprite = new TextLabel(TopLayer, mTitleAtlas, GUIAtlas.TitleAtlas_NUMBERS_WhiteStroke);
                ChapterTextSprites.Add(c.Index, textSprite);

                //create the chapter progress star
                starSprite = new Sprite(mChapterAtlas);
                SpriteCollection.PushBack(TopLayer, starSprite);
                starSprite.TexturePosition = new Rect(GUIAtlas.ChapterAtlas_GRAPHIC_MediumBlueStar);
                ChapterStarSprites.Add(c.Index, starSprite);
                // Read once per chapter, though only chapters 2 and 3 use it.
                int achievementCount = csGameManager.GetAchievementCount();
                bool locked = true;


                #region Un-Lock
                // Lock rule: every chapter is open when AllLevelsArePlayable is set. Otherwise
                // chapters 2 and 3 need (index - 1) * 36 achievements, which is 36 for chapter 2
                // and 72 for chapter 3, and all other chapters are open.
                if (csGameManager.AllLevelsArePlayable)
                {
                    locked = false;
                }
                else if(c.Index == 2 || c.Index == 3)
                {
                    if (achievementCount >= (c.Index - 1) * 36)
                        locked = false;
                }
                else {
                    locked = false;
                }
                #endregion


                ChapterLocks.Add(c.Index, locked);				
				
                // A locked card gets a dimming panel, two chains and a padlock. Its label switches
                // to grey digits showing the required achievement count, such as 72 for chapter 3,
                // and its star and completion bar are hidden.
                if (locked)
                {
				    modalSprite = new GUIPanel(TopLayer, mChapterAtlas, GUIAtlas.ChapterAtlas_9SLICE_ChapterLockedDimmer);
				    // The panel is 314 x 316 design pixels, scaled by the aspect factors.
				    modalSprite.SetSize(new Vector2(314 * GUIAtlas.AspectMod.x, 316 * GUIAtlas.AspectMod.y));
				    ChapterModals.Add(c.Index, modalSprite);
				
    				//create the left chain sprite (surprisingly complicated)
    				lcSprite = new Sprite(mChapterAtlas);
    				SpriteCollection.PushBack(TopLayer, lcSprite);
    				lcSprite.TexturePosition = new Rect(GUIAtlas.ChapterAtlas_GRAPHIC_LockedChapterChainLeft);
    				LeftChainSprites.Add(c.Index, lcSprite);
    				
    				//create the right chain sprite
    				rcSprite = new Sprite(mChapterAtlas);
    				SpriteCollection.PushBack(TopLayer, rcSprite);
    				rcSprite.TexturePosition = new Rect(GUIAtlas.ChapterAtlas_GRAPHIC_LockedChapterChainRight);
    				RightChainSprites.Add(c.Index, rcSprite);
    				
    				//create the chapter padlock
    				lockSprite = new Sprite(mChapterAtlas);
    				SpriteCollection.PushBack(TopLayer, lockSprite);
    				lockSprite.TexturePosition = new Rect(GUIAtlas.ChapterAtlas_GRAPHIC_LevelLockedSquareButton);
    				ChapterLockSprites.Add(c.Index, lockSprite);
    				
    				//set the score to x/36S
    				textSprite.FontMaterial = mTitleAtlas;
    				textSprite.FontMap = GUIAtlas.TitleAtlas_NUMBERS_Grey;
    				textSprite.SetText("   " + ((c.Index - 1) * 36) + "S U");
    				
    				//make the complete bar transparent
    				starSprite.Alpha = 0;
    				cBarSprite.Alpha = 0;
    			}
    			else if (c.Index == 0) 	{
    				//we don't need a complete bar here!
    				starSprite.Alpha = 0;
    			} else if (c.Index == 5) {
    				//this is for bonus levels
    				ctnrSprite.TexturePosition = new Rect(GUIAtlas.ChapterAtlas_GRAPHIC_ChapterButtonBonusLevels);
    				starSprite.Alpha = 0;
    				
    				// Chapter 5 swaps in the bonus card texture and shows how many of its 15 bonus
    				// levels are done, such as 4/15. It is left out of the completion total.
    				int bonusCompletionCount = 0;
    				
    				for(int i = 1; i <= 15; i++){
    					// Reads keys "L133" to "L147". The count stops at the first level whose
    					// "C" is 0, so completions after a gap are not counted.
    					if(csGameManager.LevelData["L" + (i + 132).ToString()]["C"] == 0){
    						break;
    					}else
    						bonusCompletionCount++;
    				}
    				
    				textSprite.SetText(bonusCompletionCount + "/15");
    			} else {
    				// Other unlocked chapters show the summed A values against three per level. A
    				// 12-level chapter whose A values add up to 20 shows 20/36 and adds 20 to
    				// completion. A level's key is L followed by its index plus one.
    				int activeCompleteCount = 0;
    				foreach (LevelData l in c.Levels) {
    					activeCompleteCount += csGameManager.LevelData["L" + (l.Index + 1) ]["A"];
    				}
    				textSprite.SetText(activeCompleteCount + "/" + (c.Levels.Count * 3));
    				completion += activeCompleteCount;
    			}
			    }
			    // Runs for every chapter, including chapter 6 and locked chapters.
			    lastChapter++;
		    }
		}
		
		//chapter page indicators
		foreach (ZoneData zone in csGameManager.Zones){
			// One inactive page dot per chapter; the social page's dot is added later under key
			// -1.
			foreach (ChapterData c in zone.Chapters){
				pageSprite = new Sprite(mTitleAtlas);
				
				SpriteCollection.PushBack(TopLayer, pageSprite);
				pageSprite.TexturePosition = new Rect(GUIAtlas.TitleAtlas_GRAPHIC_PageDotBlack);
				InactivePageSprites.Add(c.Index, pageSprite);
			}
		}

		//social stuff
		Material mSocialAtlas = Resources.Load("GUI/Materials/" + csGameManager.CurrentLanguage + "/mSocialAtlas_" + csGameManager.CurrentLanguage) as Material;
		// Social page widgets. Redraw places them one page spacing left of chapter 0 and shows
		// either the free-crystals offer or the BeSocial text.
		FacebookLikeButton = new Sprite(mSocialAtlas);
		SpriteCollection.PushBack(TopLayer, FacebookLikeButton);
		FacebookLikeButton.TexturePosition = new Rect(GUIAtlas.SocialAtlas_Graphic_FacebookLikeButton);
		
		FreeCrystalsAmount = new Sprite(mSocialAtlas);
		SpriteCollection.PushBack(TopLayer, FreeCrystalsAmount);
		FreeCrystalsAmount.TexturePosition = new Rect(GUIAtlas.SocialAtlas_Text_Crystalsxfifty);
		
		GetFreeCrystals = new Sprite(mSocialAtlas);
		SpriteCollection.PushBack(TopLayer, GetFreeCrystals);
		GetFreeCrystals.TexturePosition = new Rect(GUIAtlas.SocialAtlas_Text_GetFreeCrystals);

		LikeUs = new Sprite(mSocialAtlas);
		SpriteCollection.PushBack(TopLayer, LikeUs);
		LikeUs.TexturePosition = new Rect(GUIAtlas.SocialAtlas_Text_LikeUs);

		pageSprite = new Sprite(mTitleAtlas);
		SpriteCollection.PushBack(TopLayer, pageSprite);
		pageSprite.TexturePosition = new Rect(GUIAtlas.TitleAtlas_GRAPHIC_PageDotBlack);
		InactivePageSprites.Add(-1, pageSprite);

		ChallengeCountImg = new Sprite(mChapterAtlas);
		SpriteCollection.PushBack(TopLayer, ChallengeCountImg);
		ChallengeCountImg.TexturePosition = new Rect(GUIAtlas.ChapterAtlas_GRAPHIC_MediumBlueStar);
		
		ChallengeCountText = new TextLabel(TopLayer, mTitleAtlas, GUIAtlas.TitleAtlas_NUMBERS_WhiteStroke);
		// Negative kerning packs the digits closer together.
		ChallengeCountText.Kerning = -2;
		
		// The denominator 396 is a fixed number, not derived from the chapters counted above.
		ChallengeCountText.SetText(completion + "/396");

		ButtonBack = new Sprite(mTitleAtlas);
		SpriteCollection.PushBack(TopLayer, ButtonBack);
		ButtonBack.TexturePosition = new Rect(GUIAtlas.TitleAtlas_GRAPHIC_BackButton);

		ImgActivePage = new Sprite(mTitleAtlas);
		SpriteCollection.PushBack(TopLayer, ImgActivePage);
		ImgActivePage.TexturePosition = new Rect(GUIAtlas.TitleAtlas_GRAPHIC_PageDotLight);

		TitleWelk = new Sprite(mTitleAtlas);
		SpriteCollection.PushBack(TopLayer, TitleWelk);
		TitleWelk.TexturePosition = GUIAtlas.TitleAtlas_TEXT_WelkTitle;

		TitleTower = new Sprite(mTitleAtlas);
		SpriteCollection.PushBack(TopLayer, TitleTower);	
		TitleTower.TexturePosition = GUIAtlas.TitleAtlas_TEXT_TowerTitle;
		
		// The loading cover and its text start hidden. GotoLevelSelect, PurchaseChapter and
		// ShowPurchaseDialogue raise their alpha.
		LoadingBG = new Sprite(mTitleAtlas);
		SpriteCollection.PushBack(TopLayer, LoadingBG);
		LoadingBG.TexturePosition = new Rect(GUIAtlas.TitleAtlas_GRAPHIC_BlackSpace);		
		LoadingBG.Alpha = 0;
		
		Loading = new Sprite(mTitleAtlas);		
		SpriteCollection.PushBack(TopLayer, Loading);
		Loading.TexturePosition = new Rect(GUIAtlas.TitleAtlas_TEXT_WhiteStrokedLoading);
		Loading.Alpha = 0;
		
		#endregion
		
		HoldCounter = 0;
		lastDistance = 0;
		
		//make sure active l is the current chapter
		activePage = csGameManager.CurrentChapter;
		// A negative current chapter is clamped to page 0, so Setup never opens on the social
		// page.
		if(activePage < 0){
			activePage = 0;
		}
		
		// Starts scrolled to that page: page 3 on a 1000 px wide screen gives TouchX = 3 * -570 =
		// -1710.
		TouchX = activePage * (-Screen.width * dMod);

        TimeStarted = Time.time;
		TouchXAccel = 0;
		Holding = false;
		// Lays everything out once now, because DoUpdate redraws only while dragging or snapping.
		Redraw(Screen.width, Screen.height);

		return TopLayer;
	}
	
	/// <summary>
	/// Returns to page 0 with zone and chapter 0. Setup still overwrites activePage and TouchX from
	/// csGameManager.CurrentChapter.
	/// </summary>
	public static void ResetPositions()
	{
		activeZone = 0;
		activeChapter = 0;		
		activePage = 0;
		TouchX = 0;
	}
	
	/// <summary>
	/// Lays out every sprite for the given screen size from TouchX, with screen y growing downward.
	/// A card's centre x is TouchX + cMod * index + hsWidth. With width 1000 (cMod 570) and TouchX
	/// -1140, chapter 2 sits at x 500 in the middle, and chapters 1 and 3 sit at -70 and 1070.
	/// Offsets are design pixels scaled by GUIAtlas.AspectMod.
	/// </summary>
	public static void Redraw(int screenWidth, int screenHeight)
	{
		float sWidth = (float)screenWidth;
		float sHeight = (float)screenHeight;
		float hsWidth = sWidth * 0.5f;
		float hsHeight = sHeight * 0.5f;
		float cMod = sWidth * dMod;

        float xMod = GUIAtlas.AspectMod.x;
		float yMod = GUIAtlas.AspectMod.y;
		
		foreach (ZoneData zone in csGameManager.Zones)
        {
			ZoneBGSprites[zone.Index].ScreenPosition = new Rect(0, 0, screenWidth, screenHeight);

            foreach (ChapterData c in zone.Chapters)
            {
                #region Grass fill
                // Chapter 6 places its seven sprites at fixed design offsets from the card centre.
                // Its label is right-aligned to the centre by subtracting the label's full width.
                if (c.Index == 6)
                {
                    //BACKGROUND BOX
                    GH_BG.ScreenPosition = new Rect(TouchX + (cMod * c.Index) + hsWidth - (GH_BG.TexturePosition.width * xMod * 0.5f), hsHeight - ((GH_BG.TexturePosition.height - 45f) * yMod * 0.5f), GH_BG.TexturePosition.width * xMod, GH_BG.TexturePosition.height * yMod);

                    //PORTION BOX 1
                    GH_P1.ScreenPosition = new Rect(TouchX + (cMod * c.Index) + hsWidth - (172f * xMod), hsHeight - ((GH_P1.TexturePosition.height - 35f) * yMod * 0.5f), GH_P1.TexturePosition.width * xMod, GH_P1.TexturePosition.height * yMod);

                    //PORTION BOX 2
                    GH_P2.ScreenPosition = new Rect(TouchX + (cMod * c.Index) + hsWidth - (21f * xMod), hsHeight - ((GH_P2.TexturePosition.height - 19f) * yMod * 0.5f), GH_P2.TexturePosition.width * xMod, GH_P2.TexturePosition.height * yMod);

                    //PORTION BOX 3
                    GH_P3.ScreenPosition = new Rect(TouchX + (cMod * c.Index) + hsWidth - (146f * xMod), hsHeight + (26f * yMod), GH_P3.TexturePosition.width * xMod, GH_P3.TexturePosition.height * yMod);

                    //ICON 1
                    GH_I1.ScreenPosition = new Rect(TouchX + (cMod * c.Index) + hsWidth - (140 * xMod), hsHeight - ((GH_I1.TexturePosition.height + 33f) * yMod * 0.5f), GH_I1.TexturePosition.width * xMod, GH_I1.TexturePosition.height * yMod);

                    //ICON 2
                    GH_I2.ScreenPosition = new Rect(TouchX + (cMod * c.Index) + hsWidth + (40 * xMod), hsHeight - ((GH_I2.TexturePosition.height + 33f) * yMod * 0.5f), GH_I2.TexturePosition.width * xMod, GH_I2.TexturePosition.height * yMod);

                    //ICON 3
                    GH_I3.ScreenPosition = new Rect(TouchX + (cMod * c.Index) + hsWidth - (40 * xMod), hsHeight + (48f * yMod), GH_I3.TexturePosition.width * xMod, GH_I3.TexturePosition.height * yMod);

                    //NAME
                    ChapterNameSprites[c.Index].ScreenPosition = new Rect(TouchX + (cMod * c.Index) + hsWidth - (c.guiTextRect.width * 0.5f * xMod), hsHeight - (235 * yMod * 0.5f), c.guiTextRect.width * xMod, c.guiTextRect.height * yMod);

                    //TEXT
                    ChapterTextSprites[c.Index].SetPosition(new Rect(TouchX + (cMod * c.Index) + hsWidth - (ChapterTextSprites[c.Index].TotalWidth * xMod), hsHeight - ((ChapterTextSprites[c.Index].TotalHeight - 255f) * yMod * 0.5f), 0, 0));
                }
                else
                {
                #endregion

                //chapter container
                ChapterCtnrSprites[c.Index].ScreenPosition = new Rect(TouchX + (cMod * c.Index) + hsWidth - (ChapterCtnrSprites[c.Index].TexturePosition.width * xMod * 0.5f), hsHeight - ((ChapterCtnrSprites[c.Index].TexturePosition.height - 45f) * yMod * 0.5f), 345 * xMod, 345 * yMod);
				
				// Chapter 0's label starts 70 design pixels left of centre, and its completion bar
				// is not positioned. Chapters 1 to 4 get a centred bar, a logo (chapter 2 with its
				// own vertical offset) and a label centred 20 pixels left of centre. Chapter 5's
				// label uses chapter 0's spot.
				if (c.Index == 0) //for prologue chapter
                {
                    //create the chapter logo with its position and size
                    ChapterLogoSprites[c.Index].ScreenPosition = new Rect(TouchX + (cMod * c.Index) + hsWidth - ((c.guiLogoRect.width * 0.5f - 4f) * xMod), hsHeight - ((c.guiLogoRect.height - 110f) * yMod * 0.5f), c.guiLogoRect.width * xMod, c.guiLogoRect.height * yMod);

					//create the chapter loading bar
                    ChapterTextSprites[c.Index].SetPosition(new Rect(TouchX + (cMod * c.Index) + hsWidth - (70 * xMod), hsHeight - ((ChapterTextSprites[c.Index].TotalHeight - 265f) * yMod * 0.5f), 0, 0));
				} else if (c.Index <= 4) {
                    //Complete Bar
                    ChapterCBarSprites[c.Index].ScreenPosition = new Rect(TouchX + (cMod * c.Index) + hsWidth - (ChapterCBarSprites[c.Index].TexturePosition.width * 0.5f * xMod), hsHeight - ((ChapterCBarSprites[c.Index].TexturePosition.height - 270f) * yMod * 0.5f), ChapterCBarSprites[c.Index].TexturePosition.width * xMod, ChapterCBarSprites[c.Index].TexturePosition.height * yMod);
					
					if(c.Index == 2){ //make tiny adjustments to the image itself to fit into the background
						ChapterLogoSprites[c.Index].ScreenPosition = new Rect(TouchX + (cMod * c.Index) + hsWidth - (c.guiLogoRect.width * 0.5f * xMod), hsHeight - ((c.guiLogoRect.height - 65f) * yMod * 0.5f), c.guiLogoRect.width * xMod, c.guiLogoRect.height * yMod);
					}
					else{
						ChapterLogoSprites[c.Index].ScreenPosition = new Rect(TouchX + (cMod * c.Index) + hsWidth - (c.guiLogoRect.width * 0.5f * xMod), hsHeight - ((c.guiLogoRect.height - 45f) * yMod * 0.5f), c.guiLogoRect.width * xMod, c.guiLogoRect.height * yMod);
					}

                    ChapterTextSprites[c.Index].SetPosition(new Rect(TouchX + (cMod * c.Index) + hsWidth - ((ChapterTextSprites[c.Index].TotalWidth * 0.5f + 20f) * xMod), hsHeight - ((ChapterTextSprites[c.Index].TotalHeight - 270f) * yMod * 0.5f), 0, 0));
				} else if (c.Index == 5) {
					ChapterTextSprites[c.Index].SetPosition(new Rect(TouchX + (cMod * c.Index) + hsWidth - (70 * xMod), hsHeight - ((ChapterTextSprites[c.Index].TotalHeight - 265f) * yMod * 0.5f), 0, 0));								
                }
				
				//create the chapter title pos and size
				ChapterNameSprites[c.Index].ScreenPosition = new Rect(TouchX + (cMod * c.Index) + hsWidth - (c.guiTextRect.width * 0.5f * xMod), hsHeight - (235f * yMod * 0.5f), c.guiTextRect.width * xMod, c.guiTextRect.height * yMod);

				//create the chapter progress star
				ChapterStarSprites[c.Index].ScreenPosition = new Rect(TouchX + (cMod * c.Index) + hsWidth + (60 * xMod), hsHeight - ((ChapterStarSprites[c.Index].TexturePosition.height - 270f) * yMod * 0.5f), 45 * xMod, 42 * yMod);
                //if level is locked
				if(ChapterLocks[c.Index])
                {
					// Only for locked cards: the dimmer is placed by its centre point, the chains
					// start 180 left of and 35 right of centre, and the padlock is centred.
					ChapterModals[c.Index].SetPosition(new Vector2(TouchX + (cMod * c.Index) + hsWidth, hsHeight + (21 * yMod)));
					
					LeftChainSprites[c.Index].ScreenPosition = new Rect(TouchX + (cMod * c.Index) + hsWidth - (180 * xMod), hsHeight, LeftChainSprites[c.Index].TexturePosition.width * xMod, LeftChainSprites[c.Index].TexturePosition.height * yMod);
					RightChainSprites[c.Index].ScreenPosition = new Rect(TouchX + (cMod * c.Index) + hsWidth + (35 * xMod), hsHeight, RightChainSprites[c.Index].TexturePosition.width * xMod, RightChainSprites[c.Index].TexturePosition.height * yMod);
					ChapterLockSprites[c.Index].ScreenPosition = new Rect(TouchX + (cMod * c.Index) + hsWidth - (ChapterLockSprites[c.Index].TexturePosition.width * 0.5f * xMod), hsHeight - (ChapterLockSprites[c.Index].TexturePosition.height * 0.5f - 20) * yMod, ChapterLockSprites[c.Index].TexturePosition.width * xMod, ChapterLockSprites[c.Index].TexturePosition.height * yMod);                  
                }
				}
				// Page dots are 40 design pixels apart and centred on the screen through
				// lastChapter * 0.5. A higher index puts a dot further left, and the -12 offsets
				// the 24-pixel dot. With lastChapter 6 and xMod 1, chapter 0's dot has its left
				// edge at hsWidth + 88 and chapter 6's at hsWidth - 152.
				InactivePageSprites[c.Index].ScreenPosition = new Rect(hsWidth - ((c.Index - (lastChapter * 0.5f) + 0.5f) * 40 * xMod) - (12 * xMod), hsHeight + (220f * GUIAtlas.AspectY), 24 * xMod, 24 * yMod);
            }
		}

		// The social page widgets are centred when TouchX equals cMod.
		FacebookLikeButton.ScreenPosition = new Rect(TouchX - cMod + hsWidth - (FacebookLikeButton.TexturePosition.width * xMod * 0.5f), hsHeight - ((FacebookLikeButton.TexturePosition.height + 45) * yMod * 0.5f), FacebookLikeButton.TexturePosition.width * xMod, FacebookLikeButton.TexturePosition.height * yMod);
		
		// The social page dot uses the same formula with index -1, which puts it just right of
		// chapter 0's dot, at hsWidth + 128 for lastChapter 6.
		InactivePageSprites[-1].ScreenPosition = new Rect(hsWidth - ((-(lastChapter * 0.5f) - 0.5f) * 40 * xMod) - (12 * xMod), hsHeight + (220f * GUIAtlas.AspectY), 24 * xMod, 24 * yMod);
		
		// After the reward is claimed, GetFreeCrystals switches to the BeSocial text, and the
		// amount and LikeUs sprites are no longer repositioned.
		if (csGameManager.HasObtainedFreeCrystalsFromFacebook)
        {
			GetFreeCrystals.TexturePosition = new Rect(GUIAtlas.SocialAtlas_Text_BeSocial);
			GetFreeCrystals.ScreenPosition = new Rect(TouchX - cMod + hsWidth - (GetFreeCrystals.TexturePosition.width * xMod * 0.5f), hsHeight - ((GetFreeCrystals.TexturePosition.height * 0.5f) - 110f) * yMod, GetFreeCrystals.TexturePosition.width * xMod, GetFreeCrystals.TexturePosition.height * yMod);
		}
        else
        {
			FreeCrystalsAmount.ScreenPosition = new Rect(TouchX - cMod + hsWidth - (FreeCrystalsAmount.TexturePosition.width * xMod * 0.5f), hsHeight - ((FreeCrystalsAmount.TexturePosition.height * 0.5f) - 150) * yMod, FreeCrystalsAmount.TexturePosition.width * xMod, FreeCrystalsAmount.TexturePosition.height * yMod);
			GetFreeCrystals.ScreenPosition = new Rect(TouchX - cMod + hsWidth - (GetFreeCrystals.TexturePosition.width * xMod * 0.5f), hsHeight - ((GetFreeCrystals.TexturePosition.height * 0.5f) - 110f) * yMod, GetFreeCrystals.TexturePosition.width * xMod, GetFreeCrystals.TexturePosition.height * yMod);
			LikeUs.ScreenPosition = new Rect(TouchX - cMod + hsWidth - (LikeUs.TexturePosition.width * xMod * 0.5f), hsHeight - ((LikeUs.TexturePosition.height * 0.5f) + 150) * yMod, LikeUs.TexturePosition.width * xMod, LikeUs.TexturePosition.height * yMod);
		}
		
		ChallengeCountImg.ScreenPosition = new Rect(sWidth - (30 * xMod) - (ChallengeCountImg.TexturePosition.width * xMod * 0.5f)
			, sHeight - (30 * yMod) - (ChallengeCountImg.TexturePosition.height * yMod * 0.5f)
			, ChallengeCountImg.TexturePosition.width * xMod, ChallengeCountImg.TexturePosition.height * yMod);
		
		// Depends on ChallengeCountImg being placed first: the text ends 10 design pixels left of
		// the icon.
		ChallengeCountText.SetPosition(new Rect(ChallengeCountImg.ScreenPosition.x - ((ChallengeCountText.TotalWidth + 10) * xMod)
			, sHeight - (26 * yMod) - (ChallengeCountText.TotalHeight * yMod * 0.5f)
			, 0, 0));
		
		// The active dot has its own formula: page p starts at hsWidth + (p - lastChapter * 0.5 +
		// 0.5) * 40 * xMod - 12 * xMod. With lastChapter 6, page 0 starts at hsWidth - 112.
		ImgActivePage.ScreenPosition = new Rect(hsWidth - ((lastChapter * 0.5f - activePage - 0.5f) * 40 * xMod) - (12 * xMod), hsHeight + (220f * GUIAtlas.AspectY), 24 * xMod, 26 * yMod);

		ButtonBack.ScreenPosition = new Rect((65 - (ButtonBack.TexturePosition.width * 0.5f)) * xMod, 0.2f, ButtonBack.TexturePosition.width * xMod, ButtonBack.TexturePosition.height * yMod);
		
		// The two title halves sit on either side of the centre, with a 40 design pixel gap
		// between them.
		TitleWelk.ScreenPosition = new Rect(hsWidth - ((TitleWelk.TexturePosition.width + 20) * xMod), 15 * yMod, TitleWelk.TexturePosition.width * xMod, TitleWelk.TexturePosition.height * yMod);
		TitleTower.ScreenPosition = new Rect(hsWidth + (20 * xMod), 15 * yMod, TitleTower.TexturePosition.width * xMod, TitleTower.TexturePosition.height * yMod);
		
		// The cover spans the whole screen, and the Loading text is centred on it.
		LoadingBG.ScreenPosition = new Rect(0, 0, screenWidth, screenHeight);		
		Loading.ScreenPosition = new Rect(hsWidth - (Loading.TexturePosition.width * xMod * 0.5f), hsHeight - (Loading.TexturePosition.height * yMod * 0.5f), Loading.TexturePosition.width * xMod, Loading.TexturePosition.height * yMod);
	}
	
	/// <summary>
	/// Reports the seconds since the last Setup as a tracked event.
	/// </summary>
	public static void Close()
	{
        csGameManager.TrackEvent("Time Logged In Chapter Select", Time.time - TimeStarted, true);
    }

	/// <summary>
	/// The update loop starts here and runs until the component is disabled or destroyed.
	/// </summary>
	private void Awake()
    {
		StartCoroutine(CoroutineUpdate());
	}
	
	private void Start()
	{
		// Only the instance reference is set here; all menu state is static and comes from Setup.
		ChapterSelectInstance = this;
	}
	
	/// <summary>
	/// Runs once per frame after rendering. Once a level load is flagged, LoadLevel is called at
	/// each end of frame for as long as isLoadingLevel stays true.
	/// </summary>
	private IEnumerator CoroutineUpdate()
    {
		while (true)
        {
			yield return new WaitForEndOfFrame();
			
			if (isLoadingLevel) {
				csGameManager.LoadLevel(LevelToLoad);
			} else {
				DoUpdate();
			}
		}
	}
	
	private void DoUpdate()
    {				
		// Escape returns to the start menu and the Menu key skips the frame; both checks run
		// before any input or scroll work.
		if (Input.GetKeyDown(KeyCode.Escape))
        {
			csGameManager.DisplayMenu("StartMenu");
			return;
		}
		
		if (Input.GetKeyDown(KeyCode.Menu))
        {
			return;
		}
		

		// Page spacing for this frame, the same value Redraw calls cMod.
		float currWidth = Screen.width * dMod;
		
		// Holding is cleared before DoClick, so only a drag in this frame sets it.
		// mouseDownLastFrame is updated after DoClick because DoClick compares the two values.
		Holding = false;
		mouseDownThisFrame = Input.GetKey(KeyCode.Mouse0);
		DoClick();
		mouseDownLastFrame = mouseDownThisFrame;

		float scrollDist = 0;

        // scrollDist is the signed distance TouchX still has to move to reach its snap target. For
        // TouchX <= 0 it starts as the distance back to page floor(-TouchX / spacing). With
        // spacing 570, TouchX -700 gives 130, aiming at -570. A left drag more than 10% into a
        // page aims at the next page instead (-440, toward -1140), except on the last page. Within
        // 10% of the next page, a right drag aims at that page too.
        if (HasTouched)
        {
            // This branch covers the gap between chapter 0 and the social page (TouchX = spacing).
            // With spacing 570, TouchX 540 gives 30 and settles at 570, and TouchX 700 gives -130,
            // also aiming at 570. After a left drag, the else-if turns either case negative, so
            // 700 becomes -700 and heads back toward chapter 0. Below 0.9 of a page with no left
            // drag, the positive value pushes TouchX on toward the social page.
            if (TouchX > 0)
            {
                scrollDist = TouchX;
                if (scrollDist > currWidth * 1.1f)
                {
                    scrollDist = (currWidth - scrollDist);
                }

                if (scrollDist > currWidth * 0.9f)
                {
                    scrollDist = (currWidth - scrollDist);
                }
                else if (TouchXAccel > 0)
                {
                    scrollDist = -(currWidth - scrollDist);
                }
            }
            else
            {
                scrollDist = -TouchX % currWidth;

                if (scrollDist > currWidth * 0.1f && TouchXAccel > 0 && TouchX > lastChapter * -currWidth)
                {
                    scrollDist = ((currWidth - scrollDist) * -1);
                }

                if (scrollDist > currWidth * 0.9f && TouchXAccel < 0)
                {
                    scrollDist = ((currWidth - scrollDist) * -1);

                }
            }
        }

        // activeChapter divides by the full screen width rather than the page spacing, and it
        // feeds only the zone lookup below.
        activePage = Mathf.Round(-TouchX / currWidth);
		activeChapter = Mathf.Floor(-TouchX / (float)Screen.width);

		int chapterCount = 0;
		int currZone = 0;
        // activeZone becomes the first zone whose running chapter count exceeds activeChapter.
        // With zones of 4 and 3 chapters, activeChapter 5 picks the second zone; if no zone
        // matches, it stays 0.
        foreach (ZoneData zone in csGameManager.Zones)
        {
			chapterCount += zone.Chapters.Count;
			if ((float)chapterCount > activeChapter)
            {
				currZone = zone.Index;
				break;
			}
		}
		
		activeZone = currZone;

        if (!Holding && HasTouched)
        {
			// Moves 5 * deltaTime of the remaining distance each frame, about 8% at 60 fps. Once
			// less than a pixel remains, it snaps to the nearest multiple of the page spacing.
			TouchX += (scrollDist * Time.deltaTime * 5);
			
			if (Mathf.Abs(scrollDist) < 1) {
				TouchX = Mathf.Round(TouchX / currWidth) * currWidth;
			}
		}

		// Redraws only while dragging or while the snap distance is still changing.
		if (Holding || scrollDist != lastDistance)
			Redraw(Screen.width, Screen.height);
		
		lastDistance = scrollDist;
	}
	
	/// <summary>
	/// Turns mouse input into press, tap and drag actions, flipping y so positions match the
	/// top-down sprite rects. A tap needs press and release inside the same sprite, under 1 s of
	/// holding, with the release within 15 px horizontally of the previous frame's position. A drag
	/// moves TouchX by the per-frame finger movement once held for more than 0.05 s.
	/// </summary>
	public void DoClick()
    {
		float xMousePos = Input.mousePosition.x;
		float yMousePos = Screen.height - Input.mousePosition.y;

		if (!mouseDownLastFrame && mouseDownThisFrame)
        {
			mouseHold = new Vector2(xMousePos, yMousePos);
			mouseDown = new Vector2(xMousePos, yMousePos);

			// From the first press on, DoUpdate is allowed to snap.
			HasTouched = true;
        }

		// After a chapter coroutine sets isTapped, or while a level load is flagged, only the
		// press edge and mouseHold are still tracked.
		if (!isLoadingLevel && !isTapped)
        {			
			//This deals with any taps/clicks
			if ((mouseDownLastFrame && !mouseDownThisFrame))
            {
				mouseUp = new Vector2(xMousePos, yMousePos);
				
				//and if HoldCounter is < 1, you tapped at the location of mouseDown
				if (HoldCounter < 1)
                {
					// Only the card of the current page is tested, and only if it is unlocked.
					// Chapter 6 is tested against GH_BG because it has no container, and it also
					// needs all three GHP flags unless AllLevelsArePlayable is set.
					if (xMousePos - 15 <= mouseHold.x && xMousePos + 15 >= mouseHold.x)
						foreach(ZoneData zone in csGameManager.Zones)
                            foreach(ChapterData c in zone.Chapters)
                                if(!ChapterLocks[c.Index] && c.Index == activePage)
                                {
                                    if(c.Index == 6) //grass hill
                                    {
						                if (GH_BG.ScreenPosition.Contains(mouseDown) &&
							                GH_BG.ScreenPosition.Contains(mouseUp))
						                {
							                if ((csGameManager.AllLevelsArePlayable || (csGameManager.GHP1 && csGameManager.GHP2 && csGameManager.GHP3)))
							                {
								                cIndex = c.Index;
								                zIndex = zone.Index;
								                StartCoroutine("GotoLevelSelect");
							                }
						                }
                                    }
						            else if (ChapterCtnrSprites[c.Index].ScreenPosition.Contains(mouseDown) &&
						                     ChapterCtnrSprites[c.Index].ScreenPosition.Contains(mouseUp))
						            {
								        cIndex = c.Index;
								        zIndex = zone.Index;
								        StartCoroutine("GotoLevelSelect");
						            }
                                }

					// The like button moves with TouchX, so it is under the finger only on the
					// social page; the back button stays fixed on every page.
					if (FacebookLikeButton.ScreenPosition.Contains(mouseDown)) {
						if (FacebookLikeButton.ScreenPosition.Contains(mouseUp)) {
							StartCoroutine("FacebookLikeButtonHit");
						}
					}
					if (ButtonBack.ScreenPosition.Contains(mouseDown)) {
						if (ButtonBack.ScreenPosition.Contains(mouseUp)) {
							StartCoroutine("BackHit");
						}
					}

				}
			}
			
			if (mouseDownLastFrame && mouseDownThisFrame)
            {
				// Dragging makes TouchX follow the finger's movement since the last call, clamped
				// between -(lastChapter + 0.48) and 1.48 page spacings. With spacing 570 and
				// lastChapter 6 that is -3693.6 to 843.6, which is 0.48 of a page past the last
				// chapter and past the social page.
				if (HoldCounter > .05f)
                {
					//too slow! set touchx...
					float currWidth = Screen.width * dMod;
					float prevMove = mouseHold.x - xMousePos;
					
					TouchX -= prevMove;
					
					if (TouchX > currWidth * 1.48f) {
						TouchX = currWidth * 1.48f;
					}
					
					if (TouchX < (((lastChapter + 1) - 0.52f) * currWidth) * -1 ) {
						TouchX = (((lastChapter + 1) - 0.52f) * currWidth) * -1;
					}
					
					if (prevMove > 0) {
						TouchXAccel = 1;
					}else if (prevMove < 0) {
						TouchXAccel = -1;
					}

					
					Holding = true;
				}
				
				// Hold time is counted from the frame after the press, and it resets whenever the
				// button is not down on two frames in a row.
				HoldCounter += Time.deltaTime;
				
			} else {
				HoldCounter = 0f;
				Holding = false;
			}
		}
		
		//recall mouseHold for the next update
		mouseHold = new Vector2(xMousePos, yMousePos);
	}
	

	/// <summary>
	/// Marks chapter 2 or 3 as bought under PlayerPrefs key CHP2 or CHP3, makes it the current
	/// chapter and redisplays the menu by showing NONE and then ChapterSelect. Any other number is
	/// only logged. The animated card is cIndex's, not theChapter's, and chapter 5 skips the
	/// animation.
	/// </summary>
	IEnumerator PurchaseChapter(int theChapter){
		isTapped = true;
		if (cIndex != 5) {
			SelrolinGUIInterpolation.InterpolateGUI(ChapterCtnrSprites[cIndex], SelrolinGUIInterpolation.ModTypes.SCALE, SelrolinGUIInterpolation.InterpolationTypes.SHORTTHUMP, new Vector3(1,0,0), new Vector3(1,0,0), 2);
			SelrolinGUIInterpolation.InterpolateGUI(ChapterLogoSprites[cIndex], SelrolinGUIInterpolation.ModTypes.SCALE, SelrolinGUIInterpolation.InterpolationTypes.SHORTTHUMP, new Vector3(1,0,0), new Vector3(1,0,0), 2);
			SelrolinGUIInterpolation.InterpolateGUI(ChapterNameSprites[cIndex], SelrolinGUIInterpolation.ModTypes.SCALE, SelrolinGUIInterpolation.InterpolationTypes.SHORTTHUMP, new Vector3(1,0,0), new Vector3(1,0,0), 2);
			SelrolinGUIInterpolation.InterpolateGUI(ChapterStarSprites[cIndex], SelrolinGUIInterpolation.ModTypes.SCALE, SelrolinGUIInterpolation.InterpolationTypes.SHORTTHUMP, new Vector3(1,0,0), new Vector3(1,0,0), 2);
		}
		csGameManager.PlaySound(csGameManager.sClick, Vector3.zero);
		
		LoadingBG.Alpha = 0.85f;
		// The 0.4 s wait lets the thump animation and click play before the state changes.
		yield return new WaitForSeconds(0.4f);
		
		switch(theChapter){
		case 2:
			PreviewLabs.PlayerPrefs.SetInt("CHP2", 1);
			csGameManager.CurrentChapter = 2;
			break;
		case 3:
			PreviewLabs.PlayerPrefs.SetInt("CHP3", 1);
			csGameManager.CurrentChapter = 3;
			break;				
		default:
			Debug.Log("Purchasing Unknown Chapter [" + theChapter + "]");
			break;
		}
		
		csGameManager.DisplayMenu("NONE");
		csGameManager.DisplayMenu("ChapterSelect");
	}
	
	/// <summary>
	/// The first use grants 50 crystals, records the claim in the FFBC PlayerPrefs key and in
	/// HasObtainedFreeCrystalsFromFacebook, redisplays the menu so Redraw shows the BeSocial text,
	/// then opens a web page. Later uses only open a different page.
	/// </summary>
	IEnumerator FacebookLikeButtonHit()
    {
		SelrolinGUIInterpolation.InterpolateGUI(FacebookLikeButton, SelrolinGUIInterpolation.ModTypes.SCALE, SelrolinGUIInterpolation.InterpolationTypes.SHORTTHUMP, new Vector3(1,0,0), new Vector3(1,0,0), 2);
		csGameManager.PlaySound(csGameManager.sClick, Vector3.zero);

		yield return new WaitForSeconds(0.4f);
		
		//check if the user has obtained the free crystals for FB already...
		if(csGameManager.HasObtainedFreeCrystalsFromFacebook){
			Application.OpenURL("http://www.studio.example/facebook.php");
		}else{
			//provide the free crystals to the user!
			csGameManager.PlayerCrystalsEarned += 50;
			csGameManager.HasObtainedFreeCrystalsFromFacebook = true;
			
			PreviewLabs.PlayerPrefs.SetInt("FFBC", 1);
			csGameManager.TrackEvent("userLikedUsOnFacebook");
			
			csGameManager.DisplayMenu("NONE");
			csGameManager.DisplayMenu("ChapterSelect");
			
			Application.OpenURL("http://www.studio.example/like.html");
		}
	}
	
	/// <summary>
	/// Animates the back button, plays the click and returns to the start menu after 0.4 s.
	/// </summary>
	IEnumerator BackHit()
    {	
		SelrolinGUIInterpolation.InterpolateGUI(ButtonBack, SelrolinGUIInterpolation.ModTypes.SCALE, SelrolinGUIInterpolation.InterpolationTypes.SHORTTHUMP, new Vector3(1,0,0), new Vector3(1,0,0), 2);
		csGameManager.PlaySound(csGameManager.sClick, Vector3.zero);
		yield return new WaitForSeconds(0.4f);
		
		csGameManager.DisplayMenu("StartMenu");
	}
	
	/// <summary>
	/// Enters the tapped chapter after a 0.4 s animation. Chapters 0 and 6 skip level selection:
	/// they set the current chapter and level 1, show the loading cover and flag isLoadingLevel, so
	/// CoroutineUpdate loads level 1 at the next end of frame. Any other chapter resets
	/// LevelSelect's positions and opens the LevelSelect menu.
	/// </summary>
	IEnumerator GotoLevelSelect()
    {	
		isTapped = true;
		// Chapter 6 has no container, logo or star sprites, so looking them up in the dictionaries
		// would throw.
		if (cIndex != 6) {
			SelrolinGUIInterpolation.InterpolateGUI(ChapterCtnrSprites[cIndex], SelrolinGUIInterpolation.ModTypes.SCALE, SelrolinGUIInterpolation.InterpolationTypes.SHORTTHUMP, new Vector3(1,0,0), new Vector3(1,0,0), 2);
			SelrolinGUIInterpolation.InterpolateGUI(ChapterLogoSprites[cIndex], SelrolinGUIInterpolation.ModTypes.SCALE, SelrolinGUIInterpolation.InterpolationTypes.SHORTTHUMP, new Vector3(1,0,0), new Vector3(1,0,0), 2);
			SelrolinGUIInterpolation.InterpolateGUI(ChapterNameSprites[cIndex], SelrolinGUIInterpolation.ModTypes.SCALE, SelrolinGUIInterpolation.InterpolationTypes.SHORTTHUMP, new Vector3(1,0,0), new Vector3(1,0,0), 2);
			SelrolinGUIInterpolation.InterpolateGUI(ChapterStarSprites[cIndex], SelrolinGUIInterpolation.ModTypes.SCALE, SelrolinGUIInterpolation.InterpolationTypes.SHORTTHUMP, new Vector3(1,0,0), new Vector3(1,0,0), 2);
		}
		csGameManager.PlaySound(csGameManager.sClick, Vector3.zero);
		yield return new WaitForSeconds(0.4f);
		
		if (cIndex == 0) //prologue!
        {
			csGameManager.CurrentZone = 0;
			csGameManager.CurrentChapter = 0; //prologue=0
			csGameManager.CurrentLevel = 1; //the first level of prologue
			// Only the prologue also resets CurrentPrologueLevel.
			csGameManager.CurrentPrologueLevel = 1;
			
			LoadingBG.Alpha = 0.85f;
			Loading.Alpha = 1;
			isLoadingLevel = true;
			
			LevelToLoad = 1;
		} else if (cIndex == 6) {
			csGameManager.CurrentZone = 0;
			csGameManager.CurrentChapter = 6; //grass hill=6
			csGameManager.CurrentLevel = 1;
			
			LoadingBG.Alpha = 0.85f;
			Loading.Alpha = 1;
			isLoadingLevel = true;
			
			LevelToLoad = 1;
		}
        else
        {
            LevelSelect.ResetPositions();
            csGameManager.CurrentZone = 0;
            csGameManager.CurrentChapter = cIndex;
			csGameManager.DisplayMenu("LevelSelect");
		}
	}
	
	/// <summary>
	/// Hides the dark cover and clears ShowingErrorPanel, unless the dialogue was opened as not
	/// skippable.
	/// </summary>
	private void AlertButtonClicked(string text)
    {		
		if (!CannotSkipDialogue) {
			ShowingErrorPanel = false;
			if (LoadingBG != null) {
				LoadingBG.Alpha = 0;
			}
		}
	}

	/// <summary>
	/// Same dismissal rule as AlertButtonClicked, for the cancel path.
	/// </summary>
	private void AlertButtonCanceled()
    {		
		if (!CannotSkipDialogue) {
			ShowingErrorPanel = false;
			if (LoadingBG != null) {
				LoadingBG.Alpha = 0;
			}
		}
	}
	
	/// <summary>
	/// Opens the cover in its skippable form.
	/// </summary>
	public static void ShowPurchaseDialogue(string title, string msg){
		ShowPurchaseDialogue(title, msg, false);
	}
	
	/// <summary>
	/// Replaces LoadingBG with a new full-screen black sprite at 0.85 alpha, appended to the menu
	/// layer after the old one is removed. It records whether the alert callbacks may dismiss it,
	/// and it needs mTitleAtlas and mLoadingLayer from Setup.
	/// </summary>
	public static void ShowPurchaseDialogue(string title, string msg, bool notSkippable){
		ShowingErrorPanel = true;
		
		CannotSkipDialogue = notSkippable;
		
		if(LoadingBG != null){
			SpriteCollection.Remove(mLoadingLayer, LoadingBG);
		}
		
		LoadingBG = null;
		
		if (LoadingBG == null) {
			LoadingBG = new Sprite(mTitleAtlas);
			SpriteCollection.PushBack(mLoadingLayer, LoadingBG);
		}

		LoadingBG.TexturePosition = new Rect(GUIAtlas.TitleAtlas_GRAPHIC_BlackSpace);
		LoadingBG.ScreenPosition = new Rect(0, 0, Screen.width, Screen.height);

        LoadingBG.Alpha = 0.85f;  //black cover
    }

}
