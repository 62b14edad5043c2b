/*
 * Holds a reference to an Animator; the component has no logic itself.
 */
using UnityEngine;

public class DustyAnimationComponent : IComponent
{
    public Animator animator;
}
