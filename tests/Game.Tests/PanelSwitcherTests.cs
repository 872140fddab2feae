/*
 * Checks csPanels on an inactive UI object whose child "Panels" holds four panels in the order
 * game, pause, failed, completed. After one frame only the game panel may be shown. Each OpenPanel
 * call then activates exactly one panel: Win the fourth and Pause the second.
 */
using UnityEngine;
using Xunit;

// The in-game panel switcher (job D4: csPanels).
public class PanelSwitcherTests : EngineTest
{
    [Fact]
    public void TheInGamePanelShowsAtStartAndOpenPanelShowsOneOfFour()
    {
        var ui = new GameObject("UI");
        // UI stays inactive until the panel hierarchy is built, so csPanels sees all four children
        // when it wakes.
        ui.SetActive(false);
        var panels = new GameObject[4];
        string[] names = { "GamePanel", "PausePanel", "FailedPanel", "CompletedPanel" };
        var holder = new GameObject("Panels");
        holder.transform.SetParent(ui.transform, false);
        for (int i = 0; i < 4; i++)
        {
            panels[i] = new GameObject(names[i]);
            panels[i].transform.SetParent(holder.transform, false);
        }
        ui.AddComponent<csPanels>();
        ui.SetActive(true);
        Engine.Step();
        Assert.Equal(new[] { true, false, false, false }, System.Array.ConvertAll(panels, p => p.activeSelf));

        csPanels.instance.OpenPanel(MENUTYPE.Win);
        Assert.Equal(new[] { false, false, false, true }, System.Array.ConvertAll(panels, p => p.activeSelf));
        csPanels.instance.OpenPanel(MENUTYPE.Pause);
        Assert.Equal(new[] { false, true, false, false }, System.Array.ConvertAll(panels, p => p.activeSelf));
    }
}
