/*
 * Invokes a list of UnityEvents from state callbacks: on enter, on each update once f reaches
 * time, and on exit, each gated by its own flag. InitiateTriggers fires the actions only the first
 * time unless canTriggerMultipleTimes is set. isTriggered records that first firing, and
 * resetOnExit clears it so the next entry can fire again.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Events;
using FluffyUnderware.DevTools.Extensions;

public class MonoAnimationTrigger : MonoAnimation
{
    public bool canTriggerMultipleTimes = false;
    [Tooltip("Triggers once after [Time] delay. If [CanTriggerMultipleTimes] is enabled, also triggers every frame after.")]
    public bool triggerInUpdate = false;
    public bool triggerOnStart = false;
    public bool triggerOnExit = false;
    public bool resetOnExit = false;
    public bool isTriggered;
    public float time = 0f;
    public List<UnityEvent> actions = new List<UnityEvent>();

	public override void OnStateEnter ()
    {
        if (triggerOnStart)
        {
            if (debug)
            {
                Debug.Log(name.Brackets().Bold() + ("Frame: " + Time.frameCount).Brackets() + " Trigger triggered in start", gameObject);
            }
            InitiateTriggers();
        }
    }

    public override void OnStateUpdate(float f)
    {
        // With time 0.5, every update whose f is 0.5 or more calls InitiateTriggers. Unless
        // canTriggerMultipleTimes is set, only the first of those calls invokes the actions.
        if (time <= f)
        {
            if (triggerInUpdate)
            {
                if (debug)
                {
                    Debug.Log(name.Brackets().Bold() + ("Frame: " + Time.frameCount).Brackets() + " Trigger triggered in update", gameObject);
                }

                InitiateTriggers();
            }
        }
    }

    public override void OnStateExit()
    {
        if (triggerOnExit)
        {
            if (debug)
            {
                Debug.Log(name.Brackets().Bold() + ("Frame: " + Time.frameCount).Brackets() + " Trigger triggered in exit", gameObject);
            }
            InitiateTriggers();
        }

        // Runs after the exit trigger, so a firing on exit still counts for this pass, and the
        // flag is cleared only for the next entry.
        if (resetOnExit)
        {
            isTriggered = false;
        }
    }

    public void InitiateTriggers()
    {
        if (debug)
        {
            Debug.Log(name.Brackets().Bold() + ("Frame: " + Time.frameCount).Brackets() + " Is trigger trigged: " + isTriggered);
        }
        // isTriggered is set after this check on every path, so the first call always fires. Later
        // calls fire only while canTriggerMultipleTimes is true.
        if (!isTriggered || canTriggerMultipleTimes)
        {
            for (int i = 0; i < actions.Count; i++)
            {
                actions[i].Invoke();
            }
        }

        isTriggered = true;
    }
}
