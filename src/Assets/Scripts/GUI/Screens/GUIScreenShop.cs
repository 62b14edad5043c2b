/*
 * Fills the shop screen with one pooled item per announced shop entity and runs a single shared
 * confirmation window. AddShopItem reads the entity's purchase component to set price, quantity
 * and savings. It wires the item's button to post a purchase attempt on the entity's own messager
 * and subscribes DisplayConfirmation to that entity. DisplayConfirmation then rebinds the confirm
 * and cancel buttons to whichever entity asked last. Initialize must run before any item message
 * arrives, because it takes the confirmation item from the pool and registers the listener.
 */
using MSGS;
using IXVELIX;
using IXVELIX.Messages;
using IXVELIX.ObjectPooling;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Controller for the shop window in game.
/// </summary>
public class GUIScreenShop : MonoBehaviour, GUIInitialize
{
	[Header("Confirmation Window")]
	[SerializeField] private GameObject confirmationWindow;

	[SerializeField] private Transform confirmationInfoParent;
	/// <summary>
	/// A single pooled item reused for every confirmation. It is reshaped once by
	/// SetupForConfirmationWindow and refilled on each display.
	/// </summary>
	private GUIShopItem confirmationItem;

	[SerializeField] private TextMeshProUGUI description;
	[SerializeField] private Button confirmButton;
	[SerializeField] private TextMeshProUGUI buttonprice;

	[SerializeField] private Button cancel;


	[Header("Shop items")]
	[SerializeField] private Transform cartridgeParent;
	[SerializeField] private Transform freeParent;
	[SerializeField] private Transform premiumParent;

	/// <summary>
	/// Static, so it is shared by all instances. It is built lazily on the first confirmation and
	/// maps entity display names to description cases 0 to 5.
	/// </summary>
	private static Dictionary<string, int> dicChestType;

	public void Initialize()
	{
		confirmationWindow.SetActive(false);
		confirmationItem = ObjectPoolHandler.Get<GUIShopItem>("GUI_SHOP_ITEM");

		confirmationItem.transform.SetParent(confirmationInfoParent, false);
		confirmationItem.gameObject.SetActive(true);
		confirmationItem.SetupForConfirmationWindow();

		MSGer.AddListener<GUI_SHOP_ITEM_ADDED>(AddShopItem);

	}
	/// <summary>
	/// The item comes from the same pool key as the confirmation item. Its fields are filled,
	/// listeners are attached to the entity, and only then is it parented and activated.
	/// </summary>
	public void AddShopItem(GUI_SHOP_ITEM_ADDED in_msg)
	{
		Entity shopEntity = in_msg.Item;
		CurrencyType currencyType = in_msg.currency;

		GUIShopItem item = ObjectPoolHandler.Get<GUIShopItem>("GUI_SHOP_ITEM");

		var icon = shopEntity.GetComponent<IconComponent>();
		var name = shopEntity.GetComponent<NameComponent>();
		item.description.text = name.name;
		item.icon.sprite = icon.Sprite;

		ICurrency currency = null;
		RealPurchaseComponent realPurchase;
		VirtualPurchaseComponent virtualPurchase;

		// The currency in the message only decides which purchase component is read. Anything
		// other than Real is treated as a virtual purchase.
		if(currencyType == CurrencyType.Real)
        {
			realPurchase = shopEntity.GetComponent<RealPurchaseComponent>();
			currency = realPurchase;
			item.savingsObject.SetActive(realPurchase.savingPercent != 0f);
			// The savings text is written even when its object is hidden. For example, a
			// savingPercent of 0.25 gives "25%".
			item.savingsText.text = (realPurchase.savingPercent * 100).ToString("0") + "%";

			// Real prices can change after creation, so each metadata update from the entity
			// rewrites the price text.
			shopEntity.Messager.AddListener<IAP_ITEM_META_DATA_UPDATED>(msg => 
			{
				item.price.text = currency.GetFormattedPrice();
			});
			item.purchaseButton.onClick.AddListener(() =>
			{
				shopEntity.Messager.PostMessage<GUI_SHOP_ATTEMPT_PURCHASE>(out_msg => { });
			});
        }
        else
        {
			virtualPurchase = shopEntity.GetComponent<VirtualPurchaseComponent>();
			currency = virtualPurchase;

			item.savingsObject.SetActive(virtualPurchase.savingPercent != 0f);
			item.savingsText.text = (virtualPurchase.savingPercent * 100).ToString("0") + "%";

			item.purchaseButton.onClick.AddListener(() =>
			{
				shopEntity.Messager.PostMessage<GUI_SHOP_ATTEMPT_PURCHASE>(out_msg => { });
			});
		}


		// For example, a quantity of 5 shows "x5". A quantity of 1 or less hides the label.
		if (currency.GetQuantity() > 1)
		{
			item.quantity.text = "x" + currency.GetQuantity().ToString();
		}
		else
		{
			item.quantity.gameObject.SetActive(false);
		}

		item.price.text = currency.GetFormattedPrice();

		// Every added entity gets this listener, so any of them can open the shared confirmation
		// window.
		shopEntity.Messager.AddListener<GUI_SHOP_DISPLAY_CONFIRMATION>(DisplayConfirmation);

		Transform parent = null;

		// Placement uses currency.GetCurrencyType(), which is separate from the message's
		// currency. Free goes to cartridgeParent, Premium to freeParent and Real to premiumParent.
		switch (currency.GetCurrencyType())
		{
			case CurrencyType.Free:
				parent = cartridgeParent;
				break;
			case CurrencyType.Premium:
				parent = freeParent;

				// On success, a currency floaty text is spawned at the centre of the second camera
				// in Camera.allCameras, so at least two cameras must exist, and a player save is
				// posted.
				shopEntity.Messager.AddListener<GUI_SHOP_PURCHASE_SUCCESE>(msg =>
				{
					FactoryFloatyText.CreateCurrencyFloatyText(currency.GetQuantity(), currency.CurrencyRewardType(), true, Camera.allCameras[1].ViewportToWorldPoint(new Vector3(0.5f, 0.5f, 10)));
					MSGer.Post<PLAYER_SAVE>(out_msg => { });
				});
				break;
			case CurrencyType.Real:
				parent = premiumParent;
				shopEntity.Messager.AddListener<GUI_SHOP_PURCHASE_SUCCESE>(msg =>
				{
					FactoryFloatyText.CreateCurrencyFloatyText(currency.GetQuantity(), currency.CurrencyRewardType(), true, Camera.allCameras[1].ViewportToWorldPoint(new Vector3(0.5f, 0.5f, 10)));
					MSGer.Post<PLAYER_SAVE>(out_msg => { });
				});
				break;
			default:
				// In this case parent stays null, and SetParent(null) places the item at the scene
				// root.
				Debug.LogError("No purchase type matched the purchase type from Entity: " + shopEntity.name);
				break;
		}


		item.transform.SetParent(parent, false);
		item.gameObject.SetActive(true);

	}

	private void DisplayConfirmation(GUI_SHOP_DISPLAY_CONFIRMATION msg)
	{
		Entity shopEntity = msg.shopItem;
		confirmationWindow.SetActive(true);

		// Clearing first ensures the buttons act only for the entity being confirmed now, not for
		// earlier ones. Only cancel hides the window here.
		confirmButton.onClick.RemoveAllListeners();
		confirmButton.onClick.AddListener(() =>
		{
			shopEntity.Messager.PostMessage<GUI_SHOP_PURCHASE_CONFIRMATION>(x => x.confirmed = true);
		});

		cancel.onClick.RemoveAllListeners();
		cancel.onClick.AddListener(() =>
		{
			shopEntity.Messager.PostMessage<GUI_SHOP_PURCHASE_CONFIRMATION>(x => x.confirmed = false);
			confirmationWindow.SetActive(false);
		});

		// If the entity has neither purchase component, these defaults apply. The price is empty,
		// quantity 0 blanks the "x" text, and savings of -1 hides the savings object while its
		// text becomes "-100%".
		string price = string.Empty;
		int quantity = 0;
		float savings = -1;

		// If an entity has both components, the virtual one wins.
		if (shopEntity.HasComponent<VirtualPurchaseComponent>())
		{
			VirtualPurchaseComponent purchase = shopEntity.GetComponent<VirtualPurchaseComponent>();

			price = string.Format("{0} {1}", purchase.price, CurrencyTypeHelper.GetCurrencyInfo(purchase.currencyType).FormattedSpriteNumber);

			quantity = purchase.quantity;
			savings = purchase.savingPercent;
		}
		else if (shopEntity.HasComponent<RealPurchaseComponent>())
		{
			RealPurchaseComponent purchase = shopEntity.GetComponent<RealPurchaseComponent>();
			price = string.Format("{0} ", purchase.formattedPriceData);

			quantity = purchase.quantity;
			savings = purchase.savingPercent;
		}

		buttonprice.text = price;

		string name = shopEntity.name;
		confirmationItem.description.text = name;
		confirmationItem.icon.sprite = shopEntity.GetComponent<IconComponent>().Sprite;
		// Unlike the list item, a quantity of 1 still shows "x1". Only 0 or less blanks it.
		confirmationItem.quantity.text = quantity > 0 ? "x" + quantity : string.Empty;
		confirmationItem.savingsObject.SetActive(savings > 0);
		confirmationItem.savingsText.text = (savings * 100).ToString("0") + "%";
		string strConfirmation = string.Empty;
		// Placeholder {0} takes the entity name, and {1} to {3} take the chance words for the
		// three item tiers.
		const string DescriptionAboutChests = "<size=32>The {0} have the possibility of containing:</size>\n- {1} chance for <color=#97F856FF>Okay</color> item\n- {2} chance for <color=#70829EFF>Better</color> item\n- {3} chance for <color=#E76161FF>Best</color> item!";


		if (dicChestType == null)
			{
				dicChestType = new Dictionary<string, int>(6);
				dicChestType.Add("Normal chest", 0);
				dicChestType.Add("Great chest", 1);
				dicChestType.Add("Epic chest", 2);
				dicChestType.Add("Stack of gold", 3);
				dicChestType.Add("Sack of gold", 4);
				dicChestType.Add("Mountain of gold", 5);
			}

		// Names missing from the dictionary, or a null name, fall to the else branch and give an
		// empty description.
		if (name != null && dicChestType.TryGetValue(name, out int type))
		{
			switch (type)
			{
				case 0:
					strConfirmation = string.Format(DescriptionAboutChests, name, "High", "Small", "Slim");

					break;
				case 1:
					strConfirmation = string.Format(DescriptionAboutChests, name, "NO", "High", "Small");

					break;
				case 2:
					strConfirmation = string.Format(DescriptionAboutChests, name, "NO", "NO", "Extreme");

					break;
				case 3:
					// Cases 3 to 5 use fixed gold texts with the amount tinted yellow through the
					// Color extension, instead of the chest template.
					strConfirmation = "10.000".Color(Color.yellow) + " gold pieces!\nBling bling!\n";
					break;

				case 4:
					strConfirmation = "60.000".Color(Color.yellow) + " gold pieces!\nWatch out for family and friends stuffing their pockets with your gold!\n";
					break;
				case 5:
					strConfirmation = "350.000".Color(Color.yellow) + " gold pieces.\nEnough to make a king envious \n";
					break;
			}
		}
		else
        {
			strConfirmation = string.Empty;

		}

		description.text = strConfirmation;
	}
}
