/*
 * Checks the menu side of the maze game: Splash's start-up purchase check, the csIAP callback
 * wrapper, the island menu, level tiles, star gates and the Payment dialog. Each test builds only
 * what it needs. Menu adds the menu, Payment and csIAP, while Tile, Lock and Button add objects
 * with colliders at given x offsets so that Choose can pick them. The store is driven through
 * IAP's static Payer and ServiceError and through Application.internetReachability. Checkouts are
 * expected to log error lines into Engine.Errors, which tests clear after asserting them.
 */
using Oculus.Platform;
using UnityEngine;
using Xunit;

// The VR maze game from its start to the level chosen: Splash and the store (jobs B1, B2), the
// island menu (B3) and its input-mode button (B4), level tiles (B5), star gates (B6) and the
// purchase dialog (B7).
public class MazeMenuTests : MazeTest
{
    /// <summary>
    /// The message the dialog is expected to show after a checkout that was not paid.
    /// </summary>
    const string Failed = "Purchase failed. If couldn't receive item, try to check network and restart.";

    // The island menu as its scene holds it: the menu, the purchase dialog and the store.
    static MainMenuManager Menu()
    {
        MainMenuManager menu = Build<MainMenuManager>("MainMenuManager");
        Build<Payment>("Payment");
        new GameObject("IAP").AddComponent<csIAP>();
        return menu;
    }

    static MazeLevel Tile(int level, float x)
    {
        // A tile starts tagged "Untagged"; the menu is expected to retag unlocked tiles "button".
        return Collide(Build<MazeLevel>("Level" + level, tile =>
        {
            tile.level = level;
            foreach (string child in new[] { "locked_cube", "cube", "star_1", "star_2", "star_3" })
                new GameObject(child).transform.parent = tile.transform;
        }).gameObject, "Untagged", x).GetComponent<MazeLevel>();
    }

    static LockManager Lock(MazeLevel tile, int itemID, int requestedStars, float x)
    {
        // A star gate for the tile's level: requestedStars opens it for free, and itemID is the
        // store item that unlocks it by payment.
        return Collide(Build<LockManager>("Lock", gate =>
        {
            gate.level = tile.level;
            gate.mazeLevel = tile;
            gate.itemID = itemID;
            gate.requestedStars = requestedStars;
        }).gameObject, "button", x).GetComponent<LockManager>();
    }

    /// <summary>
    /// With the default null panel, the button stays at the scene root.
    /// </summary>
    static GameObject Button(string name, float x, Transform panel = null)
    {
        GameObject button = Collide(new GameObject(name), "button", x);
        button.transform.parent = panel;
        return button;
    }

    [Fact]
    public void SplashFindsNothingOwnedAndOpensIslandMenu()
    {
        new GameObject("IAP").AddComponent<csIAP>();
        new GameObject("Splash").AddComponent<Splash>();
        // Nothing is loaded on the first frame; IslandMenu follows on the second.
        Engine.Step();
        Assert.Equal("", Application.loadedLevelName);
        Engine.Step();
        Assert.Equal("IslandMenu", Application.loadedLevelName);
        // With nothing owned, no delivery is flagged and level 6 stays locked.
        Assert.False(csGameSettings.itemsNotDelivered);
        Assert.False(PlayerPrefs.HasKey("LevelLockedStatus_6"));
    }

    [Fact]
    public void SplashAsksThreeTimesWhileTheStoreFailsThenOpensIslandMenu()
    {
        // With the store failing, Splash keeps asking; after 0.06 s its timer reads 2, and the
        // next frame opens IslandMenu anyway.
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
        // Paying for "test002" before Splash runs makes it owned, and Splash is expected to
        // restore it as the unlock of level 11.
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
        // Each callback appends one record, so the final string shows both which answers came and
        // in what order.
        csIAP.GetViewerPurchasesCallback = (state, owned, error) => answers += "owned " + state + " " + owned.Count + ";";
        csIAP.GetProductsBySKUCallback = (state, products, error) => answers += "products " + state + " " + products.Count + ";";
        csIAP.LaunchCheckoutFlowCallback = (state, purchase, error) => answers += "checkout " + state + " " + error + ";";
        csIAP.ConsumePurchaseCallback = (state, sku, error) => answers += "consume " + state + " " + sku + ";";
        Engine.Step();
        iap.GetViewerPurchases();
        iap.GetProductsBySKU(new[] { "test001" });
        iap.LaunchCheckoutFlow("test001");
        iap.ConsumePurchase("com.cyvolin.sneaky01");
        // No answer comes back within the frame of the calls.
        Assert.Equal("", answers);
        Engine.Step();
        // Answers arrive in call order; with no Payer set, the checkout fails, as does consuming a
        // SKU that is not owned.
        Assert.Equal("owned Success 0;products Success 0;checkout Fail The purchase of test001 was not paid.;consume Fail com.cyvolin.sneaky01;", answers);
    }

    [Fact]
    public void IslandMenuFadesItsLogoAndLoadsTheChosenLevel()
    {
        MainMenuManager menu = Menu();
        MazeLevel tile = Tile(1, 3f);
        // The logo has faded out by 2.5 s, and the target circle appears between 2.5 s and 3.5 s.
        Engine.Run(2.5f);
        Assert.InRange(menu.colorLogo.color.a, -0.01f, 0.01f);
        Assert.Equal(0f, menu.targetCircle.canvasRenderer.GetAlpha());
        Engine.Run(1f);
        Assert.Equal(1f, menu.targetCircle.canvasRenderer.GetAlpha());
        // Choosing level 1 saves it as selectedLevel; 0.5 s later the Loading scene is open, the
        // music is at half volume and the loading cover is opaque.
        Choose(tile.gameObject);
        Assert.Equal(1, PlayerPrefs.GetInt("selectedLevel"));
        Engine.Run(0.5f);
        Assert.Equal("Loading", Application.loadedLevelName);
        Assert.Equal(0.5f, menu.BGM.volume, 3);
        Assert.Equal(1f, menu.loading.color.a);
    }

    [Fact]
    public void MenuButtonsShowTheTipsLiftTheCrystalAndSwitchToTheShop()
    {
        MainMenuManager menu = Menu();
        menu.tipBoard.AddComponent<Animator>();
        Collide(menu.tipBoard, "button", -2f);
        menu.crystal.name = "Crystal";
        Collide(menu.crystal, "button", 0f);
        GameObject shopBoard = Button("shopBoard", 2f);
        MazeLevel tile = Tile(6, 4f);
        // All three gate slots share one gate for level 6 that needs 30 stars, which is enough for
        // the shop toggle to reach them.
        menu.lockManager_1 = menu.lockManager_2 = menu.lockManager_3 = Lock(tile, 4, 30, 6f);
        Engine.Step();
        Assert.False(menu.tapAnim.activeSelf);

        Choose(menu.tipBoard);
        // The tip board plays its animation, and the tap, swipe and board animations show 0.8 s
        // later.
        Assert.Equal("tipBoard", menu.tipBoard.GetComponent<Animator>().playing);
        Engine.Run(0.8f);
        Assert.True(menu.tapAnim.activeSelf && menu.swipeAnim.activeSelf && menu.animBoard.activeSelf);

        // Choosing the crystal shows the swipe hint, retags the crystal "info" and lifts the menu
        // root to about 2.7 within 2 s.
        Choose(menu.crystal);
        Assert.Equal("Swipe to check levels info", menu.tutorialText.text);
        Assert.Equal("info", menu.crystal.tag);
        Engine.Run(2f);
        Assert.InRange(menu.root.position.y, 2.6f, 2.8f);

        // The shop board toggles between shop and levels; the gate's digits are expected to
        // reappear only 0.2 s after the levels return.
        Choose(shopBoard);
        Assert.True(menu.shop.gameObject.activeSelf && menu.levelsIcon.activeSelf);
        Assert.False(menu.levels.gameObject.activeSelf || menu.shopIcon.activeSelf);
        Engine.Run(0.2f);
        Choose(shopBoard);
        Assert.True(menu.levels.gameObject.activeSelf && menu.shopIcon.activeSelf);
        Assert.False(menu.shop.gameObject.activeSelf);
        Assert.False(menu.lockManager_1.unit[0].activeSelf);
        Engine.Run(0.2f);
        Assert.True(menu.lockManager_1.unit[0].activeSelf);
    }

    [Fact]
    public void PagesFlipOnTheLevelsPanelOnly()
    {
        MainMenuManager menu = Menu();
        GameObject shopBoard = Button("shopBoard", 2f);
        Engine.Step();
        // The right arrow turns to page 2, and the controller's Left button held over two frames
        // turns back to page 1.
        Engine.PressKey(KeyCode.RightArrow);
        Assert.Equal("Level2In", menu.levelAnimator.playing);
        OVRInput.SetButton(OVRInput.Button.Left, true);
        Engine.Step();
        Engine.Step();
        OVRInput.SetButton(OVRInput.Button.Left, false);
        Assert.Equal("Level1In", menu.levelAnimator.playing);
        // While the shop is open, the arrow does not turn the page.
        Choose(shopBoard);
        Engine.PressKey(KeyCode.RightArrow);
        Assert.Equal("Level1In", menu.levelAnimator.playing);
    }

    [Fact]
    public void InputModeButtonSwitchesTheModeWhileAControllerIsConnected()
    {
        // Mode 1 with a tracked remote connected is expected to show the active sprite and cast
        // the ray from the hand.
        GlobalValue.SetMode(1);
        OVRInput.SetConnected(OVRInput.Controller.RTrackedRemote);
        MainMenuManager menu = Menu();
        menu._Active = new UnityEngine.Sprite();
        menu._Button = new UnityEngine.Sprite();
        menu.BtnRender.name = "InputModeBtn";
        Collide(menu.BtnRender.gameObject, "button", 0f);
        Engine.Step();
        Assert.Same(menu._Active, menu.BtnRender.sprite);
        Assert.Same(HandleManager.Instance.hand, HandleManager.Instance.rayTrans);

        // Each press flips the saved mode, 1 to 0 and back; mode 0 shows the plain sprite and
        // casts the ray from the head.
        Choose(menu.BtnRender.gameObject);
        Assert.Equal(0, PlayerPrefs.GetInt("InputMode"));
        Assert.Same(menu._Button, menu.BtnRender.sprite);
        Assert.Same(head, HandleManager.Instance.rayTrans);
        Choose(menu.BtnRender.gameObject);
        Assert.Equal(1, PlayerPrefs.GetInt("InputMode"));

        // Losing the controller forces mode 0 and hides the button.
        OVRInput.SetConnected(OVRInput.Controller.None);
        Engine.Step();
        Assert.Equal(0, PlayerPrefs.GetInt("InputMode"));
        Assert.False(menu.BtnRender.gameObject.activeSelf);
    }

    [Fact]
    public void LevelTilesShowTheirLockAndStarsAndOnlyUnlockedOnesStart()
    {
        // Level 1 needs no flag to be open; level 2 is opened by its flag and holds 2 stars; level
        // 3 has no flag and stays locked.
        PlayerPrefs.SetInt("LevelLockedStatus_2", 1);
        PlayerPrefs.SetInt("LevelStar_2", 2);
        PlayerPrefs.SetInt("LevelStar_3", 0);
        MainMenuManager menu = Menu();
        MazeLevel first = Tile(1, -2f), second = Tile(2, 0f), third = Tile(3, 2f);
        Engine.Step();
        Assert.False(first.isLocked || second.isLocked);
        Assert.True(third.isLocked);
        Assert.Equal("button", second.tag);
        // An open tile's cube sits at the origin and a locked one's at z 80; an earned star sits
        // at z 0 and a missing one at z 15.
        Assert.Equal(Vector3.zero, second.cube.localPosition);
        Assert.Equal(80f, third.cube.localPosition.z);
        Assert.Equal(0f, second.star_2.localPosition.z);
        Assert.Equal(15f, second.star_3.localPosition.z);
        Assert.Equal(15f, third.star_1.localPosition.z);
        Assert.Equal(2, menu.totalStars);

        // Choosing a locked tile saves nothing; choosing an open one saves its level.
        Choose(third.gameObject);
        Assert.False(PlayerPrefs.HasKey("selectedLevel"));
        Choose(second.gameObject);
        Assert.Equal(2, PlayerPrefs.GetInt("selectedLevel"));
    }

    [Fact]
    public void StarGateCountsTheStarsAndOpensItsLevelWhenThereAreEnough()
    {
        // Four levels with 3 stars each plus 2 on level 20 give 14 stars, so the gate lights the
        // tens digit 1 and the units digit 4 and stays shut at 15.
        for (int level = 1; level <= 4; level++)
            PlayerPrefs.SetInt("LevelStar_" + level, 3);
        PlayerPrefs.SetInt("LevelStar_20", 2);
        MainMenuManager menu = Menu();
        MazeLevel tile = Tile(6, 2f);
        LockManager gate = Lock(tile, 4, 15, 0f);
        Engine.Run(0.2f);
        Assert.Equal("14", menu.starNumText.text);
        Assert.True(gate.ten[1].activeSelf && gate.unit[4].activeSelf);
        Assert.False(gate.ten[0].activeSelf || gate.unit[0].activeSelf);
        Assert.True(tile.isLocked);

        // One more star makes 15; after Reset the gate opens level 6, saves its flag and moves
        // itself out to 99999.
        PlayerPrefs.SetInt("LevelStar_5", 1);
        gate.Reset();
        Engine.Run(0.2f);
        Assert.Equal("15", menu.starNumText.text);
        Assert.False(tile.isLocked);
        Assert.Equal(1, PlayerPrefs.GetInt("LevelLockedStatus_6"));
        Assert.Equal(99999f, gate.transform.localPosition.x);
    }

    [Fact]
    public void PurchaseDialogAsksAndReportsNoNetworkOrARefusedCheckout()
    {
        Menu();
        Payment payment = Payment.m_Instance;
        GameObject item = Button("item", 0f);
        // Item 3 is expected to cost $1.99 and be named Superman(x3) in the prompt.
        item.AddComponent<ShopItem>().ID = 3;
        GameObject yes = Button("btn_yes", 2f, payment.popupPanel_2);
        GameObject no = Button("btn_no", -2f, payment.popupPanel_2);
        Engine.Step();
        Assert.False(payment.popupPanel_2.gameObject.activeSelf || payment.wait.activeSelf);

        Choose(item);
        Assert.Equal("Pay $1.99 to purchase Superman(x3)?", payment.popupText_2.text);
        // Without network, yes swaps the question dialog for the message dialog.
        Choose(yes);
        Assert.Equal("Network is unavailable", payment.popupText_1.text);
        Assert.True(payment.popupPanel_1.gameObject.activeSelf);
        Assert.False(payment.popupPanel_2.gameObject.activeSelf);

        // With network but no Payer, the checkout is refused: the failure text shows, the wait
        // marker hides, the stock stays 0 and the item's SKU is logged as an error.
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        Choose(item);
        Choose(yes);
        Assert.Equal(Failed, payment.popupText_1.text);
        Assert.False(payment.wait.activeSelf);
        Assert.Equal(0, PlayerPrefs.GetInt("sneakyItemQuantity_3"));
        Assert.Equal(new[] { "[error] com.cyvolin.sneaky03" }, Engine.Errors);
        Engine.Errors.Clear();

        Choose(item);
        // No closes both dialogs.
        Choose(no);
        Assert.False(payment.popupPanel_1.gameObject.activeSelf || payment.popupPanel_2.gameObject.activeSelf);
    }

    [Fact]
    public void PaidCheckoutCreditsThreeItemsOrUnlocksTheLevel()
    {
        IAP.Payer = sku => true;
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        Menu();
        Payment payment = Payment.m_Instance;
        GameObject item = Button("item", 0f);
        item.AddComponent<ShopItem>().ID = 1;
        MazeLevel tile = Tile(6, 4f);
        LockManager gate = Lock(tile, 4, 30, -2f);
        GameObject yes = Button("btn_yes", 2f, payment.popupPanel_2);
        Engine.Step();

        Choose(item);
        Choose(yes);
        // The paid checkout is answered on the next frame, which credits three of item 1.
        Engine.Step();
        Assert.Equal(3, PlayerPrefs.GetInt("sneakyItemQuantity_1"));
        Assert.Equal("Potato(x3) purchased.", payment.popupText_1.text);

        // Choosing the gate offers the unlock of its level for $0.99; yes is expected to open
        // level 6, save its flag and hide the gate without any further frame.
        Choose(gate.gameObject);
        Assert.Equal("Pay $0.99 to unlock level 6?", payment.popupText_2.text);
        Choose(yes);
        Assert.Equal("Level 6 unlocked.", payment.popupText_1.text);
        Assert.Equal(1, PlayerPrefs.GetInt("LevelLockedStatus_6"));
        Assert.False(tile.isLocked || gate.gameObject.activeSelf);
        Assert.Equal(new[] { "[error] com.cyvolin.sneaky01", "[error] test001" }, Engine.Errors);
        Engine.Errors.Clear();
    }
}
