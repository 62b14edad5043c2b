/*
 * Holds the Inspector-assigned widgets of one pooled claim button for a single social-media
 * reward.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class GUIFreeStuffButtonTextFieldReferences : MonoBehaviour
{
    public Button button;
    public GameObject ClaimedObject;
    public TextMeshProUGUI SocialMediaType;
    public TextMeshProUGUI Reward;
}
