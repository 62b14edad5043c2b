/*
 * Serializable holder for a list of curve state machines, plus the index of the primary one.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class MonoAnimationCurveStateMachineGroup {
	public int primaryStateMachine = 0;
	public List<MonoAnimationCurveStateMachine> statemachines = new List<MonoAnimationCurveStateMachine>();
}
