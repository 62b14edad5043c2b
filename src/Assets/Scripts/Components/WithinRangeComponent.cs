using System.Collections.Generic;

using UnityEngine;

public class WithinRangeComponent : IComponent
{
    float percentage;

    public WithinRangeComponent(CollisionHook collider, CircleCollider2D circle, float radius, float totalGrapTime = 0.3f)
    {
        this.collider = collider;
        this.circleCollider = circle;
        this.totalGrapTime = totalGrapTime;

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
            var clampedValue = Mathf.Clamp01(value);
            percentage = clampedValue;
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
            var limitValue = Mathf.Clamp(value, 0f, float.MaxValue);
            totalGrapTime = limitValue;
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
            var limitValue = Mathf.Min(totalGrapTime, value);
            grapTime = limitValue;
        }
    }

}
