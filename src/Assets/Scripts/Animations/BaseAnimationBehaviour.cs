/*
 * State machine behaviour carrying a curve, a label and a duration that defaults to one.
 */
using UnityEngine;

public class BaseAnimationBehaviour : StateMachineBehaviour
{
	public AnimationCurve animationCurve;
	public string         referenceName = "Unknown";
	public float          duration      = 1.0f;
}
