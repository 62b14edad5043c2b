/*
 * Passes each interpolation value on to its ColorLerpAnimation, which tints the target Graphic.
 */
using UnityEngine;
using UnityEngine.UI;

public class MonoColorLerpAnimation : MonoInterpolationAnimation
{
    public Color startColor;
    public ColorLerpAnimation colorLerpAnimation;
    public override void OnValueUpdate(float f)
    {
        colorLerpAnimation.OnValueUpdate(f);
    }
}
