/*
 * Moves a RectTransform's anchored position between two stored points as the inherited
 * interpolation value changes. On state entry the start point can be taken from the transform
 * itself, so later updates blend from wherever it then sat. A missing transform is logged as an
 * error on every update instead of being moved.
 */
using UnityEngine;
using FluffyUnderware.DevTools.Extensions;
using IXVELIX.Interpolations;

public class MonoTransformAnchoredPositionAnimation : MonoInterpolationAnimation
{
    public RectTransform animatedTransform;
    public Vector3 fromPosition;
    public Vector3 toPosition;
    [Tooltip("Set FromPosition to the position of the target transform upon entering state.")]
    public bool useCurrentPosition;

    public override void OnStateEnter()
    {
        base.OnStateEnter();
        if (useCurrentPosition)
        {
            // The Vector2 anchored position widens into the Vector3 field with z set to 0.
            fromPosition = animatedTransform.anchoredPosition;
        }
    }

    public override void OnValueUpdate(float normValue)
    {
        if (animatedTransform != null)
        {
            animatedTransform.anchoredPosition = Interpolation.LerpUnclamped(fromPosition, toPosition, normValue);
        }
        else
        {
            Debug.LogError("animatedTransform was not assigned on gameobject " + gameObject.name, gameObject);
        }

        // Logging needs both the debug flag and an assigned transform, since it reads the
        // transform's current position.
        if (debug && animatedTransform != null)
        {
            Debug.Log(("Move from position: " + fromPosition +
            " to Position: " + toPosition +
            ", current position: " + animatedTransform.anchoredPosition +
            ", normValue: " + normValue));
        }
    }
}
