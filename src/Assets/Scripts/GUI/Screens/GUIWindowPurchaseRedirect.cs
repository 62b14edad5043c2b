using MSGS;
using EntityFactory.GUI;
using IXVELIX.Coroutines;
using IXVELIX.Messages;
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Opens when a purchase lacks coins or gems and offers the pack that covers the difference;
/// once that pack is bought, the purchase that lacked them is made.
/// </summary>
public class GUIWindowPurchaseRedirect : GUIWindow
{
	[SerializeField] private TextMeshProUGUI description;
	[SerializeField] private TextMeshProUGUI buttonprice;
	[SerializeField] private Button buyButton;
	[SerializeField] private Button closeButton;

	private Entity pack;
	private System.Action onPurchased;

	public override void Initialize()
	{
		base.Initialize();
		MSGer.AddListener<REDIRECT_PURCHASE>(Redirect);

		buyButton.onClick.AddListener(() =>
		{
			pack.Messager.PostMessage<GUI_SHOP_ATTEMPT_PURCHASE>(out_msg => { });
		});
		closeButton.onClick.AddListener(CloseWindow);
	}

	private void Redirect(REDIRECT_PURCHASE msg)
	{
		OpenWindow(false);
		onPurchased = msg.OnPurchased;

		ICurrency currency;
		if (msg.currencyType == CurrencyType.Free)
		{
			pack = ShopItems.SuggestCoinPack(msg.difference);
			currency = pack.GetComponent<VirtualPurchaseComponent>();
		}
		else
		{
			pack = ShopItems.SuggestGemPack(msg.difference);
			currency = pack.GetComponent<RealPurchaseComponent>();
		}
		pack.Messager.AddListener<GUI_SHOP_PURCHASE_SUCCESE>(Purchased);

		description.text = string.Format("Need {0} more {1}!\n{2} x{3}", msg.difference, msg.currencyType.GetCurrencyInfo().FormattedSpriteNumber, pack.name, currency.GetQuantity());
		buttonprice.text = currency.GetFormattedPrice();
		OpenWindow(true);
	}

	public override void OpenWindow(bool toState)
	{
		if (!toState && pack != null)
			pack.Messager.RemoveListener<GUI_SHOP_PURCHASE_SUCCESE>(Purchased);
		base.OpenWindow(toState);
	}

	private void Purchased(GUI_SHOP_PURCHASE_SUCCESE msg)
	{
		OpenWindow(false);
		CoroutineHandler.StartCoroutine(RetryPurchase());
	}

	// On the next frame: the pack's own listeners pay it out after this one.
	private IEnumerator RetryPurchase()
	{
		yield return null;
		onPurchased();
	}
}
