/*
 * Builds and runs a level-select screen as one static set of sprites and labels, plus a
 * MonoBehaviour that handles input every frame. Setup loads the atlases and reads the current zone
 * and chapter from csGameManager. It creates a tile, stars and number for each level, keyed by
 * adjusted index, and returns the sprite layer; it must run before Redraw or the update loop,
 * which read those statics. Each frame CoroutineUpdate calls DoUpdate, which polls the pointer
 * through DoClick, moves the shared scroll offset TouchX, eases it onto a page boundary and calls
 * Redraw to lay everything out from TouchX. A tap on a tile starts GotoLevel, which shows the
 * loading overlay and sets isLoadingLevel so the next pass hands LevelToLoad to
 * csGameManager.LoadLevel.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;

public class LevelSelect : MonoBehaviour
{	
	public static Sprite ButtonBack = null;
	public static Sprite ButtonStore = null;
	public static TextLabel redStoneText;

	public static Sprite ImgActivePage = null;
	public static Sprite Background = null;
	public static Sprite Name = null;
	public static Sprite ChallengeCountImg = null;
	
	public static Sprite TitleWelk = null;
	public static Sprite TitleTower = null;
	public static Sprite Loading = null;
	public static Sprite LoadingBG = null;
	public static Sprite ArrowLeft = null;
	public static Sprite ArrowRight = null;
	
	public static TextLabel ChallengeCountText = null;

	public static TextLabel DescriptionText = null;
	

	/// <summary>
	/// Pointer positions in screen space with y counted from the top: mouseDown is where the
	/// current press began, mouseUp is where it ended, and mouseHold is the position on the
	/// previous frame, used for drag deltas.
	/// </summary>
	protected Vector2 mouseDown = new Vector2();
	protected Vector2 mouseUp = new Vector2();
	protected Vector2 mouseHold = new Vector2();

	/// <summary>
	/// Pointer state on the previous and current frame; comparing the two gives press and release
	/// edges in DoClick.
	/// </summary>
	protected bool mouseDownLastFrame = false;
	protected bool mouseDownThisFrame = false;

	/// <summary>
	/// Set by GotoLevel after its tap animation; while it is true, CoroutineUpdate calls
	/// csGameManager.LoadLevel with LevelToLoad instead of handling input.
	/// </summary>
	public static bool isLoadingLevel = false;
	public static int LevelToLoad = 0;
	
	/// <summary>
	/// Page indices are kept as floats so they mix directly with TouchX arithmetic; a page holds 12
	/// levels, so 30 levels give lastPage = ceil(30/12) - 1 = 2.
	/// </summary>
	public static float activePage = 0f;
	public static float lastPage = 0f;
	
	public static ZoneData Zone = null;
	public static ChapterData Chapter = null;
	
	/// <summary>
	/// Horizontal scroll offset in pixels, added to every tile's x; page n sits at TouchX = -n *
	/// Screen.width. TouchXAccel holds only the sign of the last drag: +1 when the finger moved
	/// left toward later pages, -1 toward earlier ones.
	/// </summary>
	public static float TouchX = 0;
	public static float TouchXAccel = 0;
	
	/// <summary>
	/// Snap distance from the previous frame; Redraw is skipped when it is unchanged and nothing is
	/// held.
	/// </summary>
	public static float lastDistance = 0;

	/// <summary>
	/// Holding is true while a drag is moving TouchX. HoldCounter counts the seconds the pointer
	/// has stayed down and gates both dragging and tap detection. TimeStarted feeds the time
	/// reported by Close.
	/// </summary>
	public static bool Holding = false;
	public static float HoldCounter = 0f;
	public static float TimeStarted = 0f;

	/// <summary>
	/// Per-level sprites keyed by the adjusted index from csGameManager.GetAdjustedIndex, so
	/// Redraw, DoClick and GotoLevel all find a level's parts by the same key. Each level is in
	/// either the unlocked map or the locked map. InactivePageSprites is keyed by page number.
	/// </summary>
	public static Dictionary<int,Sprite> LevelUnlockedSprites;
	public static Dictionary<int,Sprite> LevelLockedSprites;
	public static Dictionary<int,Sprite> LevelStar1Sprites;
	public static Dictionary<int,Sprite> LevelStar2Sprites;
	public static Dictionary<int,Sprite> LevelStar3Sprites;
	public static Dictionary<int,Sprite> LevelPageSprites;
	public static Dictionary<int, TextLabel> LevelTextSprites;
	public static Dictionary<int,Sprite> InactivePageSprites;
	
	/// <summary>
	/// Level index and adjusted index of the tapped tile, handed from DoClick to GotoLevel.
	/// </summary>
	protected int lIndex;
	protected int aIndex;
	
	/// <summary>
	/// Set by GotoLevel so further level taps are ignored while the selection plays out.
	/// </summary>
	protected bool isTapped = false;

	/// <summary>
	/// Creates every sprite and label on a fresh layer, moves the scroll state to the page of the
	/// current level and lays out once, then returns the layer index. The dictionaries are replaced
	/// rather than cleared, so each call starts from empty maps.
	/// </summary>
	public static int Setup()
	{
		int SCplaneLayer = SpriteCollection.AddLayer();
		Material bgMat = Resources.Load("GUI/Materials/Backgrounds/mStoreBG") as Material;
		Material mat = Resources.Load("GUI/Materials/Generic/mChapterAtlas") as Material;
		Material matNum = Resources.Load("GUI/Materials/"+csGameManager.CurrentLanguage+"/mTitleAtlas_"+csGameManager.CurrentLanguage) as Material;
		Material matChapTitle = Resources.Load("GUI/Materials/"+csGameManager.CurrentLanguage+"/mLiteAtlas_"+csGameManager.CurrentLanguage) as Material;

		LevelPageSprites = new Dictionary<int,Sprite>();		
		LevelUnlockedSprites = new Dictionary<int,Sprite>();
		LevelLockedSprites = new Dictionary<int,Sprite>();
		LevelStar1Sprites = new Dictionary<int, Sprite>();
		LevelStar2Sprites = new Dictionary<int, Sprite>();
		LevelStar3Sprites = new Dictionary<int, Sprite>();
		LevelTextSprites = new Dictionary<int, TextLabel>();
		InactivePageSprites = new Dictionary<int,Sprite>();
		
		// Zone and chapter are read once here; Redraw and DoClick walk Chapter.Levels, so they
		// match the sprites only while these stay unchanged.
		Zone = csGameManager.Zones[csGameManager.CurrentZone];
		Chapter = Zone.Chapters[csGameManager.CurrentChapter];
		
		lastPage = Mathf.Ceil( (float) Chapter.Levels.Count / 12f ) - 1f;
		
		Background = new Sprite(bgMat);
		SpriteCollection.PushBack(SCplaneLayer,Background);
		Background.TexturePosition = new Rect(0,0,1024,1024);
		
		ArrowRight = new Sprite(mat);
		SpriteCollection.PushBack(SCplaneLayer,ArrowRight);
		ArrowRight.TexturePosition = GUIAtlas.ChapterAtlas_GRAPHIC_ArrowRight;
		
		ArrowLeft = new Sprite(mat);
		SpriteCollection.PushBack(SCplaneLayer,ArrowLeft);
		ArrowLeft.TexturePosition = GUIAtlas.ChapterAtlas_GRAPHIC_ArrowLeft;
		
		// Chapter index 4 takes its title from the other language atlas; both atlases use the
		// chapter's guiTextRect.
		if(Chapter.Index == 4)
			Name = new Sprite(matChapTitle);
		else
			Name = new Sprite(matNum);
		SpriteCollection.PushBack(SCplaneLayer,Name);
		Name.TexturePosition = Chapter.guiTextRect;
		
		int totalStars = 0;		
		
		foreach(LevelData level in Chapter.Levels)
		{
			// Key for every map. Dictionary.Add throws on a repeated key, so adjusted indices must
			// be distinct within a chapter.
			int adjustedIndex = csGameManager.GetAdjustedIndex(level.Index+1);
			
			// A tile counts as playable when all levels are forced playable, when it is the first
			// adjusted slot, or when its save data has an A value above zero.
			bool draw = false;
			if(csGameManager.AllLevelsArePlayable)
				draw = true;
			
			if(level.Index < 132)
			{
				if(adjustedIndex == 0)
					draw = true;
				if(csGameManager.LevelData.ContainsKey("L"+level.Index) && csGameManager.LevelData["L"+level.Index]["A"] > 0)
					draw = true;
			}
			else
			{
				// Levels from index 132 on are bonus levels opened by achievement count in steps
				// of 25: index 132 needs 25 achievements and index 133 needs 50.
				int achievementCount = csGameManager.GetAchievementCount();
				if(achievementCount >= (level.Index - 131) * 25)
					draw = true;
			}
			
			if(draw)
			{
				int levelNumber = level.Index + 1;
				if(level.Index < 132)
				{
					// Regular tiles get three stars, lit blue when the A value reaches 1, 2 and 3.
					// For example, A = 2 gives two blue stars and one dark star and adds 2 to
					// totalStars. Locked levels add nothing, while the denominator below counts
					// three for every level.
					Sprite img = new Sprite(mat);
					SpriteCollection.PushBack(SCplaneLayer,img);
					img.TexturePosition = GUIAtlas.ChapterAtlas_GRAPHIC_LevelSquareButton;
					LevelUnlockedSprites.Add(adjustedIndex, img);
					
					Sprite star1 = new Sprite(mat);
					SpriteCollection.PushBack(SCplaneLayer,star1);
					if(csGameManager.LevelData["L"+levelNumber]["A"] >= 1)
					{
						star1.TexturePosition = GUIAtlas.ChapterAtlas_GRAPHIC_SmallStarBlue;
						totalStars++;
					}
					else
						star1.TexturePosition = GUIAtlas.ChapterAtlas_GRAPHIC_SmallStarDark;
					LevelStar1Sprites.Add(adjustedIndex,star1);
					
					Sprite star2 = new Sprite(mat);
					SpriteCollection.PushBack(SCplaneLayer,star2);
					if(csGameManager.LevelData["L"+levelNumber]["A"] >= 2)
					{
						star2.TexturePosition = GUIAtlas.ChapterAtlas_GRAPHIC_SmallStarBlue;
						totalStars++;
					}
					else
						star2.TexturePosition = GUIAtlas.ChapterAtlas_GRAPHIC_SmallStarDark;
					LevelStar2Sprites.Add(adjustedIndex,star2);
					
					Sprite star3 = new Sprite(mat);
					SpriteCollection.PushBack(SCplaneLayer,star3);
					if(csGameManager.LevelData["L"+levelNumber]["A"] >= 3)
					{
						star3.TexturePosition = GUIAtlas.ChapterAtlas_GRAPHIC_SmallStarBlue;
						totalStars++;
					}
					else
						star3.TexturePosition = GUIAtlas.ChapterAtlas_GRAPHIC_SmallStarDark;						
					LevelStar3Sprites.Add(adjustedIndex,star3);
				}
				else
				{
					// Bonus tiles use the bonus icon and get a single crystal, only when A is
					// above zero. It is stored in LevelStar1Sprites so Redraw finds it under the
					// same key.
					Sprite img = new Sprite(mat);
					SpriteCollection.PushBack(SCplaneLayer,img);
					img.TexturePosition = GUIAtlas.ChapterAtlas_GRAPHIC_BonusLevelIcons;
					LevelUnlockedSprites.Add(adjustedIndex, img);
					
					if(csGameManager.LevelData["L"+levelNumber]["A"] > 0)
					{
						Sprite crystal = new Sprite(mat);
						SpriteCollection.PushBack(SCplaneLayer,crystal);
						crystal.TexturePosition = GUIAtlas.ChapterAtlas_GRAPHIC_MediumRedCrystal;
						crystal.Scale = 1.25f;
						LevelStar1Sprites.Add(adjustedIndex,crystal);
					}
				}
				
				// The label shows the adjusted slot plus one, not the level index, so the
				// numbering follows grid order.
				TextLabel numberText = new TextLabel(SCplaneLayer,matNum,GUIAtlas.TitleAtlas_NUMBERS_WhiteStroke);
				numberText.SetText(""+(adjustedIndex+1));
				
				LevelTextSprites.Add(adjustedIndex,numberText);
			}
			else
			{
				// Locked levels get only the locked tile, with no stars or number, so later
				// lookups check ContainsKey.
				Sprite img = new Sprite(mat);
				SpriteCollection.PushBack(SCplaneLayer,img);
				img.TexturePosition = GUIAtlas.ChapterAtlas_GRAPHIC_LevelLockedSquareButton;
				LevelLockedSprites.Add(adjustedIndex,img);
			}
		}

		ChallengeCountImg = new Sprite(mat);
		SpriteCollection.PushBack(SCplaneLayer,ChallengeCountImg);
		ChallengeCountImg.TexturePosition = GUIAtlas.ChapterAtlas_GRAPHIC_MediumBlueStar;
		
		DescriptionText = new TextLabel(SCplaneLayer,matNum, GUIAtlas.TitleAtlas_NUMBERS_Grey);
		// Chapter index 5 shows achievement progress instead of stars. The description gives how
		// many achievements remain to the next multiple of 25; for example, 60 achievements give
		// 25 - 10 = 15.
		if(Chapter.Index == 5)
		{
			int amt = 25 - (csGameManager.GetAchievementCount()%25);
			if(amt == 0)
				amt = 25;
			DescriptionText.SetText(amt+"S N");			
			ChallengeCountText = new TextLabel(SCplaneLayer,matNum, GUIAtlas.TitleAtlas_NUMBERS_WhiteStroke);
			ChallengeCountText.Kerning = -2;
			ChallengeCountText.SetText(csGameManager.GetAchievementCount()+"/"+396);
		}
		else
		{
			ChallengeCountText = new TextLabel(SCplaneLayer,matNum, GUIAtlas.TitleAtlas_NUMBERS_WhiteStroke);
			ChallengeCountText.Kerning = -2;
			// Star total over three per level in the chapter, for example 20/36 for twelve levels.
			ChallengeCountText.SetText(totalStars+"/" + (Chapter.Levels.Count * 3));
		}
		
		redStoneText = new TextLabel(SCplaneLayer, matNum, GUIAtlas.TitleAtlas_NUMBERS_WhiteStroke);
		redStoneText.Kerning = -2;
		redStoneText.SetText("Stone1234");
		
		// Page dots and the light active dot exist only when there is more than one page; Redraw
		// checks lastPage the same way before touching them.
		if(lastPage > 0)
		{
			for(int i2 = 0; i2 <= lastPage; i2++)
			{
				Sprite img = new Sprite(matNum);
				SpriteCollection.PushBack(SCplaneLayer,img);
				img.TexturePosition = GUIAtlas.TitleAtlas_GRAPHIC_PageDotBlack;
				InactivePageSprites.Add(i2,img);
			}
			
			ImgActivePage = new Sprite(matNum);
			SpriteCollection.PushBack(SCplaneLayer,ImgActivePage);
			ImgActivePage.TexturePosition = GUIAtlas.TitleAtlas_GRAPHIC_PageDotLight;
		}
		
		ButtonBack = new Sprite(matNum);
		SpriteCollection.PushBack(SCplaneLayer,ButtonBack);
		ButtonBack.TexturePosition = GUIAtlas.TitleAtlas_GRAPHIC_BackButton;
		
		ButtonStore = new Sprite(matNum);
		SpriteCollection.PushBack(SCplaneLayer,ButtonStore);
		ButtonStore.TexturePosition = GUIAtlas.TitleAtlas_GRAPHIC_BackButton;
		
		TitleWelk = new Sprite(matNum);
		SpriteCollection.PushBack(SCplaneLayer,TitleWelk);
		TitleWelk.TexturePosition = GUIAtlas.TitleAtlas_TEXT_WelkTitle;
		
		TitleTower = new Sprite(matNum);
		SpriteCollection.PushBack(SCplaneLayer,TitleTower);
		TitleTower.TexturePosition = GUIAtlas.TitleAtlas_TEXT_TowerTitle;
		
		// The loading overlay starts fully transparent; GotoLevel raises its alpha when a level is
		// chosen.
		LoadingBG = new Sprite(matNum);
		SpriteCollection.PushBack(SCplaneLayer,LoadingBG);
		LoadingBG.TexturePosition = GUIAtlas.TitleAtlas_GRAPHIC_BlackSpace;
		LoadingBG.Alpha = 0f;
		
		Loading = new Sprite(matNum);
		SpriteCollection.PushBack(SCplaneLayer,Loading);
		Loading.TexturePosition = GUIAtlas.TitleAtlas_TEXT_WhiteStrokedLoading;
		Loading.Alpha = 0f;
		
        lastDistance = 0;
		HoldCounter = 0;
		
		// Scroll and load state are static, so they are reset here on each visit.
		isLoadingLevel = false;
		LevelToLoad = 1;
        int iAdjusted = csGameManager.GetAdjustedIndex();
		

		// Opens on the page holding the adjusted index that GetAdjustedIndex returns with no
		// argument: index 17 gives floor(17/12) = 1 and TouchX = -Screen.width.
		activePage = Mathf.Floor( (float)iAdjusted / 12f );
		if(activePage < 0)
		activePage = 0;
		TouchX = activePage * -Screen.width;		
		TimeStarted = Time.time;	
		
		TouchXAccel = 0;
		
		Holding = false;
		
		Redraw(Screen.width, Screen.height);
		
		return SCplaneLayer;
	}
	
	public static void ResetPositions()
	{
		csGameManager.CurrentLevel = 0;
	}

	/// <summary>
	/// Lays out every sprite for the given screen size. Level tiles are placed in unscaled design
	/// units and shifted by TouchX, so calling this after TouchX changes scrolls the grid.
	/// </summary>
	public static void Redraw(int screenWidth, int screenHeight)
	{

		float width = (float) screenWidth;
		float height = (float) screenHeight;
		
		float centerX = width * 0.5f;
		float centerY = height * 0.5f;
		
		float aspectX = GUIAtlas.AspectMod.x;
		float aspectY = GUIAtlas.AspectMod.y;
		
		// A grid of 4 columns by 3 rows, 12 tiles per page, on a pitch of 141 by 112 units.
		float buttonWidth = 4;
		float buttonHeight = 3;
		
		
		Background.ScreenPosition = new Rect(0, 0, screenWidth,screenHeight);		
		LoadingBG.ScreenPosition = new Rect(0,0,screenWidth,screenHeight);
		Loading.ScreenPosition = new Rect(
			centerX - Loading.TexturePosition.width * GUIAtlas.AspectMod.x * 0.5f,
			centerY - Loading.TexturePosition.height * GUIAtlas.AspectMod.y * 0.5f,
			Loading.TexturePosition.width * GUIAtlas.AspectMod.x,
			Loading.TexturePosition.height * GUIAtlas.AspectMod.y
		);
		
		// The title is centred horizontally and raised 165 units above the screen centre.
		Name.ScreenPosition = new Rect(
			centerX - Name.TexturePosition.width * GUIAtlas.AspectMod.x * 0.5f,
			(centerY) - (115f + 50f) * GUIAtlas.AspectY - Name.TexturePosition.height * GUIAtlas.AspectMod.y * 0.5f,
			Name.TexturePosition.width * GUIAtlas.AspectMod.x,
			Name.TexturePosition.height * GUIAtlas.AspectMod.y
		);
		
		// The counter icon sits 30 units in from the bottom-right corner. The counter text is
		// placed to its left by the text's own width plus 10, so it grows leftward.
		ChallengeCountImg.ScreenPosition = new Rect(
			width - 30f * GUIAtlas.AspectMod.x - ChallengeCountImg.TexturePosition.width * GUIAtlas.AspectMod.x * 0.5f,
			height - 30f * GUIAtlas.AspectMod.y - ChallengeCountImg.TexturePosition.height * GUIAtlas.AspectMod.y * 0.5f,
			ChallengeCountImg.TexturePosition.width * GUIAtlas.AspectMod.x,
			ChallengeCountImg.TexturePosition.height * GUIAtlas.AspectMod.y
		);
		
		ChallengeCountText.SetPosition(new Rect(
			(ChallengeCountImg.ScreenPosition.x) - (ChallengeCountText.TotalWidth + 10f) * GUIAtlas.AspectMod.x,
			height - 26f * GUIAtlas.AspectMod.y - ChallengeCountText.TotalHeight * GUIAtlas.AspectMod.y * 0.5f,
			0, 0
		));
		
		redStoneText.SetPosition(new Rect(
		        0,
		        height - 30f * GUIAtlas.AspectMod.y - ChallengeCountImg.TexturePosition.height * GUIAtlas.AspectMod.y * 0.5f,
			0, 0
			
		));
		
		
		if(Chapter.Index == 5)
		{
			DescriptionText.SetPosition(new Rect(
				centerX - (DescriptionText.TotalWidth - 10f) * 0.5f * GUIAtlas.AspectMod.x,
				height - 65f * GUIAtlas.AspectY - DescriptionText.TotalHeight * GUIAtlas.AspectMod.y * 0.5f,
				0, 0
			));
		}
		
		// The store button is flush with the right edge and sized from the back button's texture.
		ButtonBack.ScreenPosition = new Rect((65f - ButtonBack.TexturePosition.width * 0.5f) * aspectX, 0.5f, ButtonBack.TexturePosition.width * aspectX, ButtonBack.TexturePosition.height * aspectY);
		ButtonStore.ScreenPosition = new Rect(width - ButtonBack.TexturePosition.width * aspectX, 0.5f, ButtonBack.TexturePosition.width * aspectX, ButtonBack.TexturePosition.height * aspectY);
		
		// The two title parts sit 20 units either side of the centre line: the first ends there
		// and the second starts there.
		TitleWelk.ScreenPosition = new Rect(centerX - (TitleWelk.TexturePosition.width + 20f) * aspectX, 15f * aspectY, TitleWelk.TexturePosition.width * aspectX, TitleWelk.TexturePosition.height * aspectY);
		TitleTower.ScreenPosition = new Rect(centerX + 20f * aspectX, 15f * aspectY, TitleTower.TexturePosition.width * aspectX, TitleTower.TexturePosition.height * aspectY);		
		
		foreach(LevelData lvl in Chapter.Levels)
		{
			Vector2 pos = new Vector2();
            int iA = csGameManager.GetAdjustedIndex(lvl.Index + 1);
			
			// Page = floor(iA/12), column = iA % 4, row = floor((iA % 12)/4). For iA = 13 that is
			// page 1, column 1, row 0, so x is one design screen width, plus half of one, plus
			// 141, minus 53, minus 211.5. Multiplying by AspectMod.x turns the page term back into
			// whole screen widths, which TouchX cancels for the active page.
			pos.x = ((width/aspectX) * Mathf.Floor(iA/(buttonWidth * buttonHeight))) +
					((width/aspectX) * 0.5f) /* half width */ +
					(iA % buttonWidth) * 141
					- 53 /* cell half width */
					- ((buttonWidth - 1) * 0.5f) * 141 /* Center Offset */;
					
			// Rows are offset by 1.5 rows from the middle, so row 0 sits 168 units above it before
			// the extra 50 unit drop.
			pos.y = ((height/aspectY) * 0.5f)
					+ 50f + ((Mathf.Floor((iA % (buttonWidth*buttonHeight))/buttonWidth) - (buttonHeight * 0.5f) ) * 112);		
			
			if(LevelUnlockedSprites.ContainsKey(iA))
			{
				LevelUnlockedSprites[iA].ScreenPosition = new Rect( 
					TouchX + pos.x * GUIAtlas.AspectMod.x, pos.y * GUIAtlas.AspectMod.y,
					106*GUIAtlas.AspectMod.x,
					105*GUIAtlas.AspectMod.y
				);
			}
			
			if(LevelLockedSprites.ContainsKey(iA))
			{
				LevelLockedSprites[iA].ScreenPosition = new Rect( 
					TouchX + pos.x * GUIAtlas.AspectMod.x, pos.y * GUIAtlas.AspectMod.y,
					106*GUIAtlas.AspectMod.x,
					105*GUIAtlas.AspectMod.y
				);
			}
			// Regular tiles carry three stars centred on x offsets 29, 51 and 73, with the number
			// near the top. Bonus tiles carry one crystal lower down and the number at 33 units.
			if(lvl.Index < 132)
			{
				if(LevelStar1Sprites.ContainsKey(iA))
				{
					LevelStar1Sprites[iA].ScreenPosition = new Rect( 
						TouchX + (pos.x + 29f - GUIAtlas.ChapterAtlas_GRAPHIC_SmallStarBlue.width * 0.5f) * GUIAtlas.AspectMod.x, (pos.y + 61f) * GUIAtlas.AspectMod.y,
						21*GUIAtlas.AspectMod.x,
						20*GUIAtlas.AspectMod.y
					);
				}
				
				if(LevelStar2Sprites.ContainsKey(iA))
				{
					LevelStar2Sprites[iA].ScreenPosition = new Rect( 
						TouchX + (pos.x + 51f - GUIAtlas.ChapterAtlas_GRAPHIC_SmallStarBlue.width * 0.5f) * GUIAtlas.AspectMod.x, (pos.y + 61f) * GUIAtlas.AspectMod.y,
						21*GUIAtlas.AspectMod.x,
						20*GUIAtlas.AspectMod.y
					);
				}
				
				if(LevelStar3Sprites.ContainsKey(iA))
				{
					LevelStar3Sprites[iA].ScreenPosition = new Rect( 
						TouchX + (pos.x + 73f - GUIAtlas.ChapterAtlas_GRAPHIC_SmallStarBlue.width * 0.5f) * GUIAtlas.AspectMod.x, (pos.y + 61f) * GUIAtlas.AspectMod.y,
						21*GUIAtlas.AspectMod.x,
						20*GUIAtlas.AspectMod.y
					);
				}
				
				if(LevelTextSprites.ContainsKey(iA))
				{
					LevelTextSprites[iA].SetPosition(new Rect( 
						TouchX + (pos.x + 48f - LevelTextSprites[iA].TotalWidth*0.5f + 4)* GUIAtlas.AspectMod.x, (pos.y + 9f + 1f) * GUIAtlas.AspectMod.y,
						0,
						0
					));
				}
			}
			else
			{
				if(LevelStar1Sprites.ContainsKey(iA))
				{
					LevelStar1Sprites[iA].ScreenPosition = new Rect( 
						TouchX + (pos.x + 55f - GUIAtlas.ChapterAtlas_GRAPHIC_SmallStarBlue.width * 0.5f) * GUIAtlas.AspectMod.x, (pos.y + 97f - GUIAtlas.ChapterAtlas_GRAPHIC_SmallStarBlue.height * 0.5f) * GUIAtlas.AspectMod.y,
						GUIAtlas.ChapterAtlas_GRAPHIC_SmallStarBlue.width*GUIAtlas.AspectMod.x,
						GUIAtlas.ChapterAtlas_GRAPHIC_SmallStarBlue.height*GUIAtlas.AspectMod.y
					);
				}
				
				if(LevelTextSprites.ContainsKey(iA))
				{
					LevelTextSprites[iA].SetPosition(new Rect( 
						TouchX + (pos.x + 48f - LevelTextSprites[iA].TotalWidth*0.5f + 4)* GUIAtlas.AspectMod.x, (pos.y + 33f) * GUIAtlas.AspectMod.y,
						0,
						0
					));
				}
			}
			
			
		}
		
		
		
		// Page dots are laid out only for chapters other than index 5. The active dot is offset by
		// activePage: with lastPage = 2 and page 0, it sits 40 units left of centre, moved a
		// further 12 left by half its width.
		if(lastPage > 0f)
		{
			if(csGameManager.Zones[csGameManager.CurrentZone].Chapters[csGameManager.CurrentChapter].Index != 5)
			{
				for( int i2 = 0; i2 <= lastPage; i2++ )
				{
					InactivePageSprites[i2].ScreenPosition = new Rect(
						centerX - (i2 - (lastPage* 0.5f)) *40* GUIAtlas.AspectMod.x - 12f*GUIAtlas.AspectMod.x, centerY + 220f*GUIAtlas.AspectY,
						24f * GUIAtlas.AspectMod.x,
						24f * GUIAtlas.AspectMod.y
					);
				}
				
				ImgActivePage.ScreenPosition = new Rect(
					centerX - (((lastPage* 0.5f) - activePage)*40) * GUIAtlas.AspectMod.x - 12f*GUIAtlas.AspectMod.x, centerY + 220f*GUIAtlas.AspectY,
					24f * GUIAtlas.AspectMod.x,
					26f * GUIAtlas.AspectMod.y
				);
			}
			
			// Each arrow shows only when there is a page in its direction; otherwise it collapses
			// to an empty rect at the origin, which no tap point falls inside.
			if(activePage > 0f)
				ArrowLeft.ScreenPosition = new Rect( 
					40 * GUIAtlas.AspectMod.x, centerY + 25f*GUIAtlas.AspectY,
					ArrowLeft.TexturePosition.width * GUIAtlas.AspectMod.x, 
					ArrowLeft.TexturePosition.height * GUIAtlas.AspectMod.y
				);
			else
				ArrowLeft.ScreenPosition = new Rect(0,0,0,0);
				
			if(activePage < lastPage)
				ArrowRight.ScreenPosition = new Rect( 
					screenWidth - 80 * GUIAtlas.AspectMod.x, centerY + 25f*GUIAtlas.AspectY,
					ArrowRight.TexturePosition.width * GUIAtlas.AspectMod.x, 
					ArrowRight.TexturePosition.height * GUIAtlas.AspectMod.y
				);
			else
				ArrowRight.ScreenPosition = new Rect(0,0,0,0);
		}
		
	}
	
	/// <summary>
	/// True while LeftHit or RightHit is moving TouchX; until it clears, DoClick skips dragging and
	/// DoUpdate skips easing.
	/// </summary>
	protected bool Shifting = false;
	
	/// <summary>
	/// Reports the seconds spent on this screen since the last Setup.
	/// </summary>
	public static void Close()
	{
		csGameManager.TrackEvent("Time Logged In Level Select", (Time.time - TimeStarted), true);
    }
	
	/// <summary>
	/// The update loop starts in Awake, so input polling begins before Start launches the arrow
	/// animation.
	/// </summary>
	void Awake()
	{
		StartCoroutine(CoroutineUpdate());
	}
	
	void Start()
	{
		StartCoroutine(ArrowBounceLoop());
	}	
	
	/// <summary>
	/// Runs once per frame after rendering. Once isLoadingLevel is set, input is no longer handled
	/// and LoadLevel is called with LevelToLoad on each pass.
	/// </summary>
	private IEnumerator CoroutineUpdate()
	{	
		while (true)
		{
			yield return new WaitForEndOfFrame();
			if (isLoadingLevel)
			{
				csGameManager.LoadLevel(LevelToLoad);
			}
			else
			{
				DoUpdate();
			}
		}
	}
	
	private void DoUpdate()
	{
		// Escape, which also carries the Android back key in Unity, returns to chapter select.
		if (Input.GetKeyDown(KeyCode.Escape))
		{
            csGameManager.DisplayMenu("ChapterSelect");
			return;
		}
		if (Input.GetKeyDown(KeyCode.Menu))
		{
			return;
		}

		float width =UnityEngine.Screen.width;
		float shift = 0;
		
		if(shift != 0)
		{
			TouchX -= shift;
			if(TouchX > (width * 0.48f ))
				TouchX = (width * 0.48f );

			if( TouchX < ( (lastPage + 1f - 0.52f) * width * -1) )
				TouchX = ( (lastPage + 1f - 0.52f) * width * -1);
				
			
			if(shift > 0)
				TouchXAccel = 1;
			else if(shift < 0)				
			    TouchXAccel = -1;
			
			Holding = true;
		}
		else
		{
			// Input goes through DoClick, which may set Holding again and move TouchX. The current
			// pointer state is stored afterwards so the next frame can see press and release
			// edges.
			Holding = false;
			mouseDownThisFrame = Input.GetKey(KeyCode.Mouse0);
				
			DoClick();
			
			mouseDownLastFrame = mouseDownThisFrame;
		}
		
		// Snap distance is how far TouchX is past the page boundary behind it. With width 1000 and
		// TouchX = -1300 it is 300. If the last drag went forward and it exceeds 20% of a page, it
		// becomes -700 and TouchX eases on to -2000; otherwise TouchX eases back to -1000. A
		// backward drag snaps forward only above 80%. Positive overscroll gives a negative
		// remainder, pulling TouchX back to 0.
		float snapDistance = ((-TouchX)%width);
		
		// The extra bound keeps a forward drag at or past the last page from flipping the
		// distance, so overscroll there pulls back instead.
		if(snapDistance > 0.2f * width && TouchXAccel > 0 && TouchX > (lastPage*-width) )
			snapDistance = (width - snapDistance) * -1;
		else if(snapDistance > 0.8f*width && TouchXAccel < 0)
			snapDistance = (width - snapDistance) * -1;
		
		activePage = Mathf.Round(Mathf.Abs(TouchX)/width);

		// Easing runs only when neither a drag nor an arrow shift owns TouchX. It closes about
		// five times the gap per second and rounds onto the boundary once within one pixel.
		if(Holding == false && Shifting == false)
		{
			TouchX += snapDistance * Time.deltaTime * 5;
			if(Mathf.Abs(snapDistance) < 1 )
				TouchX = Mathf.Round(TouchX/width) * width;
		}
		
		// Layout is redone only while dragging or while the snap is still moving.
		if(Holding || snapDistance != lastDistance)
			Redraw(Screen.width,Screen.height);
		
		lastDistance = snapDistance;
	}
	
	/// <summary>
	/// Reads the pointer once per frame: press and release edges start and end a press. A release
	/// inside the same tile, button or arrow the press began in counts as a tap, and a held pointer
	/// drags TouchX. y is flipped because Input.mousePosition counts from the bottom while the
	/// sprite rects count from the top.
	/// </summary>
	public void DoClick()
	{

		float x = Input.mousePosition.x;
		float y = UnityEngine.Screen.height - Input.mousePosition.y;
		if(mouseDownLastFrame == false && mouseDownThisFrame == true)
		{
			mouseHold = new Vector2(x,y);
			mouseDown = new Vector2(x,y);
		}
		
		if(mouseDownLastFrame == true && mouseDownThisFrame == false)
		{
			mouseUp = new Vector2(x,y);
			
			if(!isLoadingLevel && !isTapped)
			{
				// HoldCounter is not yet cleared on the release frame, so a level tap needs either
				// no horizontal movement since the last frame or a press shorter than one second.
				if(x == mouseHold.x || HoldCounter < 1 )
	            {
	                int iAdjusted;
	                foreach(LevelData lvl in Chapter.Levels)
	                {
	                        
	                    iAdjusted = csGameManager.GetAdjustedIndex(lvl.Index+1);					
	                    
	                    if(LevelUnlockedSprites.ContainsKey(iAdjusted))
	                    {
	                        // Both ends of the press must fall inside the tile, so a drag that
	                        // starts or ends elsewhere does not open a level.
	                        if(( LevelUnlockedSprites[iAdjusted].ScreenPosition.Contains(mouseDown) &&	LevelUnlockedSprites[iAdjusted].ScreenPosition.Contains(mouseUp) ))
	                        {
	                            Debug.Log("level.Index: " + lvl.Index);
	                            lIndex = lvl.Index;
	                            aIndex = iAdjusted;
	                            StartCoroutine("GotoLevel");
	                        }
	                    }
	                }
	            
}				
			}
			
			
			
			if(ButtonBack.ScreenPosition.Contains(mouseDown) && ButtonBack.ScreenPosition.Contains(mouseUp))
			{
				StartCoroutine("BackHit");
			}
			
			if(ButtonStore.ScreenPosition.Contains(mouseDown) && ButtonStore.ScreenPosition.Contains(mouseUp))
			{
				StartCoroutine("StoreHit");
			}
			
			if(ArrowLeft.ScreenPosition.Contains(mouseDown) && ArrowLeft.ScreenPosition.Contains(mouseUp))
			{
				StartCoroutine("LeftHit");
			}
			if(ArrowRight.ScreenPosition.Contains(mouseDown) && ArrowRight.ScreenPosition.Contains(mouseUp))
			{
				StartCoroutine("RightHit");
			}
		}
		
		// Dragging starts after 0.05 seconds held and moves TouchX by the pointer's horizontal
		// change since the last frame. TouchX is clamped to 48% of a page of overscroll at either
		// end, and arrow shifts block the drag.
		if(mouseDownLastFrame == true && mouseDownThisFrame == true && !Shifting)
		{
			if(HoldCounter > 0.05f)
			{
				float width =UnityEngine.Screen.width;
				float shift = mouseHold.x - x;
				TouchX -= shift;
				
				if(TouchX > (width * 0.48f ))
					TouchX = (width * 0.48f );
				if( TouchX < ( (lastPage + 1f - 0.52f) * width * -1 ))
					TouchX = ( (lastPage + 1f - 0.52f) * width * -1 );
					
				
				// shift > 0 means the pointer moved left, so TouchX falls toward later pages and
				// the snap favours moving forward.
				if(shift > 0)
					TouchXAccel = 1;
				else if(shift < 0)				
				    TouchXAccel = -1;
				
				Holding = true;
			}
			HoldCounter += Time.deltaTime;
		}
		else
		{
			// Any frame without a continuing press clears the hold time and ends the drag.
			HoldCounter = 0;
			Holding = false;
		}
		
		// Stored every frame so the next drag delta is measured from this position.
		mouseHold = new Vector2(x,y);
	}
	
	/// <summary>
	/// Scrolls toward earlier pages by moving TouchX right at a speed that starts at 800 pixels per
	/// second and grows 5% each frame. It stops once 95% of the screen width is covered, and the
	/// easing in DoUpdate then finishes the move.
	/// </summary>
	IEnumerator LeftHit()
	{
		Debug.Log("Shifting Left");
		Shifting = true;

		float Total = 0;
		float spd = 800;
		
		float shiftLength = (Screen.width * 0.95f);
		
		while(Shifting)
		{
			spd *= 1.05f;
			float amt = Time.deltaTime * spd;
			
			TouchX += amt;
			Total += amt;
			
			if(Total > shiftLength)
				Shifting = false;
				
			yield return null;
		}
		Debug.Log("Shift Left Complete");
	}
	
	/// <summary>
	/// Mirrors LeftHit toward later pages, but runs for a full screen width before stopping.
	/// </summary>
	IEnumerator RightHit()
	{
		Debug.Log("Shifting Right");
		Shifting = true;
		
		float Total = 0;
		float spd = 800;		
		
		float shiftLength = (Screen.width);
		
		while(Shifting)
		{
			spd *= 1.05f;
			
			float amt = Time.deltaTime * spd;
			
			TouchX -= amt;
			Total += amt;
			
			if(Total > shiftLength)
				Shifting = false;
			
			yield return null;
		}
		Debug.Log("Shift Right Complete");
	}
	
	/// <summary>
	/// Plays the button pulse and click sound, then waits 0.4 seconds so they can be seen before
	/// the menu changes.
	/// </summary>
	IEnumerator BackHit()
	{
		SelrolinGUIInterpolation.InterpolateGUI(ButtonBack,SelrolinGUIInterpolation.ModTypes.SCALE,SelrolinGUIInterpolation.InterpolationTypes.SHORTTHUMP, new Vector3(1,0,0),new Vector3(1,0,0),2);
		csGameManager.PlaySound(csGameManager.sClick, Vector3.zero);
		yield return new WaitForSeconds(0.4f);
        csGameManager.DisplayMenu("ChapterSelect");
	}
	
	/// <summary>
	/// Same as BackHit, but marks the store to return here before opening it.
	/// </summary>
	IEnumerator StoreHit()
	{
		SelrolinGUIInterpolation.InterpolateGUI(ButtonStore,SelrolinGUIInterpolation.ModTypes.SCALE,SelrolinGUIInterpolation.InterpolationTypes.SHORTTHUMP, new Vector3(1,0,0),new Vector3(1,0,0),2);
		csGameManager.PlaySound(csGameManager.sClick, Vector3.zero);
		yield return new WaitForSeconds(0.4f);
		Debug.Log("Store");
		StoreMenu.ReturnToLevelSelectMenu = true;
		csGameManager.DisplayMenu("StoreMenu");
	}
	
	/// <summary>
	/// Pulses the chosen tile and its stars, waits 0.4 seconds, then shows the loading overlay
	/// before setting isLoadingLevel, so the overlay is up when the next update pass starts
	/// loading. LevelToLoad is the level index plus one.
	/// </summary>
	IEnumerator GotoLevel()
	{
		isTapped = true;
		if(LevelUnlockedSprites.ContainsKey(aIndex))
			SelrolinGUIInterpolation.InterpolateGUI(LevelUnlockedSprites[aIndex],SelrolinGUIInterpolation.ModTypes.SCALE,SelrolinGUIInterpolation.InterpolationTypes.SHORTTHUMP, new Vector3(1,0,0),new Vector3(1,0,0),2);
		if(LevelLockedSprites.ContainsKey(aIndex))
			SelrolinGUIInterpolation.InterpolateGUI(LevelLockedSprites[aIndex],SelrolinGUIInterpolation.ModTypes.SCALE,SelrolinGUIInterpolation.InterpolationTypes.SHORTTHUMP, new Vector3(1,0,0),new Vector3(1,0,0),2);	

		if(lIndex < 132)
		{
			if(LevelStar1Sprites.ContainsKey(aIndex))
				SelrolinGUIInterpolation.InterpolateGUI(LevelStar1Sprites[aIndex],SelrolinGUIInterpolation.ModTypes.SCALE,SelrolinGUIInterpolation.InterpolationTypes.SHORTTHUMP, new Vector3(1,0,0),new Vector3(1,0,0),2);
		}
			
		if(LevelStar2Sprites.ContainsKey(aIndex))
			SelrolinGUIInterpolation.InterpolateGUI(LevelStar2Sprites[aIndex],SelrolinGUIInterpolation.ModTypes.SCALE,SelrolinGUIInterpolation.InterpolationTypes.SHORTTHUMP, new Vector3(1,0,0),new Vector3(1,0,0),2);
		
		if(LevelStar3Sprites.ContainsKey(aIndex))
			SelrolinGUIInterpolation.InterpolateGUI(LevelStar3Sprites[aIndex],SelrolinGUIInterpolation.ModTypes.SCALE,SelrolinGUIInterpolation.InterpolationTypes.SHORTTHUMP, new Vector3(1,0,0),new Vector3(1,0,0),2);
		
		csGameManager.PlaySound(csGameManager.sClick, Vector3.zero);
		yield return new WaitForSeconds(0.4f);
		LoadingBG.Alpha = 0.85f;
		Loading.Alpha = 1f;
		isLoadingLevel = true;
		LevelToLoad = lIndex+1;
	}
	
	/// <summary>
	/// Pulses the right arrow and then the left arrow every half second for the life of the object.
	/// </summary>
	IEnumerator ArrowBounceLoop()
	{
		while(true)
		{
			yield return new WaitForSeconds(0.5f);
			SelrolinGUIInterpolation.InterpolateGUI(ArrowRight,SelrolinGUIInterpolation.ModTypes.SCALE,SelrolinGUIInterpolation.InterpolationTypes.THUMP, new Vector3(1,0,0),new Vector3(1,0,0),1);
			yield return new WaitForSeconds(0.5f);
			SelrolinGUIInterpolation.InterpolateGUI(ArrowLeft,SelrolinGUIInterpolation.ModTypes.SCALE,SelrolinGUIInterpolation.InterpolationTypes.THUMP, new Vector3(1,0,0),new Vector3(1,0,0),1);
		}
	}
}
