/*
 * Defines a two-stage quest that counts DUSTY_POW messages on the global messager, one progress
 * point per message. Both stages count the same event and differ only in their goal, 25 or 20,
 * which Condition selects.
 */
using UnityEngine;
using Entities;
using MSGS;
using IXVELIX.Messages;
using ReferencesAndLinks;

namespace Quests
{
	[QuestComponentLink(typeof(ChaserQuestBehaviour))]
	public class ChaserQuestComponent : QuestComponent
	{
		public override string Name => "The hunter becomes the hunted";

		private readonly string[] _descriptions;
		public override string[] Descriptions => _descriptions;

		public override Sprite Icon => ReferenceGetter.GetReference<Sprite>("ChaserAnimations-Chaser_Idle(0)");

		private RewardTiers[] _rewards = {RewardTiers.Worn, RewardTiers.Worn};
		public override RewardTiers[] Rewards => _rewards;
		
		/// <summary>
		/// Indexed by Condition through ToValue, so Condition must be 0 or 1.
		/// </summary>
		private readonly float[] _ToValues = { 25f, 20f };

		public ChaserQuestComponent()
		{
			_descriptions = new string[]
			{
				"POW! " + _ToValues[0] + " enemies",
				"POW! " + _ToValues[1] + " enemies",
			};
		}


		public override float ToValue => _ToValues[Condition];

		public override string Format => "0";
	}

	public class ChaserQuestBehaviour : QuestBehaviour
	{
		private static System.Func<IEntity, bool> DustyPredicate = (e) => e.HasComponent<DustyComponent>();
		
		protected override QuestComponent QuestComponent => comp;

		[FillComponent]
		private ChaserQuestComponent comp {get;set;}

		protected override bool UseUpdate() => false;

		protected override void ActivateQuest()
		{
			// No per-entity hooks and no Update are used; the listener stays on MSGer until
			// DeactivateQuest removes the same delegate.
			MSGer.AddListener<DUSTY_POW>(ListenForEvent);
		}

		protected override void DeactivateQuest()
		{
			MSGer.RemoveListener<DUSTY_POW>(ListenForEvent);
		}

		private void ListenForEvent(DUSTY_POW msg)
		{
			AddProgress(1f);
		}	

	}
}
