/*
 * Defines a three-stage score quest fed by PLAYER_SCORE_DELTA messages on the global messager.
 * Each message adds its deltaScore to progress when the stage accepts its reason: stage 0 accepts
 * any reason, stage 1 only JUMPED and stage 2 only NEAR_MISS.
 */
using UnityEngine;
using Entities;
using MSGS;
using IXVELIX.Messages;
using IXVELIX.API;
using ReferencesAndLinks;

namespace Quests
{
	[QuestComponentLink(typeof(GainScoreQuestBehaviour))]
	public class GainScoreQuestComponent : QuestComponent
	{
		public override string Name =>"Gain Score";

		private readonly string[] _descriptions;
		public override string[] Descriptions => _descriptions;

		public override Sprite Icon => ReferenceGetter.GetReference<Sprite>("scoreIcon");

		private RewardTiers[] _rewards = {RewardTiers.Worn, RewardTiers.Worn, RewardTiers.Worn};
		public override RewardTiers[] Rewards => _rewards;

		public override string Format => "0";
		
		/// <summary>
		/// Score goals for stages 0 to 2, selected by Condition.
		/// </summary>
		private readonly float[] _ToValues = { 5000f , 4000f, 500f};

		public GainScoreQuestComponent()
		{
			_descriptions = new string[]
			{
				"Gain " + _ToValues[0] + " score!",
				"Gain " + _ToValues[1] + " score from jumps!",
				"Gain " + _ToValues[2] + " score from near misses!",

			};
		}

		public override float ToValue => _ToValues[Condition];

	}

	public class GainScoreQuestBehaviour : QuestBehaviour
	{
		private static System.Func<IEntity, bool> GainScorePredicate = (e) => e.HasComponent<DustyComponent>();
		
		protected override QuestComponent QuestComponent => data;

		protected override bool UseUpdate() => false;

		[FillComponent]
		private GainScoreQuestComponent data {get;set;}

		protected override void ActivateQuest()
		{			
			// Listening starts only on activation, and no Update is needed because score changes
			// arrive as messages.
			MSGer.AddListener<PLAYER_SCORE_DELTA>(EventHappened);
		}

		protected override void DeactivateQuest()
		{
			MSGer.RemoveListener<PLAYER_SCORE_DELTA>(EventHappened);
		}


		private void EventHappened(PLAYER_SCORE_DELTA msg)
		{
			// Example: in stage 1, a JUMPED delta of 150 adds 150 toward 4000, while a NEAR_MISS
			// delta of 150 is ignored.
			if(data.Condition == 0 || (data.Condition == 1 && msg.scoreReason == PLAYER_SCORE_DELTA.ScoreReasons.JUMPED)
									||(data.Condition == 2 && msg.scoreReason == PLAYER_SCORE_DELTA.ScoreReasons.NEAR_MISS))
			{
				// Progress grows by score points rather than by one per event.
				AddProgress(msg.deltaScore);
			}
		}
	}
}
