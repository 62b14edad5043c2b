/*
 * Holds aiming and flying flags with their previous-state copies; flying starts as true.
 */
using UnityEngine;

public class DustyInputComponent : IComponent
{
    public bool isAiming;
    public bool isFlying = true;
    public bool wasFlying;
    public bool wasAiming;
    public bool startSlowmoOnAttach;
}
