/*
 * Checks several small game components on bare game objects by advancing the engine clock and then
 * reading positions, rotations, text or list contents. Components whose fields are read by
 * start-up code are added to inactive objects, given those fields, and only then activated. The
 * FastList test runs one list through inserts, removals and sorting, so each assertion depends on
 * the state the earlier steps left.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The xm game's small parts: the egg, localisation, health bar, small motions, FastList and the
// hierarchy extensions (jobs A27, C1, C9, C10, C12, C14).
public class XmPartsTests : EngineTest
{
    [Fact]
    public void EggCreatesAnEnemyAfterOneSecond()
    {
        var egg = new GameObject("Egg");
        egg.transform.position = new Vector3(3f, 0f, 4f);
        egg.AddComponent<csEgg>();
        // 0.9 s falls short of the one-second delay and the further 0.2 s passes it, so this
        // window separates no spawn from one spawn at the egg's position.
        Engine.Run(0.9f);
        Assert.Null(GameObject.Find("EnemyZombile(Clone)"));
        Engine.Run(0.2f);
        GameObject enemy = GameObject.Find("EnemyZombile(Clone)");
        Assert.NotNull(enemy);
        Assert.Equal(egg.transform.position, enemy.transform.position);
    }

    [Fact]
    public void TextShowsItsLocalisedString()
    {
        new GameObject("Localization").AddComponent<xmLocalizationManager>();
        var label = new GameObject("Label");
        // The label stays inactive until its id is set, so xmLocalText's start-up reads the id
        // 1001 when activation runs it.
        label.SetActive(false);
        Text text = label.AddComponent<Text>();
        label.AddComponent<xmLocalText>().id = "1001";
        label.SetActive(true);
        Assert.Equal("开始游戏", text.text);

        // An unknown key yields an empty string and a logged message rather than an exception.
        Assert.Equal("", xmLocalizationManager.instance.GetTextNameById("9999"));
        Assert.Contains("can't get the content by the key:9999", Engine.Output);
    }

    [Fact]
    public void HealthBarFollowsItsTargetOnScreen()
    {
        Camera main = new GameObject("Main", typeof(Camera)).GetComponent<Camera>();
        var target = new GameObject("Target").transform;
        target.position = new Vector3(0f, 0f, 10f);
        var bar = new GameObject("Bar");
        bar.SetActive(false);
        xmHealthBar health = bar.AddComponent<xmHealthBar>();
        health.mainCam = main;
        health.target = target;
        bar.SetActive(true);
        Engine.Step();
        // The camera sits at the origin looking along +z, so a target 10 ahead maps to the middle
        // of the engine's 1024 by 768 screen, with its depth of 10 kept as z.
        Assert.Equal(new Vector3(512f, 384f, 10f), bar.transform.position);

        // Raising the target by tan(30°) times 10 puts it at half of the camera's 60-degree
        // vertical field of view, which is the screen's top edge, so the bar's y reaches 768.
        target.position = new Vector3(0f, Mathf.Tan(30f * Mathf.Deg2Rad) * 10f, 10f);
        Engine.Step();
        Assert.Equal(768f, bar.transform.position.y, 2);
    }

    [Fact]
    public void IdolGearAndMajiMove()
    {
        xmIdolRotate idol = new GameObject("Idol").AddComponent<xmIdolRotate>();
        idol.thisT = idol.transform;
        Engine.Step();
        Assert.Equal(Quaternion.identity, idol.transform.rotation);
        idol.CanRotate();
        Engine.Run(0.5f);
        // Before CanRotate a step leaves the idol unturned; half a second after it the idol has
        // turned one radian, about 57.3 degrees.
        Assert.Equal(1f * Mathf.Rad2Deg, idol.transform.eulerAngles.y, 1);

        Transform gear = new GameObject("Gear").AddComponent<xmMagicGearRotate>().transform;
        Engine.Step();
        Assert.Equal(9f, gear.eulerAngles.y, 3);

        var maji = new GameObject("Maji");
        maji.SetActive(false);
        maji.AddComponent<xmMajiRandomAnim>().anim = maji.AddComponent<Animation>();
        maji.SetActive(true);
        Engine.Step();
        Assert.Contains(maji.GetComponent<Animation>().playing, new[] { "grab_1", "grab_2", "grab_3" });
    }

    [Fact]
    public void FastListKeepsOrderAndSlots()
    {
        var list = new FastList<string>();
        list.Add("b");
        list.Add("d");
        list.Insert(0, "a");
        list.Insert(2, "c");
        Assert.Equal(new[] { "a", "b", "c", "d" }, list.ToArray());
        Assert.Equal(8, list.Capacity);

        list.Remove("b");
        list.RemoveAtWithSwap(0);
        // Remove("b") leaves a, c, d; RemoveAtWithSwap(0) then moves the last item, d, into slot 0
        // instead of shifting the rest, giving d, c and clearing the freed slot 2, which the
        // indexer can still read past Count.
        Assert.Equal(new[] { "d", "c" }, list.ToArray());
        Assert.Null(list[2]);
        Assert.Null(list.RawArray()[2]);
        Assert.Equal(1, list.FindIndex(s => s == "c"));
        Assert.False(list.Exists(s => s == "z"));

        list.Sort(string.CompareOrdinal);
        Assert.Equal("c", list[0]);
        list.Clear();
        Assert.Empty(list);

        // Shuffle mixes the first Count items in place; the slots past Count stay as they were.
        var numbers = new FastList<int>(16);
        for (int i = 1; i <= 8; i++)
            numbers.Add(i);
        numbers.Shuffle();
        Assert.NotEqual(new[] { 1, 2, 3, 4, 5, 6, 7, 8 }, numbers.ToArray());
        Assert.Equal(new[] { 1, 2, 3, 4, 5, 6, 7, 8 }, numbers.ToArray().OrderBy(n => n));
        Assert.All(numbers.RawArray().Skip(8), n => Assert.Equal(0, n));
    }

    [Fact]
    public void ExtensionsFindAndNameChildren()
    {
        var root = new GameObject("Root").transform;
        var panel = new GameObject("Panel").transform;
        panel.parent = root;
        var label = new GameObject("Label", typeof(Text)).transform;
        label.parent = panel;

        Assert.Same(label, root.FindChildByName("Label"));
        Assert.Null(root.FindChildByName("Missing"));
        Assert.Same(label.GetComponent<Text>(), root.GetChildComponent<Text>("Label"));
        // The full name joins the hierarchy path with slashes and adds the component's type after
        // a comma.
        Assert.Equal("Root/Panel/Label, Text", label.GetComponent<Text>().GetFullName());
    }
}
