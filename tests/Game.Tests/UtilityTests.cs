/*
 * Tests three small utility components on the test engine. The watermark's visibility comes from
 * csUtilsSettings.m_Watermark. The platform moves between two transforms on StartToOpen and
 * StartToClose. Two gizmo components draw spheres when Engine.DrawGizmos runs.
 */
using UnityEngine;
using Xunit;

// The utility parts: watermark, moving platform, editor gizmos (jobs D2, D3, D5).
public class UtilityTests : EngineTest
{
    [Fact]
    public void WatermarkShowsTheServersTextOrHides()
    {
        var mark = new GameObject("Watermark");
        // With no watermark text set, the object hides itself after one frame. Once "demo" is set,
        // a new watermark shows and displays that text.
        mark.AddComponent<csUtilsWatermark>().m_Text = mark.AddComponent<TextMesh>();
        Engine.Step();
        Assert.False(mark.activeSelf);

        csUtilsSettings.m_Watermark = "demo";
        var shown = new GameObject("Watermark");
        shown.AddComponent<csUtilsWatermark>().m_Text = shown.AddComponent<TextMesh>();
        Engine.Step();
        Assert.True(shown.activeSelf);
        Assert.Equal("demo", shown.GetComponent<TextMesh>().text);
    }

    [Fact]
    public void PlatformOpensAndCloses()
    {
        var start = new GameObject("Start").transform;
        var end = new GameObject("End").transform;
        end.position = new Vector3(4f, 0f, 0f);
        var platform = new GameObject("Platform");
        platform.SetActive(false);
        csMovePlatform mover = platform.AddComponent<csMovePlatform>();
        mover.m_StartPointT = start;
        mover.m_EndPointT = end;
        mover.MoveSpeed = 2f;
        platform.SetActive(true);

        // From 0 toward 4 at speed 2, the platform is near 2 after 1 s. After 2 s it is at 3.5 to
        // 3.6, still short of the end.
        mover.StartToOpen();
        Engine.Run(1f);
        Assert.InRange(platform.transform.position.x, 1.9f, 2.1f);
        Engine.Run(1f);
        Assert.InRange(platform.transform.position.x, 3.5f, 3.6f);

        // Closing for 3 s brings it back to 0.4 to 0.51, not all the way to 0.
        mover.StartToClose();
        Engine.Run(3f);
        Assert.InRange(platform.transform.position.x, 0.4f, 0.51f);

        // A turned platform still moves toward its end point; a close while opening wins.
        platform.transform.position = Vector3.zero;
        // Turned 90° about y, it must still move along world x toward the end point. A close
        // issued after 1 s of opening takes over and brings it back.
        platform.transform.rotation = Quaternion.Euler(0f, 90f, 0f);
        mover.MoveSpeed = 1f;
        mover.StartToOpen();
        Engine.Run(1f);
        Assert.InRange(platform.transform.position.x, 0.9f, 1.1f);
        mover.StartToClose();
        Engine.Run(2f);
        Assert.InRange(platform.transform.position.x, 0.4f, 0.51f);
    }

    [Fact]
    public void GizmosDrawTheirSpheres()
    {
        var point = new GameObject("Point", typeof(csGizmosPoint));
        point.transform.position = new Vector3(1f, 2f, 3f);
        new GameObject("Spawn", typeof(xmSpawnPoint));
        Engine.DrawGizmos();
        // The point's sphere comes first: radius 1 at its position. The spawn point's sphere is
        // red with radius 0.4.
        Assert.Equal(2, Gizmos.Drawn.Count);
        Assert.Equal(new Vector3(1f, 2f, 3f), Gizmos.Drawn[0].center);
        Assert.Equal(1f, Gizmos.Drawn[0].radius);
        Assert.Equal(0.4f, Gizmos.Drawn[1].radius);
        Assert.Equal(Color.red, Gizmos.Drawn[1].color);
    }
}
