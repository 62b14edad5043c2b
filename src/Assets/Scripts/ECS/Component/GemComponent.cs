/*
 * An empty component with no fields or logic.
 */
using UnityEngine;

public class GemComponent : IComponent
{
}
