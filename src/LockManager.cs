/*
 * Shows a level's star lock. While the total of the twenty saved level star counts is below
 * requestedStars, that total is drawn as tens and units digit objects. Once the total reaches
 * requestedStars, the level is unlocked, the unlock is saved and the lock is moved far away. A
 * saved unlock keeps the level open on later checks.
 */
using UnityEngine;

public class LockManager : MonoBehaviour {

    public int requestedStars;      //解锁星星数
    public int itemID;
    public int level;           //关卡值
    public MazeLevel mazeLevel;

    public GameObject[] unit = new GameObject[10];      //个位星星配置
    public GameObject[] ten = new GameObject[5];        //十位星星配置

    private int starNum;    //星星数


	void OnEnable()
    {
        Reset();
    }

    public void Reset()
    { 
        // ten has only five entries, hence the i < 5 guard, while all ten unit digits are hidden.
        for(int i=0; i<10; i++)
        {
            if (i < 5)
            {
                ten[i]._SetActiveRecursively(false);
            }
            unit[i]._SetActiveRecursively(false);
        }

        // The star count is read 0.1 seconds after the digits are hidden.
        Invoke("GetStarsInfo",0.1f);
    }

    //从存储器中读取星星数
    private void GetStarsInfo()
    {
        // Keys never saved read as 0, so unplayed levels add nothing to the total.
        starNum = PlayerPrefs.GetInt("LevelStar_1") + PlayerPrefs.GetInt("LevelStar_2") + PlayerPrefs.GetInt("LevelStar_3")
            + PlayerPrefs.GetInt("LevelStar_4") + PlayerPrefs.GetInt("LevelStar_5") + PlayerPrefs.GetInt("LevelStar_6")
            + PlayerPrefs.GetInt("LevelStar_7") + PlayerPrefs.GetInt("LevelStar_8") + PlayerPrefs.GetInt("LevelStar_9")
            + PlayerPrefs.GetInt("LevelStar_10") + PlayerPrefs.GetInt("LevelStar_11") + PlayerPrefs.GetInt("LevelStar_12")
            + PlayerPrefs.GetInt("LevelStar_13") + PlayerPrefs.GetInt("LevelStar_14") + PlayerPrefs.GetInt("LevelStar_15")
            + PlayerPrefs.GetInt("LevelStar_16") + PlayerPrefs.GetInt("LevelStar_17") + PlayerPrefs.GetInt("LevelStar_18")
            + PlayerPrefs.GetInt("LevelStar_19") + PlayerPrefs.GetInt("LevelStar_20");
        PlayerPrefs.SetInt("totalStars", starNum);

        //更新预制体内星星数
        MainMenuManager.m_Instance.starNumText.text = starNum.ToString();

        //计算解锁条件
        if (starNum < requestedStars)
        {
            // Example: 23 stars shows ten[2] and unit[3], while below 10 only the unit digit
            // shows. starNum / 10 must stay under 5, which holds while requestedStars is at most
            // 50.
            if (starNum / 10 > 0)
            {
                ten[starNum / 10]._SetActiveRecursively(true);
            }            
            unit[starNum % 10]._SetActiveRecursively(true);
        }
        else
        {
            PlayerPrefs.SetInt("LevelLockedStatus_" + level.ToString(), 1);
            mazeLevel.isLocked = false;
            mazeLevel.ActivateLevel();
            this.transform.localPosition = new Vector3(99999.0f, 99999.0f, 99999.0f);
        }

        // Runs after either branch, so an unlock saved earlier keeps the level open even when the
        // current total is below requestedStars.
        int tempLock = PlayerPrefs.GetInt("LevelLockedStatus_" + level.ToString());
        if (tempLock == 1)
        {
            mazeLevel.isLocked = false;
            mazeLevel.ActivateLevel();
            this.transform.localPosition = new Vector3(99999.0f, 99999.0f, 99999.0f);
        }
    }
}
