/*
 * Runs the main menu scene. Start sets up the panels, fades the logo out and, when a previous
 * level was recorded, skips the intro and raises the menu root. Each frame, Update casts a ray
 * from HandleManager's ray transform. When the ray rests on a collider tagged "button", a mouse
 * click is dispatched by collider name: to the tip boards, the shop/levels switch, Payment
 * purchases, the input-mode toggle or a MazeLevel. Choosing a level leads to ReadyToStart, which
 * runs Load to fade in the loading sprites, lower the music and load the "Loading" scene.
 * MazeLevel reads m_Instance, totalStars, selectTimer, targetCircle and filled, so Awake must
 * assign the instance before those Start calls.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using AVOSCloud;
using UnityEngine.UI;
using System;

public class MainMenuManager : MonoBehaviour
{
    /// <summary>
    /// Only the first instance to run Awake is stored here; any later instance leaves it unchanged.
    /// </summary>
    public static MainMenuManager m_Instance;

    /// <summary>
    /// SelectLevel and Back swap these two canvases by parking one at y = 99999, out of view, and
    /// putting the other at the origin.
    /// </summary>
    public Transform canvas_1;
    public Transform canvas_2;

    public Transform mainCamera;
    public Transform page_1;
    public Transform page_2;
    /// <summary>
    /// Either 1 or 2; NextPage flips it and uses it to choose which level animation to play.
    /// </summary>
    private int currentPage;
    public GameObject readyToStart;
    public TextMesh second;

    public Image filled;
    /// <summary>
    /// Set once RiseUp has been started, either on return from a level or after the crystal is
    /// clicked, so the crystal cannot start the rise twice. It is cleared again when the ray hits a
    /// non-button collider.
    /// </summary>
    bool isLift;

    /// <summary>
    /// Each MazeLevel's Start adds its stored star count to this total.
    /// </summary>
    public int totalStars;
    public GameObject loadingPage;
    public Animator levelAnimator;

    public SpriteRenderer colorLogo;
    private Color colorLogoColor;
    public SpriteRenderer loading;
    public SpriteRenderer logo;

    [SerializeField]
    float gap = 0.03f;

    /// <summary>
    /// A button has focus only after the ray has rested on it for at least one frame. selectTimer
    /// starts at 0 on focus, and Update adds one frame's deltaTime while it is below 0.01. Clicks
    /// need it above 0.01. For example, at 0.016 s per frame a click is accepted from the next
    /// frame on; at 0.008 s per frame it takes two frames.
    /// </summary>
    public bool isSelecting;
    public bool isCountingDown;
    public float countDownTimer;
    public float selectTimer;

    public GameObject crystal;
    public TextMesh tutorialText;
    public GameObject tapTutorial;
    public GameObject swipeTutorial;

    public GameObject tipBoard;
    public GameObject tapAnim;
    public GameObject swipeAnim;
    public GameObject animBoard;

    public GameObject shopIcon;
    public GameObject levelsIcon;
	public Transform levels;
    public Transform shop;

    public Image targetCircle;
    public Transform root;

	/// <summary>
	/// Which board is shown: Start chooses levels, and the "shopBoard" button toggles between
	/// levels and shop. NextPage only acts while levels is shown.
	/// </summary>
	public enum Panel_Type
	{
		none = 0,
		levels,
		shop
	}

    public Panel_Type current_Panel;

    /// <summary>
    /// These are reset whenever the shop panel is switched back to the levels panel.
    /// </summary>
    public LockManager lockManager_1;
    public LockManager lockManager_2;
    public LockManager lockManager_3;

    /// <summary>
    /// Working copies of the loading and logo sprite colors, captured in ReadyToStart. Load changes
    /// only their alpha, so the captured RGB is kept.
    /// </summary>
    Color color;
    Color logoColor;

    public AudioSource BGM;
    public Text starNumText;

	public SpriteRenderer BtnRender;
	public UnityEngine.Sprite _Active;
	public UnityEngine.Sprite _Button;

    void Start()
	{
		// The mode button's sprite follows the stored input mode at scene start.
		if(GlobalValue.isHandleMode){
			BtnRender.sprite=_Active;
		}else{
			BtnRender.sprite=_Button;
		}
        // The target circle stays hidden until ShowCircle runs after the logo fade, or until the
        // ray first rests on a button.
        targetCircle.canvasRenderer.SetAlpha(0);

        current_Panel = Panel_Type.levels;
        GameObjectExtension._SetActiveRecursively(levelsIcon, false);
        GameObjectExtension._SetActiveRecursively(shop.gameObject, false);
        GameObjectExtension._SetActiveRecursively(tapAnim, false);
        GameObjectExtension._SetActiveRecursively(swipeAnim, false);
        GameObjectExtension._SetActiveRecursively(animBoard, false);
        // Copied so that HideLogo can lower the alpha step by step and write it back.
        colorLogoColor = colorLogo.color;
        StartCoroutine("HideLogo");
        GameObjectExtension._SetActiveRecursively(swipeTutorial, false);
        isLift = false;
        // A nonzero "lastLevel" means the player is returning from a level. The logo and loading
        // page are hidden, and the root rises with the swipe tutorial at once, the same as a
        // crystal click.
        if (PlayerPrefs.HasKey("lastLevel"))
        {
            int lastLevel = PlayerPrefs.GetInt("lastLevel");
            if (lastLevel != 0)
            {
                GameObjectExtension._SetActiveRecursively(colorLogo.gameObject, false);
                GameObjectExtension._SetActiveRecursively(loadingPage, false);
                isLift = true;
                GameObjectExtension._SetActiveRecursively(swipeTutorial, true);
                GameObjectExtension._SetActiveRecursively(tapTutorial, false);
                StartCoroutine(RiseUp());
                tutorialText.text = " ";
                // Retagging the crystal as "info" takes it out of the "button" checks, so it can
                // no longer be selected.
                crystal.tag = "info";
            }
        }
        // Reset to 0 so that the next scene start that does not come from a level shows the intro.
        PlayerPrefs.SetInt("lastLevel", 0);

        OVRTouchpad.Create();
        // OnDestroy removes this handler, so the static event does not keep calling a destroyed
        // menu.
        OVRTouchpad.TouchHandler += HandleTouchHandler;
        isSelecting = false;
        currentPage = 1;
        isCountingDown = false;
        countDownTimer = 0f;
    }

    void Awake()
    {
        if (m_Instance == null)
        {
            m_Instance = this;
        }
    }

    /// <summary>
    /// Waits 2 s, then lowers the logo alpha by 0.1 ten times, gap seconds apart; from 1.0 this
    /// reaches about 0. After that it schedules ShowCircle one second later.
    /// </summary>
    IEnumerator HideLogo()
    {
        yield return new WaitForSeconds(2.0f);
        yield return new WaitForSeconds(gap);
        colorLogoColor.a -= 0.1f;
        colorLogo.color = colorLogoColor;
        yield return new WaitForSeconds(gap);
        colorLogoColor.a -= 0.1f;
        colorLogo.color = colorLogoColor;
        yield return new WaitForSeconds(gap);
        colorLogoColor.a -= 0.1f;
        colorLogo.color = colorLogoColor;
        yield return new WaitForSeconds(gap);
        colorLogoColor.a -= 0.1f;
        colorLogo.color = colorLogoColor;
        yield return new WaitForSeconds(gap);
        colorLogoColor.a -= 0.1f;
        colorLogo.color = colorLogoColor;
        yield return new WaitForSeconds(gap);
        colorLogoColor.a -= 0.1f;
        colorLogo.color = colorLogoColor;
        yield return new WaitForSeconds(gap);
        colorLogoColor.a -= 0.1f;
        colorLogo.color = colorLogoColor;
        yield return new WaitForSeconds(gap);
        colorLogoColor.a -= 0.1f;
        colorLogo.color = colorLogoColor;
        yield return new WaitForSeconds(gap);
        colorLogoColor.a -= 0.1f;
        colorLogo.color = colorLogoColor;
        yield return new WaitForSeconds(gap);
        colorLogoColor.a -= 0.1f;
        colorLogo.color = colorLogoColor;
        Invoke("ShowCircle", 1.0f);
    }

    void ShowCircle()
    {
        targetCircle.canvasRenderer.SetAlpha(1);
    }

    /// <summary>
    /// Brings canvas_2 into view and parks canvas_1 far above it; Back does the reverse.
    /// </summary>
    public void SelectLevel()
    {
        canvas_1.localPosition = new Vector3(0, 99999, 0);
        canvas_2.localPosition = new Vector3(0, 0, 0);
    }

    public void QuitGame()
    {
        Application.Quit();
    }

    public void Back()
    {
        canvas_2.localPosition = new Vector3(0, 99999, 0);
        canvas_1.localPosition = new Vector3(0, 0, 0);
    }

    /// <summary>
    /// Alternates the level pages: on page 1 it plays "Level2In" and moves to page 2; on page 2 it
    /// plays "Level1In" and moves back to page 1. The page and animator references are found by
    /// object name only when the inspector left them empty.
    /// </summary>
    private void NextPage()
    {
        if (current_Panel != Panel_Type.levels)
        {
            return;
        }
        if (page_1 == null) page_1 = GameObject.Find("page_1").transform;
        if (page_2 == null) page_2 = GameObject.Find("page_2").transform;

        if (currentPage == 1)
        {
            if (levelAnimator == null) levelAnimator = GameObject.Find("Levels").GetComponent<Animator>();
            levelAnimator.Play("Level2In");
            currentPage = 2;
        }
        else
        {
            if (levelAnimator == null) levelAnimator = GameObject.Find("Levels").GetComponent<Animator>();
            levelAnimator.Play("Level1In");
            currentPage = 1;
        }
    }


    void OnDestroy()
    {
        OVRTouchpad.TouchHandler -= HandleTouchHandler;
    }

    /// <summary>
    /// The event arguments are cast to TouchArgs and left or right swipes are filtered while build
    /// index 1 is loaded. Page turning itself is driven from Update through OVRInput and the right
    /// arrow key.
    /// </summary>
    private void HandleTouchHandler(object sender, EventArgs e)
    {
        OVRTouchpad.TouchArgs touchArgs = e as OVRTouchpad.TouchArgs;
        if (touchArgs.TouchType == OVRTouchpad.TouchEvent.Left || touchArgs.TouchType == OVRTouchpad.TouchEvent.Right)
        {
            if (Application.loadedLevel == 1)
            {

            }
        }
    }

    /// <summary>
    /// Runs 0.8 s after the tip board is clicked; clicking "tipAnim" hides these three objects
    /// again.
    /// </summary>
    void TipAnimIn()
    {
        GameObjectExtension._SetActiveRecursively(tapAnim, true);
        GameObjectExtension._SetActiveRecursively(swipeAnim, true);
        GameObjectExtension._SetActiveRecursively(animBoard, true);
    }

    void Update()
	{

		// With no handle connected, the mode is forced back to 0 every frame and the mode button
		// is hidden.
		if (!HandleManager.Instance.isConnected)
		{
			GlobalValue.SetMode(0);
			BtnRender.gameObject.SetActive(false);	
		}else
		{
			BtnRender.gameObject.SetActive(true);	
		}

        // Runs in the first frames after focus, until selectTimer passes 0.01. It fills the
        // indicator and calls OnSelected on each of those frames.
        if (isSelecting && selectTimer < 0.01f)
        {
            selectTimer += Time.deltaTime;
            filled.fillAmount = 1;

            HandleManager.Instance.OnSelected();
        }

        // When the timer drops below zero, Load starts once. For example, 0.02 minus a delta of
        // 0.03 gives -0.01, so Load starts, and the next frame fails the positive check.
        if (countDownTimer > 0f && isCountingDown)
        {
            countDownTimer -= Time.deltaTime;
            if (countDownTimer < 0f) StartCoroutine("Load");
        }

        if (OVRInput.GetDown(OVRInput.Button.Left, OVRInput.Controller.Active) || OVRInput.GetDown(OVRInput.Button.Right, OVRInput.Controller.Active) || Input.GetKeyDown(KeyCode.RightArrow))
        {
            NextPage();
        }

        // The ray origin follows HandleManager's rayTrans and is refreshed every frame. A frame in
        // which the ray hits nothing changes no selection state.
        mainCamera = HandleManager.Instance.rayTrans;
        Ray ray = new Ray(mainCamera.position, mainCamera.forward * 10000);

        RaycastHit hitinfo;

        if (Physics.Raycast(ray, out hitinfo, 10000))
        {
            // While counting down, button selection is skipped and only the "tip" cancel check
            // below applies.
            if (!isCountingDown)
            {
                if (hitinfo.collider.CompareTag("button"))
                {
                    if (!isSelecting)
                    {
                        targetCircle.canvasRenderer.SetAlpha(1);
                        isSelecting = true;
                        selectTimer = 0f;
                    }
                    if (isSelecting && (Input.GetMouseButtonDown(0)))
                    {
                        #region   选择任意关卡
                        if (selectTimer > 0.01f)
                        {
                            // Dispatch is by collider name. Any name not listed here falls to
                            // default, which expects a MazeLevel component on the collider.
                            switch (hitinfo.collider.name)
                            {
                                case "tipBoard":
                                    // The board animation plays at once; the tap and swipe
                                    // animations appear 0.8 s later through TipAnimIn.
                                    Invoke("TipAnimIn", 0.8f);
                                    tipBoard.GetComponent<Animator>().PlayInFixedTime("tipBoard");
                                    break;
                                case "tipAnim":
                                    GameObjectExtension._SetActiveRecursively(tapAnim, false);
                                    GameObjectExtension._SetActiveRecursively(swipeAnim, false);
                                    GameObjectExtension._SetActiveRecursively(animBoard, false);
                                    break;
                                case "Crystal":
                                    {
                                        if (!isLift && selectTimer > 0.01f)
                                        {
                                            isLift = true;
                                            GameObjectExtension._SetActiveRecursively(swipeTutorial, true);
                                            GameObjectExtension._SetActiveRecursively(tapTutorial, false);
                                            StartCoroutine(RiseUp());
                                            tutorialText.text = "Swipe to check levels info";
                                            crystal.tag = "info";
                                        }
                                        break;
                                    }
                                // Switching back to levels also resets the three lock managers.
                                case "shopBoard":
                                    {
                                        if (current_Panel == Panel_Type.levels)
                                        {
                                            GameObjectExtension._SetActiveRecursively(levelsIcon, true);
                                            GameObjectExtension._SetActiveRecursively(shopIcon, false);
                                            GameObjectExtension._SetActiveRecursively(shop.gameObject, true);
                                            GameObjectExtension._SetActiveRecursively(levels.gameObject, false);
                                            current_Panel = Panel_Type.shop;
                                        }
                                        else
                                        {
                                            GameObjectExtension._SetActiveRecursively(levelsIcon, false);
                                            GameObjectExtension._SetActiveRecursively(shopIcon, true);
                                            GameObjectExtension._SetActiveRecursively(shop.gameObject, false);
                                            GameObjectExtension._SetActiveRecursively(levels.gameObject, true);
                                            lockManager_1.Reset();
                                            lockManager_2.Reset();
                                            lockManager_3.Reset();

                                            current_Panel = Panel_Type.levels;
                                        }
                                        break;
                                    }
                                case "item":
                                    {
                                        Payment.m_Instance.BuyItem(hitinfo.collider.GetComponent<ShopItem>().ID);
                                        break;
                                    }
                                case "Lock":
                                    {
                                        // Payment is given the clicked LockManager first, and then
                                        // BuyItem is called with that lock's itemID.
                                        Payment.m_Instance.lockManager = hitinfo.collider.GetComponent<LockManager>();
                                        Payment.m_Instance.BuyItem(hitinfo.collider.GetComponent<LockManager>().itemID);
                                        break;
                                    }
                                // btn_ok and btn_no both end in Cancel; only btn_yes confirms.
                                case "btn_ok":
                                    {
                                        Payment.m_Instance.Cancel();
                                        break;
                                    }
                                case "btn_yes":
                                    {
                                        Payment.m_Instance.ConfirmPurchase();
                                        break;
                                    }
                                case "btn_no":
                                    {
                                        Payment.m_Instance.Cancel();
                                        break;
                                    }

                                case "InputModeBtn":
                                    {
										// Toggles between mode 1 (handle) and mode 0 and keeps the
										// button sprite in step.
										if(GlobalValue.isHandleMode){
											//手柄设置回普通模式
											GlobalValue.SetMode(0);
											BtnRender.sprite=_Button;
										}else{
											//普通模式设置到手柄模式
											GlobalValue.SetMode(1);
											BtnRender.sprite=_Active;
										}
                                        break;
                                    }
                                default:
                                    {
                                        // MazeLevel.LoadLevel applies its own lock, timer and
                                        // repeat checks before starting the load.
                                        hitinfo.collider.GetComponent<MazeLevel>().LoadLevel();
                                        break;
                                    }
                            }
                        }
                        #endregion
                    }
                }
                else
                {
                    // The ray is on a non-button collider: focus is dropped, the fill is cleared
                    // and HandleManager is told. isLift is cleared the same way.
                    if (isSelecting)
                    {
                        isSelecting = false;
                        filled.fillAmount = 0f;
                        HandleManager.Instance.OnDeselected();
                    }
                    if (isLift)
                    {
                        isLift = false;
                        filled.fillAmount = 0f;
                        HandleManager.Instance.OnDeselected();
                    }
                }
            }
            // With more than 0.5 s left, a click on a "tip" collider cancels the countdown.
            // StopAllCoroutines also stops any other coroutine on this component, such as HideLogo
            // or RiseUp.
            if (isCountingDown)
            {
                if (hitinfo.collider.CompareTag("tip"))
                {
                    if (Input.GetMouseButtonDown(0) && countDownTimer > 0.5f)
                    {
                        StopAllCoroutines();
                        GameObjectExtension._SetActiveRecursively(readyToStart, false);
                        isCountingDown = false;
                        countDownTimer = 0f;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Moves the root up in world space at 1.6 units per second for about 1.7 s of frame time,
    /// roughly 2.7 units in total, one step per frame.
    /// </summary>
    IEnumerator RiseUp()
    {
        float i = 0f;
        while (i < 1.7f)
        {
            root.Translate(Vector3.up * Time.deltaTime * 1.6f, Space.World);
            yield return new WaitForEndOfFrame();
            i += Time.deltaTime;
        }
    }

    /// <summary>
    /// Over ten steps, gap seconds apart, the loading and logo alpha rise from 0.1 to 1.0, and the
    /// BGM volume drops by 0.1 in each of the first five steps (0.5 in total). Then the "Loading"
    /// scene is loaded asynchronously. It uses color and logoColor as last captured by
    /// ReadyToStart.
    /// </summary>
    IEnumerator Load()
    {
        yield return new WaitForSeconds(gap);
        BGM.volume -= 0.1f;
        color.a = 0.1f;
        loading.color = color;
        logoColor.a = 0.1f;
        logo.color = logoColor;
        yield return new WaitForSeconds(gap);
        BGM.volume -= 0.1f;
        color.a = 0.2f;
        loading.color = color;
        logoColor.a = 0.2f;
        logo.color = logoColor;
        yield return new WaitForSeconds(gap);
        BGM.volume -= 0.1f;
        color.a = 0.3f;
        loading.color = color;
        logoColor.a = 0.3f;
        logo.color = logoColor;
        yield return new WaitForSeconds(gap);
        BGM.volume -= 0.1f;
        color.a = 0.4f;
        loading.color = color;
        logoColor.a = 0.4f;
        logo.color = logoColor;
        yield return new WaitForSeconds(gap);
        BGM.volume -= 0.1f;
        color.a = 0.5f;
        loading.color = color;
        logoColor.a = 0.5f;
        logo.color = logoColor;
        yield return new WaitForSeconds(gap);
        color.a = 0.6f;
        loading.color = color;
        logoColor.a = 0.6f;
        logo.color = logoColor;
        yield return new WaitForSeconds(gap);
        color.a = 0.7f;
        loading.color = color;
        logoColor.a = 0.7f;
        logo.color = logoColor;
        yield return new WaitForSeconds(gap);
        color.a = 0.8f;
        loading.color = color;
        logoColor.a = 0.8f;
        logo.color = logoColor;
        yield return new WaitForSeconds(gap);
        color.a = 0.9f;
        loading.color = color;
        logoColor.a = 0.9f;
        logo.color = logoColor;
        yield return new WaitForSeconds(gap);
        color.a = 1f;
        loading.color = color;
        logoColor.a = 1f;
        logo.color = logoColor;
        yield return new WaitForSeconds(gap);
        Application.LoadLevelAsync("Loading");
    }

    /// <summary>
    /// Called from MazeLevel.LoadLevel. It captures the current sprite colors before Load changes
    /// their alpha.
    /// </summary>
    public void ReadyToStart()
    {
        color = loading.color;
        logoColor = logo.color;
        StartCoroutine("Load");
    }

    /// <summary>
    /// Shows 5 down to 0 in the second text, one second per step.
    /// </summary>
    IEnumerator CountDown()
    {
        second.text = "5";
        yield return new WaitForSeconds(1.0f);
        second.text = "4";
        yield return new WaitForSeconds(1.0f);
        second.text = "3";
        yield return new WaitForSeconds(1.0f);
        second.text = "2";
        yield return new WaitForSeconds(1.0f);
        second.text = "1";
        yield return new WaitForSeconds(1.0f);
        second.text = "0";
    }
}
