/*
 * Defines a single-stage quest that counts SECRET_PATH_FOUND messages from the entity with a
 * DustyComponent, one progress point each, with a goal of 5. Activation adds the listener to each
 * matching entity through the callback passed to AffectAll, and deactivation removes it through
 * UnListenForEvent.
 */
using UnityEngine;
using Entities;
using MSGS;
using IXVELIX.Messages;
using IXVELIX.API;
using ReferencesAndLinks;

namespace Quests
{
	[QuestComponentLink(typeof(SecretPathQuestBehaviour))]
	public class SecretPathQuestComponent : QuestComponent
	{
		public override string Name => "SecretPath";
		
		private readonly string[] _descriptions;
		public override string[] Descriptions => _descriptions;
		
		public override Sprite Icon => ReferenceGetter.GetReference<Sprite>( "secretIcon");

		/// <summary>
		/// There is one reward and one goal, so Condition must be 0 for ToValue to index _ToValues.
		/// </summary>
		private RewardTiers[] _rewards = { RewardTiers.Worn };
		public override RewardTiers[] Rewards => _rewards;


		private readonly float[] _ToValues = { 5f };

		public SecretPathQuestComponent()
		{
			_descriptions = new string[]
			{
				"Discover " + _ToValues[0] + " secret conduits",
			};
		}

		public override string Format => "0";
		public override float ToValue => _ToValues[Condition];
	}



	public class SecretPathQuestBehaviour : QuestBehaviour
	{
		private static System.Func<IEntity, bool> SecretPathPredicate = (e) => e.HasComponent<DustyComponent>();
		protected override QuestComponent QuestComponent => comp;

		/// <summary>
		/// Discoveries arrive as messages, so no per-frame work is needed.
		/// </summary>
		protected override bool UseUpdate() => false;

		[FillComponent]
		private SecretPathQuestComponent comp {get;set;}

		protected override void ActivateQuest()
		{
			Entity.AffectAll( SecretPathPredicate, ListenForEvent );
		}

		protected override void DeactivateQuest()
		{
			Entity.UnAffectAll( SecretPathPredicate, ListenForEvent, UnListenForEvent );
		}

		private void ListenForEvent(Entity ent)
		{
			ent.Messager.AddListener<SECRET_PATH_FOUND>( EventHappened );
		}

		private void UnListenForEvent(Entity ent)
		{
			ent.Messager.RemoveListener<SECRET_PATH_FOUND>( EventHappened );
		}

		/// <summary>
		/// Takes the base MSG type, so the message's contents are not read.
		/// </summary>
		private void EventHappened(MSG msg)
		{
			AddProgress(1f);
		}

	}
}
