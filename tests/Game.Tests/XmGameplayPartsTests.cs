/*
 * Tests the xm game's smaller parts through their public members. Analytics calls are checked
 * against the recorded AndroidJavaObject.Calls. Timed behaviour (hit flash, face changes, message
 * banner, self-hiding effects) is driven with Engine.Run and Engine.Step. HeroInfo is checked as a
 * plain object.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The xm game's smaller parts: analytics (C5), character face and hit flash (C6), the help panel
// (C7), the message banner (C8), hero stats (C11) and the pooled effects that hide themselves (C13).
public class XmGameplayPartsTests : EngineTest
{
    [Fact]
    public void EachAnalyticsEventReachesTheBridgeWithItsValues()
    {
        xmGameData.selectChapterNum = 2;
        xmGameData.selectLevelNum = 7;
        // usedProps is set on the game UI so the completion record can carry it.
        new GameObject("GameUI").AddComponent<xmGameUI>().usedProps = true;
        xmAnalysis.tw_FirstOpen();
        xmAnalysis.tw_CompleteGame();
        xmAnalysis.tw_OnEventGetProps(3, 2);
        xmAnalysis.tw_OnEventUseProps(3, 1);
        const string activity = "com.unity3d.player.UnityPlayer.currentActivity.";
        // Each call becomes a method on the current activity with its arguments. CompleteGame
        // carries chapter 2, level 7 and 1 for used props. The get-props record is compared as a
        // literal.
        Assert.Equal(new[]
        {
            activity + "FirstInit(" + SystemInfo.deviceUniqueIdentifier + ")",
            activity + "CompleteGame(2, 7, 1)",
            activity + "OnEventGetProps(99, 99, 3, 2, 1)",
            activity + "OnEventUseProps(2, 7, 3, 1)",
        }, AndroidJavaObject.Calls);
    }

    [Fact]
    public void AHitFlashesTheBodyAndTheFaceChangesExpressionAndComesBack()
    {
        var body = new GameObject("Body");
        var face = new GameObject("Face", typeof(MeshRenderer));
        face.transform.parent = body.transform;
        face.GetComponent<MeshRenderer>().material = new Material((Shader)null);
        var item = body.AddComponent<xmBodyItem>();
        item.m_FaceMat = face.GetComponent<MeshRenderer>();
        // A hit turns the first body material cyan, and it returns to white within 0.3 s.
        item.HitEffect();
        Assert.Equal(Color.cyan, item.m_materials[0].color);
        Engine.Run(0.3f);
        Assert.Equal(Color.white, item.m_materials[0].color);
        var faces = new List<ExpressionType> { item.m_ExpressionType };
        // Over 3000 frames the face must change away from its starting expression to Happy or
        // Crazy. Its next change must return to Normal.
        for (int i = 0; i < 3000; i++)
        {
            Engine.Step();
            if (faces[faces.Count - 1] != item.m_ExpressionType)
                faces.Add(item.m_ExpressionType);
        }
        int changed = faces.FindIndex(f => f == ExpressionType.Happy || f == ExpressionType.Crazy);
        Assert.True(changed > 0);
        Assert.Equal(ExpressionType.Normal, faces[changed + 1]);
    }

    [Fact]
    public void TheHelpPanelShowsThePictureAndTextOfTheControlScheme()
    {
        // PathDrawing selects sprite (10) and its line of text. After the scheme changes, Init has
        // to be called again to switch the panel to sprite (9).
        csGameManager.ControlScheme = csGameManager.ControlSchemes.PathDrawing;
        var panel = new GameObject("Help");
        var help = panel.AddComponent<xmHelpMenu>();
        help.helpSprite = panel.AddComponent<dfSprite>();
        help.helpLabel = panel.AddComponent<dfLabel>();
        Engine.Step();
        Assert.Equal("Crazy McKee (10)", help.helpSprite.SpriteName);
        Assert.Equal("手指画线移动角色", help.helpLabel.Text);
        csGameManager.ControlScheme = csGameManager.ControlSchemes.JoystickFixed;
        xmHelpMenu.instance.Init();
        Assert.Equal("Crazy McKee (9)", help.helpSprite.SpriteName);
        Assert.Equal("转动手指控制方向", help.helpLabel.Text);
    }

    [Fact]
    public void TheMessageBannerComesOutWithItsTextAndGoesBackAfterThirtySeconds()
    {
        xmGameData.selectChapterNum = 5;
        var banner = new GameObject("Message");
        var message = banner.AddComponent<xmGameMessage>();
        message.label = banner.AddComponent<dfLabel>();
        // The scale is set to 0.8 so the test can see OutMessage reset it to 1.
        message.label.TextScale = 0.8f;
        message.messageOut = banner.AddComponent<dfTweenVector3>();
        message.messageIn = banner.AddComponent<dfTweenVector3>();
        // Starting the coroutine sets the text and starts the out tween at once. The in tween must
        // not start before 29.9 s, and has started by 30.1 s.
        xmGameMessage.instance.StartCoroutine("OutMessage", "第五章");
        Assert.Equal("第五章", message.label.Text);
        Assert.Equal(1f, message.label.TextScale);
        Assert.True(message.messageOut.IsPlaying);
        Engine.Run(29.9f);
        Assert.False(message.messageIn.IsPlaying);
        Engine.Run(0.2f);
        Assert.True(message.messageIn.IsPlaying);
    }

    [Fact]
    public void HeroStatsChangeAsTheHeroLevelsAndIsHurt()
    {
        var hero = new HeroInfo(default(EHeroType), "hero_01", 2, 15f, 120, 3f, 4.5f, 1f, 6f, 2f, 0.1f, 0.2f);
        // Levelling up raises the level to 1. Taking 50 damage leaves 120 - 50 = 70 with max
        // health unchanged. SetData replaces the stats and refills health to the new maximum of
        // 150.
        hero.AddHeroLevel();
        hero.ReduceHealth(50);
        hero.SetSpeed(6f);
        Assert.Equal(1, hero.HeroLevel);
        Assert.Equal(70, hero.Health);
        Assert.Equal(120, hero.MaxHealth);
        Assert.Equal(6f, hero.MoveSpeed);
        hero.SetData(default(EHeroType), "hero_02", 3, 20f, 150, 4f, 5f, 1f, 7f, 2f, 0.2f, 0.3f);
        Assert.Equal("hero_02", hero.Name);
        Assert.Equal(150, hero.Health);
        Assert.Equal(150, hero.MaxHealth);
    }

    [Fact]
    public void PooledEffectsHideThemselvesAfterTheirTimeFromEachActivation()
    {
        var spark = new GameObject("Spark", typeof(csParticleDisable));
        var blast = new GameObject("Blast", typeof(xmWillDisabledObj));
        // The spark is reactivated 0.2 s after creation. It is still up 0.2 s later and hidden 0.4
        // s later, so its timer restarts on activation.
        Engine.Run(0.2f);
        spark.SetActive(false);
        spark.SetActive(true);
        Engine.Run(0.2f);
        Assert.True(spark.activeSelf);
        Engine.Run(0.2f);
        Assert.False(spark.activeSelf);
        // The blast is never reactivated. It is still up at 2.8 s after creation and hidden by 3.2
        // s.
        Engine.Run(2.2f);
        Assert.True(blast.activeSelf);
        Engine.Run(0.4f);
        Assert.False(blast.activeSelf);
    }
}
