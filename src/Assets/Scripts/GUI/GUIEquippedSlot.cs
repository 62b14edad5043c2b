/*
 * Holds references to the icon, background, button and linked row of an equipped slot.
 */
using UnityEngine;
using UnityEngine.UI;

public class GUIEquippedSlot : MonoBehaviour
{
    public Image icon;
    public Image background;

    [HideInInspector]
    public GUIEquippableItem equippableItem;
    public Button button;
}
