/*
 * Holds run and ping-pong durations and the start and end colors; the constructor sets both
 * durations through their properties.
 */
using UnityEngine;

public class StroposcopeVisualComponent : IComponent
{
    public StroposcopeVisualComponent(float RunDuration, float PingpongDuration)
    {
        this.RunDuration = RunDuration;
        PingPongDuration = PingpongDuration;
    }

    private float runDuration;

    public float PingPongDuration
    {
        get { return pingpongDuration; } set { pingpongDuration = value; }
    }

    public float RunDuration
    {
        get { return runDuration; }
        set
        {
            // Negative run durations clamp to 0; PingPongDuration has no clamp.
            runDuration = Mathf.Max(value, 0f);
        }
    }
    private float pingpongDuration;

    public Color StartColor;
    public Color EndColor;
}
