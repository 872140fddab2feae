/*
 * Boots shared game state at startup. It keeps one persistent Load, replaces any csGameManager
 * object with a fresh one, and fills csGameManager's static settings: prefabs, zone library, zoom,
 * inverse screen resolution, GUI atlas and the total level count in FinalLevel.
 */
using UnityEngine;
using System.Collections.Generic;

public class Load : MonoBehaviour
{
    /// <summary>
    /// Challenge data keyed by level number; only level 1 has an entry.
    /// </summary>
    public Dictionary<int, ChallangeData> testByLevel = new Dictionary<int, ChallangeData>
  {
    {
      1,
      new ChallangeData("潜行", "在不被敌人发现的情况下逃脱", "宝石", "逃脱", 1, 0)
    }
  };
    
    public static Load instance;
    private int id = 1;
    private string level = "Level1";
    private int selectNum = 1;
    public UnityEngine.GameObject PlayerGHPrefab;
    public UnityEngine.GameObject PoofPrefab;
    public UnityEngine.GameObject SmokePrefab;
    private float buttonheight = 30f;

    private void Awake()
    {
        // The first Load becomes the singleton and survives scene loads; later copies are queued
        // for destruction.
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
        // DestroyImmediate removes the old object at once rather than at frame end, so it is gone
        // before Init adds a new object with the same name.
        DestroyImmediate( GameObject.Find("csGameManager"));
        csGameManager.ControlScheme = csGameManager.ControlSchemes.JoystickFixed;
        Init();
    }

    private void Init()
    {
        Time.timeScale=1;
        GameObject csGameManagerGo = new GameObject("csGameManager");
        csGameManager  gm=  csGameManagerGo.AddComponent<csGameManager>();
        csGameManager.PlayerGHPrefab = PlayerGHPrefab;
        csGameManager.PoofPrefab = PoofPrefab;
        csGameManager.SmokePrefab = SmokePrefab;
        csGameManager.BuildZoneLibrary();
        csGameManager.CurrentZone = 0;
        csGameManager.LastZoomLevel = 2f;
        int width = Screen.width;
        int height = Screen.height;
        // On a 1920x1080 screen this is about (0.00052, 0.00093).
        csGameManager.InverseResolution = new Vector2(1f / width, 1f / height);
        GUIAtlas.Init();

        csGameManager.Game =gm;

        
        csGameManager.BuildZoneLibrary();
        int levelCount = 0;
        // Sums level counts over every chapter of every zone; two zones of three five-level
        // chapters give FinalLevel 30.
        foreach (ZoneData zone in csGameManager.Zones)
        {
            foreach (ChapterData chapter in zone.Chapters)
                levelCount += chapter.Levels.Count;
        }
        csGameManager.FinalLevel = levelCount;
        csGameManager.HasShownControlSelection = false;

        DontDestroyOnLoad(csGameManagerGo);
    }



    private void OnGUI()
    {
    }
}
