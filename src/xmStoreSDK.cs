/*
 * Connects in-app purchases and promotional codes between the game and the Android activity. Coin
 * and crystal purchase methods call the activity's NormalPay with a product number, and the
 * matching Success methods raise a per-product event; character purchases skip the Java call and
 * raise their event at once. Promotional codes and the sign-up form run through coroutines. Each
 * coroutine encrypts a small JSON message with key, sends it as the message query parameter,
 * decrypts the reply and shows the outcome through xmMessageMenu before opening menu page 8.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using AVOSCloud;


public class xmStoreSDK : MonoBehaviour
{
    /// <summary>
    /// One delegate and event per product; listeners subscribe here, and each matching Success
    /// method raises its event directly.
    /// </summary>
    public delegate void BuyCrystal1Success();
    public event BuyCrystal1Success buyCrystal1Success;

    public delegate void BuyCrystal2Success();
    public event BuyCrystal2Success buyCrystal2Success;

    public delegate void BuyCrystal3Success();
    public event BuyCrystal3Success buyCrystal3Success;

    public delegate void BuyCoin1Success();
    public event BuyCoin1Success buyCoin1Success;

    public delegate void BuyCoin2Success();
    public event BuyCoin2Success buyCoin2Success;

    public delegate void BuyCoin3Success();
    public event BuyCoin3Success buyCoin3Success;

    public delegate void BuyCharacter1Success();
    public event BuyCharacter1Success buyCharacter1Success;

    public delegate void BuyCharacter2Success();
    public event BuyCharacter2Success buyCharacter2Success;

    public delegate void BuyCharacter3Success();
    public event BuyCharacter3Success buyCharacter3Success;

    public delegate void BuyCharacter4Success();
    public event BuyCharacter4Success buyCharacter4Success;

    public delegate void BuyChapter2();
    public event BuyChapter2 buyChapter2Success;

    public delegate void BuyChapter3();
    public event BuyChapter3 buyChapter3Success;

    public delegate void BuyChapter4();
    public event BuyChapter4 buyChapter4Success;
    
    
    /// <summary>
    /// Set by the first xmStoreSDK to wake; later instances do not replace it.
    /// </summary>
    public static xmStoreSDK instance;

    private string checkActiveURL = "http://payment.example/PayMobilePbs/servlet/activeCode/QueryActiveCode";   
    private string key = "YOURKEY8";
    private string useActiveCode = "http://payment.example/PayMobilePbs/servlet/activeCode/UseActiveCode";

    private string activeSignUpURL = "http://payment.example/PayMobilePbs/servlet/Activity/ActivityRegistration";

    void Awake()
    {
        if (instance == null)
            instance = this;
    }

    /// <summary>
    /// Raises the character success event right away, with no payment call in between.
    /// </summary>
    public void PurchaseCharacter1()
    {
        PurchaseCharacter1Success();
    }

    public void PurchaseCharacter2()
    {
        PurchaseCharacter2Success();
    }

    public void PurchaseCharacter3()
    {
        PurchaseCharacter3Success();
    }
	
    public void PurchaseCharacter4()
    {
		PurchaseCharacter4Success();
	}		

    /// <summary>
    /// Dispatches on xmGameData.toPurchaseChapterid: 2, 3 or 4 raise the matching chapter event,
    /// and any other value does nothing.
    /// </summary>
    public void PurchaseChapterSuccess()
    {
        if (xmGameData.toPurchaseChapterid == 2)
        {
            buyChapter2Success();
        }
        else if (xmGameData.toPurchaseChapterid == 3)
        {

            buyChapter3Success();
        }
        else if (xmGameData.toPurchaseChapterid == 4)
        {

            buyChapter4Success();
        }
    }

    public void ToBuyChapter2()
    {
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            jo.Call("NormalPay", 7);
        }
    }
    public void ToBuyChapter3()
    {
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            jo.Call("NormalPay", 7);
        }
    }

    public void PurchaseCrystal1()
    {
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            // Coins use products 1 to 3 and crystals 4 to 6; these calls only start payment, and
            // the matching event is raised only when the corresponding Success method is called.
            jo.Call("NormalPay", 4);
        }
    }

    public void PurchaseCrystal2()
    {
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            jo.Call("NormalPay", 5);
        }
    }

    public void PurchaseCrystal3()
    {
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            jo.Call("NormalPay", 6);
        }
    }

    public void PurchaseCoin1()
    {
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            jo.Call("NormalPay", 1);
        }
    }

    public void PurchaseCoin2()
    {
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            jo.Call("NormalPay", 2);
        }
    }

    public void PurchaseCoin3()
    {
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            jo.Call("NormalPay", 3);
        }
    }

    /// <summary>
    /// Asks the activity to show more games through its MoreGames method.
    /// </summary>
    public void MoreGame()
    {
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            jo.Call("MoreGames");
        }
    }

    public void PurchaseCharacter1Success()
    {
        buyCharacter1Success();
    }
    public void PurchaseCharacter2Success()
    {
        buyCharacter2Success();
    }
    public void PurchaseCharacter3Success()
    {
        buyCharacter3Success();
    }
    public void PurchaseCharacter4Success()
    {
        buyCharacter4Success();
    }

    public void PurchaseCoin1Success()
    {
        buyCoin1Success();
    }
    public void PurchaseCoin2Success()
    {
        buyCoin2Success();
    }
    public void PurchaseCoin3Success()
    {
        buyCoin3Success();
    }

    public void PurchaseCrystal1Success()
    {
        buyCrystal1Success();
    }
    public void PurchaseCrystal2Success()
    {
        buyCrystal2Success();
    }
    public void PurchaseCrystal3Success()
    {
        buyCrystal3Success();
    }

    /// <summary>
    /// Checks a promotional code. On a reply containing 00 it shows the gift message and starts
    /// UseActiveCode to redeem the same code; otherwise it shows an error. Page 8 opens in both
    /// cases.
    /// </summary>
    IEnumerator CheckActiveCode(string activeCode)
    {
        // For code ABC the message before encryption is {"codetype":"00","activecode":"ABC"}.
        string data = "{\"codetype\":\"00\",\"activecode\":\"" + activeCode + "\"}";
        Debug.Log(data);
        // The same key encrypts the request and decrypts the reply in every coroutine here.
        data = DESTools.DESEnCode2(data, key);
        string url = checkActiveURL + "?message=" + (data);
        Debug.Log(url);
        WWW www = new WWW(url);
        yield return www;
        if (www.isDone)
        {
            string t = www.text;
            t = DESTools.DESDeCode2(t,key);
            Debug.Log(t);
            // Contains matches 00 anywhere in the decrypted reply, not only in a status field.
            if (t.Contains("00"))
            {
                xmMessageMenu.instance.GotGift();
                StartCoroutine("UseActiveCode", activeCode);
                
            }
            else
            {
                xmMessageMenu.instance.Error();
            }

            Menu.instance.OpenPage(8);

        }
    }

    /// <summary>
    /// Redeems the code for this device by adding the device identifier as imei; the reply check
    /// and messages match CheckActiveCode.
    /// </summary>
    IEnumerator UseActiveCode(string activeCode)
    {
        string data = "{\"codetype\":\"00\",\"imei\":\"" + SystemInfo.deviceUniqueIdentifier + "\",\"activecode\":\"" + activeCode + "\"}";
        data = DESTools.DESEnCode2(data, key);
        string url = useActiveCode + "?message=" + (data);
        WWW www = new WWW(url);
        yield return www;
        if (www.isDone)
        {
            string t = www.text;
            t = DESTools.DESDeCode2(t, key);
            Debug.Log(t);
            if (t.Contains("00"))
            {
                xmMessageMenu.instance.GotGift();

            }
            else
            {
                xmMessageMenu.instance.Error();
            }

            Menu.instance.OpenPage(8);

        }
    }

    /// <summary>
    /// Registers a phone number for the promotion. Missing network reports 05 and a number that is
    /// not 11 characters reports 06, both before any request is sent.
    /// </summary>
    IEnumerator ActiveSignUp(string phoneNum)
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            xmMessageMenu.instance.SignUpError("05");
            Menu.instance.OpenPage(8);
            yield break;
        } 
        // An empty string also fails the length test, so 06 covers it too.
        if(phoneNum==string.Empty || phoneNum.Length!=11){
            xmMessageMenu.instance.SignUpError("06");
            Menu.instance.OpenPage(8);
            yield break;
        }
        string activityid = "2014041501";

        // activityid and activitytype are fixed, imei is the device identifier, and phone is the
        // entered number.
        string data = "{\"activityid\":\"" + activityid + "\",\"activitytype\":\"00\"," +
            "\"imei\":\"" + SystemInfo.deviceUniqueIdentifier + "\"," +
            "\"phone\":\"" + phoneNum + "\"}";
        data = DESTools.DESEnCode2(data, key);
        string url = activeSignUpURL + "?message=" + (data);
        
        
        WWW www = new WWW(url);
        // Marks sign-up as busy and darkens the sign-up button while the request is pending.
        Menu.instance.isSigning = true;
        Menu.instance.Btn_Sign.NormalBackgroundColor = new Color(0, 0, .4f, 1);
        yield return www;
        if (www.isDone)
        {
            string t = www.text;
            Debug.Log(t);
            t = DESTools.DESDeCode2(t,key);
            Debug.Log(t);
            // The 00 test runs first, so a reply containing 00 counts as success even if it also
            // contains an error code.
            if (t.Contains("00"))
            {
                // Stores Signed as 5 in PlayerPrefs so the signed-up state persists between
                // sessions.
                PlayerPrefs.SetInt("Signed",5);
                xmMessageMenu.instance.SignUpError("00");
                Menu.instance.SignUpSuccess();
            }
            else
            {
                // 03 is reported as is, and 04 and 99 both map to 04; any other failing reply
                // shows no message but still opens page 8.
                if (t.Contains("03"))
                {
                    xmMessageMenu.instance.SignUpError("03");
                }
                else if (t.Contains("04")||t.Contains("99"))
                {
                    xmMessageMenu.instance.SignUpError("04");
                }
            }
            Menu.instance.OpenPage(8);

        }
    }
}
