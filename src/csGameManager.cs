/*
 * The sprite-menu game's manager. Load adds it to the GameObject "csGameManager", which survives
 * scene loads; every screen reads and writes its static state: the level library (zones, chapters,
 * levels and LevelData), the level flow, the crystals, the settings, sound, alerts and the
 * analytics log. DisplayMenu is the screen switcher: the current screen's Close() runs, its sprite
 * layer goes and its component is destroyed; then the new screen's static Setup() runs and its
 * component is added to this object, so that its Awake starts its input loop. The component itself
 * opens the first screen, draws the sprite layers each frame and advances the GUI tweens.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class csGameManager : MonoBehaviour
{
	public enum ControlSchemes { JoystickFixed, JoystickFloating, JoystickOriginal, DPadLeft, DPadRight, PathDrawing }
	public enum ProductionAPIs { STANDARD, MOBAGE }

	// The sounds of the result screens' buttons.
	public static class InterLevelControl
	{
		public static AudioClip sRetry;
		public static AudioClip sNext;
		public static AudioClip sMain;
	}

	public static csGameManager Game;
	public static GameObject PlayerGHPrefab;
	public static GameObject PoofPrefab;
	public static GameObject SmokePrefab;
	public static csPlayer Player = new csPlayer();
	public static Component ActiveLevelScript;

	// Device and build
	public static string CurrentLanguage = "chi";
	public static Vector2 BaseResolution = new Vector2(1024f, 768f);
	public static Vector2 InverseResolution;
	public static float LastZoomLevel;
	public static ProductionAPIs ProductionAPI = ProductionAPIs.STANDARD;

	// Sound and settings
	public static AudioClip sClick;
	public static AudioClip sPurchase;
	public static bool IsMuted;
	public static bool Setting_MusicEnabled = true;
	public static bool Setting_SwipeEnabled = true;
	public static bool Setting_FixedDPad;
	public static ControlSchemes ControlScheme = ControlSchemes.JoystickFixed;
	public static bool HasShownControlSelection;

	// The level library and where the player is in it
	public static List<ZoneData> Zones = new List<ZoneData>();
	public static Dictionary<string, Dictionary<string, int>> LevelData = new Dictionary<string, Dictionary<string, int>>();
	public static int CurrentZone;
	public static int CurrentChapter;
	public static int CurrentLevel;
	public static int CurrentPrologueLevel = 1;
	// The prologue part being played names its scene: "Level" + PrologueLevelId.
	public static string PrologueLevelId { get { return "Prologue" + CurrentPrologueLevel; } }
	public static int FinalLevel;
	public static int MotionComicId = 1;
	public static int MediaID;
	public static bool IsMediaCutscene;
	public static bool AllLevelsArePlayable;
	public static bool GHP1;
	public static bool GHP2;
	public static bool GHP3;
	public static int TotalButterfliesCollected;

	// Input that the HUDs hand to the player
	public static Vector2 DFocus;
	public static Vector2 DTouch;
	public static float DMagnitude;
	public static bool ContinueMoving;
	public static float LevelFadeAlpha;

	// Gameplay state
	public static string ActiveHat = "Basic";
	public static bool GameplayActive;
	public static bool GameplayEnded;
	public static float GameTimeScale = 1f;
	public static bool ModalScreenIsActive;
	public static float TimePauseStarted;
	public static float TimeLevelPaused;
	public static bool Alarmed;
	public static float PrologueTooltipActiveTime;

	// Level results
	public static bool FoundHiddenItem;
	public static bool GotAchievement;
	public static bool UnlockedNewChapter;
	public static bool UnlockedBonusLevel;
	public static int BonusTacosCollected;
	public static int BonusTacosTotal;
	public static int LevelsReplayed;
	public static Rect ChallengeStarTexture;
	public static int ChartBoostCounter;

	// Crystals and what the power-ups cost
	public static int PlayerCrystalsEarned;
	public static int PlayerCrystalsPurchased;
	public static int PlayerCrystalsSpent;
	public static int InAppPurchasesThisSession;
	public static bool HasObtainedFreeCrystalsFromFacebook;
	public static int LightningPurchaseCost = 50;
	public static int GhostPurchaseCost = 50;
	public static int BeakerPurchaseCost = 50;
	public static int WelkHatPurchaseCost = 50;
	public static int MightyMuckPurchaseCost = 150;

	public static int PlayerCrystals
	{
		get { return PlayerCrystalsEarned + PlayerCrystalsPurchased - PlayerCrystalsSpent; }
	}

	// Ads
	public static bool NewAdsExist;
	public static bool AdDownloadCompleted;
	public static bool AdImageDownloadCompleted;

	// The analytics log: every tracked event, with its value when it has one.
	public static List<string> TrackedEvents = new List<string>();

	// The first screen, and the one the Load scene opens when a level returns to the menus.
	static string StartScreen = "LoadingScreen_Zalrizo";
	static string CurrentScreen;
	static Component CurrentScreenComponent;
	AudioSource Audio;

	void Awake()
	{
		Audio = gameObject.AddComponent<AudioSource>();
		sClick = Resources.Load("Sounds/Click") as AudioClip;
		sPurchase = Resources.Load("Sounds/Purchase") as AudioClip;
		InterLevelControl.sRetry = Resources.Load("Sounds/Retry") as AudioClip;
		InterLevelControl.sNext = Resources.Load("Sounds/Next") as AudioClip;
		InterLevelControl.sMain = Resources.Load("Sounds/Main") as AudioClip;
		// The list of the studio's other games comes from its server, which this build does not
		// reach: it is empty.
		MoreMuckMenu.AdURLs = new List<string>();
		MoreMuckMenu.ImageURLs = new List<string>();
		MoreMuckMenu.ImageNames = new List<string>();
		AdDownloadCompleted = true;
	}

	void Start()
	{
		CurrentScreen = null;
		DisplayMenu(StartScreen);
	}

	void Update()
	{
		SelrolinGUIInterpolation.Advance();
	}

	void OnGUI()
	{
		SpriteCollection.Draw();
	}

	// ---------- Screens ---------- //

	public static void DisplayMenu(string name)
	{
		Debug.Log("Menu: " + name);
		if (CurrentScreen != null)
		{
			CallStatic(CurrentScreen, "Close");
			SpriteCollection.RemoveLayers();
			if (CurrentScreenComponent != null)
				DestroyImmediate(CurrentScreenComponent);
		}
		CurrentScreen = null;
		CurrentScreenComponent = null;
		if (name == "NONE")
			return;
		CurrentScreen = name;
		CallStatic(name, "Setup");
		CurrentScreenComponent = Game.gameObject.AddComponent(typeof(csGameManager).Assembly.GetType(name));
	}

	static void CallStatic(string type, string method)
	{
		typeof(csGameManager).Assembly.GetType(type).GetMethod(method).Invoke(null, null);
	}

	// ---------- The level library ---------- //

	// One zone of seven chapters: 0 the prologue (three parts), 1 to 4 the 132 regular levels,
	// 5 the fifteen bonus levels (Index 132 on), 6 the butterfly chapter. Regular and bonus levels
	// keep their records in LevelData under "L" + (Index + 1).
	public static void BuildZoneLibrary()
	{
		Zones.Clear();
		ZoneData zone = new ZoneData(0);
		Zones.Add(zone);
		int[] counts = { 3, 36, 36, 36, 24, 15, 1 };
		int index = 0;
		for (int c = 0; c < counts.Length; c++)
		{
			ChapterData chapter = new ChapterData(c);
			zone.Chapters.Add(chapter);
			for (int i = 0; i < counts[c]; i++)
			{
				global::LevelData level;
				if (c == 0)
					level = new global::LevelData(i, global::LevelData.ChallengeTypes.Training, null);
				else if (c == 6)
					level = new global::LevelData(i, global::LevelData.ChallengeTypes.Butterflies, null);
				else if (c == 5)
					level = new global::LevelData(index++, global::LevelData.ChallengeTypes.Bonus, null);
				else
				{
					level = new global::LevelData(index, global::LevelData.ChallengeTypes.Sneaky + index % 8, index % 6 == 1 && index / 6 < FirstTimeDisplays.Length ? FirstTimeDisplays[index / 6] : null);
					index++;
				}
				chapter.Levels.Add(level);
				if (c >= 1 && c <= 5 && !LevelData.ContainsKey("L" + (level.Index + 1)))
					LevelData.Add("L" + (level.Index + 1), new Dictionary<string, int> { { "A", 0 }, { "C", 0 } });
			}
		}
	}

	// What the pre-level briefing introduces, one every six levels from level 2.
	static readonly string[] FirstTimeDisplays = {
		"Challenge_Sneaky", "Pickup_Ghost", "Challenge_Speedy", "Pickup_Flash", "Pickup_Rampage",
		"Challenge_Bully", "Challenge_Greedy", "Trap_OozePit", "Enemy_WelkScientist", "Obstacle_SwitchesAndDoors",
		"Challenge_Risky", "Trap_Gaseous", "Challenge_Heroic", "Trap_Firepit", "Enemy_TCB3",
		"Challenge_Showoff", "Pickup_WelkUniform", "Challenge_Clever", "Enemy_Guardamaton", "Trap_LaserGrid" };

	// Stars earned over the regular levels.
	public static int GetAchievementCount()
	{
		int count = 0;
		for (int i = 1; i <= 132; i++)
			count += LevelData["L" + i]["A"];
		return count;
	}

	// The slot of a level (its number counts from 1) inside the current chapter.
	public static int GetAdjustedIndex(int levelNumber)
	{
		return levelNumber - 1 - Zones[CurrentZone].Chapters[CurrentChapter].Levels[0].Index;
	}

	public static int GetAdjustedIndex()
	{
		return GetAdjustedIndex(CurrentLevel);
	}

	// ---------- Level flow ---------- //

	// Starts a level: the prologue through its comic the first time (the comic loads its scene),
	// the first level through the opening comics the first time, the first level of each later
	// area through that area's comic the first time, every level through its briefing.
	public static void LoadLevel(int levelNumber)
	{
		CurrentLevel = levelNumber;
		if (CurrentChapter == 0)
			PrologueHUD.NeedsIntro = true;
		if (CurrentChapter == 0 && PreviewLabs.PlayerPrefs.GetInt("MC2") != 1)
			ShowComic(4);
		else if (CurrentChapter == 0)
			ReloadPrologueLevel();
		else if (CurrentChapter == 1 && levelNumber == 1 && PreviewLabs.PlayerPrefs.GetInt("MC3") != 1)
			ShowComic(1);
		else if (CurrentChapter >= 1 && CurrentChapter <= 4 && levelNumber % 15 == 1 && levelNumber > 1 && PreviewLabs.PlayerPrefs.GetInt(AreaComicKeys[levelNumber / 15 - 1]) != 1)
			ShowComic(4 + levelNumber / 15);
		else
			DisplayMenu("PreLevelMenu");
	}

	// The areas after The Ward (comics 5 to 12) and the keys their comics write. Which levels open
	// them is not in the scripts: a plain rule stands in, a new area every 15 levels (16, 31 ... 121).
	static readonly string[] AreaComicKeys = { "MC5", "MC4", "MC6", "MC7", "MC8", "MC9", "MC10", "MC11" };

	static void ShowComic(int id)
	{
		MotionComicId = id;
		DisplayMenu("MotionComic");
	}

	// Each level continued counts towards the rating question (PostLevelMenu asks after three).
	public static void NextLevel()
	{
		PreviewLabs.PlayerPrefs.SetInt("RVWCTR", PreviewLabs.PlayerPrefs.GetInt("RVWCTR") + 1);
		if (CurrentChapter == 0)
		{
			if (++CurrentPrologueLevel <= Zones[CurrentZone].Chapters[0].Levels.Count)
			{
				PrologueHUD.NeedsIntro = true;
				ReloadPrologueLevel();
				return;
			}
			CurrentChapter = 1;
			CurrentLevel = 0;
		}
		// The next level's chapter; after the last bonus level and the butterfly chapter's level
		// there is none, and the player returns to the chapter's menu.
		ChapterData next = CurrentChapter == 6 ? null : Zones[CurrentZone].Chapters.Find(chapter => chapter.Index >= 1 && chapter.Index <= 5 && chapter.Levels.Exists(l => l.Index == CurrentLevel));
		if (next == null)
		{
			if (CurrentChapter == 5)
				ReturnToLevelSelect();
			else
				ReturnToChapterSelect();
			return;
		}
		CurrentChapter = next.Index;
		LoadLevel(CurrentLevel + 1);
	}

	// The level's end. Its gameplay has set FoundHiddenItem and GotAchievement (in a bonus level
	// also BonusTacosCollected and BonusTacosTotal); the level keeps its best stars (1 for finishing,
	// 1 for the hidden item, 1 for the achievement) and is marked complete; the unlock flags tell
	// whether the new stars passed a chapter's (36, 72) or a bonus level's (every 25) threshold;
	// then the results screen opens.
	public static void LevelCompleted()
	{
		int before = GetAchievementCount();
		Dictionary<string, int> record;
		if (CurrentChapter >= 1 && CurrentChapter <= 5 && LevelData.TryGetValue("L" + CurrentLevel, out record))
		{
			record["A"] = Math.Max(record["A"], 1 + (FoundHiddenItem ? 1 : 0) + (GotAchievement ? 1 : 0));
			record["C"] = 1;
		}
		int after = GetAchievementCount();
		UnlockedNewChapter = false;
		for (int chapter = 2; chapter <= 3; chapter++)
			UnlockedNewChapter |= before < (chapter - 1) * 36 && after >= (chapter - 1) * 36;
		UnlockedBonusLevel = false;
		for (int bonus = 1; bonus <= 15; bonus++)
			UnlockedBonusLevel |= before < bonus * 25 && after >= bonus * 25;
		DisplayMenu(CurrentChapter == 5 ? "PostBonusMenu" : "PostLevelMenu");
	}

	public static void ReloadLevel()
	{
		LoadScene("Level" + CurrentLevel, null);
	}

	public static void ReloadPrologueLevel()
	{
		CurrentLevel = CurrentPrologueLevel;
		LoadScene("Level" + PrologueLevelId, null);
	}

	public static void ReturnToLevelSelect()
	{
		LoadScene("Load", "LevelSelect");
	}

	public static void ReturnToChapterSelect()
	{
		LoadScene("Load", "ChapterSelect");
	}

	// Leaves the current screen and loads a scene; the Load scene rebuilds the manager, which
	// then opens `screen`.
	static void LoadScene(string scene, string screen)
	{
		DisplayMenu("NONE");
		Time.timeScale = 1f;
		if (screen != null)
			StartScreen = screen;
		Application.LoadLevel(scene);
	}

	// A level scene has loaded: the manager is its level script (ActiveLevelScript, told OnLevelLoad
	// when the control-scheme picker has its answer) and hands HUD the level (xmGameData); the
	// picker opens while it has not been shown, else the tip card, which returns to HUD or
	// PrologueHUD.
	void OnLevelWasLoaded(int level)
	{
		if (!Application.loadedLevelName.StartsWith("Level"))
			return;
		ActiveLevelScript = this;
		xmGameData.selectChapterNum = CurrentChapter;
		xmGameData.selectLevelNum = CurrentLevel;
		DisplayMenu(HasShownControlSelection ? "PreLevelOfferMenu" : "SelectController");
	}

	void OnLevelLoad()
	{
		GameplayActive = true;
	}

	public static void LoadCutScene(string file)
	{
		Handheld.PlayFullScreenMovie(file);
	}

	// ---------- Sound, alerts, analytics ---------- //

	public static void PlaySound(AudioClip clip, Vector3 position)
	{
		if (Game != null && clip != null)
			Game.Audio.PlayOneShot(clip);
	}

	// A native alert with one or two buttons: shown in the log; the player's answer comes back as
	// the message AlertButtonClicked on this object, where the open screen receives it.
	public static void ShowAlert(string title, string message, string button)
	{
		Debug.Log("Alert: " + title + " | " + message + " [" + button + "]");
	}

	public static void ShowAlert(string title, string message, string button, string otherButton)
	{
		Debug.Log("Alert: " + title + " | " + message + " [" + button + "] [" + otherButton + "]");
	}

	public static void TrackEvent(string name)
	{
		TrackEvent(name, true);
	}

	public static void TrackEvent(string name, bool shouldSend)
	{
		TrackedEvents.Add(name);
	}

	public static void TrackEvent(string name, float value, bool shouldSend)
	{
		TrackedEvents.Add(name + ": " + value);
	}
}
