/*
 * Keeps registered MonoAnimation components in lists grouped by each animation's id, so ForceReset
 * can call Reset on every registered animation. AssignAnimation creates a group on first use, and
 * UnassignAnimation drops a group once it is empty. Initialize turns off Animator warning logging
 * when an Animator is on the same GameObject.
 */
using UnityEngine;
using System.Collections.Generic;
using FluffyUnderware.DevTools.Extensions;

public class MonoAnimationStateMachineReference : MonoBehaviour, GUIInitialize
{
    public Dictionary<int, List<MonoAnimation>> monoGroups = new Dictionary<int, List<MonoAnimation>>();

    public void AssignAnimation(MonoAnimation animation)
    {
        List<MonoAnimation> animations;
        if(!monoGroups.TryGetValue(animation.id, out animations))
        {
            animations = new List<MonoAnimation>();
            monoGroups.Add(animation.id, animations);
        }
        animations.Add(animation);
    }

    public void UnassignAnimation(MonoAnimation animation)
    {
        List<MonoAnimation> animations;
        if (monoGroups.TryGetValue(animation.id, out animations))
        {
            animations.Remove(animation);
            // Dropping emptied lists keeps monoGroups holding only ids with live animations. An
            // animation assigned twice still stays listed once after a single unassign.
            if(animations.Count == 0)
            {
                monoGroups.Remove(animation.id);
            }
        }
    }

    public void ForceReset()
    {
        foreach (var group in monoGroups)
        {
            for (int i = 0; i < group.Value.Count; i++)
            {
                group.Value[i].Reset();
            }
        }
    }

    public void Initialize()
    {
        Animator animator = GetComponent<Animator>();
        if(animator != null)
        {
            animator.logWarnings = false;
        }
    }
}
