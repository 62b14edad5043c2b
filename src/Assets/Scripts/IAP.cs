/*
 * Registers real-money shop items with a Unity IAP configuration builder as their shop entries are
 * announced, then starts the purchaser when all items are created. Products announced after
 * IAP_ALL_ITEMS_CREATED miss the initialization that message triggers.
 */
using IXVELIX.Messages;
using UnityEngine;
using UnityEngine.Purchasing;

[InitializeClass(-3)]
public static class IAP
{
    public static Purchaser purchaser;

    [InitializeMethod]
    public static void InitializeMethod()
    {
        MSGer.AddListener<MSGS.IAP_ALL_ITEMS_CREATED>(InitiateIAP);
        MSGer.AddListener<MSGS.GUI_SHOP_ITEM_ADDED>(ItemShopCreated);
        // The purchaser and its builder are created only once, so products added earlier are kept
        // if this runs again.
        if (purchaser == null)
        {
            purchaser = new Purchaser();
            purchaser.builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        }
    }

    private static void ItemShopCreated(MSGS.GUI_SHOP_ITEM_ADDED msg)
    {
        if (msg.currency == CurrencyType.Real)
        {
            RealPurchaseComponent realPurchaseComponent = msg.Item.GetComponent<RealPurchaseComponent>();
            // Each real-currency item is registered as a consumable under its store ID.
            purchaser.builder.AddProduct(realPurchaseComponent.uniqueStoreID, ProductType.Consumable);
        }
    }

    private static void InitiateIAP(MSG unused)
    {
        purchaser.Initializer();
    }
}
