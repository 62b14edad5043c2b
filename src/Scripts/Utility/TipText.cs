/*
 * Shows a fresh tip from Tips.Get in this object's TextMeshPro text on wake, on enable, and
 * whenever a pocket-mode window opens.
 */
using IXVELIX.Messages;
using TMPro;
using UnityEngine;

public class TipText : MonoBehaviour
{
	/// <summary>
	/// Stored so OnDestroy can remove the same delegate that Awake added.
	/// </summary>
	private System.Action<MSGS.GUI_OPEN> onGuiOpen;

	private void Awake()
	{
		RefreshTip();
		MSGer.AddListener(onGuiOpen = delegate(MSGS.GUI_OPEN msg)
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

	private void OnDestroy()
	{
		MSGer.RemoveListener(onGuiOpen);
	}

	private void RefreshTip()
	{
		GetComponent<TextMeshProUGUI>().text = Tips.Get();
	}
}
