/*
 * Holds the title text and image references for one extra reward entry.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class GUIAdditionalReward : MonoBehaviour
{
	public TextMeshProUGUI rewardTitel;
	public Image rewardImage;
}
