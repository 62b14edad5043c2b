/*
 * Forwards each interpolation value to its TransformRotateAnimation, doing nothing while that
 * field is null.
 */
using UnityEngine;

public class MonoTransformRotateAnimation : MonoInterpolationAnimation
{
    public TransformRotateAnimation rotateAnimation;

    public override void OnValueUpdate(float f)
    {
        if (rotateAnimation != null)
        {
            rotateAnimation.OnValueUpdate(f);
        }
    }
}
