/*
 * Base for components animated by a time value. On enable each one finds
 * MonoAnimationStateMachineReference on itself or a parent and registers there by id, and on
 * disable it unregisters. Drivers call OnTimeUpdated, which forwards to the subclass hook.
 */
using UnityEngine;

[System.Serializable]
public abstract class MonoAnimation : MonoBehaviour
{
	public bool debug = false;
	public int id = 0;
	protected float lastTime = 0;
	MonoAnimationStateMachineReference assignedAt;
	[Tooltip("Sets animation time to 0 in OnEnable.")]
	public bool resetToInitial;

	public void OnEnable()
	{
		assignedAt = transform.GetComponentInParent<MonoAnimationStateMachineReference>();
		if (assignedAt != null)
        {
			if (id > 0)
			{
				assignedAt.AssignAnimation(this);
			}
			else
			{
				Debug.LogError("ID should never be 0 or negative: "+GetType()+" on "+gameObject.name,gameObject);
			}
		}else
		{
			Debug.LogError("Couldn't find " + typeof(MonoAnimationStateMachineReference).Name + " in either the current or any parent GameObjects of " + gameObject.name, gameObject);
		}
		// Runs whether or not registration succeeded, so resetToInitial still applies.
		Reset();

	}
	public void Reset()
	{
		if (resetToInitial)
			OnTimeUpdated(0f);
	}
	public void OnDisable()
	{
		if (assignedAt != null)
		{
			assignedAt.UnassignAnimation(this);
			assignedAt = null;
		}
		OnStateExit();
	}
	public void OnTimeUpdated(float f)
	{
		OnStateUpdate(f);
		// Stored after the hook runs, so OnStateUpdate can still compare f with the previous time
		// in lastTime.
		lastTime = f;
	}
	public virtual void OnStateUpdate(float f){ }
	public virtual void OnStateEnter(){ }
	public virtual void OnStateExit() { }
}
