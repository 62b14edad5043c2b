/*
 * Adds travel distance to a quest from movement messages of entities that carry a DustyComponent.
 * Activation subscribes every matching entity already present and registers a listener so later
 * ones subscribe too, and deactivation unhooks both. Walked distance counts only at maximum speed
 * under the Walking condition, floated distance only while flying under Flying, and the quest
 * skips per-frame updates.
 */
using UnityEngine;
using IXVELIX;
using System;

namespace Quests
{
    public class TravelQuestBehaviour : QuestBehaviour
    {
        [FillComponent]
        private TravelQuest comp{get;set;}
        protected override QuestComponent QuestComponent{get{return comp;}}

        /// <summary>
        /// Set by ListenForEvent from the most recently subscribed entity; both EventHappened
        /// overloads read these rather than the message sender.
        /// </summary>
        private DustyInputComponent dustyInput;
        private SpeedComponent dustySpeed;
        private static Func<IEntity, bool> TravelWithoutHitPredicate = e => e.HasComponent<DustyComponent>();

        protected override bool UseUpdate()
        {
            return false;
        }

        protected override void ActivateQuest()
        {
            foreach (Entity ent in Entity.FindEntities(TravelWithoutHitPredicate))
            {
                ListenForEvent(ent);
            }
            // Registered after the loop so entities created later also subscribe; DeactivateQuest
            // removes the same predicate and callback pair.
            Entity.AddEntityListener(TravelWithoutHitPredicate, ListenForEvent);
        }

        protected override void DeactivateQuest()
        {
            foreach (Entity ent in Entity.FindEntities(TravelWithoutHitPredicate))
            {
                ent.Messager.RemoveListener<MSGS.ENTITY_PATH_TRAVELLED>(EventHappened);
                ent.Messager.RemoveListener<MSGS.ENTITY_DISTANCE_FLOATED>(EventHappened);
            }
            Entity.RemoveEntityListener(TravelWithoutHitPredicate, ListenForEvent);
        }        
        
        private void ListenForEvent(Entity ent) {
            dustySpeed = ent.GetComponent<SpeedComponent>();
            dustyInput = ent.GetComponent<DustyInputComponent>();
            ent.Messager.AddListener<MSGS.ENTITY_PATH_TRAVELLED>(EventHappened);
            ent.Messager.AddListener<MSGS.ENTITY_DISTANCE_FLOATED>(EventHappened);
		}
        
        private void EventHappened(MSGS.ENTITY_DISTANCE_FLOATED msg) {
			if (comp.Condition == TravelQuest.Conditions.Flying && dustyInput.isFlying)
			{
				AddProgress(msg.deltaDistance);
			}
		}

		private void EventHappened(MSGS.ENTITY_PATH_TRAVELLED msg) {
			if (comp.Condition == TravelQuest.Conditions.Walking && dustySpeed.IsMaxSpeed)
			{
				AddProgress(msg.deltaDistance);
			}
		}
    }
}
