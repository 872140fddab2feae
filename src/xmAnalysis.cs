/*
 * Static helpers that forward analytics events to the current Android activity through
 * UnityPlayer.currentActivity, calling Java methods by name with the device identifier or the
 * selected chapter and level. Each call creates and disposes its own AndroidJavaClass, so these
 * helpers need an Android player whose activity defines those methods.
 */
using UnityEngine;

public class xmAnalysis : MonoBehaviour {

    public static void tw_FirstOpen()
    {
        string UMENG_CHANNEL = SystemInfo.deviceUniqueIdentifier;
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            jo.Call("FirstInit", UMENG_CHANNEL);
        }
    }
    public static void tw_CompleteGame()
    {
        string chapter = xmGameData.selectChapterNum.ToString();
        int level = xmGameData.selectLevelNum;
        // Reports 1 when props were used in this run and 2 otherwise.
        int tryRetry = 0;
        if (xmGameUI.instance.usedProps)
        {
            tryRetry = 1;
        }
        else
        {
            tryRetry = 2;
        }
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            jo.Call("CompleteGame", chapter, level, tryRetry);
        }
    }

    public static void tw_OnEventGetProps(int itemId, int itemNum)
    {
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            // Passes fixed chapter and level values rather than the current selection, unlike
            // tw_OnEventUseProps.
            jo.Call("OnEventGetProps", "99", 99, itemId, itemNum, 1);
        }
    }

    public static void tw_OnEventUseProps(int itemId, int itemNum)
    {
        string chapter = xmGameData.selectChapterNum.ToString();
        int level = xmGameData.selectLevelNum;
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            jo.Call("OnEventUseProps", chapter, level, itemId, itemNum);
        }
    }
}
