/*
 * Builds a maze level scene by hand and checks MazeController, its missions, the level-1 tutorial
 * and AudioManager over frames run by Engine. Level(n) first creates every object that the level
 * scripts look up by name, then adds the controller with its references filled, so those lookups
 * succeed. Tests then steer the gaze with head.LookAt, press keys or Choose objects, and read
 * PlayerPrefs, Time.timeScale, animator states and panel positions. A panel is expected at the
 * origin when shown and moved out to 9999 when put away.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// A maze level (job B9) with its missions (B10), the level-1 tutorial (B11) and its sound (B12).
public class MazeLevelTests : MazeTest
{
    MazeController maze;
    AudioManager sound;
    Transform player;

    // A level scene as it holds the objects that its scripts look up; the head looks at the maze
    // from the origin, the floor lies below it.
    void Level(int level)
    {
        // Scene names in build order; the restart, next and home buttons are expected to load them
        // by name.
        Engine.SceneNames.AddRange(new[] { "Splash", "IslandMenu", "Maze1", "Maze2", "Maze3", "Maze4" });
        // Every object below is created before the controller so the level scripts can find it by
        // name.
        new GameObject("MissionManager").AddComponent<MissionManager>();
        player = new GameObject("Player").transform;
        player.gameObject.AddComponent<NavMeshAgent>();
        Child(player, "NormalMan").gameObject.AddComponent<Animator>();
        new GameObject("walkRange").AddComponent<Animator>();
        Child(new GameObject("Missions").transform, "cross").gameObject.AddComponent<SpriteRenderer>();
        foreach (string name in new[] { "infoT", "Icosa-Cyan-Reflective", "InvertedTriangle_TypeC" })
            new GameObject(name);
        // Mission texts and star animators are numbered 1 to 3, one per mission.
        for (int i = 1; i <= 3; i++)
        {
            new GameObject("mission_" + i).AddComponent<TextMesh>();
            new GameObject("Star_" + i).AddComponent<Animator>();
        }
        new GameObject("Loading").AddComponent<SpriteRenderer>();
        new GameObject("LevelTitle").AddComponent<TextMesh>();
        new GameObject("BgMusic_1").AddComponent<AudioSource>();
        // The floor collider sits at y -1 and is 0.2 thick, so its top face is at y -0.9; the gaze
        // tests aim at that height to hit it.
        GameObject floor = Collide(new GameObject("Floor"), "floor", 0f);
        floor.transform.position = new Vector3(0f, -1f, 0f);
        floor.GetComponent<BoxCollider>().size = new Vector3(100f, 0.2f, 100f);
        // The lambda fills the controller's serialized references as the scene would hold them.
        maze = Build<MazeController>("MazeController", c =>
        {
            c.level = level;
            c.character = player;
            c.navMeshAgent = player.GetComponent<NavMeshAgent>();
            // The animator comes from the player's first child, NormalMan.
            c.characterAnimator = player.GetChild(0).GetComponent<Animator>();
            c.pathLine = new GameObject("pathLine").transform;
            c.pathLine.gameObject.AddComponent<LineRenderer>();
            c.targetFloor = new GameObject("targetFloor").transform;
            Child(Child(c.targetFloor, "Diamond_TypeA"), "Diamond_TypeA").gameObject.AddComponent<MeshRenderer>();
            Child(c.targetFloor, "Arrow");
            Transform reticle = new GameObject("reticle").transform;
            c.target = Child(reticle, "target").gameObject.AddComponent<SpriteRenderer>();
            Child(reticle, "rotate").gameObject.AddComponent<SpriteRenderer>();
            c.pausePanel = new GameObject("pausePanel").transform;
            c.gamePanel = new GameObject("gamePanel").transform;
            // Each of the three item slots on the pause panel gets a quantity text, a chosen image
            // and a pick object.
            for (int i = 1; i <= 3; i++)
            {
                Child(c.pausePanel, "itemQuantity_" + i).gameObject.AddComponent<Text>();
                Child(c.pausePanel, "chosen_" + i).gameObject.AddComponent<Image>();
                Child(c.pausePanel, "pick_" + i);
            }
        });
        // Payment and csIAP are added because pausing offers item purchases.
        Build<Payment>("Payment");
        sound = Build<AudioManager>("AudioManager");
        new GameObject("IAP").AddComponent<csIAP>();
    }

    static Transform Child(Transform parent, string name)
    {
        Transform child = new GameObject(name).transform;
        child.parent = parent;
        return child;
    }

    // An in-level button on a panel.
    static GameObject Button(string name, Transform panel, float x)
    {
        GameObject button = Collide(new GameObject(name), "perspectivePoint", x);
        button.transform.parent = panel;
        return button;
    }

    [Fact]
    public void LevelFadesInAndWalksThePlayerToThePointedFloor()
    {
        Level(3);
        // Half a second is enough for the title to show the level and for the loading cover to
        // fade to alpha 0.
        Engine.Run(0.5f);
        Assert.Equal("Level 3", GameObject.Find("LevelTitle").GetComponent<TextMesh>().text);
        Assert.Equal(0f, maze.loading.color.a);
        // The gaze meets the floor top at (3, -0.9, 8), and the target marker is expected one unit
        // higher, at (3, 0.1, 8).
        head.LookAt(new Vector3(3f, -0.9f, 8f));
        Engine.Step();
        Assert.True(maze.targetOnFloor && HandleManager.Instance.isSelected);
        Assert.Equal(new Vector3(3f, 0.1f, 8f), maze.targetFloor.position);

        // Space starts the walk; the path line is expected to hold just two points, start and
        // target.
        Engine.PressKey(KeyCode.Space);
        Assert.True(maze.isMoving && sound.step.isPlaying && !csGameManager.Player.IsIdle);
        Assert.Equal(1, maze.characterAnimator.GetInteger("RunState"));
        Assert.Equal(2, maze.pathLine.GetComponent<LineRenderer>().positions.Count);
        // After 3 s the walk has ended, the step sound has stopped, and the player is within 1
        // unit of the target.
        Engine.Run(3f);
        Assert.False(maze.isMoving || sound.step.isPlaying);
        Assert.Equal(0, maze.characterAnimator.GetInteger("RunState"));
        Assert.InRange(Vector3.Distance(player.position, new Vector3(3f, 0.1f, 8f)), 0f, 1f);
    }

    [Fact]
    public void HoldingTheButtonTurnsTheViewTowardTheMovedPointer()
    {
        Level(3);
        // Looking up and away from the floor means no floor target is picked while the button is
        // held.
        head.LookAt(new Vector3(0f, 5f, 5f));
        Input.SetMousePosition(new Vector3(500f, 300f, 0f));
        Input.SetKey(KeyCode.Mouse0, true);
        // After 1.1 s of holding, the rotate marker is brought in to y 0.
        Engine.Run(1.1f);
        Assert.Equal(0f, maze.rotate.transform.localPosition.y);
        // Moving the pointer 100 px to the right while the button is held turns the camera root to
        // between 23 and 25 degrees of yaw within 1 s.
        Input.SetMousePosition(new Vector3(600f, 300f, 0f));
        Engine.Run(1f);
        Assert.InRange(maze.cameraRoot.localEulerAngles.y, 23f, 25f);
        Input.SetKey(KeyCode.Mouse0, false);
        Engine.Step();
        // Releasing the button moves the rotate marker back out to 9999.
        Assert.Equal(9999f, maze.rotate.transform.localPosition.y);
    }

    [Fact]
    public void PauseOffersTheItemsAndResumeUsesTheChosenOne()
    {
        // Two of item 1 are in stock before the level starts.
        PlayerPrefs.SetInt("sneakyItemQuantity_1", 2);
        // Player state is shared across tests, so only the entries added after this count are
        // compared.
        int used = csGameManager.Player.UsedItems.Count;
        Level(3);
        GameObject pause = Button("pause", maze.gamePanel, 0f);
        GameObject resume = Button("resume", maze.pausePanel, -2f);
        GameObject tomato = Button("tomato", maze.pausePanel, 0f);
        GameObject steak = Button("steak", maze.pausePanel, 2f);
        // One frame registers the new buttons before they are chosen.
        Engine.Step();
        Choose(pause);
        Assert.True(maze.isPaused);
        // Pausing freezes the game by setting timeScale to 0.
        Assert.Equal(0f, Time.timeScale);
        // The steak is expected to open a purchase prompt rather than be chosen as an item.
        Choose(steak);
        Assert.Equal("Pay $0.99 to purchase Steak(x3)?", Payment.m_Instance.popupText_2.text);
        // Choosing the tomato takes one from the stock of two, so the slot shows 1 and its chosen
        // image becomes fully opaque.
        Choose(tomato);
        Assert.Equal("1", maze.quantity_1.text);
        Assert.Equal(1f, maze.chosen_1.canvasRenderer.GetAlpha());
        // Resuming restores timeScale, saves the stock of 1, records item 1 as used once and moves
        // the pause panel out.
        Choose(resume);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(1, PlayerPrefs.GetInt("sneakyItemQuantity_1"));
        Assert.Equal(new[] { 1 }, csGameManager.Player.UsedItems.GetRange(used, csGameManager.Player.UsedItems.Count - used));
        Assert.Equal(9999f, maze.pausePanel.localPosition.x);
    }

    /// <summary>
    /// Restart reloads the level's own scene, next loads the following level's scene, and next on
    /// level 20 and home both return to IslandMenu; lastLevel is saved only on the way to
    /// IslandMenu.
    /// </summary>
    [Theory]
    [InlineData("restart", 2, "Maze2")]
    [InlineData("next", 2, "Maze3")]
    [InlineData("next", 20, "IslandMenu")]
    [InlineData("home", 3, "IslandMenu")]
    public void RestartNextAndHomeLoadTheirScenes(string name, int level, string scene)
    {
        Level(level);
        GameObject button = Button(name, maze.completedPanel, 0f);
        Engine.Step();
        // The completed panel is brought to the origin so that its button can be chosen.
        maze.completedPanel.localPosition = Vector3.zero;
        Choose(button);
        Assert.Equal(scene, Application.loadedLevelName);
        Assert.Equal(scene == "IslandMenu" ? level : 0, PlayerPrefs.GetInt("lastLevel"));
    }

    [Fact]
    public void LosingShowsTheFailedPanelAndStopsTheGame()
    {
        Level(3);
        Engine.Step();
        // Losing plays the death sound, stops the level music, shows the failed panel and sets the
        // Dead flag on the animator.
        maze.GameFailed();
        Assert.True(sound.death.isPlaying);
        Assert.False(GameObject.Find("BgMusic_1").GetComponent<AudioSource>().isPlaying);
        Assert.Equal(Vector3.zero, maze.failedPanel.localPosition);
        Assert.True(maze.characterAnimator.GetBool("Dead"));
        // 0.6 s later the lose sound plays and the game is frozen.
        Engine.Run(0.6f);
        Assert.True(sound.lose.isPlaying);
        Assert.Equal(0f, Time.timeScale);
    }

    [Fact]
    public void WinningScoresTheMissionsIntoStarsAndOpensTheNextLevel()
    {
        Level(2);
        Engine.Step();
        // Two gems on level 2 earn all three stars, open level 3 and remove the
        // Icosa-Cyan-Reflective object.
        maze.gemsGot = 2;
        maze.GameCompleted();
        Assert.Equal(3, PlayerPrefs.GetInt("LevelStar_2"));
        Assert.Equal(1, PlayerPrefs.GetInt("LevelLockedStatus_3"));
        Assert.Null(GameObject.Find("Icosa-Cyan-Reflective"));
        // The star animations, the completed panel and the win sound follow 1.1 s later; the
        // freeze comes 0.6 s after that.
        Engine.Run(1.1f);
        Assert.Equal("Star", GameObject.Find("Star_3").GetComponent<Animator>().playing);
        Assert.Equal(Vector3.zero, maze.completedPanel.localPosition);
        Assert.True(sound.win.isPlaying);
        Engine.Run(0.6f);
        Assert.Equal(0f, Time.timeScale);
    }

    [Fact]
    public void WinningKeepsTheBestScoreAndMissedMissionsGiveNoStar()
    {
        // With a stored best of 2, three gems but being detected earn only 1 star, and the stored
        // best stays at 2.
        PlayerPrefs.SetInt("LevelStar_2", 2);
        Level(2);
        Engine.Step();
        maze.gemsGot = 3;
        maze.isDetected = true;
        maze.GameCompleted();
        Assert.Equal(1, maze.starsEarned);
        Assert.Equal(2, PlayerPrefs.GetInt("LevelStar_2"));
    }

    [Fact]
    public void FifthLevelOffersNextOnlyWithTenStars()
    {
        // Stars 3 + 3 make 6, fewer than ten, so the completed panel shows Lock instead of Next
        // and level 6 stays locked.
        PlayerPrefs.SetInt("LevelStar_1", 3);
        PlayerPrefs.SetInt("LevelStar_2", 3);
        Level(5);
        Transform panel = new GameObject("CompletedPanel").transform;
        GameObject nextButton = Child(panel, "Next").gameObject, lockButton = Child(panel, "Lock").gameObject;
        Engine.Step();
        maze.GameCompleted();
        Assert.False(nextButton.activeSelf);
        Assert.True(lockButton.activeSelf);
        Assert.False(PlayerPrefs.HasKey("LevelLockedStatus_6"));
    }

    [Fact]
    public void ThirdMissionIsMarkedFailedOnTheSecondBuddyLost()
    {
        Level(18);
        Engine.Step();
        SpriteRenderer cross = GameObject.Find("Missions/cross").GetComponent<SpriteRenderer>();
        // Mission event 4 does not mark the third mission, and neither does the first event 6;
        // only the second event 6 shows the cross and plays the failure sound.
        maze.CheckMission(4);
        maze.CheckMission(6);
        Assert.False(cross.enabled);
        maze.CheckMission(6);
        Assert.True(cross.enabled && sound.missionFailed.isPlaying);
    }

    [Fact]
    public void TimeMissionCountsTheSecondsAndFailsThreeSecondsLate()
    {
        Level(16);
        // After 5.1 s of play the timer reads 6.
        Engine.Run(5.1f);
        Assert.Equal(6f, maze.timer);
        // The cross is still hidden at 82.9 s and shown by 83.1 s.
        Engine.Run(77.8f);
        Assert.False(GameObject.Find("Missions/cross").GetComponent<SpriteRenderer>().enabled);
        Engine.Run(0.2f);
        Assert.True(GameObject.Find("Missions/cross").GetComponent<SpriteRenderer>().enabled);
    }

    [Fact]
    public void MissionsOfTheLevelAreShownAndHandedToIt()
    {
        Level(4);
        Engine.Step();
        // Level 4 shows its three mission texts and passes the values "7" and 3 to the controller.
        Assert.Equal("1. Complete level", GameObject.Find("mission_1").GetComponent<TextMesh>().text);
        Assert.Equal("2. Collect 3 gems", GameObject.Find("mission_2").GetComponent<TextMesh>().text);
        Assert.Equal("3. Do not use prop to complete level", GameObject.Find("mission_3").GetComponent<TextMesh>().text);
        Assert.Equal("7", maze.mission_3);
        Assert.Equal(3, maze.value_2);
    }

    [Fact]
    public void TutorialTeachesTappingThenHoldingBeforeTheFirstLevelMoves()
    {
        Level(1);
        levelTutorial tutorial = Build<levelTutorial>("levelTutorial");
        Engine.Step();
        // Level 1 starts with rotation blocked and the swipe hint moved out to 99999.
        Assert.False(maze.canRotate);
        Assert.Equal(99999f, tutorial.swipeTutorial.localPosition.x);
        head.LookAt(new Vector3(0f, -0.9f, 8f));
        // A tap while looking at the floor unlocks rotation and brings the swipe hint in to y
        // 16.8, but the player still cannot move.
        Engine.PressKey(KeyCode.Mouse0);
        Assert.True(maze.canRotate);
        Assert.Equal(16.8f, tutorial.swipeTutorial.localPosition.y);
        Engine.Run(0.2f);
        Assert.False(maze.canMove);
        Engine.PressKey(KeyCode.Space);
        Assert.False(maze.isMoving);

        // Holding for 1.1 s unlocks movement and moves the level cover out to 99999.
        Input.SetKey(KeyCode.Mouse0, true);
        Engine.Run(1.1f);
        Input.SetKey(KeyCode.Mouse0, false);
        Assert.True(maze.canMove);
        Assert.Equal(99999f, tutorial.levelCover.localPosition.x);
    }

    [Fact]
    public void LevelMusicSwitchesTracksAndStopsWhenTheLevelEnds()
    {
        Level(3);
        AudioSource levelMusic = GameObject.Find("BgMusic_1").GetComponent<AudioSource>();
        levelMusic.Play();
        for (int i = 0; i < 7; i++)
            sound.bgTime[i] = 5f;
        Engine.Step();

        sound.SwitchBGMusic();
        int first = sound.bgMusicIndex;
        Assert.True(sound.bgMusic[first].isPlaying);
        Engine.Run(5.1f);
        Assert.NotEqual(first, sound.bgMusicIndex);
        Assert.True(sound.bgMusic[sound.bgMusicIndex].isPlaying);

        // Losing is expected to stop the level's own music source.
        maze.GameFailed();
        Assert.False(levelMusic.isPlaying);
    }
}
