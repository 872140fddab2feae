/*
 * Restores store purchases on the splash scene, then loads the IslandMenu scene. Start asks csIAP
 * for the viewer's purchases. Level SKUs in the result write unlock flags into PlayerPrefs, while
 * consumable SKUs are sent back to csIAP to be consumed. When a consume succeeds,
 * ConsumePurchaseCallback adds three to the matching stored count. csIAP.m_Instance must exist
 * before Start, because the request goes through it.
 */
using UnityEngine;
using Oculus.Platform;
using Oculus.Platform.Models;
using System.Collections.Generic;

public class Splash : MonoBehaviour
{
    /// <summary>
    /// Counts failed purchase queries. Its starting value comes from the Inspector, so a nonzero
    /// start leaves fewer retries.
    /// </summary>
    public int timer;
    bool isStarted;
    /// <summary>
    /// Consume retries since the last success, shared by every SKU being consumed.
    /// </summary>
    int tempRequest;

    void Start()
    {
        csIAP.m_Instance.GetViewerPurchases();
        
    }

    void OnEnable()
    {
        csIAP.GetViewerPurchasesCallback += GetViewerPurchasesCallback;
        csIAP.ConsumePurchaseCallback += ConsumePurchaseCallback;
    }

    void OnDisable()
    {
        csIAP.GetViewerPurchasesCallback -= GetViewerPurchasesCallback;
        csIAP.ConsumePurchaseCallback -= ConsumePurchaseCallback;
    }

    void ConsumePurchaseCallback(RequestState arg1, string sku, string arg2)
    {
        if (arg1 == RequestState.Success)
        {
            tempRequest = 0;
            int tempCount = 0;
            switch (sku)
            {
                case "com.cyvolin.sneaky01":
                    tempCount = PlayerPrefs.GetInt("sneakyItemQuantity_1");
                    tempCount += 3;
                    PlayerPrefs.SetInt("sneakyItemQuantity_1", tempCount);
                    break;
                case "com.cyvolin.sneaky04":
                    tempCount = PlayerPrefs.GetInt("sneakyItemQuantity_2");
                    tempCount += 3;
                    PlayerPrefs.SetInt("sneakyItemQuantity_2", tempCount);
                    break;
                case "com.cyvolin.sneaky03":
                    tempCount = PlayerPrefs.GetInt("sneakyItemQuantity_3");
                    tempCount += 3;
                    PlayerPrefs.SetInt("sneakyItemQuantity_3", tempCount);
                    break;
            }
        }
        else
        {
            // Retries a failed consume. The counter is shared and reset only on success, so three
            // failures across any SKUs use up the retries.
            if (tempRequest < 3)
            {
                tempRequest++;
                csIAP.m_Instance.ConsumePurchase(sku);
            }
        }
    }

    void GetViewerPurchasesCallback(RequestState arg1, List<Purchase> arg2, string arg3)
    {
        if (arg1 == RequestState.Success)
        {
            if (arg2.Count > 0)
            {
                for (int i = 0; i < arg2.Count; i++)
                {
                    switch (arg2[i].Sku)
                    {
                        case "test001":
                            // Levels 6, 11 and 16 match the levels Payment unlocks for items 4, 5
                            // and 6.
                            PlayerPrefs.SetInt("LevelLockedStatus_6", 1);
                            break;
                        case "test002":
                            PlayerPrefs.SetInt("LevelLockedStatus_11", 1);
                            break;
                        case "test003":
                            PlayerPrefs.SetInt("LevelLockedStatus_16", 1);
                            break;
                        case "com.cyvolin.sneaky01":
                            csIAP.m_Instance.ConsumePurchase("com.cyvolin.sneaky01");
                            break;
                        case "com.cyvolin.sneaky04":
                            csIAP.m_Instance.ConsumePurchase("com.cyvolin.sneaky04");
                            break;
                        case "com.cyvolin.sneaky03":
                            csIAP.m_Instance.ConsumePurchase("com.cyvolin.sneaky03");
                            break;
                        default:
                            break;

                    }
                }
                // Set whenever the store returned at least one purchase, whatever its SKU.
                csGameSettings.itemsNotDelivered = true;                                
            }
            // The scene loads right after the consume requests are sent, without waiting for their
            // callbacks.
            Application.LoadLevel("IslandMenu");
        }
        else
        {
            timer++;
            // Starting from 0, the first two failures retry the query. The third failure loads the
            // menu with nothing restored.
            if (timer < 3)
            {
                csIAP.m_Instance.GetViewerPurchases();
            }
            else
            {
                Application.LoadLevel("IslandMenu");
            }
        }
    }

}
