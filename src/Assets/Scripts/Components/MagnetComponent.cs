using UnityEngine;

public class MagnetComponent : IComponent
{
	//Entity
	public Entity targetEntity;

	//Target Transform
	public Transform magnetTarget;

	//Before magnetic effect is applied
	public Vector3 startPosition;

	//Lerping from starPosition to target
	public float magnetCurrentDuration = 0.0f;

	/// <summary>
	/// 0.3 unless set otherwise; magnetCurrentDuration starts at zero per instance.
	/// </summary>
	public float magnetMaxDuration = 0.3f; 

}
