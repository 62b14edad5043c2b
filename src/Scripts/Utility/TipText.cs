using IXVELIX.Messages;
using TMPro;
using UnityEngine;

public class TipText : MonoBehaviour
{
	private void Awake()
	{
		RefreshTip();
		MSGer.AddListener(delegate(MSGS.GUI_OPEN msg)
		{
			if (msg.windowTypeToOpen == WindowType.PocketMode)
			{
				RefreshTip();
			}
		});
	}

	private void OnEnable()
	{
		RefreshTip();
	}

	private void RefreshTip()
	{
		GetComponent<TextMeshProUGUI>().text = Tips.Get();
	}
}
