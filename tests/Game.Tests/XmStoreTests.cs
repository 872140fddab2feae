/*
 * Drives the store component through the Android bridge stub and the menu, checking what reaches
 * the bridge, the network and the message page. Purchases record their bridge calls and leave
 * events unraised until a success message is sent to the store object. The activation code and the
 * sign-up run as coroutines started by name and write to the label on page 8 of the menu built in
 * the constructor.
 */
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;
using Xunit;

// The store SDK (job C4): payments go to the Android bridge and are never granted there; only
// the plugin's callbacks (delivered here by the test) raise the store's events. The codes and
// the sign-up go to the payment server, DES-encoded; no network answers here.
public class XmStoreTests : EngineTest
{
    /// <summary>
    /// Bridge calls are recorded as the current activity's path followed by the method call.
    /// </summary>
    const string Activity = "com.unity3d.player.UnityPlayer.currentActivity.";
    readonly xmStoreSDK store;
    readonly Menu menu;
    readonly GameObject messagePage;
    readonly dfLabel message;

    public XmStoreTests()
    {
        store = new GameObject("StoreSDK").AddComponent<xmStoreSDK>();
        menu = new GameObject("Menu").AddComponent<Menu>();
        menu.Btn_Sign = new GameObject("Btn_Sign").AddComponent<dfButton>();
        menu.m_pages = Enumerable.Range(0, 9).Select(i => new GameObject("Page" + i)).ToArray();
        messagePage = menu.m_pages[8];
        var messages = messagePage.AddComponent<xmMessageMenu>();
        message = messages.m_label = messagePage.AddComponent<dfLabel>();
        menu.OpenPage(0);
    }

    [Fact]
    public void PaymentsReachTheBridgeAndOnlyThePluginsCallbackRaisesTheEvent()
    {
        int coins = 0, chapter3 = 0;
        store.buyCoin1Success += () => coins++;
        store.buyChapter3Success += () => chapter3++;
        store.PurchaseCoin1();
        store.PurchaseCrystal2();
        store.ToBuyChapter2();
        Engine.Run(1f);
        // Each purchase maps to its own payment code: coin 1 to 1, crystal 2 to 5 and chapter 2 to
        // 7.
        Assert.Equal(new[] { Activity + "NormalPay(1)", Activity + "NormalPay(5)", Activity + "NormalPay(7)" }, AndroidJavaObject.Calls);
        Assert.Equal(0, coins);
        store.gameObject.SendMessage("PurchaseCoin1Success");
        // The chapter success handler reads the chapter from xmGameData.toPurchaseChapterid, so
        // setting it to 3 raises buyChapter3Success.
        xmGameData.toPurchaseChapterid = 3;
        store.gameObject.SendMessage("PurchaseChapterSuccess");
        Assert.Equal(1, coins);
        Assert.Equal(1, chapter3);
    }

    [Fact]
    public void AnActivationCodeIsSentEncodedAndWithoutAnAnswerIsRefused()
    {
        store.StartCoroutine("CheckActiveCode", "GIFT2014");
        Engine.Step();
        string url = Engine.Output.Single(l => l.StartsWith("http://payment.example/PayMobilePbs/servlet/activeCode/QueryActiveCode?message="));
        string cipher = url.Substring(url.IndexOf('=') + 1);
        // Upper-case hex in 16-character groups is a whole number of 8-byte DES blocks.
        Assert.Matches("^([0-9A-F]{16})+$", cipher);
        using (DES des = DES.Create())
        {
            des.Key = Encoding.ASCII.GetBytes("YOURKEY8");
            // The test decrypts with CBC mode and PKCS7 padding, passing the key as the IV as
            // well.
            byte[] plain = des.DecryptCbc(Convert.FromHexString(cipher), des.Key, PaddingMode.PKCS7);
            Assert.Equal("{\"codetype\":\"00\",\"activecode\":\"GIFT2014\"}", Encoding.UTF8.GetString(plain));
        }
        Assert.Equal("激活码无效", message.Text);
        Assert.True(messagePage.activeSelf);
        // A refused code switches the menu from page 0 to the message page.
        Assert.False(menu.m_pages[0].activeSelf);
    }

    [Fact]
    public void SignUpNeedsTheNetworkAndAPhoneNumberAndIsNeverConfirmedHere()
    {
        store.StartCoroutine("ActiveSignUp", "13800138000");
        Assert.Equal("网络未连接", message.Text);
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        store.StartCoroutine("ActiveSignUp", "1380013");
        Assert.Equal("请输入正确的手机号码", message.Text);
        // Clearing the label lets the later check show that an accepted number writes no message.
        message.Text = "";
        store.StartCoroutine("ActiveSignUp", "13800138000");
        Engine.Run(0.1f);
        Assert.True(menu.isSigning);
        Assert.Equal("", message.Text);
        Assert.True(messagePage.activeSelf);
        Assert.Equal(0, PlayerPrefs.GetInt("Signed"));
    }
}
