/*
 * Runs a shop item bought with real money through Unity IAP. On attach it announces itself
 * globally as a shop item with its currency type. It then listens globally for store metadata and
 * purchase success, and on its own entity for purchase attempts. An attempt asks the IAP purchaser
 * to buy the consumable with this item's store ID. When metadata arrives, the localized price is
 * copied into the component and an update is posted on the entity. A success for this ID records
 * an analytics transaction, unless the receipt is fake, and then adds the quantity to the premium
 * currency.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;

public class PurchaseWithRealCurrencyBehaviour : EntityBehaviour
{
	[FillComponent]
	RealPurchaseComponent purchaseComponent {get; set;}
	
	protected override void OnEntityAttached()
	{
		IXVELIX.Messages.MSGer.Post<MSGS.GUI_SHOP_ITEM_ADDED>( msg =>
		  {
			msg.Item = AttachedEntity;
			msg.currency = purchaseComponent.GetCurrencyType();
		  });
		
		IXVELIX.Messages.MSGer.AddListener<MSGS.IAP_STORE_META_DATA_DOWNLOADED>(MetaDataDownloaded);
		// Every instance receives every success message, so OnSuccese compares store IDs to act
		// only for its own product.
		IXVELIX.Messages.MSGer.AddListener<MSGS.IAP_SUCCESE>(OnSuccese);
		AttachedEntity.Messager.AddListener<MSGS.GUI_SHOP_ATTEMPT_PURCHASE>(OnPurchaseAttempt);
	}
	
	void OnPurchaseAttempt(MSGS.GUI_SHOP_ATTEMPT_PURCHASE inc_msg)
	{
		IAP.purchaser.BuyConsumable(purchaseComponent.uniqueStoreID);
	}
	
	void MetaDataDownloaded(MSGS.IAP_STORE_META_DATA_DOWNLOADED inc_msg)
	{
		IStoreController storeController = inc_msg.storeController;
		// A null result means the store returned nothing for this ID. That case is logged, and the
		// price is left unchanged.
		Product product = storeController.products.WithStoreSpecificID(purchaseComponent.uniqueStoreID);
		
		if (product != null)
		{
			purchaseComponent.formattedPriceData = product.metadata.localizedPriceString;
			AttachedEntity.Messager.PostMessage<MSGS.IAP_ITEM_META_DATA_UPDATED>((out_msg) =>
				{
					out_msg.realPurchaseComponent = purchaseComponent;
				});
		}
		else
		{
			Debug.LogError("No meta data were returned for IAP with id: " + purchaseComponent.uniqueStoreID);
		}

	}
	
	void OnSuccese(MSGS.IAP_SUCCESE msg)
	{
		if (msg.purchaseArgs.purchasedProduct.definition.storeSpecificId == purchaseComponent.uniqueStoreID)
		{
			Product product = msg.purchaseArgs.purchasedProduct;
            var jsonData = SimpleJSON.JSON.Parse(product.receipt);
            if(jsonData != null)
            {
                // Receipts whose Store value contains "fake" skip the analytics event, but they
                // still grant the currency below.
                if (!jsonData["Store"].ToString().Contains("fake"))
                {
                    var transaction = 
                        new DeltaDNA.GameEvent("transaction")
                        .AddParam("transactionName", "Purchasing Gems")
                        .AddParam("productID", product.definition.storeSpecificId)
                        .AddParam("transactionType", "PURCHASE")
                        .AddParam("productsReceived", new DeltaDNA.Product().AddVirtualCurrency("Gems", "PREMIUM", purchaseComponent.quantity))
                        .AddParam("productsSpent", new DeltaDNA.Product().SetRealCurrency(product.metadata.isoCurrencyCode, (int)(product.metadata.localizedPrice*100)));
                   
                    // The Payload value is itself a JSON string, and its "json" field is a further
                    // JSON string, so each level is parsed separately.
                    var payload = SimpleJSON.JSON.Parse(jsonData["Payload"]);
                    
                    var json = SimpleJSON.JSON.Parse(payload["json"]);
                    
                    transaction.AddParam("transactionServer", "GOOGLE")
                               .AddParam("transactionReceiptSignature", payload["signature"].ToString())
                               .AddParam("transactionReceipt", json.ToString());
                               
                    DeltaDNA.DDNA.Instance.RecordEvent(transaction);
                    
                }
            }
			// The currency is granted even when the receipt fails to parse.
			Singleton<Main>.Instance.PlayerData.PremiumCurrency += purchaseComponent.quantity;
			AttachedEntity.Messager.PostMessage<MSGS.GUI_SHOP_PURCHASE_SUCCESE>((out_msg) =>
				{});
		}
	}
		
	protected override bool UseUpdate()
	{
		return false;		
	}
}
