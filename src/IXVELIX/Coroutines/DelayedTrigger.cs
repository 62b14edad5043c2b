/*
 * Runs one delayed callback through a coroutine. StartWaiter stores the action, the delay and an
 * optional per-frame action, then starts the wrapped WAITER sequence. WAITER adds Pause.DeltaTime
 * each frame until the delay is reached. The progress properties read the shared timePassed and
 * waitTime fields.
 */
using System;
using System.Collections;
using IXVELIX.Coroutines;
using UnityEngine;

public class DelayedTrigger
{
    public bool isTriggered = false;

    private CoroutineWrapper waiter;
    Action callback;
    Action updateCallback;
    private float remaining = 0;
    private float timePassed = 0;
    private float waitTime = 0;

    public DelayedTrigger()
    {
        waiter = new CoroutineWrapper(WAITER());
    }

    public bool IsRunning
    {
        get
        {
            return waiter.isRunning;
        }
    }

	public void CancelWaiter(){
		// Stop is still called after the error is logged.
		if (!waiter.isRunning) {
			Debug.LogError ("Tried to cancel delayed trigger but there is no delayed trigger running.");
		}
		waiter.Stop ();
	}

    /// <summary>
    /// Calls made while a wait is running are ignored, so the first delay and callbacks stay in
    /// effect.
    /// </summary>
    public void StartWaiter(Action method, float time, Action callOnEachUpdate = null)
    {
        if (!waiter.isRunning)
        {
            this.isTriggered = true;
            waitTime = time;
            callback = method;
            updateCallback = callOnEachUpdate;
            waiter.Start();
        }
    }



    public float RemainingTime
    {
        get
        {
            return waitTime - timePassed;
        }
    }

    public float TimePassed
    {
        get
        {
            return timePassed;
        }
    }

    public float TimePassedNormalized
    {
        get
        {
            // With a zero wait time the division would give NaN, so progress reports 0 instead.
            if (waitTime != 0)
            {
                return timePassed / waitTime;
            }
            return 0f;
        }
    }

    public float RemainingTimeNormalized
    {
        get
        {
            return 1f - TimePassedNormalized;
        }
    }

    IEnumerable WAITER()
    {
        timePassed = 0;
        while (timePassed < waitTime)
        {
            timePassed += Pause.DeltaTime;
            if (updateCallback != null)
            {
                updateCallback();
            }
            yield return null;
        }

        // Clamps overshoot: a 1.0 wait passed at 1.02 reports exactly 1.0 passed and 0 remaining.
        // The update action sees that final value, and the main callback runs one frame later.
        timePassed = waitTime;
        if (updateCallback != null)
        {
            updateCallback();
        }
        yield return null;

        callback();
    }
}
