using UnityEngine;
using Xunit;

// Scene flow of the start scenes' small scripts (jobs B8, B14).
public class SceneTests : EngineTest
{
    [Fact]
    public void BlankSceneLoadsIslandMenuAfterOneSecond()
    {
        new GameObject("BlankScene").AddComponent<BlankScene>();
        Engine.Run(0.9f);
        Assert.DoesNotContain("[scene] IslandMenu", Engine.Output);
        Engine.Run(0.2f);
        Assert.Equal("IslandMenu", Application.loadedLevelName);
    }
}
