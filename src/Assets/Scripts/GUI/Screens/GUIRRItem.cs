using TMPro;
using UnityEngine;
using UnityEngine.UI;

// One RR item tile of the transfer screen: its icon and how many the player has.
public class GUIRRItem : MonoBehaviour
{
	public Button button;
	public Image icon;
	public TextMeshProUGUI quantity;

	public void SetRRItemWithQuantity(Entity item)
	{
		icon.sprite = item.GetComponent<IconComponent>().Sprite;
		quantity.text = item.GetComponent<RRItemComponent>().quantity.ToString();
	}
}
