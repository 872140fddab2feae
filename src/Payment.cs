/*
 * Runs the in-app purchase flow for three consumable items and three level unlocks through csIAP.
 * BuyItem records the chosen item (1-3 are consumables, 4-6 are levels) and shows a confirmation
 * popup, and ConfirmPurchase starts checkout for skus[item - 1]. For items above 3,
 * LaunchCheckoutFlowCallback unlocks the level directly; for consumables it asks csIAP to consume
 * the purchase, and ConsumePurchaseCallback then adds three to the saved count. Counts live in
 * PlayerPrefs and are mirrored into itemQuantity and MazeController's labels. currentItem carries
 * the choice between these steps, so BuyItem must run before ConfirmPurchase.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using Oculus.Platform.Models;
using Oculus.Platform;

public class Payment : MonoBehaviour
{
    public static Payment m_Instance;

    public Transform popupPanel_1;
    public Transform popupPanel_2;
    public Text popupText_1;
    public Text popupText_2;

    /// <summary>
    /// Index i holds the SKU for item i + 1: entries 0-2 are the consumables and entries 3-5 unlock
    /// levels.
    /// </summary>
    string[] skus = new string[] { "com.cyvolin.sneaky01", "com.cyvolin.sneaky04", "com.cyvolin.sneaky03", "test001", "test002", "test003" };
    /// <summary>
    /// Display names for items 1-3 only. Level items never index this array.
    /// </summary>
    string[] itemName = new string[] { "Potato(x3)", "Steak(x3)", "Superman(x3)" };
    /// <summary>
    /// 1-based item number set by BuyItem. Both purchase callbacks read it to pick the SKU, the
    /// stored count and the popup text.
    /// </summary>
    int currentItem;

    public bool isPurchasing;

    /// <summary>
    /// In-memory copy of the three stored counts, with index 0 for item 1.
    /// </summary>
    public int[] itemQuantity = new int[3];

    public GameObject wait;

    public LockManager lockManager;
    public LockManager lockManager_1;
    public LockManager lockManager_2;
    public LockManager lockManager_3;

    /// <summary>
    /// Number of consume retries since the last successful consume.
    /// </summary>
    int tempRequest;
    int tempQuantity;

    void Awake()
    {
        if (m_Instance == null)
        {
            m_Instance = this;
        }
    }

    void Start()
    {
        if (MazeController.m_Instance != null)
        {
            MazeController.m_Instance.itemQuantity_1 = PlayerPrefs.GetInt("sneakyItemQuantity_1");
            MazeController.m_Instance.itemQuantity_2 = PlayerPrefs.GetInt("sneakyItemQuantity_2");
            MazeController.m_Instance.itemQuantity_3 = PlayerPrefs.GetInt("sneakyItemQuantity_3");
            MazeController.m_Instance.quantity_1.text = MazeController.m_Instance.itemQuantity_1 + "";
            MazeController.m_Instance.quantity_2.text = MazeController.m_Instance.itemQuantity_2 + "";
            MazeController.m_Instance.quantity_3.text = MazeController.m_Instance.itemQuantity_3 + "";
        }

        isPurchasing = false;

        wait._SetActiveRecursively(false);

        itemQuantity[0] = PlayerPrefs.GetInt("sneakyItemQuantity_1");
        itemQuantity[1] = PlayerPrefs.GetInt("sneakyItemQuantity_2");
        itemQuantity[2] = PlayerPrefs.GetInt("sneakyItemQuantity_3");

        PanelOut(popupPanel_1);
        PanelOut(popupPanel_2);
    }

    void OnEnable()
    {
        // Subscribing here and unsubscribing in OnDisable keeps the static csIAP delegates from
        // calling a disabled instance.
        csIAP.ConsumePurchaseCallback += ConsumePurchaseCallback;
        csIAP.LaunchCheckoutFlowCallback += LaunchCheckoutFlowCallback;
    }

    void OnDisable()
    {
        csIAP.ConsumePurchaseCallback -= ConsumePurchaseCallback;
        csIAP.LaunchCheckoutFlowCallback -= LaunchCheckoutFlowCallback;
    }

    void ConsumePurchaseCallback(RequestState arg1, string sku, string error)
    {
        if (arg1 == RequestState.Success)
        {
            isPurchasing = true;
            wait._SetActiveRecursively(false);
            tempRequest = 0;
            // Reloads all counts from PlayerPrefs before adding, so the increment builds on the
            // saved value. With 2 saved, buying item 1 saves 5.
            itemQuantity[0] = PlayerPrefs.GetInt("sneakyItemQuantity_1");
            itemQuantity[1] = PlayerPrefs.GetInt("sneakyItemQuantity_2");
            itemQuantity[2] = PlayerPrefs.GetInt("sneakyItemQuantity_3");
            itemQuantity[currentItem - 1] += 3;
            PlayerPrefs.SetInt("sneakyItemQuantity_" + currentItem, itemQuantity[currentItem - 1]);
            popupText_1.text = itemName[currentItem - 1] + " purchased.";
            if (MazeController.m_Instance != null)
            {
                MazeController.m_Instance.itemQuantity_1 = PlayerPrefs.GetInt("sneakyItemQuantity_1");
                MazeController.m_Instance.itemQuantity_2 = PlayerPrefs.GetInt("sneakyItemQuantity_2");
                MazeController.m_Instance.itemQuantity_3 = PlayerPrefs.GetInt("sneakyItemQuantity_3");
                MazeController.m_Instance.quantity_1.text = MazeController.m_Instance.itemQuantity_1 + "";
                MazeController.m_Instance.quantity_2.text = MazeController.m_Instance.itemQuantity_2 + "";
                MazeController.m_Instance.quantity_3.text = MazeController.m_Instance.itemQuantity_3 + "";
            }
            PanelIn(popupPanel_1);
            PanelOut(popupPanel_2);
        }
        else
        {
            // Retries the consume after each of the first three consecutive failures. The fourth
            // failure in a row shows the failure popup instead.
            if (tempRequest < 3)
            {
                tempRequest++;
                csIAP.m_Instance.ConsumePurchase(sku);
            }
            else
            {
                isPurchasing = true;
                wait._SetActiveRecursively(false);
                popupText_1.text = "Purchase failed. If couldn't receive item, try to check network and restart.";
                PanelIn(popupPanel_1);
                PanelOut(popupPanel_2);
            }
        }
    }

    void LaunchCheckoutFlowCallback(RequestState arg1, Purchase arg2, string arg3)
    {
        if (arg1 == RequestState.Success)
        {
            // Items 4 to 6 are level unlocks and are not consumed. The unlock goes through the
            // lockManager field, so it must point at the lock for the level being bought. The
            // popup's level number is 5 × (item - 3) + 1: item 4 gives 6, item 5 gives 11, and
            // item 6 gives 16.
            if (currentItem > 3)
            {
                isPurchasing = true;
                wait._SetActiveRecursively(false);
                PlayerPrefs.SetInt("LevelLockedStatus_" + lockManager.level, 1);
                lockManager.mazeLevel.isLocked = false;
                lockManager.mazeLevel.ActivateLevel();
                lockManager.gameObject._SetActiveRecursively(false);
                popupText_1.text = "Level " + (5 * (currentItem - 3) + 1) + " unlocked.";
                PanelIn(popupPanel_1);
                PanelOut(popupPanel_2);
            }
            else
            {
                // Consumables are consumed right after checkout. The item count is credited only
                // when ConsumePurchaseCallback reports success.
                csIAP.m_Instance.ConsumePurchase(arg2.Sku);
            }
        }
        else
        {
            isPurchasing = true;
            wait._SetActiveRecursively(false);
            popupText_1.text = "Purchase failed. If couldn't receive item, try to check network and restart.";
            PanelIn(popupPanel_1);
            PanelOut(popupPanel_2);
        }
    }

    void GetViewerPurchasesCallback(RequestState arg1, List<Purchase> arg2, string error)
    {
        if (arg1 == RequestState.Success)
        {
            if (arg2.Count > 0)
            {
                for (int i = 0; i < arg2.Count; i++)
                {
                    switch (arg2[i].Sku)
                    {
                        case "com.cyvolin.sneaky01":
                            tempQuantity = PlayerPrefs.GetInt("sneakyItemQuantity_1");
                            tempQuantity += 3;
                            PlayerPrefs.SetInt("sneakyItemQuantity_1", tempQuantity);
                            break;
                        case "com.cyvolin.sneaky04":
                            tempQuantity = PlayerPrefs.GetInt("sneakyItemQuantity_2");
                            tempQuantity += 3;
                            PlayerPrefs.SetInt("sneakyItemQuantity_2", tempQuantity);
                            break;
                        case "com.cyvolin.sneaky03":
                            tempQuantity = PlayerPrefs.GetInt("sneakyItemQuantity_3");
                            tempQuantity += 3;
                            PlayerPrefs.SetInt("sneakyItemQuantity_3", tempQuantity);
                            break;
                        case "test001":
                            PlayerPrefs.SetInt("LevelLockedStatus_" + lockManager_1.level, 1);
                            lockManager_1.mazeLevel.isLocked = false;
                            lockManager_1.mazeLevel.ActivateLevel();
                            lockManager_1.gameObject._SetActiveRecursively(false);
                            break;
                        case "test002":
                            PlayerPrefs.SetInt("LevelLockedStatus_" + lockManager_2.level, 1);
                            lockManager_2.mazeLevel.isLocked = false;
                            lockManager_2.mazeLevel.ActivateLevel();
                            lockManager_2.gameObject._SetActiveRecursively(false);
                            break;
                        case "test003":
                            PlayerPrefs.SetInt("LevelLockedStatus_" + lockManager_3.level, 1);
                            lockManager_3.mazeLevel.isLocked = false;
                            lockManager_3.mazeLevel.ActivateLevel();
                            lockManager_3.gameObject._SetActiveRecursively(false);
                            break;
                        default:
                            break;

                    }
                }
            }
        }
    }

    public void PanelIn(Transform panel)
    {
        // Moves the panel to its parent's origin before showing it.
        panel.localPosition = Vector3.zero;
        panel.gameObject._SetActiveRecursively(true);
    }

    public void PanelOut(Transform panel)
    {
        panel.gameObject._SetActiveRecursively(false);
    }

    /// <summary>
    /// Only prepares the confirmation text; no store request is sent until ConfirmPurchase. Items 1
    /// and 2 show the $0.99 price and item 3 shows $1.99. Items 4 and above show a level unlock, so
    /// item 5 reads level 11.
    /// </summary>
    public void BuyItem(int item)
    {
        isPurchasing = true;
        currentItem = item;
        PanelIn(popupPanel_2);
        Debug.Log("Buy" + item);

        if (item < 3)
        {
            popupText_2.text = "Pay $0.99 to purchase " + itemName[item - 1] + "?";
        }
        else if (item == 3)
        {
            popupText_2.text = "Pay $1.99 to purchase " + itemName[item - 1] + "?";
        }
        else
        {
            popupText_2.text = "Pay $0.99 to unlock level " + (5 * (item - 3) + 1) + "?";
        }

    }

    public void ConfirmPurchase()
    {
        PanelOut(popupPanel_1);
        PanelOut(popupPanel_2);

        // When the device reports no connection, shows the message popup instead of starting
        // checkout.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            PanelIn(popupPanel_1);
            popupText_1.text = "Network is unavailable";
        }
        else
        {
            wait._SetActiveRecursively(true);
            Debug.LogError(skus[currentItem - 1]);
            // Indexes skus by currentItem - 1, so currentItem must be 1 to 6 as set by BuyItem.
            csIAP.m_Instance.LaunchCheckoutFlow(skus[currentItem - 1]);
        }
    }

    /// <summary>
    /// Resets the purchase flag and hides the wait object and both popups without contacting the
    /// store.
    /// </summary>
    public void Cancel()
    {
        isPurchasing = false;
        wait._SetActiveRecursively(false);
        PanelOut(popupPanel_1);
        PanelOut(popupPanel_2);

    }

}
