/*
 * Keeps one pooled GUI_QUEST_ITEM per quest entity under questContainer, driven by quest messages.
 * Initialize must run first; it subscribes to add, progress and remove messages. Added active
 * quests go to the top with a status bar, and inactive ones go to the bottom. guiQuestRefs maps
 * each entity to its row, so progress updates and removals find the right item. SkipQuest charges
 * a fixed coin cost and posts a removal request.
 */
using IXVELIX.ObjectPooling;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using IXVELIX.Messages;

public class GUI_QUEST_OVERVIEW : MonoBehaviour, GUIInitialize
{
    /// <summary>
    /// Entity to row lookup; an entity missing here means it has no row, so progress updates only
    /// log a warning and removals do nothing.
    /// </summary>
    private Dictionary<Entity, GUI_QUEST_ITEM> guiQuestRefs = new Dictionary<Entity, GUI_QUEST_ITEM>();

    [SerializeField] private Transform questContainer;
    private const int QUEST_SKIP_COST = 500;

    public void Initialize()
    {
        MSGer.AddListener<MSGS.QUEST_ADDED_ACTIVE>(delegate (MSGS.QUEST_ADDED_ACTIVE msg)
        {
            SetupQuestItem(isActive: true, entity: msg.quest);
        });

        MSGer.AddListener<MSGS.QUEST_ADDED_INACTIVE>(delegate (MSGS.QUEST_ADDED_INACTIVE msg)
        {
            SetupQuestItem(isActive: false, entity: msg.quest);
        });

        MSGer.AddListener<MSGS.QUEST_PROGRESS_UPDATED>(delegate (MSGS.QUEST_PROGRESS_UPDATED msg)
        {
            QuestProgressUpdated(msg.quest);
        });

        MSGer.AddListener<MSGS.QUEST_REMOVED_INACTIVE>(delegate (MSGS.QUEST_REMOVED_INACTIVE msg)
        {
            RemoveGUIQuest(msg.quest);
        });

        MSGer.AddListener<MSGS.QUEST_REMOVED_ACTIVE>(delegate (MSGS.QUEST_REMOVED_ACTIVE msg)
        {
            RemoveGUIQuest(msg.quest);
        });
    }

    public void SetupQuestItem(bool isActive, Entity entity)
    {
        GUI_QUEST_ITEM guiQuest = ObjectPoolHandler.Get<GUI_QUEST_ITEM>("GUI_QUEST_ITEM");

        QuestMetaComponent metaQuest = entity.GetComponent<QuestMetaComponent>();
        QuestComponent quest = metaQuest.questComponent;

        guiQuest.gameObject.SetActive(true);
        guiQuest.transform.SetParent(questContainer, false);
        guiQuest.statusBar.gameObject.SetActive(isActive);

        guiQuest.icon.sprite = quest.Icon;
        guiQuest.description.text = quest.Descriptions[quest.Condition];


        //Setup for active quests
        if (isActive)
        {
            guiQuest.transform.SetAsFirstSibling();
            // The bar slides left by its own width times the missing fraction: with width 400 and
            // Progress 0.25, x = -(400 × 0.75) = -300.
            guiQuest.progress.rectTransform.anchoredPosition = new Vector2(0 - (guiQuest.progress.rectTransform.rect.width * (1 - quest.Progress)), 0);
        }
        //Setup for inactive quests
        else
        {
            guiQuest.transform.SetAsLastSibling();
        }
        // Dictionary.Add throws on a duplicate key, so adding the same entity twice without
        // removing it first fails here, after the pooled row is already parented.
        guiQuestRefs.Add(entity, guiQuest);
        guiQuest.reward.sprite = EntityFactory.Reward.GetVisuals(quest.GetReward()).Mini;
        // Writes the progress text and recomputes the bar position for both active and inactive
        // rows.
        QuestProgressUpdated(entity);
    }

    public void QuestProgressUpdated(Entity entity)
    {
        if (guiQuestRefs.TryGetValue(entity, out GUI_QUEST_ITEM gui_quest))
        {
            QuestComponent quest = entity.GetComponent<QuestMetaComponent>().questComponent;

            var width = (gui_quest.progress.rectTransform.rect.width) * (1 - quest.Progress);
            gui_quest.progress.rectTransform.anchoredPosition = new Vector2(0 - width, 0);

            gui_quest.progressText.text = quest.CurrentValue.ToString(quest.Format) + " / " + quest.ToValue.ToString(quest.Format);
        }
        else
        {
            Debug.LogWarning("No GUI element have been created for Quest: " + entity.name);
        }
    }

    public void SkipQuest(Entity entity)
    {
        PlayerDataComponent playerData = Main.Instance.PlayerData;
        if (playerData.FreeCurrency >= QUEST_SKIP_COST)
        {
            playerData.FreeCurrency -= QUEST_SKIP_COST;
            // Indexing guiQuestRefs directly throws if the entity has no row.
            FloatyText.Create("Quest skipped", guiQuestRefs[entity].transform.position)
                .ColorStart(Color.green).SizeStart(0.5f);
            MSGer.Post(delegate (MSGS.AUDIO_PLAY msg)
            {
                msg.audio = ReferenceGetter.GetReference<AudioConfig>("Audio/Config/Quests/QuestsSkippedAudio", true);
            });
            // Removal of the row is not done here; it depends on whatever handles QUEST_REMOVED.
            MSGer.Post(delegate (MSGS.QUEST_REMOVED msg) { msg.quest = entity; });
        }
        else
        {
            // Shows the shortfall: with 320 coins the text reads "Need 180 more coins!".
            FloatyText.Create("Need " + (QUEST_SKIP_COST - playerData.FreeCurrency) + "\nmore coins!", guiQuestRefs[entity].transform.position)
                .ColorStart(Color.red)
                .SizeStart(0.5f);
        }
    }

    public void RemoveGUIQuest(Entity entity)
    {
        if (guiQuestRefs.TryGetValue(entity, out GUI_QUEST_ITEM gui_quest))
        {
            // The entry is removed before release, so a pooled row reused later cannot still be
            // reached through this entity.
            guiQuestRefs.Remove(entity);
            gui_quest.transform.SetParent(null, false);
            ObjectPoolHandler.Release(gui_quest.gameObject);
        }
    }
}
