/*
 * Sets a CanvasGroup's alpha from fromAlpha, toAlpha and the update value through
 * Interpolation.LerpUnclamped. animatedTransform must be assigned before updates arrive.
 */
using System;
using UnityEngine;
using IXVELIX.Interpolations;

[Serializable]
public class CanvasGroupAlphaAnimation : IAnimatable
{
	public CanvasGroup animatedTransform;

    public float fromAlpha;
    public float toAlpha;

    public void OnValueUpdate(float value)
    {
        animatedTransform.alpha = Interpolation.LerpUnclamped(fromAlpha, toAlpha, value);
    }
}
