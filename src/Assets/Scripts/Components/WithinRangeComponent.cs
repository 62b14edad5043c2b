/*
 * Tracks a circular range around a collision hook. The radius is stored on the given
 * CircleCollider2D, and the component also keeps grab timing, a clamped percentage, a start
 * vector, a first-set flag, and a list of colliders.
 */
using System.Collections.Generic;

using UnityEngine;

public class WithinRangeComponent : IComponent
{
    float percentage;

    public WithinRangeComponent(CollisionHook collider, CircleCollider2D circle, float radius, float totalGrapTime = 0.3f)
    {
        this.collider = collider;
        this.circleCollider = circle;
        // Assigned straight to the field, which skips the non-negative clamp in TotalGrapTime.
        this.totalGrapTime = totalGrapTime;

        // Set last, because the Radius setter writes through circleCollider.
        this.Radius = radius;
    }

    public CircleCollider2D circleCollider { get; set; }

    public CollisionHook collider { get; set; }

    public List<Collider2D> positions = new List<Collider2D>();

    public float Radius
    {
        get { return circleCollider.radius; }
        set
        {
            circleCollider.radius = value;
        }
    }

    public float Percentage
    {
        get { return percentage; }
        set
        {
            percentage = Mathf.Clamp01(value);
        }
    }

    Vector3 start;


    public Vector3 StartVector
    {
        get
        {
            return start;
        }
        set
        {
            start = value;
        }
    }

    bool first = true;
    public bool FirstSet
    {
        get
        {
            return first;
        }
        set
        {
            first = value;
        }
    }
    float totalGrapTime;

    public float TotalGrapTime
    {
        get
        {
            return totalGrapTime;
        }
        set
        {
            totalGrapTime = Mathf.Clamp(value, 0f, float.MaxValue);
        }
    }

    float grapTime;
    public float GrapTime
    {
        get
        {
            return grapTime;
        }
        set
        {
            // Caps at totalGrapTime with no lower bound: with a total of 0.3, setting 0.5 stores
            // 0.3.
            grapTime = Mathf.Min(totalGrapTime, value);
        }
    }

}
