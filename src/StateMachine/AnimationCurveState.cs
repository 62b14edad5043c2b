/*
 * Wraps an animation curve with a duration and a flag saying whether playback moves on when the
 * state completes. Besides plain evaluation it offers an approximate inverse: the curve is sampled
 * into a small table, and a y value is mapped back to the sampled x whose y lies closest.
 */
using System;
using UnityEngine;

[Serializable]
public class AnimationCurveState
{
    public AnimationCurve animation;
    public bool continueToNextStateOnCompletion = true;
    public float duration = 1;

    private const int precision = 20;
    private float[] xValues;
    private float[] yValues;

    public void ForceUpdate()
    {
        if (animation.length < 2)
        {
            Debug.LogError("Could not update animation curve, because less than two keys are assigned");
            return;
        }

        // Samples x = 0, 0.05, ... 0.95 (20 points), so any reverse lookup returns one of these
        // values.
        xValues = new float[precision];
        yValues = new float[precision];
        for (int i = 0; i < precision; i++)
        {
            xValues[i] = 0.05f * i;
            yValues[i] = animation.Evaluate(xValues[i]);
        }
    }

    public float Evaluate(float x)
    {
        return animation.Evaluate(x);
    }

    public float ReverseEvaluate(float y)
    {
        // The lookup table is built lazily on the first reverse lookup; ForceUpdate rebuilds it
        // after the curve is edited.
        if(xValues == null)
            ForceUpdate();
        float closestDistance = float.MaxValue;
        int xIndex = -1;
        for (int i = 0; i < precision; i++)
        {
            var distance = Mathf.Abs(yValues[i] - y);
            // Strict less-than keeps the earliest sample on ties. For a linear curve y = x and y =
            // 0.53, sample 0.55 (distance 0.02) beats 0.5 (0.03).
            if (distance < closestDistance)
            {
                closestDistance = distance;
                xIndex = i;
            }
        }

        // Reached only when no distance compares below MaxValue, for example when y is NaN.
        if (xIndex <= -1)
        {
            Debug.LogError("Something went wrong");
            return -1;
        }
        return xValues[xIndex];
    }
}
