/*
 * Runs the gear window, which keeps one pooled cartridge view per item entity and sorts each into
 * a tier container by effect count. Global ITEM_CREATED and ITEM_DESTROYED messages add and remove
 * these views. The sell-all overlay collects the sellable items when refreshed, shows their count
 * and total price, and SellAll salvages exactly that collected list, so UpdateOverlay must run
 * before SellAll.
 */
using GameEngine;
using GameEngine.Components;
using IXVELIX;
using IXVELIX.Messages;
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using MSGS;
using IXVELIX.ObjectPooling;

public class GUIScreenGear : GUIWindow, IInitialize
{
    [SerializeField]
    [Header("Sell All")]
    private TextMeshProUGUI quantityDescription;
    [SerializeField]
    private TextMeshProUGUI sellValueDescription;
    [SerializeField]
    private Button overlaySellButton;
    /// <summary>
    /// Filled only by UpdateSellables; SellAll uses it and then empties it.
    /// </summary>
    List<Entity> sellableItems;

    [HideInInspector]
    public List<GUIEquippableCartridge> guiItems = new List<GUIEquippableCartridge>();

    [SerializeField]
    [Header("Tier Containers")]
    private Transform[] tierContainers;

    int enableFrame = -1;

    public override void Initialize()
    {
        base.Initialize();
        MSGer.AddListener<ITEM_CREATED>(msg =>
        {
            AddItem(msg.entity);

        });

        MSGer.AddListener<ITEM_DESTROYED>(ItemDestroy);
    }

    public override void OpenWindow(GUI_OPEN msg)
    {
        // Passes whether the requested window is Gear or ItemInfo, and posts
        // GUI_GEAR_SCREEN_OPENED for every open message.
        OpenWindow(msg.windowTypeToOpen == WindowType.Gear || msg.windowTypeToOpen == WindowType.ItemInfo);
        MSGer.Post((GUI_GEAR_SCREEN_OPENED msg_out) =>
        {
        });
    }

    private void ItemDestroy(ITEM_DESTROYED msg)
    {
        RemoveItem(msg.entity);
    }

    public void UpdateSellables()
    {
        sellableItems = guiItems.Where(x => x.Item.GetComponent<ItemDataComponent>().IsSellable).Select(x => x.Item).ToList();
    }

    public void UpdateOverlay()
    {
        UpdateSellables();
        if (sellableItems.Count > 0)
        {
            overlaySellButton.interactable = true;
            quantityDescription.text = "You are about to sell <color=green>" + sellableItems.Count + "</color> cartridges";
            // Example: three sellable items priced 10, 20 and 5 show "+35" followed by the inline
            // gem glyph.
            sellValueDescription.text = "+" + sellableItems.Sum(x => x.GetComponent<ItemDataComponent>().SellPrice) + " " + TmproIDRef.InlineString(TmproID.Gem);
        }
        else
        {
            overlaySellButton.interactable = false;
            quantityDescription.text = "No available cartridges to sell";
            sellValueDescription.text = "No cartridges";
        }
    }

    public void SellAll()
    {
        var sellPrice = sellableItems.Sum(x => x.GetComponent<ItemDataComponent>().SellPrice);
        
        FactoryFloatyText.CreateCurrencyFloatyText(sellPrice, CurrencyType.Premium, true, overlaySellButton.transform.position);

        foreach (var cart in sellableItems)
        {
            cart.Messager.PostMessage<ITEM_SALVAGE>(msg => {});
        }

        sellableItems.Clear();
    }

    /// <summary>
    /// The Item is assigned before the list is sorted by effect count, because the sort key reads
    /// each view's Item.
    /// </summary>
    public void AddItem(Entity entity)
    {
        var instance = ObjectPoolHandler.Get<GUIEquippableCartridge>("GUI_EQUIP_CARTRIDGE");
        
        guiItems.Add(instance);
        instance.Item = entity;
        guiItems = guiItems.OrderBy(x => x.Item.GetComponent<ItemDataComponent>().itemEffects.Count).ToList();

        instance.gameObject.SetActive(true);
        instance.name = "Item " + guiItems.Count;

        instance.canShowNotificationSymbol = true;
        instance.isAlphaOnEquip = true;
        var data = entity.GetComponent<ItemDataComponent>();

        // Tier containers are indexed by effect count minus two, so a 2-effect item goes into
        // container 0.
        instance.transform.SetParent(tierContainers[data.itemEffects.Count() - 2], false);
    }

    private void RemoveItem(Entity item)
    {
        var cartridge = guiItems.Find(x => x.Item == item);
        if (cartridge != null)
        {
            // Clearing Item first drops the view's listeners on the entity before the object goes
            // back to the pool.
            cartridge.Item = null;
            cartridge.transform.SetParent(null, false);
            guiItems.Remove(cartridge);
            ObjectPoolHandler.Release(cartridge.gameObject);
        }
    }
    

    void OnEnable()
    {
        // Records the frame on which the window was last enabled.
        enableFrame = Time.frameCount;
    }
}
