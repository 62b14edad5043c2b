/*
 * Scores near misses. While the behaviour runs, a collider leaving the near-miss trigger with a
 * tag containing Killable rewards its owning entity, once, if that entity is alive and not already
 * recorded. The entity is recorded and forgotten on its own ENTITY_DEATH. ENTITY_NEAR_MISS is
 * posted on this entity's messager, score is posted globally, and green floating text is shown.
 */
using System.Collections.Generic;
using System.Linq;
using MSGS;
using UnityEngine;

public class NearMissBehaviour : EntityBehaviour
{
	[FillComponent] private NearMissComponent nearMissComponent { get; set; }
	[FillComponent] private DustyScoreMultiplierComponent scoreMultiplier { get; set; }
	[FillComponent] private SpeedComponent speedComponent { get; set; }

	/// <summary>
	/// Entities already scored; they are removed only when they die, so each one pays out at most
	/// once while alive.
	/// </summary>
	private List<Entity> alreadyNearMissEntities = new List<Entity>();

	public override List<System.Type> GetIncompatibleBehaviours() { return null; }
	protected override bool UseUpdate() { return false; }
	protected override void OnStarted()
	{
		this.nearMissComponent.nearMissCollisionHook.TriggerExit2D.Add(OnNearMiss);
	}

	protected override void Update()
	{
		base.Update();
	}

	protected override void OnStopped()
	{
		this.nearMissComponent.nearMissCollisionHook.TriggerExit2D.Remove(OnNearMiss);
	}

	protected override void OnEntityAttached()
	{
	}

	protected override void OnPreEntityDetached()
	{
	}

	protected override void OnEntityDestroyed()
	{
	}

    protected void OnNearMiss(Collider2D col)
    {
	    if (col.tag.Contains("Killable"))
        {
            var view = col.transform.GetComponentInParent<ViewEntityReference>();
            if (view != null && view.entity != null)
			{
                if (alreadyNearMissEntities.Contains(view.entity) == false && view.entity.GetComponent<LivingEnityComponent>().isDead == false)
				{
                	this.alreadyNearMissEntities.Add(view.entity);

					// A death listener is added for each recorded entity, taking it off the list
					// once it dies.
					view.entity.Messager.AddListener<ENTITY_DEATH>((ENTITY_DEATH msg) =>
					{
						this.alreadyNearMissEntities.Remove(view.entity);
					});

					//post message
					AttachedEntity.Messager.PostMessage<ENTITY_NEAR_MISS>((ENTITY_NEAR_MISS msg) =>
					{
						msg.nearMissTarget = view.entity;
					});

					// Multiplication binds first, so only the variable part is scaled and
					// flatscoreBase is added as is, e.g. base 10, variable 20, normalized speed
					// 0.5 and multiplier 2 give 10 + 20 = 30.
					var scoreAdded = nearMissComponent.flatscoreBase + nearMissComponent.flatScoreVariable * speedComponent.NormalizedSpeed * scoreMultiplier.scoreMultiplier;
					IXVELIX.Messages.MSGer.Post<MSGS.PLAYER_SCORE_DELTA>((PLAYER_SCORE_DELTA msg) => {
						msg.deltaScore = scoreAdded;
						msg.scoreReason = PLAYER_SCORE_DELTA.ScoreReasons.NEAR_MISS;
					});
					FloatyText.Create("Near miss! +" + scoreAdded.ToString("0"), col.transform.position)
						.SizeStart(0.5f).SizeEnd(0.7f).PositionLerpDuration(0.3f).ColorStart(Color.green).ColorEnd(Color.green);
				}
            }
        }

    }
}
