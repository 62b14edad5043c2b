/*
 * Shows the details of one selected gear item and lets the player equip, swap, favourite, upgrade,
 * sell, speed up or finish its upgrade. Setting the Item property drives everything: it detaches
 * listeners from the old entity, attaches them to the new one, rebuilds attribute rows and buttons
 * through SetPanel, then opens the window; setting it to null closes the window. Buttons post
 * messages to the item's own messager, and the item's replies (upgrade started, tick, complete,
 * salvage, favourite updated) come back to redraw parts of the panel. Swap mode starts when
 * equipping fails, and then the next global ITEM_SELECTED swaps the picked item for this one.
 */
using System;
using IXVELIX.Messages;
using IXVELIX.ObjectPooling;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.Advertisements;


public class GUIEquipInfoPanel : GUIWindow, IInitialize
{
    [Header("Windows and sub Windows in panel")]
    [SerializeField] private GameObject Attributes;
    [SerializeField] TMPro.TextMeshProUGUI tipLabel;
    [SerializeField] GUIScreenGear guiScreenGear;

    [Header("Buttons")]
    [SerializeField] public Button equipButton;
    [SerializeField] Image favoriteIcon;
    [SerializeField] Button favouriteButton;
    [SerializeField] Button upgradeButton;
    [SerializeField] TextMeshProUGUI upgradeButtonTimeLabel;
    [SerializeField] TextMeshProUGUI upgradePrice;
    [SerializeField] Button sellButton;
    [SerializeField] Button sellPanelButton;
    [SerializeField] TextMeshProUGUI equipButtonText;
    [SerializeField] string equipButtonTextOnEquipped;
    [SerializeField] string unequippedButtonTextOnUnEquipped;
    [SerializeField] GameObject upgradingLayout;

    [Header("Review")]
    [SerializeField] private GUIMetaItemData metaItemData;

    [Header("Attribute Info"), SerializeField]
    Color unfavoredcolor;
    [SerializeField] Color favoredColor;
    [SerializeField] public RectTransform attributeParent;
    [SerializeField] string upgradeInProgressPrefix, upgradeInProgressPostfix;
    

    [Header("Speed up")]
    [SerializeField] Button Speedup;
    [SerializeField] Button Finish;
    [SerializeField] TextMeshProUGUI FinishPrice;
    [SerializeField] Button Notify;
    [SerializeField] Color notificationDisabled;
    [SerializeField] Image notificationImage;
    [SerializeField] TextMeshProUGUI SellPrice;

    [Header("Preview"), SerializeField]
    Transform cartridgeParent;
    /// <summary>
    /// Pooled in Initialize and given the shown item by SetButtons, so Initialize must run before
    /// Item is first set.
    /// </summary>
    GUIEquippableCartridge cartridgePreview;

    [Header("Swap Background"), SerializeField]
    private GameObject swapBackground;
    [SerializeField]
    private GameObject slots;
    /// <summary>
    /// Changed only through SetSwapMode, which posts ITEM_SWAP_MODE on each real change.
    /// </summary>
    private bool inSwapMode = false;

    public System.Action OnPanelClosed;

    ItemDataComponent itemData;
    Entity item;
    /// <summary>
    /// Row for effect index UpgradeLevel + 1, assigned in SetAttribute; UpdateTimeLabels writes the
    /// upgrade countdown into it.
    /// </summary>
    GUIEquipInfoAttribute targetUpgradeInfoAttribute;

    public override void Initialize()
    {
        base.Initialize();

        cartridgePreview = ObjectPoolHandler.Get<GUIEquippableCartridge>("GUI_EQUIP_CARTRIDGE");
        cartridgePreview.transform.SetParent(cartridgeParent, false);
        cartridgePreview.gameObject.SetActive(true);
        cartridgePreview.clickable = false;

        // In swap mode, picking a different entity unequips that entity, equips the shown item in
        // its place and clears Item, which closes the panel; picking the same entity only leaves
        // swap mode. Outside swap mode the picked entity becomes the shown item.
        MSGer.AddListener<MSGS.ITEM_SELECTED>((msg) =>
        {
            if (inSwapMode)
            {
                if (Item != msg.entity)
                {
                    Singleton<Main>.Instance.PlayerData.UnequipItem(msg.entity);
                    Singleton<Main>.Instance.PlayerData.EquipItem(Item);
                    Item = null;
                }
                SetSwapMode(false);
                return;
            }
            Item = msg.entity;
        });
    }

    public Entity Item
    {
        get
        {
            return item;
        }
        // Old listeners are removed while the item field still holds the old entity, because
        // ItemSpecificListeners reads that field. Switching from A to B skips SetPanel(false) for
        // A; SetPanel(true) for B still replaces each button callback. A null value clears rows
        // and callbacks, then ClosePanel runs.
        set
        {
            if (item != null)
            {
                ItemSpecificListeners(false);
                item = null;
                if (value == null)
                {
                    SetPanel(false);
                }
            }
            if (value != null)
            {
                item = value;
                // Cached for every draw method; it keeps pointing at the last item after Item is
                // cleared.
                itemData = value.GetComponent<ItemDataComponent>();
                ItemSpecificListeners(true);
                SetPanel(true);
                OpenPanel();
                return;
            }
            ClosePanel();
        }
    }

    /// <summary>
    /// Reassigning the same entity reruns the whole setter. For example, it closes the window,
    /// reopens it, posts GUI_OPEN and ITEM_VIEWED again, and leaves swap mode.
    /// </summary>
    void ReDraw()
    {
        Entity item = Item;
        Item = null;
        Item = item;
    }


    void FinishNowPayed(MSG msg)
    {
        // The premium cost is read from itemData as this message is handled.
        FactoryFloatyText.CreateCurrencyFloatyText(itemData.PremiumFinishNowPrice(), CurrencyType.Premium, false, Finish.transform.position);
    }

    private void PreUpgradeStarted(MSG msg)
    {
        FactoryFloatyText.CreateCurrencyFloatyText(itemData.UpgradePrice, CurrencyType.Free, false, upgradeButton.transform.position);
    }

    private void UpgradeStarted(MSG msg)
    {
        EventRedraw(msg);
    }

    private void OnSalvage(MSGS.ITEM_SALVAGE msg)
    {
        // The sell price floats up as a gain, placed 6 units right of the sell button; clearing
        // Item then removes listeners and closes the panel.
        FactoryFloatyText.CreateCurrencyFloatyText(itemData.SellPrice, CurrencyType.Premium, true, sellButton.transform.position + Vector3.right*6);
        Item = null;
    }

    private void UpdateSellButton()
    {
        sellButton.interactable = itemData.IsSellable;
    }

    /// <summary>
    /// The label comes from itemData.equippped, not from toState: an unequipped item shows
    /// equipButtonTextOnEquipped. The white colour also undoes the red that SetSwapMode sets.
    /// </summary>
    public void SetEquipButtonState(bool toState)
    {
        equipButtonText.text = !itemData.equippped ? equipButtonTextOnEquipped : unequippedButtonTextOnUnEquipped;
        equipButton.targetGraphic.color = Color.white;
    }

    void SetButtons(bool toState)
    {
        SetEquipButtonState(itemData.equippped);

        // The upgrade button shows only when the next upgrade is ready, and the sell button is
        // hidden while an upgrade runs.
        upgradeButton.transform.gameObject.SetActive(itemData.IsReadyForNextUpgrade);
        sellButton.transform.gameObject.SetActive(!itemData.upgradeInProgress);

        this.upgradingLayout.SetActive(itemData.upgradeInProgress);

        UpdateFavoriteIcon(itemData.favorite);
        SetNotification(null);

        Speedup.interactable = !itemData.usedAdSpeedup;
        // The chained assignment gives both sell buttons the same interactable state.
        this.sellPanelButton.interactable = sellButton.interactable = this.itemData.IsSellable;
        this.SellPrice.text = "+" + this.itemData.SellPrice.ToString() + TmproIDRef.InlineString(TmproID.Gem);

        this.cartridgePreview.Item = this.Item;
        this.tipLabel.text = !this.itemData.upgradeInProgress ? 
            $"* Each active upgrade increases the upgrade cost *" : 
            $"* Watch an ad or use {TmproIDRef.InlineString(TmproID.Gem)} to speed up upgrades *";

        // Meta item data is filled only when the panel is drawn, not when it is torn down.
        if (toState)
        {
            this.metaItemData.SetMetaItemData(this.itemData);
        }
    }

    public void SetPanel(bool toState)
    {
        // Order: callbacks first, then attribute rows, which may call UpdateTimeLabels, then
        // buttons and labels.
        SetEventListeners(toState);
        SetAttribute(toState);
        SetButtons(toState);
    }

    public void OpenPanel()
    {
        SetWindow(true);
    }

    public void ClosePanel()
    {
        SetWindow(false);
    }


    /// <summary>
    /// Subscribes to the item's own messager; callers must pair true and false on the same entity,
    /// or the old item keeps calling this panel.
    /// </summary>
    void ItemSpecificListeners(bool toState)
    {
        item.Messager.SetListener<MSGS.ITEM_UPGRADE_COMPLETE>(EventRedraw, toState);
        item.Messager.SetListener<MSGS.ITEM_UPGRADE_STARTED>(UpgradeStarted, toState);
        item.Messager.SetListener<MSGS.ITEM_FAVORITE_UPDATED>(Favorite, toState);
        item.Messager.SetListener<MSGS.ITEM_UPGRADE_TICK>(ItemTimeUpdated, toState);
        item.Messager.SetListener<MSGS.ITEM_SALVAGE>(OnSalvage, toState);
        item.Messager.SetListener<MSGS.ITEM_PRE_UPGRADE_STARTED>(PreUpgradeStarted, toState);
        item.Messager.SetListener<MSGS.ITEM_UPGRADE_FINISH_NOW>(FinishNowPayed, toState);
    }

    void SetEventListeners(bool toState)
    {
        SetButtonCallback(equipButton, () =>
        {
            // If EquipItem returns false the panel stays open in swap mode; a successful equip or
            // an unequip clears Item and closes the panel. In swap mode this button acts as
            // Cancel.
            if (!inSwapMode)
            {
                if (!this.itemData.equippped)
                {
                    if (!Singleton<Main>.Instance.PlayerData.EquipItem(Item))
                    {
                        SetSwapMode(true);
                        return;
                    }
                    Item = null;
                    return;
                }
                Singleton<Main>.Instance.PlayerData.UnequipItem(Item);
                Item = null;
                return;
            }
            CancelSwapMode();
        }, toState);

        SetButtonCallback(favouriteButton, () =>
        {
            Item.Messager.PostMessage<MSGS.ITEM_SET_FAVORITE>((msg) =>
            {
                msg.toState = !itemData.favorite;
            });
        }, toState);

        SetButtonCallback(upgradeButton, () =>
        {
            Item.Messager.PostMessage<MSGS.ITEM_UPGRADE_LEVEL>((msg) => { });
        }, toState);

        SetButtonCallback(sellButton, () =>
        {
            Item.Messager.PostMessage<MSGS.ITEM_SALVAGE>((msg) => { });
        }, toState);


        SetButtonCallback(Notify, () =>
        {
            // Flips the stored setting, then broadcasts the change globally.
            if (RRCOMSettings.Instance.PushItemUpgrade)
                RRCOMSettings.Instance.PushItemUpgrade = false;
            else
                RRCOMSettings.Instance.PushItemUpgrade = true;
            
            MSGer.Post<MSGS.SETTINGS_PUSH_NOTIFICATIONS_CHANGED>((x) => { });
        }, toState);

        SetButtonCallback(Speedup, () =>
        {
            this.ShowAd();
        }, toState);

        SetButtonCallback(Finish, () =>
        {
            Item.Messager.PostMessage<MSGS.ITEM_PREMIUM_FINISH>((x) => { });
        }, toState);

        // The notification icon is refreshed from a global message, since the setting is not tied
        // to the item.
        MSGer.SetListener<MSGS.SETTINGS_PUSH_REFRESH>(SetNotification, toState);

        if (toState)
        {
            // ITEM_VIEWED is posted each time the panel is drawn, including each ReDraw.
            Item.Messager.PostMessage<MSGS.ITEM_VIEWED>((msg) => { });
        }
    }

    /// <summary>
    /// Steps through guiItems with wrap-around. With 5 items and Item at index 0, isLeft false
    /// gives 0 - 1 + 5 = 4, and 4 % 5 = 4, the last item; isLeft true from index 4 gives 5 + 5 =
    /// 10, and 10 % 5 = 0.
    /// </summary>
    public void SelectNext(bool isLeft)
    {
        int itemIdx = guiScreenGear.guiItems.FindIndex(x => x.Item == Item);
        itemIdx += isLeft ? 1 : -1;
        itemIdx += guiScreenGear.guiItems.Count;
        itemIdx %= guiScreenGear.guiItems.Count;
        Item = guiScreenGear.guiItems[itemIdx].Item;
    }

    public void CancelSwapMode()
    {
        SetSwapMode(false);
        this.SetEquipButtonState(this.itemData.equippped);
    }

    /// <summary>
    /// Both branches remove every listener first, so a button holds at most this one callback, and
    /// inspector-set listeners are dropped too.
    /// </summary>
    void SetButtonCallback(Button button, UnityAction callback, bool toState)
    {
        if (toState)
        {
            button.onClick.RemoveAllListeners();
            button.onClick.AddListener(callback);
        }
        else
        {
            button.onClick.RemoveAllListeners();
        }
    }

    public void EventRedraw(MSG msg)
    {
        ReDraw();
    }

    void Favorite(MSGS.ITEM_FAVORITE_UPDATED msg)
    {
        this.UpdateFavoriteIcon(this.itemData.favorite);
        UpdateSellButton();
    }

    void SetNotification(MSGS.SETTINGS_PUSH_REFRESH unused)
    {
        // The icon is white when PushItemUpgrade is false and tinted notificationDisabled when it
        // is true.
        notificationImage.color = !RRCOMSettings.Instance.PushItemUpgrade ? Color.white : notificationDisabled;
    }

    void UpdateFavoriteIcon(bool toState)
    {
        this.favoriteIcon.color = !toState ? this.unfavoredcolor : this.favoredColor;
    }

    public void ItemTimeUpdated(MSG unused)
    {
        UpdateTimeLabels();
    }

    /// <summary>
    /// Runs on each ITEM_UPGRADE_TICK. The countdown reads prefix, a space, the time left, then the
    /// postfix with no space before it; the finish price is refreshed on every tick as well.
    /// </summary>
    public void UpdateTimeLabels()
    {
        if (itemData.upgradeInProgress && targetUpgradeInfoAttribute != null)
        {
            targetUpgradeInfoAttribute.description.text = upgradeInProgressPrefix + " " + itemData.GetFormattedUpgradeTimeLeft + upgradeInProgressPostfix;
        }

        FinishPrice.text = itemData.upgradeNowPrice.ToString() + TmproIDRef.InlineString(TmproID.Gem);
    }

    void SetAttribute(bool toState)
    {
        // Each child is detached before release, so childCount falls and the loop ends even if the
        // pool does not reparent.
        while (this.attributeParent.childCount > 0)
        {
            Transform child = this.attributeParent.GetChild(0);
            child.SetParent(null, false);
            ObjectPoolHandler.Release(child.gameObject);
        }

        if (toState)
        {
            for (int i = 0; i < itemData.itemEffects.Count; i++)
            {
                var infoRow = ObjectPoolHandler.Get<GUIEquipInfoAttribute>("GUI_EQUIP_INFO_ATTRIBUTE");
                infoRow.icon.sprite = itemData.itemEffects[i].Icon;


                // Rows are ranked against UpgradeLevel: with UpgradeLevel 2 and 5 effects, rows 0
                // to 2 are Available, row 3 is Next or Upgrading, and row 4 is Unavailable.
                if (i <= itemData.UpgradeLevel)
                {
                    infoRow.SetInfoAttributeState(itemData.itemEffects[i], GUIEquipInfoAttribute.InfoAttributeState.Available);
                }
                else if (itemData.UpgradeLevel + 1 == i)
                {
                    this.targetUpgradeInfoAttribute = infoRow;

                    if (itemData.upgradeInProgress)
                    {
                        infoRow.SetInfoAttributeState(itemData.itemEffects[i], GUIEquipInfoAttribute.InfoAttributeState.Upgrading);
                        this.UpdateTimeLabels();
                    }
                    else
                    {
                        infoRow.SetInfoAttributeState(itemData.itemEffects[i], GUIEquipInfoAttribute.InfoAttributeState.Next);
                    }
                }
                else
                {
                    infoRow.SetInfoAttributeState(itemData.itemEffects[i], GUIEquipInfoAttribute.InfoAttributeState.Unavailable);
                }


                infoRow.gameObject.SetActive(true);
                infoRow.transform.SetParent(this.attributeParent.transform, false);
            }

            upgradePrice.text = itemData.UpgradePrice.ToString() + TmproIDRef.InlineString(TmproID.Coin);
            upgradeButtonTimeLabel.text = itemData.GetSimpleFormattedUpgradeTimeLeft;
        }
    }


    /// <summary>
    /// The ad plays only if this item has not used its ad speed-up and the "rewardedVideo"
    /// placement is ready; otherwise the Speedup button is disabled.
    /// </summary>
    public void ShowAd()
    {
        if (!item.GetComponent<ItemDataComponent>().usedAdSpeedup && Advertisement.IsReady("rewardedVideo"))
        {
            var options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show("rewardedVideo", options);
        }
        else
            Speedup.interactable = false;
    }

    /// <summary>
    /// Only a Finished result grants the speed-up; skipped or failed ads change nothing. ReDraw
    /// afterwards lets SetButtons disable Speedup from usedAdSpeedup.
    /// </summary>
    private void HandleShowResult(ShowResult result)
    {
        if (result == ShowResult.Finished)
        {
            Item.Messager.PostMessage<MSGS.ITEM_SPEEDUP>((x) => { });

            ReDraw();

            // The text starts yellow, waits 1 second, then fades to transparent over 2 seconds
            // while it moves.
            FloatyText.Create("-1 hour", Speedup.transform.position)
                .ColorStart(Color.yellow)
                .ColorEnd(new Color(0, 0, 0, 0))
                .ColorLerpDelay(1)
                .ColorLerpDuration(2)
                .PositionLerpDuration(2);
        }
    }

    public void OnAttributeScreenOpen()
    {
        MSGer.Post<MSGS.GUI_GEAR_ATTRIBUTE_OPENED>((msg) => { });
    }

    /// <summary>
    /// Opening posts GUI_OPEN for ItemInfo and then GUI_GEAR_ATTRIBUTE_OPENED; closing goes back
    /// through GUIGoBackStatic. Both paths leave swap mode.
    /// </summary>
    public void SetWindow(bool toState)
    {
        if (toState)
        {
            MSGer.Post<MSGS.GUI_OPEN>((out_msg) =>
            {
                out_msg.windowTypeToOpen = WindowType.ItemInfo;
            });
            OnAttributeScreenOpen();
        }else
        {
            GUIGoBackStatic();
        }

        this.SetSwapMode(false);
    }

    /// <summary>
    /// Does nothing when the state is unchanged, so ITEM_SWAP_MODE is posted only on a real change.
    /// The red "Cancel" look is set on both changes; leaving swap mode then restores the normal
    /// label and colour through SetEquipButtonState.
    /// </summary>
    public void SetSwapMode(bool toState)
    {
        if (toState != inSwapMode)
        {
            MSGer.Post<MSGS.ITEM_SWAP_MODE>((msg) => { msg.toState = toState; });
            swapBackground.gameObject.SetActive( toState);
            inSwapMode = toState;
            this.equipButton.targetGraphic.color = Color.red;
            this.equipButtonText.text = "Cancel";
            if (toState)
            {
                // As the last sibling, the slots draw above the swap background so the player can
                // pick one.
                slots.transform.SetAsLastSibling();
            }
            else
            {
                slots.transform.SetAsFirstSibling();
                SetEquipButtonState(itemData.equippped);
            }
        }
    }
}
