/*
 * Sets a RectTransform's sizeDelta from an animation value. Each axis whose from and to differ is
 * lerped; any other axis keeps its current size.
 */
using UnityEngine;
using IXVELIX.Coroutines;
using IXVELIX.Interpolations;
using TMPro;

public class RectTransformHeightAndWidthAnimation : MonoInterpolationAnimation
{
    public RectTransform rectTransform;
    public float fromWidth;
    public float toWidth;
    public float fromHeight;
    public float toHeight;
    public override void OnValueUpdate(float value)
    {
        float x = 0;
        if (fromWidth != toWidth)
        {
            // The lerp is unclamped, so values outside 0 to 1 overshoot. For example, 100 to 200
            // at value 1.5 gives 250.
            x = Interpolation.LerpUnclamped(fromWidth, toWidth, value);
        }else
        {
            x = rectTransform.sizeDelta.x;
        }
        float y = 0;
        if(fromHeight != toHeight)
        {
            y = Interpolation.LerpUnclamped(fromHeight, toHeight, value);
        }else
        {
            y = rectTransform.sizeDelta.y;
        }
        rectTransform.sizeDelta = new Vector2(x, y);
    }
}
