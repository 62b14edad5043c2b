/*
 * Defines item effects that register themselves by ID and tier in ItemEffectSystem's global tables
 * when constructed and are then filled in through chained setters. Each effect holds index-aligned
 * lists of event triggers and their conditions, plus lists of triggered and passive effects.
 * Adding the first ItemEffectInfo stack subscribes every condition to its trigger, and removing
 * the last stack unsubscribes them. A condition that fires calls Trigger, which runs the triggered
 * effects, while passive effects run once per stack when GAME_STARTED is sent. ItemEffectComparer
 * treats two effects as equal when their effect types and trigger types line up.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IXVELIX;
using IXVELIX.Interpolations;
using IXVELIX.Messages;
using UnityEngine;

public class ItemEffect
{
	public string ID { get; private set; }
	public ItemEffectTier Tier { get; private set; }
	public string Name { get; private set; }
	public Sprite Icon { get; private set; }

	/// <summary>
	/// Index-aligned with triggerConditions: triggers[i] is subscribed with triggerConditions[i],
	/// so AddEventTrigger always grows both lists together.
	/// </summary>
	public List<EventTriggerBase> triggers = new List<EventTriggerBase>();
	public List<EventEffectBase> triggeredEffects = new List<EventEffectBase>();
	List<EventTriggerConditionBase> triggerConditions = new List<EventTriggerConditionBase>();

	public List<EventEffectBase> passiveEffects = new List<EventEffectBase>();

	public string GetDescription(float effectPower, bool available)
	{
		// Uses the first passive effect when there are no triggers, otherwise the first triggered
		// effect; the chosen list needs at least one entry, and when triggers exist
		// triggerConditions needs one too.
		EventEffectBase effect = this.triggers.Count <= 0 ? this.passiveEffects[0] : this.triggeredEffects[0];
		string description = effect.GetDescription (effectPower, available);
		if (triggers.Count > 0)
		{
			// Appends the first condition's text and the first trigger's text, each after a space,
			// before the closing period.
			description += " " + this.triggerConditions[0].GetDescription(effectPower, available) + " " + this.triggers[0].GetDescription();
		}

		return description + ".";
	}

	/// <summary>
	/// Stacks currently applied; a non-empty list means the conditions are subscribed to their
	/// triggers.
	/// </summary>
	List<ItemEffectInfo> effectStacks = new List<ItemEffectInfo>();

	public ItemEffect(string ID, ItemEffectTier tier)
	{
		this.ID = ID;
		this.Tier = tier;

		// A duplicate ID throws, but ID and Tier are already set on this instance by then.
		if (ItemEffectSystem.itemEffects.ContainsKey(ID))
		{
			throw new Exception("Item effect " + ID + " was already added");
		}
		ItemEffectSystem.itemEffects.Add(this.ID, this);

		List<ItemEffect> effectsByTier;
		if (!ItemEffectSystem.itemEffectsTiered.TryGetValue(tier, out effectsByTier))
		{
			effectsByTier = new List<ItemEffect>();
			ItemEffectSystem.itemEffectsTiered.Add(tier, effectsByTier);
		}
		effectsByTier.AddUniqueError(this);

		// Each passive effect fires once per current stack with that stack's power, e.g. 2 passive
		// effects and 3 stacks give 6 Trigger calls.
		MSGer.AddListener<MSGS.GAME_STARTED>(msg => {
			this.passiveEffects.ForEach(x => {
				for (int i = 0; i < this.effectStacks.Count; i++)
				{
					x.Trigger(this.effectStacks[i].EffectPower);
				}
			});
		});
	}

	/// <summary>
	/// Reached through each condition's callback; runs every triggered effect with the same power,
	/// in list order.
	/// </summary>
	public void Trigger(float effectPower)
	{
		for (int i = 0; i < this.triggeredEffects.Count; i++)
		{
			this.triggeredEffects[i].Trigger(effectPower);
		}
	}

	public void AddStack(ItemEffectInfo stack)
	{
		if (!this.effectStacks.Contains(stack))
		{
			// Enable runs before the new stack is appended, so its AddRange copies the still-empty
			// list and the loop below gives each condition this stack exactly once.
			if (this.effectStacks.Count == 0)
			{
				Enable();
			}

			for (int i = 0; i < this.triggerConditions.Count; i++)
			{
				this.triggerConditions[i].effectStacks.Add(stack);
			}

			this.effectStacks.Add(stack);
		}
	}

	public void RemoveStack(ItemEffectInfo stack)
	{
		if (this.effectStacks.Contains(stack))
		{
			this.effectStacks.Remove(stack);

			for (int i = 0; i < this.triggerConditions.Count; i++)
			{
				this.triggerConditions[i].effectStacks.Remove(stack);
			}

			// With the last stack gone the triggers are unsubscribed, so conditions stop calling
			// Trigger.
			if (this.effectStacks.Count == 0)
			{
				Disable();
			}
		}
	}

	void Enable()
	{
		for (int i = 0; i < this.triggers.Count; i++)
		{
			this.triggerConditions[i].effectStacks.AddRange(this.effectStacks);
			this.triggers[i].Subscribe(this.triggerConditions[i]);
		}
	}
	void Disable()
	{
		for (int i = 0; i < this.triggers.Count; i++)
		{
			for (int ii = 0; ii < this.effectStacks.Count; ii++)
			{
				this.triggerConditions[i].effectStacks.Remove(this.effectStacks[ii]);
			}

			this.triggers[i].Unsubscribe(this.triggerConditions[i]);
		}
	}

	public ItemEffect SetName(string name)
	{
		this.Name = name;
		return this;
	}
	public ItemEffect SetIcon(Sprite icon)
	{
		this.Icon = icon;
		return this;
	}
	public ItemEffect AddEventTrigger<EventType>() where EventType : EventTriggerBase
	{
		return AddEventTrigger<EventType>(new EventTriggers.ETCTriggerAlways());
	}
	public ItemEffect AddEventTrigger<EventType>(EventTriggerConditionBase condition) where EventType : EventTriggerBase
	{
		// Routes the condition's callback to Trigger, so a passing condition runs every triggered
		// effect.
		condition.callback = Trigger;
		// The trigger is a shared instance looked up by the EventType class name.
		this.triggers.Add(EventTriggerSystem.eventTriggers[typeof(EventType).Name]);
		this.triggerConditions.Add(condition);
		return this;
	}

	public ItemEffect AddTriggeredEffect(EventEffectBase effect)
	{
		this.triggeredEffects.Add(effect);
		return this;
	}

	public ItemEffect AddPassiveEffect(EventEffectBase effect)
	{
		this.passiveEffects.Add(effect);
		return this;
	}
}

public class ItemEffectComparer : IEqualityComparer<ItemEffect>
{
	public bool Equals(ItemEffect x, ItemEffect y)
	{
		// Passive effects match when both lists are empty, or when the counts agree and every type
		// in x also appears somewhere in y.
		bool passiveMatch = false;
		bool triggeredMatch = false;

		if (x.passiveEffects.Count == 0 && y.passiveEffects.Count == 0)
		{
			passiveMatch = true;
		}
		else if (x.passiveEffects.Count != y.passiveEffects.Count)
		{
			passiveMatch = false;
		}
		else
		{
			passiveMatch = true;
			foreach (var xEffect in x.passiveEffects)
			{
				if(!y.passiveEffects.Exists(ef => ef.GetType() == xEffect.GetType()))
				{
					passiveMatch = false;
					break;
				}
			}
		}

		if (x.triggeredEffects.Count == 0 && y.triggeredEffects.Count == 0)
		{
			triggeredMatch = true;
		}
		else if (x.triggeredEffects.Count != y.triggeredEffects.Count)
		{
			triggeredMatch = false;
		}
		else
		{
			triggeredMatch = true;
			// A triggered effect in x matches when y has an effect of the same type and both
			// items' trigger lists have the same types in the same order.
			for (int ix = 0; ix < x.triggeredEffects.Count; ix++)
			{
				bool matched = false;
				for (int iy = 0; iy < y.triggeredEffects.Count; iy++)
				{
					if (x.triggeredEffects[ix].GetType() == y.triggeredEffects[iy].GetType() && x.triggers.Select(tr => tr.GetType()).SequenceEqual(y.triggers.Select(tr => tr.GetType())))
					{
						matched = true;
					}
				}
				if (!matched)
				{
					triggeredMatch = false;
					break;
				}
			}
		}

		return passiveMatch && triggeredMatch;
	}

	public int GetHashCode(ItemEffect obj)
	{
		// Equal effects always have equal counts, so this stays consistent with Equals; e.g. 2
		// passive and 3 triggered effects give 2*31+3 = 65.
		return obj.passiveEffects.Count * 31 + obj.triggeredEffects.Count;
	}
}
