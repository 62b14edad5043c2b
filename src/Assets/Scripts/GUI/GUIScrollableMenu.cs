/*
 * Scrolls content horizontally by tab, 830 units per tab to the left, e.g. tab 2 gives x = -1660.
 * OpenTab only sets the animation endpoints, while ForceOpenTab jumps there at once.
 */
using UnityEngine;

public class GUIScrollableMenu : MonoBehaviour
{
    [SerializeField]
    RectTransform contentRect;
    [SerializeField]
    MonoTransformAnchoredPositionAnimation positionAnimation;
    [SerializeField]
    Animator animator;
    [SerializeField]
    string stateName;

    public void OpenTab(int index)
    {
        positionAnimation.fromPosition = contentRect.anchoredPosition;
        positionAnimation.toPosition = GetPosition(index);
    }

    public void ForceOpenTab(int index)
    {
        contentRect.anchoredPosition = GetPosition(index);
    }

    Vector3 GetPosition(int index)
    {
        return Vector2.left * 830 * index;
    }
}
