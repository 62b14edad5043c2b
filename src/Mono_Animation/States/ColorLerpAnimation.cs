/*
 * Tints a UI Graphic between fromColor and toColor. Color.Lerp clamps value to 0..1, so 1.5 gives
 * toColor. With useCurrentColor, the graphic's color at the first update where a graphic is set
 * replaces fromColor, once only.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class ColorLerpAnimation : IAnimatable
{
    public bool ErrorIfNull;
    public Graphic graphic;
    public Color fromColor = UnityEngine.Color.white;
    public Color toColor = UnityEngine.Color.grey;
    public bool useCurrentColor;

    private bool runOnce;

    public void OnValueUpdate(float value)
    {
        if(!runOnce && useCurrentColor && graphic != null)
        {
            fromColor = graphic.color;
            runOnce = true;
        }
        if (!ErrorIfNull && graphic == null)
            return;
        graphic.color = Color.Lerp(fromColor, toColor, value);
    }
}
