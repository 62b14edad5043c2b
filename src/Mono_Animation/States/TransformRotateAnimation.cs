/*
 * Interpolates the Euler angle Vector3 first and only then builds a quaternion from it for
 * localRotation. Updates are skipped while transformRotation is null.
 */
using System;
using UnityEngine;
using IXVELIX.Interpolations;

[Serializable]
public class TransformRotateAnimation : IAnimatable
{
    public Transform transformRotation;
    public Vector3 fromRotation;
    public Vector3 toRotation;

    public void OnValueUpdate(float value)
    {
        if (transformRotation != null)
        {
            transformRotation.localRotation = Quaternion.Euler(Interpolation.LerpUnclamped(fromRotation, toRotation, value));
        }
    }
}
