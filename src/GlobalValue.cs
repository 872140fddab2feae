/*
 * Keeps the input mode as a static flag backed by the InputMode player pref, and keeps the first
 * instance alive across scene loads.
 */
using UnityEngine;

public class GlobalValue : MonoBehaviour {

    public static bool isHandleMode;

    public static GlobalValue m_Instance = null;

	void Awake () {
        if (m_Instance == null)
        {
            m_Instance = this;
            DontDestroyOnLoad(this.gameObject);
        }
        // With no saved pref the mode defaults to 0, which is also stored; a saved 0 means false
        // and any other value means true.
        if (!PlayerPrefs.HasKey("InputMode"))
        {
            SetMode(0);
        }
        else
        {
            if (PlayerPrefs.GetInt("InputMode") == 0)
            {
                isHandleMode = false;
            }
            else
            {
                isHandleMode = true;
            }
        }
	}
	
    public static void SetMode(int mode)
    {
        PlayerPrefs.SetInt("InputMode", mode);
        if (mode == 0)
        {
            isHandleMode = false;
        }
        else
        {
            isHandleMode = true;
        }
    }
}
