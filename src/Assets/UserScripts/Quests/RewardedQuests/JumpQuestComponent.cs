/*
 * Defines a three-stage jump quest. The component holds per-condition targets, descriptions and
 * counters, and the behaviour counts jumps from entities that carry DustyComponent. On activation
 * it subscribes to INPUT_JUMPED and ENTITY_ATTACHED on existing matching entities and on any added
 * later, and deactivation removes those listeners. Conditions 0 and 2 add one progress per jump,
 * while condition 1 adds one only after a run of jumpCounter timed jumps.
 */
using UnityEngine;
using Entities;
using MSGS;
using IXVELIX.Messages;
using IXVELIX.API;
using ReferencesAndLinks;

namespace Quests
{
	[QuestComponentLink(typeof(JumpQuestBehaviour))]
	public class JumpQuestComponent : QuestComponent
	{
		public override string Name => "Jump for your life!";

		private readonly string[] _descriptions;
		public override string[] Descriptions => _descriptions;

		public override Sprite Icon => ReferenceGetter.GetReference<Sprite>( "jumpIcon" );

		private RewardTiers[] _rewards = { RewardTiers.Worn, RewardTiers.Worn, RewardTiers.Worn };
		public override RewardTiers[] Rewards => _rewards;


		/// <summary>
		/// Targets indexed by Condition through ToValue, so Condition must stay within 0 to 2.
		/// </summary>
		private readonly float[] _ToValues = { 75f, 35f, 60f };		

		public readonly int jumpCounter = 3;
		public float maxTimeBetweenJumps = 0.5f;
		
		public int consecutiveJumpCounter;
		public float consecutiveJumps;
		public float timestampForLastJump;
		

		public JumpQuestComponent()
		{
			// Built in the constructor because the strings use instance fields; stage 1 reads
			// "Make 3 consecutive jumps 35 times".
			_descriptions = new string[]
			{
			
				"Jump " + _ToValues[0] + " times",
				"Make " + jumpCounter + " consecutive jumps " + _ToValues[1] + " times",
				"Jump " + _ToValues[2] + " times",
			};
		}

		public override float ToValue => _ToValues[Condition];

		public override string Format => "0";
	}

	public class JumpQuestBehaviour : QuestBehaviour
	{
		private static System.Func<IEntity, bool> JumpPredicate = (e) => e.HasComponent<DustyComponent>();
		private SpeedComponent dustySpeed;
		protected override bool UseUpdate()=> false;
		
		protected override QuestComponent QuestComponent => comp;

		[FillComponent]
		private JumpQuestComponent comp {get;set;}

		protected override void ActivateQuest()
		{			
			foreach(Entity ent in Entity.FindEntities(JumpPredicate))
			{
				StartListening(ent);
			}
			Entity.AddEntityListener( JumpPredicate, StartListening );
			AddProgress(0);
		}

		protected override void DeactivateQuest()
		{		
			foreach(Entity ent in Entity.FindEntities(JumpPredicate))
			{
				ent.Messager.RemoveListener<INPUT_JUMPED>(OnJump);
				ent.Messager.RemoveListener<ENTITY_ATTACHED>(DustyAttached);
			}

			Entity.RemoveEntityListener( JumpPredicate, StartListening );
		}

		void StartListening( Entity ent )
        {
			ent.Messager.AddListener<INPUT_JUMPED>(OnJump);	
			ent.Messager.AddListener<ENTITY_ATTACHED>(DustyAttached);	
			// Each subscribed entity overwrites this, so it holds the SpeedComponent of the last
			// one.
			dustySpeed = ent.GetComponent<SpeedComponent>();
		}

		protected void DustyAttached(MSG unused)
		{
			comp.timestampForLastJump = Time.time;
		}
		
		
		private void OnJump(INPUT_JUMPED msg)
		{

			if (comp.Condition == 0 || comp.Condition == 2)
			{
				AddProgress(1f);
			}else if( comp.Condition == 1)
			{								
				// A jump counts only within maxTimeBetweenJumps of timestampForLastJump, which
				// DustyAttached sets. With a timestamp of 10.0, a jump at 10.3 increments the run,
				// and a jump at 10.6 resets it to zero.
				if( (comp.timestampForLastJump + comp.maxTimeBetweenJumps) > Time.time )
				{
					comp.consecutiveJumps ++;					
					// With jumpCounter at 3, the third counted jump adds one progress and restarts
					// the run.
					if(comp.consecutiveJumps >= comp.jumpCounter)
					{
						AddProgress(1f);
						comp.consecutiveJumps = 0;
					}
				}
				else
				{
					comp.consecutiveJumps = 0;
				}
			}
		}	

	}
}
