/*
 * Keeps the two currency labels in the top menu current. It updates them from per-currency update
 * messages and from the player object whenever a new player is set.
 */
using TMPro;
using UnityEngine;
using MSGS;
using UIK;
using IXVELIX;
using IXVELIX.Messages;
using IXVELIX.Extension;

public class GUITopMenu : MonoBehaviour, GUIInitialize
{
	[SerializeField] private TextMeshProUGUI freeCurrency;
	[SerializeField] private TextMeshProUGUI premiumCurrency;

	public void Initialize()
	{
		// Each message carries a single value and refreshes only its own label. Values go through
		// Monospace before display.
		MSGer.AddListener<GUI_CURRENCY_FREE_UPDATED>(msg => freeCurrency.text = msg.Value.ToString().Monospace());
		MSGer.AddListener<GUI_CURRENCY_PREMIUM_UPDATED>(msg => premiumCurrency.text = msg.Value.ToString().Monospace());

		// A new player refreshes both labels at once from the player's stored amounts, instead of
		// waiting for update messages.
		Main.Instance.OnNewPlayer += (player) => 
		{
			freeCurrency.text = (player.FreeCurrency.ToString()).Monospace();
			premiumCurrency.text = (player.PremiumCurrency.ToString()).Monospace();
		};
	}
}
