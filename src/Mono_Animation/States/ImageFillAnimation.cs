/*
 * Drives an Image's fillAmount between fromFill and toFill through Interpolation.LerpUnclamped,
 * skipping updates while no image is assigned.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using IXVELIX.Interpolations;

[Serializable]
public class ImageFillAnimation : IAnimatable
{
    public Image image;
    public float fromFill;
    public float toFill;

    public void OnValueUpdate(float value)
    {
        if (image != null)
        {
            image.fillAmount = Interpolation.LerpUnclamped(fromFill, toFill, value);
        }
    }
}
