/*
 * Holds two animation curves, one for speed and one for maximum speed.
 */
using UnityEngine;

public class DifficultySpeedComponent : IComponent
{
    public AnimationCurve Speed;
    public AnimationCurve SpeedMax;
}
