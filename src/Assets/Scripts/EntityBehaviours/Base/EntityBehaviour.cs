/*
 * Runs behaviours attached to entities from one shared static registry, grouped by the value each
 * returns from BehaviourExecutionOrder. Start puts a behaviour in the registry, marks it Activated
 * and calls OnStarted, and Stop reverses this and calls OnStopped. The static constructor starts a
 * coroutine that, on each frame when the game is not paused, calls Update on every activated
 * behaviour whose UseUpdate returns true, in ascending order value. A late-update event calls
 * LateUpdate in the same order, with no pause check. Entity lifecycle hooks are EntityAttached for
 * attach and OnDestroy, which calls OnEntityDestroyed and then clears AttachedEntity.
 */
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using System;
using IXVELIX.Coroutines;

public abstract class EntityBehaviour
{
	private static CoroutineWrapper loop;
	/// <summary>
	/// Each key maps to the behaviours with that order value. A key is added to priorityKeys when
	/// its list is created, and both are removed when the list becomes empty.
	/// </summary>
	private static Dictionary<int, List<EntityBehaviour>> dicEntityPriorityBehaviour = new Dictionary<int, List<EntityBehaviour>>();
	private static List<int> priorityKeys = new List<int>();
	
	public static event Action OnCheckForIncompatibility;
	
	public Entity attachedEntity;
	public Entity AttachedEntity {
		get { return attachedEntity; } 
		set { 
			// OnPreEntityDetached runs only when the property is set to null. Writing the public
			// field directly skips it.
			if (value == null)																	OnPreEntityDetached();
			attachedEntity = value; 
		}
	}
	
	public bool Activated { get; set; }
	public bool StartOnAdd { get; set; }
	
	protected abstract bool UseUpdate();
	
	static EntityBehaviour()
	{
		loop = new CoroutineWrapper(LOOP());
		loop.Start();
		
		Singleton<DummyBehaviour>.Instance.OnLateUpdate += OnLateUpdate;
	}
	
	private static void AddBehaviour(EntityBehaviour behaviour)
	{
		int executionIndex = behaviour.BehaviourExecutionOrder();
		List<EntityBehaviour> behaviours;
		if (dicEntityPriorityBehaviour.TryGetValue(executionIndex, out behaviours)) {
			// Starting a behaviour that is already registered logs an error and returns without
			// calling OnStarted again.
			if (behaviours.Contains(behaviour)) {
				UnityEngine.Debug.LogError("Tried to start behaviour " + behaviour.GetType().Name.Brackets().Bold() + " to entity " + behaviour.AttachedEntity.name.Brackets().Bold() + " but behaviour is already started");
				return;
			}
		}
		else
		{
			behaviours = new List<EntityBehaviour>();
			priorityKeys.Add(executionIndex);
			// The keys are re-sorted after each new key so that the loops run in ascending order.
			// For example, an order of -2 runs before the default 0.
			priorityKeys.Sort();
			dicEntityPriorityBehaviour.Add(executionIndex, behaviours);
		}
		
		behaviours.Add(behaviour);
		behaviour.Activated = true;
		behaviour.OnStarted();
	}
	
	private static void RemoveBehaviour(EntityBehaviour behaviour)
	{
		// This must return the same value it returned at Start, or the lookup misses the list that
		// holds the behaviour.
		int currentPiorityKey = behaviour.BehaviourExecutionOrder();
		List<EntityBehaviour> behaviours;
		if (dicEntityPriorityBehaviour.TryGetValue(currentPiorityKey, out behaviours)) {
			if (behaviours.Contains(behaviour)) {
				behaviours.Remove(behaviour);
				if (behaviours.Count == 0) {
					dicEntityPriorityBehaviour.Remove(currentPiorityKey);
					priorityKeys.Remove(currentPiorityKey);
				}
				behaviour.Activated = false;
				behaviour.OnStopped();
			}
		}
		else
		{
			UnityEngine.Debug.LogWarning("Tried to stop behaviour " + behaviour.GetType().Name.Brackets().Bold() + " but it doesn't exist");
			return;
		}
	}
	
	private static void OnLateUpdate()
	{
		// Runs even while paused, because this loop has no Pause.PAUSED check.
		for(int i=0;i<priorityKeys.Count;i++)
		{
			List<EntityBehaviour> behaviours = dicEntityPriorityBehaviour[priorityKeys[i]];
			for (int j=0;j<behaviours.Count;j++)
			{
				var entBehaviour = behaviours[j];
				if (entBehaviour.UseUpdate() && entBehaviour.Activated)
					entBehaviour.LateUpdate();
			}
		}
	}
	
	private static IEnumerable LOOP()
	{
		
		while(true)
		{
			// While paused, the loop yields each frame and skips all updates.
			if (Pause.PAUSED) {
				yield return null;
				continue;
			}
			
			for(int i=0;i<priorityKeys.Count;i++)
			{
				var behaviours = dicEntityPriorityBehaviour[priorityKeys[i]];
				for (int j=0;j<behaviours.Count;j++)
				{
					var entBehaviour = behaviours[j];
					if (entBehaviour.UseUpdate() && entBehaviour.Activated)
						entBehaviour.Update();
				}
			}
			
			yield return null;
		}
	}
	
	public void Start()
	{
		// Has no effect when already Activated. Stop has the same guard in the other direction.
		if (!Activated) AddBehaviour(this);
	}
	
	public void Stop()
	{
		if (Activated) RemoveBehaviour(this);
	}
	
	protected virtual void OnStarted(){}
	
	/// <summary>
	/// Subclasses whose UseUpdate returns true must override this, or an error is logged every
	/// frame.
	/// </summary>
	protected virtual void Update()
	{
		 UnityEngine.Debug.LogError("ERROR: No override for Update() in " + GetType().Name);
	}
	
	protected virtual void OnStopped(){}
	
	public void OnDestroy()
	{
		OnEntityDestroyed();
		AttachedEntity = null;
	}
	
	public void EntityAttached()
	{
		OnEntityAttached();
	}
		protected virtual void OnEntityAttached ()
		{
		}
		
		protected virtual void OnPreEntityDetached ()
		{
		}
		
		protected virtual void OnEntityDestroyed ()
		{
		}
	
	/// <summary>
	/// Null means there are no incompatible behaviours.
	/// </summary>
	public virtual List<Type> GetIncompatibleBehaviours(){
		return null;
	}
	
	public virtual List<Type> BaseTypesForFillComponent(){
		return new List<Type>();
	}
	
	public virtual int BehaviourExecutionOrder()
	{
		return 0;
	}
	
	protected virtual void LateUpdate()
	{}
}
