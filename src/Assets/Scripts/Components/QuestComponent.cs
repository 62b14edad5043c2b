using UnityEngine;
using FullSerializer;

/// <summary>
/// The base class for quests, defines what is needed to create a quest.
/// </summary>
[fsObject(MemberSerialization = fsMemberSerialization.OptIn)]
public abstract class QuestComponent : IComponent
{
    /// <summary>
    /// The name of the quest as shown to the player
    /// </summary>
    public abstract string Name { get; }
    /// <summary>
    /// The descriptions of the quest as shown to the player
    /// </summary>
    public abstract string[] Descriptions { get; }
    /// <summary>
    /// The icon of the quests as shown to the player
    /// </summary>
    public abstract Sprite Icon { get; }
    /// <summary>
    /// The rewards for the differen quest tiers
    /// </summary>
    public abstract RewardTiers[] Rewards { get; }
    /// <summary>
    /// The display format of the current and required value
    /// </summary>
    public abstract string Format { get; }
    /// <summary>
    /// The required value to complete the quest
    /// </summary>
    public abstract float ToValue { get; }
    
    /// <summary>
    /// Save local property to persist the current value
    /// </summary>
    [SaveLocal]
    public float CurrentValue{ get; set; }
    /// <summary>
    /// Save local property to persist the current progress tier
    /// </summary>
    [SaveLocal]
    public int Condition { get; set; }

    /// <summary>
    /// Gets the progress percentage based on the fraction of CurrentValue and ToValue
    /// </summary>
    public float Progress{ get { return Mathf.Clamp01(CurrentValue / ToValue); } }
    /// <summary>
    /// Returns true if the current progress is greater or equal to 1
    /// </summary>
    public bool Completed { get { return Progress >= 1; } }

    /// <summary>
    /// Get the reward for the current progress tier
    /// </summary>
    /// <returns>The reward tier</returns>
    public RewardTiers GetReward()
    {
        // Condition is used directly as an index, so it must stay within 0 to Rewards.Length - 1;
        // any other value throws IndexOutOfRangeException.
        return Rewards[Condition];
    }

    /// <summary>
    /// Gets the description for the current progress tier
    /// </summary>
    /// <returns>The description</returns>
    public string GetDescription()
    {
        // Descriptions is indexed by the same Condition as Rewards, so it needs an entry for every
        // tier that Rewards has.
        return Descriptions[Condition];
    }
}
