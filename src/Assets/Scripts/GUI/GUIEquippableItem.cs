/*
 * Builds a foldable list row for one item entity: a strip of effect icons, plus, when unfolded, a
 * row of pooled effect descriptions and action buttons. Assigning Item swaps the
 * ITEM_UPGRADE_COMPLETE subscription and redraws. It also rebinds the row, salvage and upgrade
 * buttons, which post ITEM_SALVAGE or ITEM_UPGRADE_LEVEL to the item. Folding state decides height
 * and visibility, and subscribers hear about folding and salvaging through events.
 */
using System;
using IXVELIX.ObjectPooling;
using I2.Loc;
using IXVELIX;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using IXVELIX.Extension;
using GameEngine;
using MSGS;
using IXVELIX.Messages;

public class GUIEquippableItem : MonoBehaviour
{
    public Button itemButton;
    public Button onEquipChangeButton;
    public Button salvageButton;
    public Button upgradeButton;
    public Transform attributeDescriptionRow;
    public Transform buttonParent;
    public Transform attributeDescriptionContainerParent;
    public Image[] attributeIcons;
    public Image[] attributeFrames;
    public Image itemIcon;
    public Image background;
    public TextMeshProUGUI equipButtonText;
    public TextMeshProUGUI upgradeButtonText;
    public TextMeshProUGUI salvageButtonText;
    public LayoutElement lElement;
    /// <summary>
    /// Public callback fields for equip and unequip; they are not invoked here.
    /// </summary>
    public Action<Entity> UnequipCallback;
    public Func<Entity, bool> EquipCallback;

    private bool unfolded;
    private Entity item;

    public event Action<GUIEquippableItem> OnToggleFolding;
    public event Action<GUIEquippableItem> OnSalvaged;

    public Entity Item
    {
        get
        {
            return item;
        }

        // The redraw runs before the new listener is added and before the buttons are bound, and
        // every button's listeners are cleared first, so reassigning Item never stacks handlers.
        set
        {
            if (item != null)
            {
                item.Messager.RemoveListener<ITEM_UPGRADE_COMPLETE>(OnUpgradeComplete);
            }

            item = value;

            ReDraw();

            if (item != null)
            {
                item.Messager.AddListener<ITEM_UPGRADE_COMPLETE>(OnUpgradeComplete);
            }

            salvageButton.onClick.RemoveAllListeners();
            salvageButton.onClick.AddListener(() =>
            {
                SalvageItem();
            });

            itemButton.onClick.RemoveAllListeners();
            itemButton.onClick.AddListener(() =>
            {
                ToggleFolding();
            });

            upgradeButton.onClick.RemoveAllListeners();
            // The lambda reads the item field when clicked, so it posts to whatever entity is
            // current at that moment.
            upgradeButton.onClick.AddListener(() => {
                item.Messager.PostMessage<ITEM_UPGRADE_LEVEL>(n => { });
            });
        }
    }

    /// <summary>
    /// Subscribers are told first, then the item gets ITEM_SALVAGE and the field is cleared
    /// directly, which bypasses the setter and skips the redraw.
    /// </summary>
    private void SalvageItem() {
        if (OnSalvaged != null) {
            OnSalvaged(this);
        }

        if (item != null) {
            item.Messager.PostMessage<ITEM_SALVAGE>(msg => {});
            item = null;
        }
    }
    
    private void OnUpgradeComplete(ITEM_UPGRADE_COMPLETE unused)
    {
        ReDraw();
    }

    /// <summary>
    /// Flips the folded state, redraws through Unfold or Collapse, then raises OnToggleFolding.
    /// </summary>
    private void ToggleFolding()
    {
        if (unfolded)
        {
            Collapse();
        }
        else
        {
            Unfold();
        }

        if (OnToggleFolding != null)
        {
            OnToggleFolding(this);
        }
    }

    public void Unfold()
    {
        unfolded = true;

        ReDraw();
    }

    public void Collapse()
    {
        unfolded = false;

        ReDraw();
    }

    /// <summary>
    /// Rebuilds the effect views from the item data, then applies the folded or unfolded layout,
    /// which is applied even when no item is set.
    /// </summary>
    public void ReDraw()
    {
        if (item != null)
        {
            // Each child is detached before it is released, so childCount drops and the loop ends.
            while (attributeDescriptionContainerParent.childCount > 0)
            {
                var child = attributeDescriptionContainerParent.GetChild(0);
                child.SetParent(null, false);
                ObjectPoolHandler.Release(child.gameObject);
            }
            var data = item.GetComponent<ItemDataComponent>();

            // At the maximum level the upgrade button is tinted blue and its click listeners are
            // removed.
            if (data.UpgradeLevel >= data.itemEffects.Count - 1) {
                upgradeButton.onClick.RemoveAllListeners();

                upgradeButton.GetComponent<Image>().color = Color.blue;
            }
            else {
                upgradeButton.GetComponent<Image>().color = Color.white;
            }
            // Example with 4 icon slots, 3 effects and UpgradeLevel 1: slots 0 and 1 show effect
            // icons and spawn descriptions, slot 2 shows the locked sprite, and slot 3's parent is
            // hidden.
            for (int i = 0; i < attributeIcons.Length; i++)
            {
                if (i < data.itemEffects.Count)
                {
                    attributeIcons[i].transform.parent.gameObject.SetActive(true);
                    if (i <= data.UpgradeLevel)
                    {
                        attributeIcons[i].sprite = data.itemEffects[i].Icon;

                        var instance = ObjectPoolHandler.Get<GUIAttributeDescription>("GUI_ATTRIBUTE");
                        instance.transform.SetParent(attributeDescriptionContainerParent, false);
                        instance.gameObject.SetActive(true);
                        instance.attributeIcon.sprite = data.itemEffects[i].Icon;
                        instance.attributeDescription.text = data.itemEffects[i].Description;
                        instance.attributeName.text = data.itemEffects[i].Name;
                    } else {
                        attributeIcons[i].sprite = "locked".GetReference<Sprite>();
                    }
                }
                else
                {
                    attributeIcons[i].transform.parent.gameObject.SetActive(false);
                }
            }

            // The container width is 625 per description, e.g. 2 descriptions give 1250.
            attributeDescriptionContainerParent.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, attributeDescriptionContainerParent.childCount * 625);
        }

        attributeDescriptionRow.gameObject.SetActive(unfolded);
        buttonParent.gameObject.SetActive(unfolded);
        // The collapsed row is 200 high and the unfolded row is 600.
        lElement.preferredHeight = unfolded ? 600 : 200;
    }
}
