/*
 * Holds a Vector3 that must be passed in at construction, since there is no parameterless
 * constructor.
 */
using UnityEngine;

public class DustySurpasedComponent : IComponent
{
    public DustySurpasedComponent(Vector3 surpass)
    {
        SurpassVector3 = surpass;
    }

    public Vector3 SurpassVector3
    {
        get;
        set;
    }
}
