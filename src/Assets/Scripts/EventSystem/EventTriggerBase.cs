/*
 * Base for game events that item conditions listen to. Subclasses hook a message in their
 * constructor and call RaiseEvent, which calls Trigger on every subscribed condition. Conditions
 * are added and removed through Subscribe and Unsubscribe.
 */
using System.Collections.Generic;
using IXVELIX;
using System;

public abstract class EventTriggerBase {
    /// <summary>
    /// Conditions in subscription order; RaiseEvent walks them in this order.
    /// </summary>
    protected List<EventTriggerConditionBase> conditions = new List<EventTriggerConditionBase>();
    
    protected static Func<IEntity, bool> DustyFinder = e => e.HasComponent<DustyComponent>();

    public abstract string GetDescription();

    public void Subscribe(EventTriggerConditionBase callback) {
		conditions.AddUnique (callback);
	}

    public void Unsubscribe(EventTriggerConditionBase callback) {
        conditions.Remove(callback);
    }

    /// <summary>
    /// The copy means a condition added during a raise first fires on the next raise, and one
    /// removed during a raise still fires this time.
    /// </summary>
    protected void RaiseEvent() {
        // Not in foreach loop because callbacks may subscribe and unsubscribe
        List<EventTriggerConditionBase> currentConditions = new List<EventTriggerConditionBase>(conditions);
        for (int i = 0; i < currentConditions.Count; i++) {
            currentConditions[i].Trigger();
        }
    }
}
