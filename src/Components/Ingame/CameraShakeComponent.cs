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
			float clampedValue = Mathf.Max(0f, value);
			shakeTime = clampedValue;
		}
	}
	
	private float magnitude;
	
	public float Magnitude
	{
		get { return magnitude; }
		set {
			float clampedValue = Mathf.Max(0f, value);
			magnitude = clampedValue;
		}
	}

	public float FadeoutTime;

	public bool isShaking;
}
