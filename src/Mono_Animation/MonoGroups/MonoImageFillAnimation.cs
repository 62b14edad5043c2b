/*
 * Passes each interpolation value to the assigned image fill animation, skipping it when
 * unassigned.
 */
using UnityEngine;
using UnityEngine.UI;

public class MonoImageFillAnimation : MonoInterpolationAnimation
{
    public ImageFillAnimation imageAnimation;
    public override void OnValueUpdate(float f)
    {
        if (imageAnimation != null)
        {
            imageAnimation.OnValueUpdate(f);
        }
    }
}
