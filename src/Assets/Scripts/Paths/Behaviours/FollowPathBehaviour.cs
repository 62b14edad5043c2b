/*
 * Moves an entity's follow target along its current PathLine at its speed, starting on
 * ENTITY_ATTACHED and stopping on detach or death. Each frame it advances the stored distance,
 * places the target, sets the move direction and posts how far it went. At the path's end it posts
 * ENTITY_REACHED_END_OF_PATH instead and does not move. Subscribing to the path's PathShrunk keeps
 * the distance measured from the path's current front.
 */
using MSGS;
using UnityEngine;

public class FollowPathBehaviour : EntityBehaviour
{
	[FillComponent]
	private PathPositionComponent pathPosition { get; set; }
	[FillComponent]
	private FollowPathComponent follow { get; set; }
	[FillComponent]
	private SpeedComponent speed { get; set; }
	[FillComponent]
	private MoveDirectionComponent moveDir { get; set; }

	/// <summary>
	/// The path whose PathShrunk event this behaviour is subscribed to, or null while there is
	/// none.
	/// </summary>
	private PathLine shrinkingPath;

	protected override bool UseUpdate()
	{
		return true;
	}

	public override int BehaviourExecutionOrder()
	{
		// moves the target before MatchTransformBehaviour copies it to the view
		return -1;
	}

	protected override void OnEntityAttached()
	{
		AttachedEntity.Messager.AddListener<ENTITY_ATTACHED>((msg) => { Start(); });
		AttachedEntity.Messager.AddListener<ENTITY_DETACHED>((msg) => { Stop(); });
		AttachedEntity.Messager.AddListener<ENTITY_DEATH>((msg) => { Stop(); });
	}

	protected override void OnStopped()
	{
		// Unsubscribes on stop, so a path no longer followed can't shift the distance.
		FollowShrinking(null);
	}

	// lines removed from the front of the path move the entity back by their length
	private void FollowShrinking(PathLine path)
	{
		// Already bound to this path, so returning here avoids a double subscription.
		if (shrinkingPath == path) return;
		if (shrinkingPath != null) shrinkingPath.PathShrunk -= PathShrunk;
		shrinkingPath = path;
		if (path != null) path.PathShrunk += PathShrunk;
	}

	private void PathShrunk(float length)
	{
		// Example: a distance of 12 with a 5-long front line removed leaves 7.
		pathPosition.Distance -= length;
	}

	protected override void Update()
	{
		PathLine path = pathPosition.path;
		if (path == null) return;
		// Rebinds if the path changed since the last frame.
		FollowShrinking(path);

		float delta = speed.Speed * Pause.DeltaTime;
		bool end;
		// Probes the next distance first and commits it only when that position is not past the
		// end.
		Vector3 position = path.GetPositionFromDistance(pathPosition.Distance + delta, out end);
		if (end)
		{
			AttachedEntity.Messager.PostMessage<ENTITY_REACHED_END_OF_PATH>((msg) => { });
			return;
		}

		pathPosition.Distance += delta;
		follow.targetTransform.position = position;
		moveDir.CurrentDirection = path.GetDirectionAtDistance(pathPosition.Distance).normalized;
		AttachedEntity.Messager.PostMessage<ENTITY_PATH_TRAVELLED>((msg) => { msg.deltaDistance = delta; });
	}
}
