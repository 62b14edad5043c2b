/*
 * Holds which of three places the entity is in; it starts as InPocket, the enum's first member and
 * default value.
 */
using UnityEngine;

public class EntityLocationComponent : IComponent
{
    public enum Location
    {
        InPocket, AttachedLine, DetachedLine
    }

    private Location location;

    public Location DustyLocation
    {
        get { return location; }
        set { location = value; }
    }
}
