/*
 * Styles one equipment attribute slot for one of four display states. SetInfoAttributeState always
 * shows the effect's icon sprite. Only Available shows the effect's own name and description. Next
 * shows a fixed title with the effect's UnknownDescription. Unavailable swaps in fixed title and
 * description strings. Colors and background sprites for each state come from the Inspector fields
 * grouped under matching headers.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class GUIEquipInfoAttribute : MonoBehaviour
{
    public enum InfoAttributeState
    {
        Available,
        Unavailable,
        Upgrading,
        Next,
    }
    
    public Image background;
    public Image icon;
    /// <summary>
    /// Declaring a public field called name hides Object.name, so inside this class name means the
    /// text widget.
    /// </summary>
    public TextMeshProUGUI name;
    public TextMeshProUGUI description;
    public CanvasGroup canvasGroup;

    [Header("Available")]
    public Color availableAttributeColor;
    public Color availableAttributeBackgroundColor;
    public Sprite availableSprite;

    [Header("Upgrading")]
    public Color upgradeInProgressAttributeBackgroundColor;
    public string upgradeInProgressTitel;
    public Sprite upgradeSprite;

    [Header("Next")]
    public string nextDescription;
    public Sprite nextSprite;
    public Color nextColor;

    [Header("Unavailable")]
    public Color unavailableAttributeBackgroundColor;
    public Color unavailableAttributeColor;
    public string unavailableTitelText;
    public string unavailableDescriptionText;
    public Sprite unavailableSprite;

    public void SetInfoAttributeState(ItemEffectInfo itemEffectInfo, InfoAttributeState setToState)
    {
        // The icon sprite is set for every state, so even locked or upcoming slots show which
        // effect they hold.
        icon.sprite = itemEffectInfo.Icon;

        if (setToState == InfoAttributeState.Available)
        {
            name.text = itemEffectInfo.Name;
            description.text = itemEffectInfo.Description;
            icon.color = availableAttributeColor;
            background.color = availableAttributeBackgroundColor;
            background.sprite = availableSprite;
        }
        else
        {
            if(setToState == InfoAttributeState.Upgrading)
            {
                // Upgrading does not touch description, so the slot keeps whatever description
                // text it showed before.
                name.text = upgradeInProgressTitel;
                
                background.color = upgradeInProgressAttributeBackgroundColor;
                background.sprite = upgradeSprite;
            }
            
            else if(setToState == InfoAttributeState.Next)
            {
                name.text = nextDescription;
                description.text = itemEffectInfo.UnknownDescription;
                icon.color = unavailableAttributeColor;
                background.sprite = nextSprite;
                background.color = nextColor;
            }
            else
            {
                name.text = unavailableTitelText;
                description.text = unavailableDescriptionText;
                background.color = unavailableAttributeBackgroundColor;
                background.sprite = unavailableSprite;
            }

            // Runs after every non-Available branch, so all three of those states end up with the
            // unavailable icon tint.
            icon.color = unavailableAttributeColor;
        }
    }
}
