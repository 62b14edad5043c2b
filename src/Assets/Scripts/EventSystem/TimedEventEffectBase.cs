/*
 * Base for effects that last a set time. Trigger sets the duration and power and starts one
 * coroutine. The coroutine waits a frame, applies the effect, counts paused-aware time up to the
 * duration, then unapplies it. Dusty's death stops the coroutine.
 */
using System;
using System.Collections;
using IXVELIX;
using IXVELIX.Coroutines;

public abstract class TimedEventEffectBase : EventEffectBase
{
    protected Func<float, float> EvaluateDuration;
    /// <summary>
    /// Built once from one enumerator; the timer fields below are shared, so overlapping triggers
    /// extend one run instead of stacking.
    /// </summary>
    CoroutineWrapper effectRoutine;
    float currentEffectPower;
    float durationTime;
    float currentTime;

    public TimedEventEffectBase(Func<float, float> evaluatePower, Func<float, float> evaluateDuration) : base(evaluatePower)
    {
        effectRoutine = new CoroutineWrapper(startEffect());
        EvaluateDuration = evaluateDuration;
        IXVELIX.Messages.MSGer.AddListener<MSGS.DUSTY_DEATH>(OnDustyDied);
    }

    /// <summary>
    /// Sealed, so timed subclasses only provide ApplyEffect and UnapplyEffect.
    /// </summary>
    public sealed override void Trigger(float effectPower)
    {
        durationTime = EvaluateDuration(effectPower);
        // A retrigger during a run resets the elapsed time and power, so the run restarts its
        // countdown without applying again.
        currentTime = 0f;
        currentEffectPower = effectPower;
        if (!effectRoutine.isRunning)
        {
            effectRoutine.Start();
        }
    }

    IEnumerable startEffect()
    {
        // The effect starts one frame after the first trigger.
        yield return null;
        ApplyEffect(currentEffectPower);
        while (currentTime < durationTime)
        {
            // Pause.DeltaTime is used so that paused time, if it reports zero, does not use up the
            // duration.
            currentTime += Pause.DeltaTime;
            yield return null;
        }
        // Unapplies with the last triggered power, which may differ from the power that was
        // applied.
        UnapplyEffect(currentEffectPower);
    }

    protected abstract void ApplyEffect(float effectPower);

    protected abstract void UnapplyEffect(float effectPower);

    void OnDustyDied(IXVELIX.Messages.MSG unused)
    {
        // Stopping here skips UnapplyEffect, so nothing is undone on death.
        effectRoutine.Stop();
    }
}
