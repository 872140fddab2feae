/*
 * Tests each small maze-game script on its own. Each test builds bare GameObjects, adds one
 * component and advances frames or time with Engine.Step and Engine.Run. It then inspects
 * component state, PlayerPrefs, drawn items or Engine.Output. Screen coordinates assume a 1024x768
 * screen.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The maze game's small scripts: input mode, loading, music, quit dialog, blank scene, camera
// overlay, cube mover, click to hide, shuffle bag (jobs B4, B8, B12-B18).
public class MazePartsTests : EngineTest
{
    [Fact]
    public void InputModeIsSavedAndRestored()
    {
        // The first wake must write 0 under InputMode (a -1 from the fallback would mean the key
        // was never written) and must leave handle mode off.
        new GameObject("GlobalValue").AddComponent<GlobalValue>();
        Assert.Equal(0, PlayerPrefs.GetInt("InputMode", -1));
        Assert.False(GlobalValue.isHandleMode);

        // SetMode(1) has to persist the mode. Clearing the static flag afterwards shows that the
        // second object restores it from PlayerPrefs rather than keeping the old static value.
        GlobalValue.SetMode(1);
        GlobalValue.isHandleMode = false;
        new GameObject("GlobalValue").AddComponent<GlobalValue>();
        Assert.True(GlobalValue.isHandleMode);
    }

    [Fact]
    public void LoadingSceneLoadsTheChosenLevel()
    {
        // Build indices follow this order: Splash 0, IslandMenu 1, Level1 2. So selected level 2
        // must load "Level2" at index 3.
        Engine.SceneNames.AddRange(new[] { "Splash", "IslandMenu", "Level1", "Level2", "Level3" });
        PlayerPrefs.SetInt("selectedLevel", 2);
        new GameObject("Loading").AddComponent<LoadingScene>();
        // One frame is enough for the loading scene to start the load.
        Engine.Step();
        Assert.Equal("Level2", Application.loadedLevelName);
        Assert.Equal(3, Application.loadedLevel);
    }

    [Fact]
    public void MusicFadesInOverOneSecond()
    {
        var go = new GameObject("Music");
        AudioSource source = go.AddComponent<AudioSource>();
        go.AddComponent<BgMusic>();
        // The fade is expected to be linear over one second. After 0.5 s the volume is about 0.5.
        // After 1.5 s it has reached 1 (up to 1.05). A further 0.5 s must leave it unchanged.
        Engine.Run(0.5f);
        Assert.InRange(source.volume, 0.45f, 0.55f);
        Engine.Run(1f);
        Assert.InRange(source.volume, 1f, 1.05f);
        float final = source.volume;
        Engine.Run(0.5f);
        Assert.Equal(final, source.volume);
    }

    [Fact]
    public void QuitDialogBackClosesAndOkQuits()
    {
        var box = new GameObject("Box");
        QuitCtrl quit = new GameObject("Quit").AddComponent<QuitCtrl>();
        quit.box = box;
        Engine.Step();
        // With canShow still false, no window may be drawn.
        Assert.DoesNotContain(Graphics.Drawn, d => d.kind == "Window");

        quit.canShow = true;
        // Time scale is forced to 0 so the test can check that Back restores it to 1.
        Time.timeScale = 0f;
        Engine.Step();
        Assert.Contains(Graphics.Drawn, d => d.kind == "Window");
        // The window is centred (340x220 on 1024x768); Back sits at 200,100 inside it.
        Engine.Tap(342 + 250, 274 + 120);
        Assert.False(quit.canShow);
        Assert.False(box.activeSelf);
        Assert.Equal(1f, Time.timeScale);
        Assert.DoesNotContain("[quit]", Engine.Output);

        quit.canShow = true;
        Engine.Step();
        // The second tap is 150 px left of the first on the same row. It must quit.
        Engine.Tap(342 + 100, 274 + 120);
        Assert.Contains("[quit]", Engine.Output);
    }

    [Fact]
    public void BlankSceneLoadsIslandMenuAfterOneSecond()
    {
        new GameObject("BlankScene").AddComponent<BlankScene>();
        // 0.9 s is short of the one-second wait. 0.2 s more brings the total to 1.1 s, past it.
        Engine.Run(0.9f);
        Assert.DoesNotContain("[scene] IslandMenu", Engine.Output);
        Engine.Run(0.2f);
        Assert.Equal("IslandMenu", Application.loadedLevelName);
    }

    [Fact]
    public void OverlayQuadsFillTheCameraView()
    {
        var cameraObject = new GameObject("Camera");
        // The object stays inactive until the quad is its child, so the overlay already sees the
        // quad when it wakes.
        cameraObject.SetActive(false);
        cameraObject.AddComponent<CameraOverlay>();
        var quad = new GameObject("Quad").transform;
        quad.parent = cameraObject.transform;
        quad.localPosition = new Vector3(0f, 0f, 10f);
        cameraObject.SetActive(true);
        Engine.Step();

        // The expected height is 2·tan(30°)·10 ≈ 11.547, the span at depth 10 for a 60-degree
        // vertical view. The width is that times 1024/768, about 15.396.
        float height = Mathf.Tan(30f * Mathf.Deg2Rad) * 10f * 2f;
        Assert.Equal(height, quad.localScale.y, 3);
        Assert.Equal(height * 1024f / 768f, quad.localScale.x, 3);
        // The quad must face back along -z, toward the camera at the origin.
        Assert.Equal(Vector3.back, quad.forward);

        // In orthographic mode the expected scale is height 10, width 10·1024/768 ≈ 13.33 and z 1.
        cameraObject.GetComponent<Camera>().orthographic = true;
        Engine.Step();
        Assert.Equal(new Vector3(10f * 1024f / 768f, 10f, 1f), quad.localScale);
    }

    [Fact]
    public void CubeMovesBackAndForth()
    {
        CubeMover cube = new GameObject("Cube").AddComponent<CubeMover>();
        cube.xSpeed = 1f;
        cube.maxMovement = 2f;
        // With speed 1 and limit 2, the cube is near 1 after 1 s. By 2.5 s it has reached 2 and
        // come back to about 1.5. One more frame must keep it moving toward 0.
        Engine.Run(1f);
        Assert.InRange(cube.transform.position.x, 0.95f, 1.05f);
        Engine.Run(1.5f);
        float x = cube.transform.position.x;
        Assert.InRange(x, 1.4f, 1.6f);
        Engine.Step();
        Assert.True(cube.transform.position.x < x);
    }

    [Fact]
    public void EachClickTogglesTheRenderer()
    {
        // The tagged main camera sits at the origin. A tap at screen centre (512, 384) sends its
        // ray along +z through the cube at z 5.
        new GameObject("Main Camera", typeof(Camera)).tag = "MainCamera";
        var cube = new GameObject("Cube", typeof(BoxCollider), typeof(MeshRenderer), typeof(DisableRendererOnMouseDown));
        cube.transform.position = new Vector3(0f, 0f, 5f);
        Renderer renderer = cube.GetComponent<Renderer>();

        // The first centre tap hides the renderer and the second shows it again. A corner tap
        // misses the cube and changes nothing.
        Engine.Tap(512, 384);
        Assert.False(renderer.enabled);
        Engine.Tap(512, 384);
        Assert.True(renderer.enabled);
        Engine.Tap(10, 10);
        Assert.True(renderer.enabled);
    }

    [Fact]
    public void ShuffleBagHandsOutEachItemOncePerRound()
    {
        var bag = new Randomizer<int>();
        bag.Add(1);
        bag.Add(2);
        bag.Add(3);
        var round = new List<int> { bag.Get(), bag.Get(), bag.Get() };
        // The fourth Get opens a new round and must not repeat the last item of the previous one.
        Assert.NotEqual(round[2], bag.Get());
        round.Sort();
        Assert.Equal(new[] { 1, 2, 3 }, round);
        // Count stays 3, so handing items out does not remove them from the bag.
        Assert.Equal(3, bag.Count);
    }
}
