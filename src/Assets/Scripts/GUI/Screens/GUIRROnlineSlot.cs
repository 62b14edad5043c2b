using TMPro;
using UnityEngine;
using UnityEngine.UI;

// The item uploaded for one RRItemType; empty when there is none.
public class GUIRROnlineSlot : MonoBehaviour
{
	public Image icon;
	public TextMeshProUGUI itemName;

	public Entity RRItem
	{
		set
		{
			icon.gameObject.SetActive(value != null);
			itemName.text = value != null ? value.GetComponent<NameComponent>().name : string.Empty;
			if (value != null)
				icon.sprite = value.GetComponent<IconComponent>().Sprite;
		}
	}
}
