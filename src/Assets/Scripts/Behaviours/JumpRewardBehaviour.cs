/*
 * Awards score for jumps. While running, it listens for ENTITY_ATTACHED on the entity's messager;
 * if the float came from a jump, it posts score scaled by the base reward, the score multiplier
 * and the time spent floating.
 */
using System.Collections.Generic;
using UnityEngine;
using MSGS;

public class JumpRewardBehaviour : EntityBehaviour
{
	public const float LONG_JUMP_TIME = 1.5f;

	public override List<System.Type> GetIncompatibleBehaviours() { return null; }

	[FillComponent] private FloatComponent floatData { get; set; }
	[FillComponent] private DustyJumpComponent jump { get; set; }
	[FillComponent] private DustyScoreMultiplierComponent scoreMultiplier { get; set; }
	[FillComponent] private ViewComponent view { get; set; }

	protected override bool UseUpdate() { return false; }
	protected override void OnStarted()
	{
		this.AttachedEntity.Messager.AddListener<ENTITY_ATTACHED>( AwardJumpPoints);
	}

	protected override void OnStopped()
	{
		this.AttachedEntity.Messager.RemoveListener<ENTITY_ATTACHED>( AwardJumpPoints);
	}

	private void AwardJumpPoints(IXVELIX.Messages.MSG unused)
	{
		if (this.floatData.floatBecauseJumped)
		{
			// Clearing the flag first means each jump pays out once, on the first attach after it.
			this.floatData.floatBecauseJumped = false;

			// For example, a base of 10, a multiplier of 1.5 and a float of 2 seconds give 30.
			var scoreAdded = jump.JumpScoreRewardBase * scoreMultiplier.scoreMultiplier * floatData.currentFloatTime;
			IXVELIX.Messages.MSGer.Post<MSGS.PLAYER_SCORE_DELTA>( (PLAYER_SCORE_DELTA msg) => {
				msg.deltaScore = scoreAdded;
				msg.scoreReason = PLAYER_SCORE_DELTA.ScoreReasons.JUMPED;
			});

			// Only floats longer than 1.5 seconds show the Long Jump text; the score is posted
			// either way.
			if (floatData.currentFloatTime > LONG_JUMP_TIME)
			{
				FloatyText.Create("Long Jump! +" + scoreAdded.ToString("F0"), view.View.position)
					.SizeStart(0.5f)
					.SizeEnd(1f)
					.PositionLerpDuration(0.3f)
					.ColorStart(Color.white);
			}
		}
	}
}
