/*
 * Forwards each interpolation value received from the base animation to the assigned
 * TextCounterAnimation's OnValueUpdate.
 */
using UnityEngine;
using IXVELIX.Interpolations;
using UnityEngine.UI;

public class MonoTextCounterAnimation : MonoInterpolationAnimation
{
    public TextCounterAnimation textCounterAnimation;

    public override void OnValueUpdate(float f)
    {
        textCounterAnimation.OnValueUpdate(f);
    }
}
