/*
 * Wraps Oculus Platform in-app purchase requests and reports each result through a static Action.
 * Awake stores the singleton and initializes the platform core. Update pumps platform callbacks
 * every frame, which is what makes the OnComplete handlers run. Each request method turns the
 * reply into a RequestState with either data or an error message.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Oculus.Platform.Models;

public class csIAP : MonoBehaviour
{
    /// <summary>
    /// Each delegate is invoked without a null check, so a subscriber must be attached before the
    /// matching request completes.
    /// </summary>
    public static Action<RequestState, List<Purchase>, string> GetViewerPurchasesCallback;
    public static Action<RequestState, List<Product>, string> GetProductsBySKUCallback;
    public static Action<RequestState, Oculus.Platform.Models.Purchase, string> LaunchCheckoutFlowCallback;
    public static Action<RequestState, string, string> ConsumePurchaseCallback;

    public static csIAP m_Instance;
        
    void Awake()
    {
        if (m_Instance == null)
        {
            m_Instance = this;
        }

        // Runs in every instance's Awake, including instances that did not become m_Instance.
        Oculus.Platform.Core.Initialize("YOUR_OCULUS_APP_ID");
    }

    void Update()
    {
        // Without this call each frame, none of the OnComplete handlers below would fire.
        Oculus.Platform.Request.RunCallbacks();
    }

    public void GetViewerPurchases()
    {       
        Oculus.Platform.IAP.GetViewerPurchases().OnComplete(msg =>
        {
            if (!msg.IsError)
            {
                var data = msg.Data;

                // Copies the platform's purchases into a List<Purchase> for listeners. On error,
                // the list argument is null instead.
                List<Purchase> test = new List<Purchase>();
                	
                foreach (var purchase in data.Data)
                {
			        test.Add(purchase);
                }
                GetViewerPurchasesCallback(RequestState.Success, test, null);
            }
            else
            {
                Error err = msg.GetError();
                GetViewerPurchasesCallback(RequestState.Fail, null, err.Message);
            }
        });
    }

    public void GetProductsBySKU(string[] skus)
    {
        Oculus.Platform.IAP.GetProductsBySKU(skus).OnComplete(msg =>
        {
            if (!msg.IsError)
            {
                var data = msg.Data;

                List<Product> list = new List<Product>();

                foreach (var product in data.Data)
                {
                    list.Add(product);
                }

                GetProductsBySKUCallback(RequestState.Success, list, null);
            }
            else
            {
                GetProductsBySKUCallback(RequestState.Fail, null, msg.GetError().Message);
            }
        });
    }

    public void LaunchCheckoutFlow(string sku)
    {
        Oculus.Platform.IAP.LaunchCheckoutFlow(sku).OnComplete(msg =>
        {
            if (msg.IsError)
            {
                LaunchCheckoutFlowCallback(RequestState.Fail, null, msg.GetError().Message);
            }
            else
            {
                LaunchCheckoutFlowCallback(RequestState.Success, msg.Data, null);
            }                       
        });
    }

    /// <summary>
    /// Passes the requested SKU to the callback on both success and failure, so listeners can retry
    /// or credit by SKU.
    /// </summary>
    public void ConsumePurchase(string sku)
    {
        Oculus.Platform.IAP.ConsumePurchase(sku).OnComplete(msg =>
        {
            if (msg.IsError)
            {
                ConsumePurchaseCallback(RequestState.Fail, sku, msg.GetError().Message);
            }
            else
            {
                ConsumePurchaseCallback(RequestState.Success, sku, null);                
            }
        });

    }
}
