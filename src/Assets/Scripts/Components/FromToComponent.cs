/*
 * Holds two points and their delta. Distance is computed on the first read and then cached, so set
 * from and to before reading it.
 */
using UnityEngine;

public class FromToComponent : IComponent
{
	public Vector3 from;

	public Vector3 to;

	private float _distance = -1f;
	public Vector3 GetDelta() {
		return to - from;
	}

	public float Distance {
		get {
			if (_distance < 0f) {
				_distance = GetDelta().magnitude;
			}
			return _distance;
		}
	}
}
