/*
 * Sets animatedTransform's anchored position to Interpolation.LerpUnclamped between fromPosition
 * and toPosition at each incoming value.
 */
using UnityEngine;
using IXVELIX.Coroutines;
using IXVELIX.Interpolations;
using TMPro;


[System.Serializable]
public class TransformAnchoredPositionAnimation : IAnimatable
{
    public RectTransform animatedTransform;
    public Vector3 fromPosition;
    public Vector3 toPosition;
    public void OnValueUpdate(float value)
    {
        animatedTransform.anchoredPosition = Interpolation.LerpUnclamped(fromPosition, toPosition, value);
    }
}
