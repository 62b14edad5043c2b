/*
 * Turns distance travelled along a path into score. Each ENTITY_PATH_TRAVELLED message on the
 * entity's own messager has its distance cached, then a global PLAYER_SCORE_DELTA is posted whose
 * setup callback multiplies that distance by the entity's score multiplier. Listeners are added in
 * OnStarted and removed in OnStopped.
 */
using UnityEngine;
using MSGS;

public class DustyScoreCounterBehaviour : EntityBehaviour
{
	/// <summary>
	/// Carries the distance from UpdateScore to SetupScoreUpdateMessage, because the Post setup
	/// callback receives only the outgoing message.
	/// </summary>
	private float cacheDeltaDistance;

	[FillComponent] private DustyScoreMultiplierComponent scoreMultiplier { get; set; }

	protected override bool UseUpdate() { return false; }
	protected override void OnStarted()
	{
		this.AttachedEntity.Messager.AddListener<ENTITY_PATH_TRAVELLED>( UpdateScore);
		this.AttachedEntity.Messager.AddListener<DUSTY_POCKET_REACHED>(IncreaseMultiplier);

	}

	private void IncreaseMultiplier(DUSTY_POCKET_REACHED msg)
	{
	}

	private void UpdateScore(ENTITY_PATH_TRAVELLED message)
	{
		cacheDeltaDistance = message.deltaDistance;
		IXVELIX.Messages.MSGer.Post<MSGS.PLAYER_SCORE_DELTA>( SetupScoreUpdateMessage);
	}

	private void SetupScoreUpdateMessage(MSGS.PLAYER_SCORE_DELTA msg)
	{
		// For example, deltaDistance 2.0 with a multiplier of 1.5 gives deltaScore 3.0.
		msg.deltaScore = cacheDeltaDistance * scoreMultiplier.scoreMultiplier;
		msg.scoreReason = MSGS.PLAYER_SCORE_DELTA.ScoreReasons.PATH_TRAVELLED;
	}

	protected override void OnStopped()
	{
		this.AttachedEntity.Messager.RemoveListener<ENTITY_PATH_TRAVELLED>( UpdateScore);
		this.AttachedEntity.Messager.RemoveListener<DUSTY_POCKET_REACHED>(IncreaseMultiplier);
	}
}
