using UnityEngine;
using UnityEngine.UI;
using IXVELIX.ObjectPooling;

/// <summary>
/// Holds the fill image and label for one jump-charge icon taken from the pool.
/// </summary>
public class GUIJumpCharge : MonoBehaviour
{
    public Image image;
    public Text timeText;
}
