/*
 * Resizes a RectTransform's sizeDelta between two stored sizes as the inherited interpolation
 * value changes. On state entry the starting size can be read from the transform, so the resize
 * continues from its present size. Each update computes the interpolated size and writes it only
 * when it differs from the current one. A missing transform is logged as an error on every update.
 */
using UnityEngine;
using FluffyUnderware.DevTools.Extensions;
using IXVELIX.Interpolations;

public class MonoTransformSizeDeltaAnimation : MonoInterpolationAnimation
{
    public RectTransform animatedTransform;
    public Vector2 fromSize;
    public Vector2 toSize;
    [Tooltip("Set FromSize to the position of the target transform upon entering state.")]
    public bool useCurrentSize;

    public override void OnStateEnter()
    {
        base.OnStateEnter();
        if (useCurrentSize)
        {
            fromSize = animatedTransform.sizeDelta;
        }
    }

    public override void OnValueUpdate(float normValue)
    {
        if (animatedTransform != null)
        {
            var currentSize = animatedTransform.sizeDelta;
            var nextSize = Interpolation.LerpUnclamped(fromSize, toSize, normValue);
            // Unity compares Vector2 values approximately, so a difference too small to pass that
            // test also skips the write.
            if(currentSize != nextSize) {
                animatedTransform.sizeDelta = nextSize;
            }
        }
        else
        {
            Debug.LogError("animatedTransform was not assigned on gameobject " + gameObject.name, gameObject);
        }

        if (debug && animatedTransform != null)
        {
            Debug.Log(("Move from position: " + fromSize +
            " to Position: " + toSize +
            ", current position: " + animatedTransform.sizeDelta +
            ", normValue: " + normValue));
        }
    }
}
