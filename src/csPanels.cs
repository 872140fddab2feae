/*
 * Shows one of four UI panels at a time. Awake finds the child panels by name, registers each
 * under its MENUTYPE and opens the in-game panel. OpenPanel then activates the requested panel and
 * deactivates every other registered one.
 */
using UnityEngine;
using System.Collections.Generic;

public class csPanels : MonoBehaviour
{
    private Transform gamePanel;
    private Transform pausePanel;
    private Transform failedPanel;
    private Transform completedPanel;

    private Dictionary<MENUTYPE, Transform> Panels = new Dictionary<MENUTYPE, Transform>();
    public static csPanels instance;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }

        gamePanel = transform.FindChildByName("GamePanel");
        pausePanel = transform.FindChildByName("PausePanel");
        failedPanel = transform.FindChildByName("FailedPanel");
        completedPanel = transform.FindChildByName("CompletedPanel");

        Panels.Add(MENUTYPE.Pause, pausePanel);
        Panels.Add(MENUTYPE.InGame, gamePanel);
        Panels.Add(MENUTYPE.Fail, failedPanel);
        Panels.Add(MENUTYPE.Win, completedPanel);

        OpenPanel(MENUTYPE.InGame);
    }

    /// <summary>
    /// A MENUTYPE other than the four registered ones throws KeyNotFoundException. The requested
    /// panel is skipped by reference comparison, so it stays active.
    /// </summary>
    public void OpenPanel(MENUTYPE type)
    {
        if (!Panels[type].gameObject.activeSelf)
        {
            Panels[type].gameObject.SetActive(true);
        }

        foreach (Transform t in Panels.Values)
        {
            if (t != Panels[type])
            {
                t.gameObject.SetActive(false);
            }
        }
    }
};
