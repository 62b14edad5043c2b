/*
 * Plays a list of curve states in sequence as a coroutine, moving a normalized time through the
 * current state each frame and publishing the curve's value through ValueUpdated. Time advances by
 * frame delta divided by the state's duration and scaled by timeScale. On reaching 1, the state
 * either carries the overshoot into the next state or holds at 1 and stops the run. Time triggers
 * fire once per pass when their state and time thresholds are met. Conditional triggers and escape
 * routes act only when a caller asks for them.
 */
using FluffyUnderware.DevTools.Extensions;
using IXVELIX.Coroutines;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

[Serializable]
public class AnimationCurveTrigger
{
    public UnityEvent trigger;
    public string customName = "Trigger";
}

[Serializable]
public class AnimationCurveTimeTrigger : AnimationCurveTrigger
{
    /// <summary>
    /// Fires once currentState is at least fromState and NormTime is at least fromTime. Starting
    /// from state 1, a trigger with fromState 0 and fromTime 0.8 fires when state 1 reaches 0.8.
    /// </summary>
    public int fromState;
    public float fromTime;
}

[Serializable]
public class AnimationCurveConditionalTrigger : AnimationCurveTimeTrigger
{
    /// <summary>
    /// Inclusive upper bounds for the state and time ranges; withinStateTo is a float compared
    /// against the int state.
    /// </summary>
    public float withinStateTo;
    public float withinTimeTo;
}

[Serializable]
public class AnimationCurveEscapeRoute
{
    //Time is used when reverselookup is off, otherwise the curve is read backwards and searched for the desired position from where to escape
    public bool useReversedLookup;
    public int toState;
    public float toTime;
}

[Serializable]
public class AnimationCurveStateMachine
{
    /// <summary>
    /// Receives the evaluated curve value whenever NormTime is set while currentState indexes an
    /// existing state.
    /// </summary>
    public Action<float> ValueUpdated;
    public event Action<AnimationCurveStateMachine> OnStateMachineBegin;
    public event Action<AnimationCurveStateMachine> OnStateMachineExit;

    public List<AnimationCurveState> states = new List<AnimationCurveState>();

    private float normTime;

    public float timeScale = 1.0f;
    public int currentState = 0;
    public bool useUnscaledTime;
    public bool loop = false;
    public bool pause;
    private bool forceStop;
    private CoroutineWrapper animationRoutine;
    public bool allowEscapes = true;

    public List<AnimationCurveEscapeRoute> escapeRoutes = new List<AnimationCurveEscapeRoute>();
    public List<AnimationCurveTimeTrigger> timeTriggers = new List<AnimationCurveTimeTrigger>();
    public List<AnimationCurveConditionalTrigger> conditionalTriggers = new List<AnimationCurveConditionalTrigger>();
    /// <summary>
    /// Tracks the triggers added by InjectTimeTrigger, so ClearInjectedTimeTriggers removes only
    /// those from timeTriggers.
    /// </summary>
    private List<AnimationCurveTimeTrigger> injectedTimeTriggers = new List<AnimationCurveTimeTrigger>();
    /// <summary>
    /// Stops triggers from firing again; it is cleared on Start and on each loop wrap.
    /// </summary>
    private List<AnimationCurveTimeTrigger> firedTimeTriggers = new List<AnimationCurveTimeTrigger>();

    public float NormTime
    {
        get { return normTime; }
        set
        {
            normTime = value;
            // Skips evaluation after the last state has been passed, when currentState equals
            // states.Count.
            if (currentState < states.Count)
            {
                if (ValueUpdated != null)
                {
                    ValueUpdated.Invoke(Evaluate());
                }
            }
        }
    }

    public void ForceUpdate()
    {
        for (int i = 0; i < states.Count; i++)
        {
            states[i].ForceUpdate();
        }
    }

    public bool IsRunning
    {
        get
        {
            // Creates the wrapper first so the check never reads a null routine.
            CreateIfNotExist();
            return animationRoutine.isRunning;
        }
    }

    public UnityEvent OnStateMachinExitUnityEvent = new UnityEvent();

    public void CreateIfNotExist()
    {
        if (animationRoutine == null)
        {
            animationRoutine = new CoroutineWrapper(AnimationStateMachine());
        }
    }

    public void Start()
    {
        Start(0);
    }

    public void Start(int fromState)
    {
        if (OnStateMachineBegin != null)
        {
            OnStateMachineBegin(this);
        }
        currentState = fromState;
        // Goes through the setter, so listeners get the start state's value at time 0.
        NormTime = 0;
        firedTimeTriggers.Clear();
        CreateIfNotExist();
        // Runs before the first frame so triggers set at state 0, time 0 fire immediately.
        CheckTriggerConditions();
        animationRoutine.Start();
    }

    public void Stop()
    {
        if(animationRoutine != null)
        {
            if (animationRoutine.isRunning)
            {
                animationRoutine.Stop();
            }
        }
    }

    public float GetTotalDuration()
    {
        // Sums the durations, for example 1 and 0.5 give 1.5 at timeScale 1.
        float duration = 0;
        for (int i = 0; i < states.Count; i++)
        {
            duration += states[i].duration;
        }
        return duration;
    }

    public void ClearInjectedTimeTriggers()
    {
        timeTriggers.RemoveAll(trigger => injectedTimeTriggers.Contains(trigger));
        injectedTimeTriggers.Clear();
    }

    public void InjectTimeTrigger(int fromState, float fromTime, UnityEngine.Events.UnityAction callback)
    {
        UnityEvent unityEvent = new UnityEvent();
        unityEvent.AddListener(callback);
        var timeTrigger = new AnimationCurveTimeTrigger
        {
            fromState = fromState,
            fromTime = fromTime,
            trigger = unityEvent
        };
        timeTriggers.Add(timeTrigger);
        injectedTimeTriggers.Add(timeTrigger);
    }

    public float Evaluate()
    {
        return states[currentState].Evaluate(NormTime);
    }

    public float GetTimeScale()
    {
        // A duration of 2 at timeScale 1 gives 0.5 per second, so a 1/60 s frame adds about 0.0083
        // to NormTime.
        return (1.0f / states[currentState].duration) * timeScale;
    }

    public IEnumerable AnimationStateMachine()
    {
        // With loop on, the routine keeps running past the last state until forceStop is set.
        while ((currentState < states.Count || loop) && !forceStop)
        {
            if (!pause)
            {
                // Wrapping back to state 0 also clears fired triggers, so they fire again on each
                // pass.
                if (currentState >= states.Count && loop)
                {
                    currentState = 0;
                    firedTimeTriggers.Clear();
                }
                // Waits a frame before advancing, so the first time step comes one frame after
                // start.
                yield return null;

                if (NormTime < 1)
                {
                    if (currentState < states.Count)
                    {
                        float deltaTime = 0;

                        if (useUnscaledTime)
                        {
                            deltaTime = Pause.DeltaTimeUnscaled * GetTimeScale();
                        }
                        else
                        {
                            deltaTime = Pause.DeltaTime * GetTimeScale();
                        }
                        NormTime += deltaTime;
                    }
                    CheckTriggerConditions();
                    if (NormTime >= 1)
                    {
                        if (states[currentState].continueToNextStateOnCompletion)
                        {
                            currentState++;
                            // Carries the overshoot into the next state: NormTime 1.02 becomes
                            // 0.02. The setter runs after the increment, so listeners see the next
                            // state's value.
                            NormTime = NormTime - 1;
                        }
                        else
                        {
                            // Clamps to the curve's end, publishes that final value, and ends the
                            // loop after this pass.
                            NormTime = 1;
                            forceStop = true;
                        }
                    }
                }
            }
            else
            {
                yield return null;
            }
        }

        if (OnStateMachineExit != null)
        {
            OnStateMachineExit(this);
        }
        OnStateMachinExitUnityEvent.Invoke();
        // Cleared after the exit events so a later run is not stopped at once.
        forceStop = false;
    }

    public void CheckTriggerConditions()
    {
        for (int i = 0; i < timeTriggers.Count; i++)
        {
            if (currentState >= timeTriggers[i].fromState)
            {
                // Each trigger fires at most once per pass, however long its conditions stay true.
                if (NormTime >= timeTriggers[i].fromTime && !firedTimeTriggers.Contains(timeTriggers[i]))
                {
                    firedTimeTriggers.Add(timeTriggers[i]);
                    timeTriggers[i].trigger.Invoke();
                }
            }
        }
    }

    public void EscapeTo(int state)
    {
        // Picks the sampled time in the target state whose value lies closest to the current
        // output, so the jump in value stays small.
        EscapeTo(state, states[state].ReverseEvaluate(Evaluate()));
    }

    public void EscapeTo(int state, float time)
    {
        NormTime = time;
        currentState = state;
    }

    public void EscapeUsingEscapeRoute(int escapeIndex)
    {
        AnimationCurveEscapeRoute route = escapeRoutes[escapeIndex];

        // Reverse lookup ignores route.toTime and uses the time found by matching the current
        // value.
        if (route.useReversedLookup)
        {
            EscapeTo(route.toState);
        }
        else
        {
            EscapeTo(route.toState, route.toTime);
        }
    }

    public void CheckConditionalTrigger(int index)
    {
        AnimationCurveConditionalTrigger trigger = conditionalTriggers[index];

        // Both ranges are inclusive. With states 1 to 2 and times 0.2 to 0.6, the trigger fires in
        // state 2 at time 0.5 on every call while inside these ranges.
        if (trigger.fromState <= currentState && trigger.withinStateTo >= currentState)
        {
            if (trigger.fromTime <= NormTime && trigger.withinTimeTo >= NormTime)
            {
                trigger.trigger.Invoke();
            }
        }
    }

    public void CheckConditionalTriggers()
    {
        for (int i = 0; i < conditionalTriggers.Count; i++)
        {
            CheckConditionalTrigger(i);
        }
    }
}
