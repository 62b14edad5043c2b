/*
 * Scales a Transform by blending fromScale toward toScale with Interpolation.LerpUnclamped at each
 * value. With no transform assigned, updates do nothing.
 */
using UnityEngine;
using IXVELIX.Coroutines;
using IXVELIX.Interpolations;
using TMPro;


[System.Serializable]
public class TransformScaleAnimation : IAnimatable
{
    public Transform transformScale;
    public Vector3 fromScale;
    public Vector3 toScale;

    public void OnValueUpdate(float value)
    {
        if(transformScale != null)
            transformScale.localScale = Interpolation.LerpUnclamped(fromScale, toScale, value);
    }
}
