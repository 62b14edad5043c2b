/*
 * Lets any MonoBehaviour deriving from MonoLerpBase receive interpolation values.
 * MonoReferenceAnimation forwards each value to its assigned monoBase, and when none is assigned
 * it logs an error and skips that update.
 */
using UnityEngine;
using FluffyUnderware.DevTools.Extensions;

public abstract class MonoLerpBase : MonoBehaviour
{
    public abstract void OnValueUpdate(float f);
}

public class MonoReferenceAnimation : MonoInterpolationAnimation
{
    public MonoLerpBase monoBase;

    public override void OnValueUpdate(float f)
    {
        if (monoBase == null)
        {
            Debug.LogError("I have no MonoLerpBase! " + name.Brackets(), gameObject);
            return;
        }
        monoBase.OnValueUpdate(f);
    }
}
