/*
 * Shows a centered quit-confirmation window while canShow is true. Confirming quits the
 * application and cancelling hides the window; both restore normal time scale and deactivate box.
 */
using UnityEngine;

public class QuitCtrl : MonoBehaviour
{
    public bool canShow;    
    public Font font;
    private Rect rect;
    public GameObject box;
    float windowWidth = 340f;
    float windowHeight = 220f;

    void Update()
    {
       
    }

    void Start()
    {
        // Centers the window once; on a 1280x720 screen it starts at (470, 250).
        rect = new Rect(Screen.width / 2 - windowWidth / 2, Screen.height / 2 - windowHeight / 2, windowWidth, windowHeight);
    }

    void OnGUI()
    {
        GUI.skin.font = font;
        if (canShow)
        {
            // The rect returned by GUI.Window is stored back so the window keeps its position
            // between frames.
            rect = GUI.Window(0, rect, DoMyWindow, string.Empty);
            // An empty 2000-by-2000 box covers the screen behind the window.
            GUI.Box(new Rect(0, 0, 2000, 2000), string.Empty);
        }
    }


    void DoMyWindow(int id)
    {
        GUI.Label(new Rect(80, 50, 200, 40), "是否确定退出游戏？");
        if (GUI.Button(new Rect(50, 100, 100, 40), "确定"))
        {
            Application.Quit();
            Time.timeScale = 1;
            if (box != null)
            {
                box.active = false;
            }
        }
        if (GUI.Button(new Rect(200, 100, 100, 40), "返回"))
        {
            canShow = false;
            Time.timeScale = 1;
            if (box != null)
            {
                box.active = false;
            }
        }
    }
}
