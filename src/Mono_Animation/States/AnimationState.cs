/*
 * Serializable pairing of an AnimationCurveStateMachine with an IAnimatable, exposing Play and
 * Stop calls.
 */
using System;
using FluffyUnderware.DevTools.Extensions;
using UnityEngine;

[Serializable]
public class AnimationState
{
    public AnimationCurveStateMachine stateMachine;
    public IAnimatable animations;

    public void Play()
    {

    }

    public void Stop()
    {

    }
}
