using Oculus.Platform;
using UnityEngine;
using Xunit;

// The VR maze game from its start to a level: Splash and the store (jobs B1, B2).
public class MazeMenuTests : MazeTest
{
    [Fact]
    public void SplashFindsNothingOwnedAndOpensIslandMenu()
    {
        new GameObject("IAP").AddComponent<csIAP>();
        new GameObject("Splash").AddComponent<Splash>();
        Engine.Step();
        Assert.Equal("", Application.loadedLevelName);
        Engine.Step();
        Assert.Equal("IslandMenu", Application.loadedLevelName);
        Assert.False(csGameSettings.itemsNotDelivered);
        Assert.False(PlayerPrefs.HasKey("LevelLockedStatus_6"));
    }

    [Fact]
    public void SplashAsksThreeTimesWhileTheStoreFailsThenOpensIslandMenu()
    {
        IAP.ServiceError = "no service";
        new GameObject("IAP").AddComponent<csIAP>();
        Splash splash = new GameObject("Splash").AddComponent<Splash>();
        Engine.Run(0.06f);
        Assert.Equal(2, splash.timer);
        Assert.Equal("", Application.loadedLevelName);
        Engine.Step();
        Assert.Equal("IslandMenu", Application.loadedLevelName);
    }

    [Fact]
    public void SplashRestoresAnOwnedLevelUnlock()
    {
        IAP.Payer = sku => true;
        IAP.LaunchCheckoutFlow("test002");
        new GameObject("IAP").AddComponent<csIAP>();
        new GameObject("Splash").AddComponent<Splash>();
        Engine.Run(0.04f);
        Assert.Equal(1, PlayerPrefs.GetInt("LevelLockedStatus_11"));
        Assert.True(csGameSettings.itemsNotDelivered);
        Assert.Equal("IslandMenu", Application.loadedLevelName);
    }

    [Fact]
    public void StoreAnswersArriveAsCallbacksOnTheNextFrame()
    {
        csIAP iap = new GameObject("IAP").AddComponent<csIAP>();
        string answers = "";
        csIAP.GetViewerPurchasesCallback = (state, owned, error) => answers += "owned " + state + " " + owned.Count + ";";
        csIAP.GetProductsBySKUCallback = (state, products, error) => answers += "products " + state + " " + products.Count + ";";
        csIAP.LaunchCheckoutFlowCallback = (state, purchase, error) => answers += "checkout " + state + " " + error + ";";
        csIAP.ConsumePurchaseCallback = (state, sku, error) => answers += "consume " + state + " " + sku + ";";
        Engine.Step();
        iap.GetViewerPurchases();
        iap.GetProductsBySKU(new[] { "test001" });
        iap.LaunchCheckoutFlow("test001");
        iap.ConsumePurchase("com.cyvolin.sneaky01");
        Assert.Equal("", answers);
        Engine.Step();
        Assert.Equal("owned Success 0;products Success 0;checkout Fail The purchase of test001 was not paid.;consume Fail com.cyvolin.sneaky01;", answers);
    }
}
