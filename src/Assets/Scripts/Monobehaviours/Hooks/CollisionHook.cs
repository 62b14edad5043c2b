/*
 * Forwards Unity's 2D collision and trigger callbacks to lists of handlers that other code adds at
 * run time; the SendMessages flag can switch this forwarding off.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CollisionHook : MonoBehaviour
{
    public bool SendMessages = true;
    public List<Action<Collision2D>> CollisionEnter2D = new List<Action<Collision2D>> { };

    public List<Action<Collision2D>> CollisionExit2D = new List<Action<Collision2D>> { };

    public List<Action<Collider2D>> TriggerEnter2D = new List<Action<Collider2D>> { };

    public List<Action<Collider2D>> TriggerExit2D = new List<Action<Collider2D>> { };

    void RaiseEvent<T>(T collision, List<Action<T>> handlers)
    {
        // Walking from the end lets a handler remove itself during the call without skipping
        // others, and SendMessages is read before each handler, so one handler can switch off the
        // rest.
        for (int i = handlers.Count - 1; i >= 0; i--)
        {
            if (SendMessages)
                handlers[i](collision);
        }
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        RaiseEvent(collision, CollisionEnter2D);
    }

    void OnCollisionExit2D(Collision2D collision)
    {
        RaiseEvent(collision, CollisionExit2D);
    }

    void OnTriggerEnter2D(Collider2D collider)
    {
        RaiseEvent(collider, TriggerEnter2D);
    }

    void OnTriggerExit2D(Collider2D collider)
    {
        RaiseEvent(collider, TriggerExit2D);
    }
}
