/*
 * Defines a three-stage quest that adds elapsed seconds while the entity with a DustyComponent
 * stays near the one with a FirewallComponent. Activation hands each matching entity to a callback
 * that stores it in a field. The dusty callback also tracks attach and detach messages to know
 * whether the entity is flying. Each frame, Update compares the squared distance between the two
 * views with a stage threshold and calls CloseEnough, which adds the frame's delta time; in stage
 * 2 it does so only while flying.
 */
using UnityEngine;
using Entities;
using MSGS;
using IXVELIX;
using ReferencesAndLinks;
using TMPro;
using IXVELIX.Messages;
using IXVELIX.API;
using Level;
using LevelESC;

namespace Quests
{
	[QuestComponentLink(typeof(CloseToFirewallQuestBehaviour))]
	public class CloseToFirewallQuestComponent : QuestComponent
	{
		public override string Name => "Big Bad Bob";

		private readonly string[] _descriptions;
		public override string[] Descriptions => _descriptions;

		public override Sprite Icon => ReferenceGetter.GetReference<Sprite>( "CAVU_Idle-CAVU_Idle(0)");

		private RewardTiers[] _rewards = {RewardTiers.Worn, RewardTiers.Worn, RewardTiers.Worn};
		public override RewardTiers[] Rewards => _rewards;
		
		/// <summary>
		/// Goals in seconds per stage; stage 2 needs half a second of accumulated flying within
		/// range.
		/// </summary>
		private readonly float[] _ToValues = { 10f, 20f, .5f };
		
		public CloseToFirewallQuestComponent()
		{
			_descriptions = new string[]
			{
				
			
				"Stay " + _ToValues[0] + " seconds SUPER CLOSE to " + TmproID.Bob.InlineString(),
				"Stay " + _ToValues[1] + " seconds near " + TmproID.Bob.InlineString(),
				"Fly " + _ToValues[2] + " seconds near " + TmproID.Bob.InlineString(),
			};
		}
		
		

		public override float ToValue => _ToValues[Condition];

		public override string Format =>  "0.0";
	}

    public class CloseToFirewallQuestBehaviour : QuestBehaviour
    {
        /// <summary>
        /// Compared against sqrMagnitude, so these are squared distances: 200 and 500 correspond to
        /// about 14.1 and 22.4 world units.
        /// </summary>
        private const float SUPER_CLOSE_DISTANCE = 200f;
        private const float DISTANCE = 500f;
        /// <summary>
        /// True between an ENTITY_DETACHED message and the next ENTITY_ATTACHED message from the
        /// dusty entity.
        /// </summary>
        private bool isFlying;
        private static System.Func<IEntity, bool> firewallPredicate = e => e.HasComponent<FirewallComponent>();
        private static System.Func<IEntity, bool> dustyPredicate = e => e.HasComponent<DustyComponent>();
        private Entity dusty;
        private Entity firewall;

        protected override QuestComponent QuestComponent => comp;
        protected override bool UseUpdate() => true;

        [FillComponent]
        private CloseToFirewallQuestComponent comp { get; set; }

        protected override void ActivateQuest()
        {
            Entity.AffectAll(dustyPredicate, AffectDusty);
            Entity.AffectAll(firewallPredicate, AffectFirewall);
        }

        protected override void DeactivateQuest()
        {
            Entity.UnAffectAll(firewallPredicate, AffectFirewall, UnAffectFirewall);
            Entity.UnAffectAll(dustyPredicate, AffectDusty, UnAffectDusty);
        }

        private void AffectDusty(Entity ent)
        {
            ent.Messager.AddListener<ENTITY_ATTACHED>(DustyAttached);
            ent.Messager.AddListener<ENTITY_DETACHED>(DustyDetached);
            dusty = ent;
        }

        private void UnAffectDusty(Entity ent)
        {
            ent.Messager.RemoveListener<ENTITY_ATTACHED>(DustyAttached);
            ent.Messager.RemoveListener<ENTITY_DETACHED>(DustyDetached);
        }

        private void AffectFirewall(Entity ent)
        {
            firewall = ent;
        }

        private void UnAffectFirewall(Entity ent) { }

        private void DustyAttached(MSG unused)
        {
            isFlying = false;
        }

        private void DustyDetached(MSG unused)
        {
            isFlying = true;
        }

        protected override void Update()
		{
			// Both entities must be found and not destroyed; until then no progress is made.
			if (dusty != null && !dusty.Destroyed && firewall != null && !firewall.Destroyed)
			{
				float distance = (dusty.GetComponent<ViewComponent>().View.position - firewall.GetComponent<ViewComponent>().View.position).sqrMagnitude;

				// Stages 1 and 2 use the wider DISTANCE ring, and stage 0 uses the tighter
				// SUPER_CLOSE_DISTANCE one.
				if( QuestComponent.Condition != 0 )
				{
					if(distance < DISTANCE)
					{
						CloseEnough();
					}

				}else if (distance < SUPER_CLOSE_DISTANCE)
				{
					CloseEnough();
				}
				
			}
		}

        protected void CloseEnough()
        {
            // Example: at 60 frames per second each call in range adds about 0.0167, so stage 2
            // needs roughly 30 flying frames to reach 0.5.
            if( QuestComponent.Condition == 2)
            {
                if( isFlying)
                {
                    AddProgress(Pause.DeltaTime);
                }  

            }else
            {
                AddProgress(Pause.DeltaTime);
            } 
        }
	}

}
