/*
 * Holds the name, description and icon widgets of one attribute description entry.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class GUIAttributeDescription : MonoBehaviour
{
    public TextMeshProUGUI attributeName;
    public TextMeshProUGUI attributeDescription;
    public Image attributeIcon;
}
