/*
 * Forwards each interpolation value to its TransformScaleAnimation, doing nothing while that field
 * is null.
 */
using UnityEngine;

public class MonoTransformScaleAnimation : MonoInterpolationAnimation
{
    public TransformScaleAnimation scaleAnimation;

    public override void OnValueUpdate(float f)
    {
        if (scaleAnimation != null)
        {
            scaleAnimation.OnValueUpdate(f);
        }
    }
}
