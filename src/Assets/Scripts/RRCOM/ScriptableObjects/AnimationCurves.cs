/*
 * Asset with acceleration and deceleration curves, creatable from the asset menu.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "AccelationCurves", menuName = "AccelationCurves", order = 0)]
public class AnimationCurves : ScriptableObject
{
	public AnimationCurve accelerationCurve;
	public AnimationCurve deccelerationCurve;
}
