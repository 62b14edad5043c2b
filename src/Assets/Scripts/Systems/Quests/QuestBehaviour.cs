using System;
using IXVELIX;
using IXVELIX.Messages;
using DeltaDNA;
using UnityEngine;

/// <summary>
/// The base class for quest behaviours
/// </summary>
public abstract class QuestBehaviour : EntityBehaviour
{
    /// <summary>
    /// Method called when quest is activated, which is also when the quest is created
    /// </summary>
    protected abstract void ActivateQuest();
    /// <summary>
    /// Method called when the quest is deactivated by the system
    /// </summary>
    protected abstract void DeactivateQuest();
    /// <summary>
    /// The abstract getter for the QuestComponent
    /// </summary>
    protected abstract QuestComponent QuestComponent { get; }

    protected override void OnEntityAttached()
    {
        AttachedEntity.Messager.AddListener<MSGS.QUEST_STARTED>(StartQuest);
        AttachedEntity.Messager.AddListener<MSGS.QUEST_STOPPED>(StopQuest);
        // QuestComponent must already be available when the entity is attached, since its Name is
        // read here.
        AttachedEntity.name = QuestComponent.Name;

        AttachedEntity.Messager.AddListener<MSGS.QUEST_DEBUG_PROGRESS>(
            (msg) =>
            {
                // Adds a tenth of ToValue, e.g. ToValue 50 at progress 0.4 moves to 0.5, so
                // CurrentValue becomes 25.
                SetAbsoluteNormProgress(QuestComponent.Progress + 0.1f);
            });

        AttachedEntity.Messager.AddListener<MSGS.QUEST_DEBUG_COMPLETE>(
            (msg) =>
            {
                SetAbsoluteNormProgress(1);
            });
    }

    protected override void OnStopped()
    {
        DeactivateQuest();
    }
    /// <summary>
    /// Callback for the QUEST_STARTED message
    /// </summary>
    /// <param name="msg">QUEST_STARTED message delegate</param>
    private void StartQuest(MSGS.QUEST_STARTED msg)
    {
        // The quest is activated before the behaviour starts.
        ActivateQuest();
        Start();
    }
    /// <summary>
    /// Callback for the QUEST_STOPPED message
    /// </summary>
    /// <param name="msg">QUEST_STOPPED message delegate</param>
    private void StopQuest(MSGS.QUEST_STOPPED msg)
    {
        DeactivateQuest();
        Stop();
    }

    /// <summary>
    /// Set progress of the quest taking the ToValue into account as a part of the value
    /// </summary>
    /// <param name="value">Value to set the progess to</param>
    public void SetAbsoluteNormProgress(float value)
    {
        // The input is clamped before scaling, e.g. ToValue 200 with value 1.3 sets 200, and -0.5
        // sets 0.
        SetAbsoluteProgress(QuestComponent.ToValue*Mathf.Clamp01(value));
    }
    /// <summary>
    /// Set the absolute progress value
    /// </summary>
    /// <param name="value">Total value</param>
    public void SetAbsoluteProgress(float value)
    {
        // The delta comes from the previous value, so a lower new value posts a negative
        // deltaValue.
        var last = QuestComponent.CurrentValue;
        QuestComponent.CurrentValue = value;
        QuestUpdated(value - last);
    }
    /// <summary>
    /// Add progress value to the quest
    /// </summary>
    /// <param name="deltaValue">Value to add</param>
    public void AddProgress(float deltaValue)
    {
        // Not clamped, so CurrentValue can pass ToValue; Progress still reports 1, which triggers
        // completion.
        QuestComponent.CurrentValue += deltaValue;
        QuestUpdated(deltaValue);
    }

    private void QuestUpdated(float delta)
    {
        MSGer.Post<MSGS.QUEST_PROGRESS_UPDATED>((msg) =>
        {
            msg.quest = AttachedEntity;
            msg.deltaValue = delta;
        });
        // Exact equality is reliable because Progress clamps any CurrentValue at or above ToValue
        // to exactly 1.
        if (QuestComponent.Progress == 1)
        {
            QuestCompleted();
        }
    }

    /// <summary>
    /// This handles completing a quest
    /// </summary>
    private void QuestCompleted(){
        // Add the reward
        RewardTiers rewardTier = QuestComponent.Rewards[QuestComponent.Condition];
        // Record the mission completion
        var analyticsEvent = new GameEvent("missionCompleted")
            .AddParam("isTutorial", false)
            .AddParam("missionName", QuestComponent.GetType().Name + QuestComponent.Condition)
            .AddParam("reward", new Params()
                .AddParam("rewardName", "Quest Reward")
                .AddParam("rewardProducts", new Product()
                          .AddItem(rewardTier.ToString(), "Chest", 1)));
        DDNA.Instance.RecordEvent(analyticsEvent);

        // Play audio clip
        MSGer.Post<MSGS.AUDIO_PLAY>((msg) => {
            msg.audio = ReferenceGetter.GetReference<AudioConfig>("Audio/Config/Quests/QuestsCompletedAudio", true);
        });
        // Post the completed
        MSGer.Post<MSGS.QUEST_COMPLETED>((msg) =>
        {
            msg.quest = AttachedEntity;
        });
        MSGer.Post<MSGS.REWARD_GAINED>((msg) => {
            msg.reward = EntityFactory.Reward.CreateRewardFromTier(rewardTier);
        });
        // The completion and reward messages are posted first, and the quest is deactivated after
        // them.
        DeactivateQuest();
    }
}
