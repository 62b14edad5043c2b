/*
 * Holds an entity's speed, its min and max bounds, and its acceleration settings, and turns them
 * into a signed acceleration for the current SpeedModes. Acceleration and deceleration are scaled
 * by curves evaluated at the speed's normalized position between SpeedMin and SpeedMax.
 */
using UnityEngine;

public class SpeedComponent : IComponent
{

    private float speed = 0f;

    public float Speed
    {
        get
        {
            return speed;
        }
        set
        {
            speed = value;
            // Clamps only below, at 0; values above SpeedMax are kept.
            if (speed < 0f)
            {
                speed = 0f;
            }
        }
    }

    public float SpeedMin
    {
        get;
        set;
    }

    public float SpeedMax
    {
        get;
        set;
    }

    public float SpeedLossOnHitRatio = 0f;
    public AnimationCurve AccelerationCurve;
    public AnimationCurve DeccelerationCurve;
    public SpeedModes speedMode
    {
        get;
        set;
    }

    /// <summary>
    /// IsMaxSpeed is true only above 95% of the min–max range.
    /// </summary>
    public readonly float maxSpeedThreshold = 0.95f;

    public bool IsMaxSpeed
    {
        get
        {
            return NormalizedSpeed > maxSpeedThreshold;
        }
    }

    private float acceleration;

    /// <summary>
    /// Bypasses AccelerationCurve and writes the same field as the Acceleration setter.
    /// </summary>
    public float RawAcceleration {
        get {
            return acceleration;
        }
        set {
            acceleration = value;
        }
    }

    public float Acceleration
    {
        get
        {
            if (AccelerationCurve != null)
            {
                return acceleration * AccelerationCurve.Evaluate(NormalizedSpeed);
            }
            return acceleration;
        }
        set
        {
            acceleration = value;
        }
    }

    private float decceleration;

    /// <summary>
    /// Returns the stored deceleration negated, so a positive stored value slows the entity.
    /// </summary>
    public float Deccelation
    {
        get
        {
            if (DeccelerationCurve != null)
            {
                return decceleration * DeccelerationCurve.Evaluate(NormalizedSpeed) * -1f;
            }
            return decceleration * -1f;
        }
        set { decceleration = value; }
    }

    public float SpeedMaxResistance
    {
        get;
        set;
    }

    private float normalizedSpeed = 0f;

    public float NormalizedSpeed
    {
        get
        {
            // For example, min 2, max 10 and speed 8 give 0.75. Equal min and max make this a
            // float division by zero.
            normalizedSpeed = (Speed - SpeedMin) / (SpeedMax - SpeedMin);
            return normalizedSpeed;
        }
    }
    
    /// <summary>
    /// Accelerating returns the curved acceleration, Decelerating returns the negative
    /// deceleration, and Constant returns 0.
    /// </summary>
    public float AccelerationValue
    {
        get
        {
            if (speedMode == SpeedModes.Accelerating)
            {
                return Acceleration;
            }
            else if (speedMode == SpeedModes.Decelerating)
            {
                return Deccelation;
            }
            else
            {
                return 0f;
            }
        }
    }

    public enum SpeedModes
    {
        Constant,
        Accelerating,
        Decelerating
    }
}
