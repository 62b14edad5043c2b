/*
 * Displays one item entity as a selectable cartridge: the front icon, favorite and notification
 * markers, upgrade-level lights, and a background chosen by effect count. Assigning Item
 * subscribes to that entity's messages, and each of those messages triggers ReDraw, which reads
 * ItemDataComponent and recolors everything. A lazily created coroutine wrapper blinks the light
 * of the level currently being upgraded, and ReDraw stops and starts it again on each pass. Swap
 * mode is driven by a global ITEM_SWAP_MODE message, and clicking posts ITEM_SELECTED with the
 * entity.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using IXVELIX;
using IXVELIX.Coroutines;
using IXVELIX.Extension;
using IXVELIX.Messages;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class GUIEquippableCartridge : MonoBehaviour
{
    [Header("Cartridge")]
    [SerializeField]
    private float verticalSelectionOffset;
    [SerializeField]
    public Transform cartridgeVisuals;
    [SerializeField]
    private GameObject favoriteStatus;
    [SerializeField]
    public CanvasGroup icon;
    [SerializeField]
    private GameObject notificationSymbol;

    [Header("Upgrade indicators")]
    public Color notAvailableColor;
    public Color upgradedColor;
    public Color nextUpgradeColor;
    public Color upgradeInProgressColor;
    public List<Image> upgradeIndicators;
    public float upgradeIndicatorMinOnTime;
    public float upgradeIndicatorMaxOnTime;
    public float upgradeIndicatorMinOffTime;
    public float upgradeIndicatorMaxOffTime;

    [Header("Front Icon")]
    public Image frontIcon;
    public Color fullyUnlockedColor;
    public Color notFullyUnlockedColor;

    private Entity item;
    private ItemDataComponent itemData;

    [Header("Background Handler")]
    public Color[] attributeBackgroundColor;
    public Sprite[] attributeBackgroundSprite;
    public Image abilityBackground;

    [Header("Clickable")]
    public Button cartridgeButton;
    public bool clickable = true;
    public bool canShowNotificationSymbol;
    private bool isSelected;
    public bool isAlphaOnEquip;
    private bool showFloatySalvage;
    public bool isSwapable;

    /// <summary>
    /// Created on the first ReDraw and reused afterwards; it wraps UpgradeInProgressIndicator.
    /// </summary>
    private CoroutineWrapper b_blinkingLED;

    [SerializeField]
    private Animator swapAnimation;
    public bool IsSelected
    {
        get
        {
            return isSelected;
        }
        // Every set, true or false, moves the visuals (up by verticalSelectionOffset or back to
        // zero) and posts a select sound.
        set
        {
            isSelected = value;
            cartridgeVisuals.localPosition = Vector3.up * (value ? verticalSelectionOffset : 0);

            MSGer.Post((MSGS.AUDIO_PLAY msg) =>
            {
                msg.audio = ReferenceGetter.GetReference<AudioConfig>("Audio/Config/Cartridge/CartridgeSelect", true);
            });
        }
    }

    public Entity Item
    {
        get
        {
            return item;
        }

        // The old item's listeners are removed before the field changes, so only one entity drives
        // redraws; a null value leaves the cartridge unsubscribed and undrawn.
        set
        {
            // Clean up previous event listeners
            if (item != null)
            {
                SetListener(false);
            }
            else
            {
                itemData = null;
            }

            item = value;

            if (item != null)
            {
               SetListener(true);
               ReDraw();
            }
        }
    }
    /// <summary>
    /// Passing true subscribes and false unsubscribes; isSwapable and canShowNotificationSymbol are
    /// read at call time, so they decide which optional subscriptions are made or removed on that
    /// call.
    /// </summary>
    public void SetListener(bool toState)
    {
        item.Messager.SetListener<MSGS.ITEM_UPGRADE_COMPLETE>(EventRedraw, toState);
        item.Messager.SetListener<MSGS.ITEM_FAVORITE_UPDATED>(EventRedraw, toState);
        item.Messager.SetListener<MSGS.ITEM_UPGRADE_LEVEL>(EventRedraw, toState);
        item.Messager.SetListener<MSGS.ITEM_UPGRADE_COMPLETE>(EventRedraw, toState);
        item.Messager.SetListener<MSGS.ITEM_EQUIPPED>(EventRedraw, toState);
        item.Messager.SetListener<MSGS.ITEM_UNEQUIPPED>(EventRedraw, toState);
        item.Messager.SetListener<MSGS.ITEM_UPGRADE_STARTED>(EventRedraw, toState);
        item.Messager.SetListener<MSGS.ITEM_REQUESTED_REDREAW>(EventRedraw, toState);

        if (isSwapable)
        {
            // Swap mode goes through the global MSGer rather than the item's own messager.
            MSGer.SetListener<MSGS.ITEM_SWAP_MODE>(SwapModeSet, toState);
        }

        if (canShowNotificationSymbol)
        {
            item.Messager.SetListener<MSGS.ITEM_VIEWED>(SetNotificationSymbol, toState);
        }
    }

    /// <summary>
    /// Handler for ITEM_VIEWED: once the item has been viewed, its notification marker is hidden.
    /// </summary>
    private void SetNotificationSymbol(MSG unused)
    {
        SetNotificationSymbol(false);
    }
    
    private void SetNotificationSymbol(bool toState)
    {

        notificationSymbol.gameObject.SetActive(toState);
    }

    private void SwapModeSet(MSGS.ITEM_SWAP_MODE msg) {
        SetSwapMode(msg.toState);
    }

    /// <summary>
    /// Turning swap mode off hides the animator's object and resets cartridgeVisuals to identity
    /// rotation; a missing animator only logs an error.
    /// </summary>
    public void SetSwapMode(bool toState) {
        if (swapAnimation != null) {
            if (toState) {
                swapAnimation.gameObject.SetActive(true);
            }
            else {
                swapAnimation.gameObject.SetActive(false);
                cartridgeVisuals.rotation = Quaternion.identity;
            }
        }       
        else {
            Debug.LogError("Cartridge did not have a swap animation",gameObject);
        }
    }

    public void OnItemClicked()
    {
        MSGer.Post((MSGS.ITEM_SELECTED msg) =>
        {
            msg.entity = Item;
        });
    }

    public void EventRedraw(MSG unused)
    {
        ReDraw();
    }

    /// <summary>
    /// Reads the current item data and rebuilds every visual; callers must have set Item first,
    /// because item is dereferenced directly.
    /// </summary>
    public void ReDraw()
    {
        if (b_blinkingLED != null)
        {
            if (b_blinkingLED.isRunning)
            {
                b_blinkingLED.Stop();
            }
        }
        else
        {
            b_blinkingLED = new CoroutineWrapper(UpgradeInProgressIndicator());
        }

        itemData = item.GetComponent<ItemDataComponent>();

        // With no effects there is no icon to show, so the sprite is cleared and the method
        // returns before any indicator or background update.
        if (itemData.itemEffects.Count == 0)
        {
            Debug.LogError("Item redraw with no effects: " + gameObject.name.Brackets());
            frontIcon.sprite = null;
            return;
        }

        // The front icon always comes from the last effect in the list.
        frontIcon.sprite = itemData.itemEffects.LastFast().Icon;
        favoriteStatus.SetActive(itemData.favorite);

        if (itemData.equippped && isAlphaOnEquip)
        {
            icon.alpha = 0.6f;
        }
        else
        {
            icon.alpha = 1;
        }
        
        // Fully unlocked means the level has reached the last effect index, e.g. 3 effects and
        // UpgradeLevel 2.
        if (itemData.UpgradeLevel >= itemData.itemEffects.Count - 1)
        {
            frontIcon.color = fullyUnlockedColor;
        }
        else
        {
            frontIcon.color = notFullyUnlockedColor;
        }

        cartridgeButton.enabled = clickable;

        // Example with 4 effects at UpgradeLevel 1: lights 0 and 1 get upgradedColor, light 2 gets
        // nextUpgradeColor (or upgradeInProgressColor while upgrading), light 3 gets
        // notAvailableColor, and any light from index 4 up is hidden.
        for (int i = 0; i < upgradeIndicators.Count; i++)
        {
            if (i <= itemData.UpgradeLevel)
            {
                upgradeIndicators[i].color = upgradedColor;
            }
            else if (i == itemData.UpgradeLevel + 1)
            {
                if (itemData.upgradeInProgress)
                {
                    upgradeIndicators[i].color = upgradeInProgressColor;
                }
                else
                {
                    upgradeIndicators[i].color = nextUpgradeColor;

                }
            }
            else
            {
                upgradeIndicators[i].color = notAvailableColor;
            }

            upgradeIndicators[i].gameObject.SetActive(i < itemData.itemEffects.Count);
        }

        SetNotificationSymbol(!itemData.haveViewed);

        // The blink starts again after the colors are set, so it loops only while
        // upgradeInProgress is true.
        if (!b_blinkingLED.isRunning)
        {
            b_blinkingLED.Start();
        }

        AbilityBackgroundColorPicker();
    }

    /// <summary>
    /// Both arrays are indexed by effect count minus two: 2 effects use entry 0, 4 effects use
    /// entry 2.
    /// </summary>
    private void AbilityBackgroundColorPicker() {
        abilityBackground.color = attributeBackgroundColor[itemData.itemEffects.Count() - 2];
        abilityBackground.sprite = attributeBackgroundSprite[itemData.itemEffects.Count() - 2];
    }

    /// <summary>
    /// Toggles the light just above the current level on and off, with random on and off durations
    /// drawn from the configured ranges; it ends once itemData is null or the upgrade is no longer
    /// in progress.
    /// </summary>
    private IEnumerable UpgradeInProgressIndicator()
    {

        while (itemData != null && itemData.upgradeInProgress) {
            upgradeIndicators[itemData.UpgradeLevel + 1].gameObject.SetActive(true);

            yield return new WaitForSeconds(Random.Range(upgradeIndicatorMinOnTime, upgradeIndicatorMaxOnTime));

            upgradeIndicators[itemData.UpgradeLevel + 1].gameObject.SetActive(false);

            yield return new WaitForSeconds(Random.Range(upgradeIndicatorMinOffTime, upgradeIndicatorMaxOffTime));
        }
        yield break;
    }
}
