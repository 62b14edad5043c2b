/*
 * Forwards each interpolation value to a CanvasGroupAlphaAnimation, which sets the group's alpha
 * from it.
 */
using UnityEngine;
using UnityEngine.UI;

public class MonoCanvasGroupAlphaAnimation : MonoInterpolationAnimation
{
    public CanvasGroupAlphaAnimation canvasGroupAlphaAnimation;

    public override void OnValueUpdate(float f)
    {
        canvasGroupAlphaAnimation.OnValueUpdate(f);
    }
}
