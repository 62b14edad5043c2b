/*
 * Holds an AnimationCurve in an asset that can be made from the editor's create menu.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "AnimationCurve", menuName = "AnimationCurve", order = 0)]
public class AnimationCurveObject : ScriptableObject
{
	public AnimationCurve animationCurve;
 }
