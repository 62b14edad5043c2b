/*
 * Holds a camera's shake settings. ShakeTime and Magnitude clamp negatives to 0, while FadeoutTime
 * and isShaking are plain fields.
 */
using UnityEngine;

public class CameraShakeComponent : IComponent
{
	public CameraShakeComponent(Camera camera, float shakeTime, float magnitude)
	{
		Camera = camera;
		ShakeTime = shakeTime;
		Magnitude = magnitude;
	}

	private float shakeTime;

	public Camera Camera { get; set; }

	public float ShakeTime
	{
		get { return shakeTime; }
		set {
			shakeTime = Mathf.Max(0f, value);
		}
	}
	
	private float magnitude;
	
	public float Magnitude
	{
		get { return magnitude; }
		set {
			magnitude = Mathf.Max(0f, value);
		}
	}

	public float FadeoutTime;

	public bool isShaking;
}
