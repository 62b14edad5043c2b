/// <summary>
/// Answers a purchase attempt on its entity by posting a confirmation-display message to the same
/// entity, with that entity as the shop item.
/// </summary>
public class PurchaseConfirmation : EntityBehaviour
{
	[FillComponent]
	VirtualPurchaseComponent vc{ get;set; }
	
	protected override void OnEntityAttached()
	{
		AttachedEntity.Messager.AddListener<MSGS.GUI_SHOP_ATTEMPT_PURCHASE>(OnAttemptedPurchase);
	}
	
	void OnAttemptedPurchase(MSGS.GUI_SHOP_ATTEMPT_PURCHASE notused)
	{
		AttachedEntity.Messager.PostMessage<MSGS.GUI_SHOP_DISPLAY_CONFIRMATION>((msg)=>
		    {
				msg.shopItem = AttachedEntity;
			});
	}
	
	protected override bool UseUpdate()
	{
		return false;		
	}
}
