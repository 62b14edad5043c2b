/*
 * Fires a trigger component's method after a delay that a message asks for. A delayed-trigger
 * message stores its time and starts one coroutine, which waits that many seconds, calls the
 * trigger method and marks it triggered. A cancel message stops the coroutine. A start while one
 * is running, or a cancel with nothing running, logs an error.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using IXVELIX;
using IXVELIX.Coroutines;
using IXVELIX.Messages;

public class DelayedTriggerBehaviour : EntityBehaviour
{
    [FillComponent]
    TriggerComponent trigger { get; set; }

    /// <summary>
    /// Created once in the constructor from WAITER() and then started or stopped by the message
    /// handlers.
    /// </summary>
    CoroutineWrapper waiter;
    /// <summary>
    /// WAITER reads this when it begins waiting, so StartWaiter assigns it before calling
    /// waiter.Start().
    /// </summary>
    float waitTime;

    public DelayedTriggerBehaviour()
    {
        waiter = new CoroutineWrapper(WAITER());
    }

    protected override bool UseUpdate()
    {
        return false;
    }

    protected override void OnEntityAttached()
    {
        AttachedEntity.Messager.AddListener<MSGS.MISC_DELAYED_TRIGGER>(StartWaiter);
        AttachedEntity.Messager.AddListener<MSGS.MISC_DELAYED_TRIGGER_CANCEL>(CancelWaiter);
    }

    void CancelWaiter(MSG unused)
    {
        if (!waiter.isRunning)
        {
            Debug.LogError("Tried to cancel delayed trigger on entity [" + AttachedEntity.name + "] but there is no delayed trigger running.");
        }
        // Stop is called even after the error is logged, whether or not a wait is running.
        waiter.Stop();
    }

    void StartWaiter(MSGS.MISC_DELAYED_TRIGGER msg)
    {
        // A second request while a wait runs is rejected rather than queued, and the first delay
        // still applies.
        if (!waiter.isRunning)
        {
            waitTime = msg.time;
            waiter.Start();
        }
        else
        {
            Debug.LogError("Tried to start delayed trigger on entity [" + AttachedEntity.name + "] but one is already running.");
        }
    }

    System.Collections.IEnumerable WAITER()
    {
        yield return new WaitForSeconds(waitTime);
        trigger.triggerMethod();
        // isTriggered becomes true only after triggerMethod has returned.
        trigger.isTriggered = true;
    }
}
