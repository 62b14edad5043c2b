/*
 * Defines a three-stage floating quest: the component holds the name, goals and descriptions, and
 * the behaviour measures float time on each entity with a DustyComponent. Update adds up seconds
 * while that entity's FloatBehaviour is active and zeroes the counter otherwise. In stage 0 those
 * seconds go straight into progress. In stages 1 and 2, each ENTITY_ATTACHED message from the
 * entity compares the accumulated float time with a threshold and counts one success.
 */
using UnityEngine;
using Entities;
using MSGS;
using IXVELIX;
using Level;
using IXVELIX.Messages;
using IXVELIX.API;
using ReferencesAndLinks;

namespace Quests
{
	[QuestComponentLink(typeof(AirTimeQuestBehaviour))]
	public class AirTimeQuestComponent : QuestComponent
	{
		public override string Name => "Fly baby fly!";

		private readonly string[] _descriptions;
		public override string[] Descriptions => _descriptions;

		public override Sprite Icon => ReferenceGetter.GetReference<Sprite>( "airIcon" );

		private RewardTiers[] _rewards = { RewardTiers.Worn, RewardTiers.Worn, RewardTiers.Worn };
		public override RewardTiers[] Rewards => _rewards;

		/// <summary>
		/// Progress goal per stage, indexed by Condition: 40 seconds for stage 0, then 20 and 10
		/// successes.
		/// </summary>
		private readonly float[] _ToValues = { 40f, 20, 10f };
		/// <summary>
		/// Minimum float seconds a streak needs to count as a success in stages 1 and 2; public so
		/// the behaviour can read them.
		/// </summary>
		public readonly float[] _TimeValues = {1, 2};		

		public AirTimeQuestComponent()
		{
			// Floats concatenate without decimals, so stage 1 reads "Float longer than 1 seconds
			// 20 times".
			_descriptions = new string[]
			{
			
				"Float for " + _ToValues[0] + " seconds",
				"Float longer than " + _TimeValues[0] + " seconds " + _ToValues[1]+ " times",
				"Float longer than " + _TimeValues[1] + " seconds " + _ToValues[2]+ " times",
			};
		}

		public override float ToValue => _ToValues[Condition];

		public override string Format => "0.0";
	}


	public class AirTimeQuestBehaviour : QuestBehaviour
	{
		private static System.Func<IEntity, bool> AirTimePredicate = (e) => e.HasComponent<DustyComponent>();
		
		protected override QuestComponent QuestComponent => comp;

		protected override bool UseUpdate() => true;

		[FillComponent]
		private AirTimeQuestComponent comp {get;set;}

		private float currentAirTime;
		private bool isFlying;

		private Entity dusty;

		protected override void ActivateQuest()
		{
			Stop();
			Entity.AffectAll( AirTimePredicate,EnableEffect);
		}

		protected override void DeactivateQuest()
		{
			Entity.UnAffectAll( AirTimePredicate, EnableEffect, DisableEffect );
		}


		private void EnableEffect( Entity ent )
		{
			dusty = ent;
			dusty.Messager.AddListener<ENTITY_ATTACHED>(DustyAttachedToPath);

		}

		private void ResetProgress( MSG unused )
		{
			SetAbsoluteProgress(0f);
		}


		private void DisableEffect( Entity ent )
		{
			ent.Messager.RemoveListener<ENTITY_ATTACHED>(DustyAttachedToPath);
			dusty = null;
		}

		private void DustyAttachedToPath( MSG unused )
		{
			// Example: in stage 2, an attach after 2.5 seconds of floating adds 1; after 1.5
			// seconds it adds nothing.
			if( QuestComponent.Condition > 0)
			{
				if( QuestComponent.Condition == 1 && currentAirTime >= comp._TimeValues[0])
				{
					AddProgress(1f);
				}else if( QuestComponent.Condition == 2 && currentAirTime >= comp._TimeValues[1])
				{
					AddProgress(1f);
				}				
			}

		}

		protected override void Update()
		{
			if( dusty == null || dusty.Destroyed || dusty.GetComponent<LivingEnityComponent>().isDead)
			{
				return;
			}

			if (dusty.GetBehaviour<FloatBehaviour>().Activated)
			{
				if( QuestComponent.Condition == 0)
				{
					AddProgress(Pause.DeltaTime);
				}	

				// Runs in every stage so that the attach check in DustyAttachedToPath sees the
				// length of the current streak.
				currentAirTime += Pause.DeltaTime;
			}else if( dusty.GetComponent<LivingEnityComponent>().isDead){
				
				isFlying = false;
				currentAirTime =0;

			} else if (isFlying)
			{			
				isFlying = false;
				currentAirTime = 0;
				
			}else{
				currentAirTime =0;
			}

		}


		
		
	}
}
