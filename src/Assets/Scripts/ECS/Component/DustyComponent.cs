/*
 * Holds a single DustyRefs reference; the component has no logic itself.
 */
using UnityEngine;

public class DustyComponent : IComponent
{
    public DustyRefs refs;
}
