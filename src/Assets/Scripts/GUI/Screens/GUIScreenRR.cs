/*
 * Connects the player's stored six-character id to a remote item service and shows what it
 * returns. Initialize must run first: it maps each RRItemType to a slot and a collection panel and
 * subscribes to the global messages. On enable, the screen picks its info or transfer view, fills
 * in the saved id and posts a connection check. The service answers with a connection status,
 * single added items and the full uploaded list. Those answers drive the colored response text,
 * saving the id, pooled item buttons in the collections and the three uploaded slots.
 */
using MSGS;
using IXVELIX;
using IXVELIX.Messages;
using IXVELIX.ObjectPooling;
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class GUIScreenRR : MonoBehaviour, IInitialize
{
	[SerializeField] private GUIRRItemCollection[] collections;
	[SerializeField] private GUIRROnlineSlot[] uploadedSlots;

	[SerializeField] private TMP_InputField inputField;
	[SerializeField] private Button connectButton;
	[SerializeField] private TextMeshProUGUI responseMessage;

	[SerializeField]
	private GameObject rrInfoScreen;

	[SerializeField]
	private GameObject rrTransferScreen;

	/// <summary>
	/// Keyed by item type, so each type has at most one uploaded slot and one collection panel.
	/// </summary>
	private Dictionary<RRItemType, GUIRROnlineSlot> itemSlot = new Dictionary<RRItemType, GUIRROnlineSlot>();
	private Dictionary<RRItemType, GUIRRItemCollection> itemCollection = new Dictionary<RRItemType, GUIRRItemCollection>();

	public void Initialize()
	{
		// Both serialized arrays must be ordered Weapon, Life, Pixel. Dictionary.Add throws on a
		// repeated key, so a second call to Initialize fails at this line.
		itemSlot.Add(RRItemType.Weapon, uploadedSlots[0]);
		itemSlot.Add(RRItemType.Life, uploadedSlots[1]);
		itemSlot.Add(RRItemType.Pixel, uploadedSlots[2]);

		itemCollection.Add(RRItemType.Weapon, collections[0]);
		itemCollection.Add(RRItemType.Life, collections[1]);
		itemCollection.Add(RRItemType.Pixel, collections[2]);

		MSGer.AddListener<RR_CONNECTION_STATUS_UPDATED>(ConnectionUpdated);
		MSGer.AddListener<RR_ITEM_ADDED>(ItemAdded);
		MSGer.AddListener<RR_UPDATE_UPLOADED_CONTENT>(UpdateUploadedItems);

		connectButton.onClick.AddListener(() => { SendUpdateRequest(); });
	}

    public void OnEnable()
    {
		// Order matters: the view is chosen from the stored id before that id is copied into an
		// empty field and a sync is tried.
		CheckForOpeningOfRRInfoWindow();
		SendUpdateRequest();
		SetWindowParameters();
	}

    private void SetWindowParameters()
	{
		foreach (var entry in itemCollection)
		{
			entry.Value.UpdateCollection();
		}
	}

	public void OpenTransferScreen()
	{
		rrInfoScreen.gameObject.SetActive(false);
		rrTransferScreen.gameObject.SetActive(true);
	}

	public void SendUpdateRequest()
    {
		PlayerDataComponent player = Main.Instance.PlayerData;

        // The stored id is copied in only when the field is empty, so text the player has typed is
        // kept.
        if (string.IsNullOrEmpty(inputField.text))
			inputField.text = !string.IsNullOrEmpty(player.RRid) ? player.RRid : string.Empty;

		AttemptSync();
	}

	public void CheckForOpeningOfRRInfoWindow()
    {
		PlayerDataComponent player = Main.Instance.PlayerData;
		bool hasRRid = !string.IsNullOrEmpty(player.RRid);

		rrInfoScreen.gameObject.SetActive(!hasRRid);
		rrTransferScreen.gameObject.SetActive(hasRRid);

	}
	public void AttemptSync()
    {
		PlayerDataComponent player = Main.Instance.PlayerData;

		// A check is posted only when the field holds exactly six characters; any other length
		// only writes a log line.
		if (inputField.text.Length == 6)
            Sync();
        else
            Debug.Log("Textfield requires 6 numbers");
        

	}

    private void Sync()
    {
		responseMessage.text = "Connecting...";
		responseMessage.color = Color.black;

		MSGer.Post<RR_CHECK_CONNECTION>(msg => msg.connectionID = inputField.text);
	}

	private void UpdateUploadedItems(RR_UPDATE_UPLOADED_CONTENT msg)
	{
		var entities = msg.entities;

		// Every slot is emptied first, so a type missing from the message ends up with no item. If
		// two entities share a type, the later one wins, and types with no slot are skipped.
		foreach (var entry in itemSlot)
		{
			entry.Value.RRItem = null;
		}

		for (int i = 0; i < entities.Count; i++)
		{
			var type = entities[i].GetComponent<RRItemComponent>().itemType;

			if (itemSlot.TryGetValue(type, out var slot))
			{
				slot.RRItem = entities[i];
			}
		}
	}

	private void ItemAdded(RR_ITEM_ADDED inc_msg)
	{
		var item = inc_msg.itemEntity;

		// If the item's type has no collection, the pooled entry keeps its current parent.
		var ui = ObjectPoolHandler.Get<GUIRRItem>("GUI_RRITEM");
		ui.SetRRItemWithQuantity(item);

		var rrItem = item.GetComponent<RRItemComponent>();

		GUIRRItemCollection itemList = null;
		if (itemCollection.TryGetValue(rrItem.itemType, out itemList))
		{
			ui.transform.SetParent(itemList.itemGrid.transform, false);
		}

		ui.button.onClick.AddListener(() => 
		{
			MSGer.Post<RR_ENTITY_SEND>(msg => 
			{
				msg.entity = item;
			});
		});

		// Both delegates are declared as null first so that removeDel can refer to itself and to
		// updateDel when it unsubscribes.
		Action<RR_ITEM_UPDATED> updateDel = null;
		Action<RR_ITEM_REMOVED> removeDel = null;

		// Reads the quantity from the captured component, not from the message.
		updateDel = msg =>
		{
			ui.quantity.text = rrItem.quantity.ToString();
		};

		// Returns the entry to the pool and drops its click handler, so a reused entry does not
		// send the old entity.
		removeDel = msg =>
		{
			ui.transform.SetParent(null, false);
			ui.gameObject.Release();
			ui.button.onClick.RemoveAllListeners();
			item.Messager.RemoveListener<RR_ITEM_UPDATED>(updateDel);
			item.Messager.RemoveListener<RR_ITEM_REMOVED>(removeDel);
		};

		item.Messager.AddListener(updateDel);
		item.Messager.AddListener(removeDel);

		ui.gameObject.SetActive(true);

		SetWindowParameters();
	}

	public void ConnectionUpdated(RR_CONNECTION_STATUS_UPDATED msg) 
	{
		if (msg.isConnected)
		{
			responseMessage.color = Color.green;
		}
        else
        {
			responseMessage.color = Color.red;
		}
		
		responseMessage.text = msg.message;

		PlayerDataComponent player = Main.Instance.PlayerData;
        // The id is saved only after a successful connection and only when it differs from the
        // stored one, so repeated syncs post no extra save.
        if (msg.isConnected && inputField.text != player.RRid)
        {
			player.RRid = inputField.text;
			MSGer.Post<PLAYER_SAVE>(out_msg => { });
		}
			
	}

	public void OpenLink(string link)
	{
		Application.OpenURL(link);
	}
}
