using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// UI for the item within "shop".
/// </summary>
public class GUIShopItem : MonoBehaviour
{
	public TextMeshProUGUI description;			// description of the shop item
	public Image icon;							// the item icon
	public TextMeshProUGUI quantity;				// the quantity the player will be getting if purchased
	public TextMeshProUGUI price;				// the price of the item on the sales platform.
	public Button purchaseButton;				// the button that will run the purchase process
	public Image background;
	public GameObject savingsObject;
	public TextMeshProUGUI savingsText;
	public Image productBackground;

	/// <summary>
	/// Modify GUI to be used within the confirmation window
	/// </summary>
	public void SetupForConfirmationWindow()
	{
		productBackground.enabled = false;
		purchaseButton.targetGraphic.enabled = false;
		price.transform.parent.gameObject.SetActive(false);
		LayoutElement layout = gameObject.AddComponent<LayoutElement>();
		layout.minWidth = 425;
		layout.minHeight = 550;
		gameObject.transform.SetAsFirstSibling();
	}
}
