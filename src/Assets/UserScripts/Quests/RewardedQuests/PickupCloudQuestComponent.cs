/*
 * Defines a two-stage pickup quest on the entity with a DustyComponent. On activation, the
 * behaviour attaches only the listener for the current stage: DUSTY_PICKUP_CLOUD for stage 0 and
 * DUSTY_PICKUP_SHIELD for stage 1. Cloud pickups count only while the entity's FloatBehaviour is
 * active; each shield pickup counts one.
 */
using UnityEngine;
using Entities;
using MSGS;
using IXVELIX.Messages;
using IXVELIX.API;
using ReferencesAndLinks;
using TMPro;

namespace Quests
{
	[QuestComponentLink(typeof(PickupCloudQuestBehaviour))]
	public class PickupCloudQuestComponent : QuestComponent
	{
		public override string Name => "Uuuuh! Shiny!";
		
		private readonly string[] _descriptions;
		public override string[] Descriptions => _descriptions;

		public override Sprite Icon => ReferenceGetter.GetReference<Sprite>("pickupIcon");

		private RewardTiers[] _rewards = {RewardTiers.Worn, RewardTiers.Worn};
		public override RewardTiers[] Rewards => _rewards;
		
		/// <summary>
		/// Goals: 100 cloud pickups in the air for stage 0 and 5 shields for stage 1.
		/// </summary>
		private readonly float[] _ToValues = { 100f, 5f };
		
		public PickupCloudQuestComponent()
		{
			_descriptions = new string[]
			{
				"Pickup " + _ToValues[0] + " " + TmproID.Coin.InlineString() + " in the air",
				"Pickup " + _ToValues[1] + " " + TmproID.Shield.InlineString() + "",
			};
		}

		public override float ToValue => 	_ToValues[Condition];

		public override string Format => "0";
	}

	public class PickupCloudQuestBehaviour : QuestBehaviour
	{
		private static System.Func<IEntity, bool> DustyFinder = (e) => e.HasComponent<DustyComponent>();
		private Entity dusty;
		
		protected override QuestComponent QuestComponent => comp;

		protected override bool UseUpdate() => false;

		[FillComponent]
		private PickupCloudQuestComponent comp {get;set;}

		protected override void ActivateQuest()
		{
			Entity.AffectAll( DustyFinder, ListenToDusty );
		}

		protected override void DeactivateQuest()
		{
			Entity.UnAffectAll( DustyFinder, ListenToDusty, UnlistenToDusty );
		}

		private void ListenToDusty(Entity ent)
		{
			// Any other Condition attaches no listener, though the entity is still stored.
			if (comp.Condition == 0)
			{
				ent.Messager.AddListener<DUSTY_PICKUP_CLOUD>( CloudPickup);		
			} else if (comp.Condition == 1)
			{
				ent.Messager.AddListener<DUSTY_PICKUP_SHIELD>( ShieldPickup);	
			}	
			dusty = ent;
		}

		private void UnlistenToDusty(Entity ent)
		{
			// Chooses the listener to remove with the same Condition test, so Condition must still
			// match its value when the listener was added.
			if (comp.Condition == 0)
			{
				ent.Messager.RemoveListener<DUSTY_PICKUP_CLOUD>( CloudPickup);		
			} else if (comp.Condition == 1)
			{
				ent.Messager.RemoveListener<DUSTY_PICKUP_SHIELD>( ShieldPickup);	
			}
			
		}

		private void ShieldPickup(DUSTY_PICKUP_SHIELD msg)
		{
			AddProgress(1f);
		}

		private void CloudPickup(DUSTY_PICKUP_CLOUD msg)
		{
			// Uses the entity stored by ListenToDusty, so a pickup made on the ground adds
			// nothing.
			if( dusty.GetBehaviour<FloatBehaviour>().Activated)
			{
				AddProgress(1f);
			}	
		}
		
	}
	
}
