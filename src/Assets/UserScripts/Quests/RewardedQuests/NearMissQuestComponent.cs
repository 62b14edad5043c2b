/*
 * Defines a four-stage quest that counts ENTITY_NEAR_MISS messages sent by the entity with a
 * DustyComponent. On activation, each matching entity gets the listener and its
 * DustyInputComponent is cached so the handler can check whether it is flying. Stages 0 to 2 count
 * every near miss toward 12, 8 or 4. Stage 3 counts only those that happen while isFlying is set,
 * toward 2.
 */
using UnityEngine;
using Entities;
using MSGS;
using IXVELIX.Messages;
using IXVELIX.API;
using ReferencesAndLinks;

namespace Quests
{
	[QuestComponentLink(typeof(NearMissQuestBehaviour))]
	public class NearMissQuestComponent : QuestComponent
	{
		public override string Name => "Close call";
		
		private readonly string[] _descriptions;
		public override string[] Descriptions => _descriptions;

		public override Sprite Icon => ReferenceGetter.GetReference<Sprite>( "hazardIcon");

		private RewardTiers[] _rewards = {RewardTiers.Worn, RewardTiers.Worn, RewardTiers.Worn, RewardTiers.Worn};
		public override RewardTiers[] Rewards => _rewards;
		
		
		private readonly float[] _ToValues = { 12f, 8f, 4f, 2f };

		public NearMissQuestComponent()
		{
			_descriptions = new string[]
			{
				"Get " + _ToValues[0] + "  Near Misses",
				"Get " + _ToValues[1] + "  Near Misses",
				"Get " + _ToValues[2] + "  Near Misses",
				"Get " + _ToValues[3] + "  Near misses while flying",
			};
		}

	

		public override float ToValue => 	_ToValues[Condition];

		public override string Format => "0";
	}

	
	public class NearMissQuestBehaviour : QuestBehaviour
	{
		protected override QuestComponent QuestComponent => comp;

		[FillComponent]
		private NearMissQuestComponent comp {get;set;}
		
		private SpeedComponent speedComponent;
		/// <summary>
		/// Set for each affected entity and cleared on deactivation; only stage 3 reads it.
		/// </summary>
		private DustyInputComponent dustyInput;
		private static System.Func<IEntity, bool> DustyPredicate = (e) => e.HasComponent<DustyComponent>();

		protected override bool UseUpdate() => false;

		protected override void ActivateQuest()
		{
			Entity.AffectAll(DustyPredicate, AffectEntity);
		}

		protected override void DeactivateQuest()
		{
			Entity.UnAffectAll(DustyPredicate, AffectEntity, Deactivate);
		}

		private void AffectEntity(Entity entity)
		{
			dustyInput = entity.GetComponent<DustyInputComponent>();
			entity.Messager.AddListener<ENTITY_NEAR_MISS>(ListenForEvent);
		}

		private void Deactivate( Entity entity )
		{
			// The listener is removed before the cached input is cleared.
			entity.Messager.RemoveListener<ENTITY_NEAR_MISS>(ListenForEvent);
			dustyInput = null;
		}

		private void ListenForEvent(ENTITY_NEAR_MISS msg)
		{
			// Stage 3 reads dustyInput, so it relies on AffectEntity having run for the sending
			// entity.
			if(QuestComponent.Condition == 0 ||
				QuestComponent.Condition == 1 ||
				QuestComponent.Condition == 2 || 
				(QuestComponent.Condition == 3 && dustyInput.isFlying))
			{
				AddProgress(1f);
			}
		}	

	}
}
