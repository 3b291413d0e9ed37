/*
 * Owns the ruby balance and the in-app store. The Amount setter updates the on-screen counter,
 * PlayerPrefs and, while Google is connected, the remote account. Start registers six consumable
 * products with Unity IAP. Once OnInitialized stores the controller, Buy_Ruby_Num can start
 * purchases, and ProcessPurchase credits the rubies. ShowShop and HideShop fade the shop panel.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Extension;
using System.Collections;

public class Ruby : MonoBehaviour, IStoreListener
{

    private static int amount;
    public CanvasGroup Shop;

    public static int Amount
    {
        get
        {
            return amount;
        }
        set
        {
            // Needs an object named "Rubies" with a Text child in the scene whenever Amount is
            // set.
            GameObject.Find("Rubies").transform.Find("Text").GetComponent<Text>().text = value.ToString();
            PlayerPrefs.SetInt("Ruby", value);
            if (GGoogle.HasConnection)
            {
                Account.SaveRuby(value);
            }
            amount = value;
        }
    }

    void Start()
    {
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance(), new IPurchasingModule[] { });
        // The number before the underscore in each id is the amount ProcessPurchase credits.
        builder.AddProduct("10_ruby", ProductType.Consumable, new IDs { { "10_ruby", "GooglePlay" } });
        builder.AddProduct("22_ruby", ProductType.Consumable, new IDs { { "22_ruby", "GooglePlay" } });
        builder.AddProduct("35_ruby", ProductType.Consumable, new IDs { { "35_ruby", "GooglePlay" } });
        builder.AddProduct("48_ruby", ProductType.Consumable, new IDs { { "48_ruby", "GooglePlay" } });
        builder.AddProduct("125_ruby", ProductType.Consumable, new IDs { { "125_ruby", "GooglePlay" } });
        builder.AddProduct("270_ruby", ProductType.Consumable, new IDs { { "270_ruby", "GooglePlay" } });
        UnityPurchasing.Initialize(this, builder);
    }

    IStoreController controller;
    IExtensionProvider extensions;

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        this.controller = controller;
        this.extensions = extensions;
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        // Parses the id prefix, so "125_ruby" adds 125; returning Complete tells Unity IAP the
        // purchase is finished.
        Amount += Int32.Parse(e.purchasedProduct.definition.id.Split('_')[0]);
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
    {
    }

    public void Buy_Ruby()
    {
        StartCoroutine(ShowShop());
    }

    public void DeBuy_Ruby()
    {
        StartCoroutine(HideShop());
    }

    public void Buy_Ruby_Num(int i)
    {
        // Indices 0 to 5 map to the products in ascending size; any other index leaves id empty.
        string id = string.Empty;
        switch (i)
        {
            case 0: id = "10_ruby"; break;
            case 1: id = "22_ruby"; break;
            case 2: id = "35_ruby"; break;
            case 3: id = "48_ruby"; break;
            case 4: id = "125_ruby"; break;
            case 5: id = "270_ruby"; break;
        }
        // Purchases are ignored until store initialization has succeeded.
        if (controller == null)
            return;
        Product product = controller.products.WithID(id);
        if (product != null && product.availableToPurchase)
        {
            controller.InitiatePurchase(product);
        }
    }



    /// <summary>
    /// Each step adds 0.07 to alpha, so a hidden shop is fully visible after 15 frames.
    /// </summary>
    IEnumerator ShowShop()
    {
        while(Shop.alpha < 1)
        {
            Shop.alpha += 0.07f;
            yield return null;
        }
        Shop.interactable = true;
        Shop.blocksRaycasts = true;
    }
    /// <summary>
    /// Input is disabled before fading starts, whereas ShowShop enables it only after alpha reaches
    /// 1.
    /// </summary>
    IEnumerator HideShop()
    {
        Shop.interactable = false;
        Shop.blocksRaycasts = false;
        while (Shop.alpha > 0)
        {
            Shop.alpha -= 0.07f;
            yield return null;
        }
    }
}
