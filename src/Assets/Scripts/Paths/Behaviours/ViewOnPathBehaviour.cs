/*
 * Reattaches a detached entity to a path. It starts on ENTITY_DETACHED and stops on
 * ENTITY_ATTACHED or death. While running, it probes for path colliders before each float step and
 * also accepts path triggers it enters. A hit is turned into a distance along that path, stored in
 * PathPositionComponent, and ENTITY_ATTACHED is posted, which stops this behaviour again.
 */
using MSGS;
using IXVELIX.Messages;
using UnityEngine;
using Vectrosity;

public class AttachBehaviour : EntityBehaviour 
{ 
	protected override bool UseUpdate()
	{
		return false;
	}

	public override System.Collections.Generic.List<System.Type> GetIncompatibleBehaviours()
	{
		return new System.Collections.Generic.List<System.Type>();
	}


	public override int BehaviourExecutionOrder()
	{
		// should be initialized before View2DBehaviour LateUpdate
		return -1;
	}

	[FillComponent]
	public PathPositionComponent pathPosition { get; set; }

	[FillComponent]
	public ColliderComponent collider { get; set; }

	[FillComponent]
	public MoveDirectionComponent moveDir { get; set; }
	[FillComponent]
	public SpeedComponent speed { get; set; }
	[FillComponent]
	public ViewComponent view { get; set; }

	[FillComponent]
	public FloatComponent floatC { get; set; }
	public AttachBehaviour()
	{
		
	}

	
	


	protected override void OnEntityAttached()
	{
		// Removing the detach listener keeps the behaviour from restarting after death.
		AttachedEntity.Messager.AddListener<ENTITY_DEATH>((msg) =>
		{
			AttachedEntity.Messager.RemoveListener<ENTITY_DETACHED>(StartAttachBehaviourOnDetach);
			Stop();
		});

		AttachedEntity.Messager.AddListener< ENTITY_DETACHED> (StartAttachBehaviourOnDetach);
        
		// A jump resets the origin used by the backward ray in OnPreFloat.
		attachedEntity.Messager.AddListener<INPUT_JUMPED>((msg) => {
            originPoint = view.View.position;
        });
		AttachedEntity.Messager.AddListener<ENTITY_ATTACHED>((msg) => {
			Stop();
		});

		
    }

	void StartAttachBehaviourOnDetach(ENTITY_DETACHED msg) {
		Start();
	}

    private Vector3 originPoint;

	protected override void OnStarted()
	{
		originPoint = view.View.position;
        collider.Hook.TriggerEnter2D.Add(Hook_TriggerEnter2D);
		
		AttachedEntity.Messager.AddListener<ENTITY_PRE_FLOAT>(OnPreFloat);
	}

	/// <summary>
	/// Three probes, attaching on the first accepted hit: circle casts from the float target and
	/// from the view along the move direction for 1.1 times one frame's travel, then a ray back
	/// toward originPoint.
	/// </summary>
	private void OnPreFloat(MSG unused)
	{
		float radiusMinusBuffer = collider.Collider.bounds.extents.x;
		float rayDist = speed.Speed * Pause.DeltaTime * 1.1f;
		int rayHitCount = Physics2D.CircleCastNonAlloc(floatC.floatTarget.position, radiusMinusBuffer, moveDir.CurrentDirection, rayHits, rayDist, 1 << CurveCreator.PathLayer);

		for (int i = 0; i < rayHitCount; ++i)
		{
			if (HandleRayHit(rayHits[i]))
			{
				return;
			}
		}

		rayHitCount = Physics2D.CircleCastNonAlloc(view.View.position, radiusMinusBuffer, moveDir.CurrentDirection, rayHits, rayDist, 1 << CurveCreator.PathLayer);

		for (int i = 0; i < rayHitCount; ++i)
		{
			if (HandleRayHit(rayHits[i]))
			{
				return;
			}
		}

		Vector3 diff = originPoint - view.View.position;
		// The ray stops 4 units short of the origin: an origin 10 units away gives a 6-unit ray,
		// and 4 units or fewer gives none.
		float rayMag = diff.magnitude - 4;
		if (rayMag <= 0)
		{
			return;
		}

		Debug.DrawRay(view.View.position, diff.normalized * rayMag, Color.yellow);
		rayHitCount = Physics2D.RaycastNonAlloc(view.View.position, diff.normalized, rayHits, rayMag,  1 << CurveCreator.PathLayer);

		for (int i = 0; i < rayHitCount; ++i)
		{
			if (HandleRayHit(rayHits[i]))
			{
				return;
			}
		}
	}

	/// <summary>
	/// Accepts path colliders farther than 0.1. On the current attach path, hits inside the attach
	/// span widened by 0.5 on each side are skipped, so the path just left is not grabbed again.
	/// </summary>
	private bool HandleRayHit(RaycastHit2D rayHit)
	{
		PathIdentifier pathId = rayHit.collider.GetComponent<PathIdentifier>();
		if (pathId != null && rayHit.distance > MINIMUM_DISTANCE_RAYCAST)
		{
			if (pathPosition.OnAttachPath && pathId.pathData == pathPosition.path)
			{
				float localHitPosition = pathId.pathData.GetDistanceFromPosition(rayHit.point);
				if (pathPosition.AttachStartDistance - MIN_IGNORE_PATH_OFFSET < localHitPosition &&
					localHitPosition < pathPosition.AttachEndDistance + MAX_IGNORE_PATH_OFFSET)
				{
					return false;
				}
			}

			return AttachToPathFromPosition(pathId, rayHit.point);
		}

		return false;
	}

	protected override void OnStopped()
	{
        collider.Hook.TriggerEnter2D.Remove(Hook_TriggerEnter2D);
		AttachedEntity.Messager.RemoveListener<ENTITY_PRE_FLOAT>(OnPreFloat);
	}

	const float MINIMUM_DISTANCE_RAYCAST = 0.1f;
	const float MIN_IGNORE_PATH_OFFSET = 0.5f;
	const float MAX_IGNORE_PATH_OFFSET = 0.5f;
	/// <summary>
	/// Shared buffer, so each NonAlloc cast reports at most 10 hits.
	/// </summary>
	private RaycastHit2D[] rayHits = new RaycastHit2D[10];

	protected override void OnEntityDestroyed()
	{
		collider.Hook.TriggerEnter2D.Remove(Hook_TriggerEnter2D);
    }

    private void Hook_TriggerEnter2D(Collider2D obj)
    {
        PathIdentifier pathId = obj.GetComponent<PathIdentifier>();
        if (pathId != null && pathId.pathData != null )
        {
			AttachToPathFromPosition(pathId, view.View.transform.position);
        }
    }

	/// <summary>
	/// Refuses the current attach path inside its span while floatC.currentFloatTime is below 0.1.
	/// Otherwise it maps the position to a local distance on the vector line, converts that to a
	/// path distance and attaches.
	/// </summary>
	private bool AttachToPathFromPosition(PathIdentifier pathId, Vector3 position)
	{
		if (pathPosition.OnAttachPath && pathId.pathData == pathPosition.path)
		{
			float linePointDistance = pathId.pathData.GetDistanceFromPosition(position);
			if (pathPosition.AttachStartDistance < linePointDistance && linePointDistance < pathPosition.AttachEndDistance && 
				floatC.currentFloatTime < MINIMUM_DISTANCE_RAYCAST)
			{
				return false;
			}
		}

		float localDistance = pathId.vectorLine.GetDistanceFromPosition(position);
        float pathDistance = pathId.pathData.GetOffsetDistanceFromLocalDistance(localDistance, pathId.vectorLine);



        AttachToPath(pathId.pathData, pathDistance);

        return true;
	}

	private void AttachToPath(PathLine pLine, float distance)
	{
		pathPosition.path = pLine;
		pathPosition.Distance = distance;
		attachedEntity.Messager.PostMessage<ENTITY_ATTACHED>((msg) => { });
	}
}
