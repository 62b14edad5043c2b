/*
 * Runs a shop item bought with in-game currency. It announces itself globally and listens on its
 * entity for purchase confirmation. An unconfirmed result is only logged. When the cheat is on, a
 * confirmed purchase succeeds without charge. Otherwise the balance in the item's currency is
 * compared with the price. If it is enough, the price is deducted and success is posted. If not, a
 * redirect is posted with the shortfall and a callback that reruns this check.
 */
using UnityEngine;

public class PurchaseWithVirtualCurrencyBehaviour : EntityBehaviour
{
	[FillComponent]
	VirtualPurchaseComponent purchaseComponent {get; set;}
	
	protected override void OnEntityAttached()
	{
		IXVELIX.Messages.MSGer.Post<MSGS.GUI_SHOP_ITEM_ADDED>( msg =>
		  {
			msg.Item = AttachedEntity;
			msg.currency = purchaseComponent.GetCurrencyType();
		  });
		
		AttachedEntity.Messager.AddListener<MSGS.GUI_SHOP_PURCHASE_CONFIRMATION>(OnPurchaseConfirmation);
	}
	
	void OnPurchaseConfirmation(MSGS.GUI_SHOP_PURCHASE_CONFIRMATION msg)
	{
		if (msg.confirmed)
		{
			if (Cheats.INFINITE_PREMIUM)
			{
				AttachedEntity.Messager.PostMessage<MSGS.GUI_SHOP_PURCHASE_SUCCESE>((x)=>{});
				return;
			}
			
			var playerData = Singleton<Main>.Instance.PlayerData;
			
			var currencyOwned = 0;
			
			switch(purchaseComponent.currencyType)
			{
				case CurrencyType.Free:
					currencyOwned = playerData.FreeCurrency;
					break;
				case CurrencyType.Premium:
					currencyOwned = playerData.PremiumCurrency;
					break;
				// Currency types other than Free and Premium log an error and return before any
				// balance changes.
				default:
					DisplayError();
					return;
			}
			
			if (currencyOwned >= purchaseComponent.price)
			{
				switch(purchaseComponent.currencyType)
				{
					case CurrencyType.Free:
						playerData.FreeCurrency -= purchaseComponent.price;
						break;
					case CurrencyType.Premium:
						playerData.PremiumCurrency -= purchaseComponent.price;
						break;
					default:
						DisplayError();
						break;
				}
				
				AttachedEntity.Messager.PostMessage<MSGS.GUI_SHOP_PURCHASE_SUCCESE>((x)=>{});
			}
			else
			{
				IXVELIX.Messages.MSGer.Post<MSGS.REDIRECT_PURCHASE>((outmsg) =>
				   {
					    outmsg.currencyType = purchaseComponent.currencyType;
					   	// The Premium balance is used when the currency's underlying value is
					   	// non-zero, and Free otherwise. For example, a price of 100 with a balance
					   	// of 30 gives a difference of 70.
					   	outmsg.difference = purchaseComponent.price - (((int)purchaseComponent.currencyType) != 0 ? playerData.PremiumCurrency : playerData.FreeCurrency);
						// The callback reruns the whole handler with the original message, so the
						// balance is checked again after the redirect purchase.
						outmsg.OnPurchased = () => { OnPurchaseConfirmation(msg); };
					});
			}
			
		}
		else
		{
			Debug.Log("Not confirmed purchase!");
		}
	}
	
	private void DisplayError()
	{
		Debug.LogError("The currency: " + purchaseComponent.currencyType.ToString() + ", is not a valid currencyType to use in behaviour. " + GetType().Name);
	}
	
	protected override bool UseUpdate()
	{
		return false;		
	}
}
