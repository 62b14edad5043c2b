/*
 * Holds the player's persistent state: currencies, daily reward tracking, score and high score,
 * tutorial progress, items, pending rewards, quests and RR items. Items, rewards and quests are
 * each kept twice, as live Entity collections and as the component lists that SaveLocal properties
 * expose for saving. Assigning one of those component properties rebuilds the matching entities
 * through EntityFactory after destroying the old ones, but only while CAN_MESSAGE is true;
 * otherwise the setters just store data. The item and reward methods update both forms together
 * and then post PLAYER_SAVE. Quest methods also drive each quest's own Messager, which
 * QuestBehaviour listens to in order to start and stop tracking.
 */
using System;
using System.Collections.Generic;
using IXVELIX;
using IXVELIX.Messages;
using FullSerializer;
using UnityEngine;
using System.Linq;

/// <summary>
/// Player configuration component
/// </summary>
[fsObject("1", MemberSerialization = fsMemberSerialization.OptIn)]
[Serializable]
public class PlayerDataComponent : IComponent
{
    // Constants data
    #region Constants
    /// <summary>
    /// Maxiumum number of equipped items
    /// </summary>
    public const int MAX_EQUIPPED_ITEMS = 3;
    #endregion

    // Private data
    #region Private Data

    public int freeCurrency;

    /// <summary>
    /// Plain flag exposed through PlayerNotifiedDaily, which adds no logic.
    /// </summary>
    private bool playerNotifiedDaily;

    private DateTime lastDailyRewardDateTime;

    /// <summary>
    /// Kept in the range 0 to 5 by the DailyRewardCount setter; direct writes to this field skip
    /// that clamp.
    /// </summary>
    private int dailyRewardCount;

    // Don't save free currency this session,
    // it is only used to calculate players
    // skill.
    // The free currency would otherwise boost
    // the result
    public float freeCurrencyThisSession;

    /// <summary>
    /// Its property has no SaveLocal attribute, unlike FreeCurrency, and its setter posts no
    /// message.
    /// </summary>
    private int freeCurrencySinceAppStart;

    public int premiumCurrency;

    public bool claimedFacebookReward = false;

	/// <summary>
	/// Maps a string key to per-SocialMediaType claim flags; it stays null until the
	/// SocialMediaClaimed getter creates it.
	/// </summary>
	private Dictionary<string, Dictionary<SocialMediaType, bool>> socialMediaClaimed;

    [SaveLocal]
    public DateTime FreeRewardTimestamp;

    [SaveLocal]
    public DateTime SaveTimestapLocal;

    [SaveLocal]
    public DateTime SaveTimestampOnline;

    /// <summary>
    /// Raised automatically by the Score setter whenever a new score exceeds it.
    /// </summary>
    private float highScore;

    /// <summary>
    /// Only changed through Score, which also handles background transitions and high score
    /// updates.
    /// </summary>
    private float score;

    [SaveLocal]
    public int tutorialStage = 0;

    [SaveLocal]
    public int tutorialChunk = 1;

    [SaveLocal]
    public int tutorialGUI = 0;

    // Reference to total amount of buffs active
    private int totalItemEffects = 0;

    /// <summary>
    /// Backing field for RRid, which reads and writes it with no extra logic.
    /// </summary>
    private string rrid;

    /// <summary>
    /// Holds the same unequipped items as unequippedItems, but as their ItemDataComponent; this
    /// component form is what gets saved.
    /// </summary>
    private List<ItemDataComponent> unequippedItemsComponents = new List<ItemDataComponent>();
    /// <summary>
    /// Live entities for the unequipped items, kept in step with unequippedItemsComponents by
    /// AddItem, RemoveItem, EquipItem and UnequipItem.
    /// </summary>
    public List<Entity> unequippedItems = new List<Entity>();

    /// <summary>
    /// Fixed slots; a null entry is an empty slot, and slot i here matches slot i in equippedItems.
    /// </summary>
    private ItemDataComponent[] equippedItemsComponents = new ItemDataComponent[MAX_EQUIPPED_ITEMS];
    /// <summary>
    /// Slot-indexed entities for equipped items; EquipItem fills the first null slot.
    /// </summary>
    public Entity[] equippedItems = new Entity[MAX_EQUIPPED_ITEMS];


    /// <summary>
    /// Saved form of pendingRewards, changed together with it by AddReward and RemoveReward.
    /// </summary>
    private List<RewardComponent> pendingRewardsComponents = new List<RewardComponent>();

    public List<Entity> pendingRewards = new List<Entity>();
    #endregion

    // Public data
    #region Public Data
    public bool CAN_MESSAGE = true;

    /// <summary>
    /// Defaults to 1, meaning unscaled.
    /// </summary>
    public float sensitivity = 1f;
    #endregion

    // Properties
    #region Properties
    /// <summary>
    /// Number of daily rewards obtained
    /// </summary>
    [SaveLocal]
    public int DailyRewardCount
    {
        get { return dailyRewardCount; }
        // Out-of-range values are pinned, so assigning 7 stores 5 and assigning -1 stores 0.
        set { dailyRewardCount = Mathf.Clamp(value, 0, 5); }
    }

    /// <summary>
    /// The time of the last daily reward reset
    /// </summary>
    [SaveLocal]
    public DateTime LastDailyRewardDateTime
    {
        get { return lastDailyRewardDateTime; }
        set 
        { 
            // The value is stored first, so the reset check below compares against the new
            // timestamp.
            lastDailyRewardDateTime = value;
            
            // Reset the daily reward count when more than a day has passed
            if ((DateTime.UtcNow.Date - lastDailyRewardDateTime.Date).TotalDays > 1)
            {
                // Only calendar dates are compared, so the check is true only after a gap of two
                // or more days. If the last reward was on the 10th, assigning on the 11th keeps
                // the count and assigning on the 12th resets it. The check only runs when this
                // property is assigned.
                DailyRewardCount = 0;
            }
        }
    }

    [SaveLocal]
    public bool PlayerNotifiedDaily
    {
        get { return playerNotifiedDaily; }
        set { playerNotifiedDaily = value; }
    }

    [SaveLocal]
    public int FreeCurrency
    {
        get { return freeCurrency; }
        set
        {
            // While CAN_MESSAGE is true, every assignment sends the new total to the GUI as a
            // string, even if the value did not change.
            freeCurrency = value;
            if (CAN_MESSAGE)
            {
                MSGer.Post<MSGS.GUI_CURRENCY_FREE_UPDATED>((msg) =>
                {
                    msg.Value = freeCurrency.ToString();
                });
            }
        }
    }

    public float FreeCurrencyThisSession
    {
        get { return freeCurrencyThisSession; }
        set 
        { 
            freeCurrencyThisSession = value;
            if (CAN_MESSAGE)
            {
                MSGer.Post<MSGS.PLAYER_CURRENCY_FREE_SESSION_UPDATED>((msg) =>
                {
                    // The session total is rounded half up for display, so 12.5 is sent as 13 and
                    // 12.4 as 12.
                    msg.newSessionFree = (int)(freeCurrencyThisSession+0.5f);
                });
            }
        }
    }

    public int FreeCurrencySinceAppStart
    {
        get { return freeCurrencySinceAppStart; }
        set { freeCurrencySinceAppStart = value; }
    }

    [SaveLocal]
    public int PremiumCurrency
    {
        get 
        {
            // With the INFINITE_PREMIUM cheat on, reads return 100000 whatever is stored.
            if (Cheats.INFINITE_PREMIUM)
            {
                return 100000;
            }
            return premiumCurrency; 
        }
        set
        {
            if (Cheats.INFINITE_PREMIUM)
            {
                // The cheat also blocks writes, so spending leaves the stored value untouched and
                // posts no GUI update.
                return;
            }
            premiumCurrency = value;
            if (CAN_MESSAGE)
            {
                MSGer.Post<MSGS.GUI_CURRENCY_PREMIUM_UPDATED>((msg) =>
                {
                    msg.Value = premiumCurrency.ToString();
                });
            }
        }
    }

    [SaveLocal]
    public bool ClaimedFacebookReward
    {
        get{return claimedFacebookReward;}
        set{claimedFacebookReward = value;}
    }

    [SaveLocal]
    public Dictionary<string, Dictionary<SocialMediaType, bool>> SocialMediaClaimed
    {
	    get{ 
			// Created on first read, so callers never get null unless null was assigned through
			// the setter.
			if(socialMediaClaimed == null){
				socialMediaClaimed = new Dictionary<string, Dictionary<SocialMediaType, bool>>();
			}
			return socialMediaClaimed;
		}
	    set{socialMediaClaimed = value;}
    }
    // !!!!!!!!!!! THIS VALUE SHOULD NO LONGER BE USER AS A MEANS TO GET THE HIGHSCORE. USE THE 'PLAYERDATA.HIGHSCORE' PROPERTY INSTEAD
    /// <summary>
    /// The oldest age reached ever.
    /// </summary>
    [SaveLocal]
    public float HighScore
    {
        get { return highScore; }
        set 
        { 
            // Stored without comparison, so assigning a lower value also lowers the high score;
            // the "only if higher" rule lives in the Score setter.
            highScore = value;
            if (CAN_MESSAGE)
            {
                MSGer.Post<MSGS.PLAYER_HIGHSCORE_UPDATED>(
                    (msg) =>
                    {
                        msg.newHighscore = value;
                    });
            }
        }
    }

    /// <summary>
    /// Properties for the score
    /// </summary>
    public float Score
    {
        get { return score; }
        set
        {
            // Each threshold fires once, when the score crosses it from below. A jump from 900 to
            // 2500 posts bgRed and then bgBlue. Unlike most other setters here, Score posts its
            // messages whatever CAN_MESSAGE is.
            if (score < 1000 && value > 1000)
            {
                MSGer.Post<MSGS.BACKGROUND_START_TRANSITION>((msg) =>
                {
                    msg.textureName = "bgRed";
                });
            }
            if (score < 2000 && value > 2000)
            {
                MSGer.Post<MSGS.BACKGROUND_START_TRANSITION>((msg) =>
                {
                    msg.textureName = "bgBlue";
                });
            }
            // The new score is stored before the comparison so that HighScore receives the new
            // value.
            score = value;
            if (score > HighScore)
            {
                HighScore = score;
            }
            MSGer.Post<MSGS.PLAYER_SCORE_UPDATED>((msg) =>
            {
                msg.score = score;
            });
        }
    }

    public int TotalItemEffects
    {
        get
        {
            // Recomputed on every read. Each occupied slot adds UpgradeLevel + 1, so items at
            // levels 0 and 2 give 1 + 3 = 4.
            totalItemEffects = 0;
            for (int i = 0; i < equippedItemsComponents.Length; i++) 
            {
                if (equippedItemsComponents[i] != null)
                {
                    totalItemEffects += equippedItemsComponents[i].UpgradeLevel + 1;
                }
            }
            return totalItemEffects;
        }
    }

    [SaveLocal]
    public List<ItemDataComponent> UnequippedItemsComponents
    { 
        get
        {
            return unequippedItemsComponents;
        }
        set
        {
            // Old entities are detached from their parent and destroyed, and ITEM_DESTROYED is
            // posted, before the list is replaced. With CAN_MESSAGE false, the old entities are
            // neither destroyed nor cleared.
            if (CAN_MESSAGE)
            {
                // Destroy every existing item
                foreach (var item in unequippedItems)
                {
                    item.Parent = null;
                    item.Destroy();
                    MSGer.Post<MSGS.ITEM_DESTROYED>((msg) =>
                    {
                        msg.entity = item;
                    });
                }
                unequippedItems.Clear();
            }

            // The caller's list becomes the backing list, so later AddItem and RemoveItem calls
            // change that same list object.
            unequippedItemsComponents = value;

            // Create a new entity for every component
            if (CAN_MESSAGE && value != null)
            {
                // Rebuilds one entity per saved component and announces each with ITEM_CREATED.
                foreach (var it in unequippedItemsComponents)
                {
                    Entity item = EntityFactory.Items.CreateFromItemDataComponent(it);
                    unequippedItems.Add(item);
                    MSGer.Post<MSGS.ITEM_CREATED>((msg) =>
                    {
                        msg.entity = item;
                    });
                }
            }
        }
    }

    [SaveLocal]
    public ItemDataComponent[] EquippedItemsComponents
    {
        get
        {
            return equippedItemsComponents;
        }
        set
        {
            // Equipped entities are unequipped and destroyed before new ones are created from the
            // incoming components.
            if (CAN_MESSAGE)
            {
                // Destroy every existing item
                for (int i = 0; i < equippedItems.Length; i++)
                {
                    if (equippedItems[i] != null)
                    {
                        MSGer.Post<MSGS.ITEM_UNEQUIPPED>((msg) =>
                        {
                            msg.item = equippedItems[i];
                            msg.slot = i;
                        });
                        equippedItems[i].Destroy();
                        equippedItems[i] = null;
                    }
                }
            }
            // Copies element by element into the existing fixed array and does not replace it.
            // Only the first min(3, value.Length) slots are overwritten, so with a 2-element
            // value, slot 2 keeps its previous component.
            for (int i = 0; i < equippedItemsComponents.Length && i < value.Length; i++)
            {
                equippedItemsComponents[i] = value[i];
            }

            // Create a new entity for every component
            if (CAN_MESSAGE && value != null)
            {
                for (int i = 0; i < equippedItemsComponents.Length; i++)
                {
                    // An empty slot gets no entity; an occupied slot gets a fresh entity, then
                    // ITEM_CREATED and ITEM_EQUIPPED on the global bus.
                    if (equippedItemsComponents[i] == null)
                    {
                        equippedItems[i] = null;
                        continue;
                    }
                    // Create the equipped item
                    Entity item = EntityFactory.Items.CreateFromItemDataComponent(equippedItemsComponents[i]);
                    equippedItems[i] = item;

                    MSGer.Post<MSGS.ITEM_CREATED>((msg) =>
                    {
                        msg.entity = item;
                    });


                    MSGer.Post<MSGS.ITEM_EQUIPPED>((msg) =>
                    {
                        msg.item = equippedItems[i];
                        msg.slot = i;
                    });
					// Also tells the item entity's own Messager that it is equipped, so behaviours
					// on the item receive the event directly.
					item.Messager.PostMessage<MSGS.ITEM_EQUIPPED>((msg) =>
                    {
                    });
                }
            }
        }
    }

    /// <summary>
    /// Adds an item to the initalized, but unequipped state.
    /// </summary>
    public void AddItem(Entity item)
    {
        // Appends without checking for duplicates, and does not equip the item.
        unequippedItems.Add(item);
        unequippedItemsComponents.Add(item.GetComponent<ItemDataComponent>());
        MSGer.Post<MSGS.ITEM_CREATED>((msg) =>
        {
            msg.entity = item;
        });
        MSGer.Post<MSGS.PLAYER_SAVE>((msg) => {});
    }

    /// <summary>
    /// Remove the item undeliably
    /// </summary>
    /// <param name="item"></param>
    public void RemoveItem(Entity item)
    {
        // Unequipping first moves an equipped item back into the unequipped lists, so the two
        // removals below then take it out of every list. The entity itself is not destroyed here;
        // only ITEM_DESTROYED is posted. If the item was equipped, PLAYER_SAVE is posted twice.
        UnequipItem(item);
        unequippedItems.Remove(item);
        unequippedItemsComponents.Remove(item.GetComponent<ItemDataComponent>());
        MSGer.Post<MSGS.ITEM_DESTROYED>((msg) =>
        {
            msg.entity = item;
        });
        MSGer.Post<MSGS.PLAYER_SAVE>((msg) => { });
    }

    /// <summary>
    /// Remove item from the equipped state (very slow)
    /// </summary>
    /// <param name="item">The item to remove from the equipped state</param>
    public void UnequipItem(Entity item)
    {
        // Scans the slots and compares by reference. Only the first matching slot is cleared, and
        // an item that is not equipped is left untouched.
        for (int i = 0; i < equippedItems.Length; i++)
        {
            if (equippedItems[i] == item)
            {
                equippedItems[i] = null;
                // The getter returns the backing array, so these writes change the slots directly
                // and skip the setter's rebuild.
                EquippedItemsComponents[i].equippped = false;
                EquippedItemsComponents[i] = null;
                unequippedItems.Add(item);
                UnequippedItemsComponents.Add(item.GetComponent<ItemDataComponent>());
                MSGer.Post<MSGS.ITEM_UNEQUIPPED>((msg) =>
                {
                    msg.item = item;
                    msg.slot = i;
                });
				item.Messager.PostMessage<MSGS.ITEM_UNEQUIPPED>((msg) =>
				{
				});
                MSGer.Post<MSGS.PLAYER_SAVE>((msg) => { });
                break;
            }
        }
    }


    /// <summary>
    /// Add the specified item to the PlayerData equipped state
    /// </summary>
    /// <param name="item">Item to equip</param>
    /// <returns>True if the item was equipped, false if it was not equipped</returns>
    public bool EquipItem(Entity item)
    {
        // Uses the first empty slot. With all MAX_EQUIPPED_ITEMS slots full, nothing changes and
        // false is returned.
        for (int i = 0; i < equippedItems.Length; i++)
        {
            if (equippedItems[i] == null)
            {
                // Removing the item from the unequipped lists keeps it from being listed both
                // equipped and unequipped.
                UnequippedItemsComponents.Remove(item.GetComponent<ItemDataComponent>());
                unequippedItems.Remove(item);
                equippedItems[i] = item;
                EquippedItemsComponents[i] = item.GetComponent<ItemDataComponent>();
                EquippedItemsComponents[i].equippped = true;
                MSGer.Post<MSGS.ITEM_EQUIPPED>((msg) =>
                {
                    msg.item = item;
                    msg.slot = i;
                });
				item.Messager.PostMessage<MSGS.ITEM_EQUIPPED>((msg) =>
				{
				});
                MSGer.Post<MSGS.PLAYER_SAVE>((msg) => { });
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Add the reward
    /// </summary>
    public void AddReward(Entity reward)
    {
        // Stores the entity and its RewardComponent side by side; the component list is the saved
        // form.
        pendingRewards.Add(reward);
        pendingRewardsComponents.Add(reward.GetComponent<RewardComponent>());
        MSGer.Post<MSGS.PLAYER_SAVE>((msg) => { });
    }

    public void RemoveReward(Entity reward)
    {
        pendingRewards.Remove(reward);
        pendingRewardsComponents.Remove(reward.GetComponent<RewardComponent>());
        MSGer.Post<MSGS.PLAYER_SAVE>((msg) => { });
    }

    public void OpenRewards()
    {
    }

    /// <summary>
    /// List of pending rewards
    /// </summary>
    [SaveLocal]
    public List<RewardComponent> PendingRewardsComponents
    {
        get
        {
            return pendingRewardsComponents;
        }
        set
        {
            // Unlike the item setters, this one posts no messages: it destroys the old reward
            // entities, swaps the list, and builds a new entity for each component.
            if (CAN_MESSAGE)
            {
                // Destroy all rewards
                foreach (var reward in pendingRewards)
                {
                    reward.Destroy();
                }
                pendingRewards.Clear();  
            }
            
            pendingRewardsComponents = value;
            if (CAN_MESSAGE && value != null)
            {
                pendingRewards.Clear();
                foreach (var it in pendingRewardsComponents)
                {
                    pendingRewards.Add(EntityFactory.Reward.CreateFromComponent(it));
                }
            }
        }
    }
    #endregion

    #region Quest data and methods

    /// <summary>
    /// Quests at indices below this count are the active ones; AddQuest activates a quest only
    /// while the list is this size or smaller.
    /// </summary>
    public readonly int QUEST_MAX_ACTIVE = 1;
    /// <summary>
    /// FillPlayerWithQuests tops the quest list up to this count.
    /// </summary>
    public readonly int QUEST_MAX_TOTAL = 3;

    /// <summary>
    /// Meta components are weak references to the quests
    /// list. The meta component holds the SaveLocal attribute
    /// and makes sure that data deserialized is correctly
    /// populating the questList as well.
    /// Please note that the only important values $that are
    /// are serialized in the Meta component, this is because
    /// we are using the weak/game-agnostic version of quests
    /// </summary>
    private List<QuestMetaComponent> metaQuestList = new List<QuestMetaComponent>();

    /// <summary>
    /// All data is handled through the quest lists, 
    /// make sure that the list is defensively
    /// guarded against the two metalists
    /// </summary>
    public List<Entity> questList = new List<Entity>();

    /// <summary>
    /// Keep track of the completed quests so we can remove them said the next day
    /// </summary>
    public List<Entity> completedQuestList = new List<Entity>();
    
    /// <summary>
    /// Remove this quest from the stack and insert it at the end (if more than 3 quests)
    /// </summary>
    /// <param name="quest"></param>
    public void RemoveQuest(Entity quest)
    {
        var index = questList.IndexOf(quest);

        // An unknown quest is only logged; the lists stay unchanged.
        if (index < 0)
        {
            Debug.LogError("The quest: " + quest.name + ", was not found in the list of quests. List contained " + questList.Count + " entries");
        }
        else
        {
            var newQuest = quest;
            // should the new quest be enabled
            if (index - 1 < QUEST_MAX_ACTIVE)
            {
                // Try to pick a quest that is not already in the list
                var tries = 30;
                var testiterations = 0;
                do
                {
                    newQuest = EntityFactory.Quest.CreateRandom();
                    testiterations++;
                }
                // Candidates are compared by entity name, which QuestBehaviour sets from
                // QuestComponent.Name. At most 31 candidates are tried, and the last one is kept
                // even if its name is already present.
                while (
                    questList.Find(x => x.name == newQuest.name) != null
                        && testiterations <= tries);

                if (testiterations > tries)
                {
                    Debug.Log("Couldn't find a quest that did not already exist in the quest log");
                }
            }
            // Both the entity and its meta component are dropped so that the saved meta list
            // matches questList.
            questList.Remove(quest);
            MetaQuestList.Remove(quest.GetComponent<QuestMetaComponent>());
            if (newQuest != null)
            {
                // disable this one
                DisableActiveQuest(quest);

                AddQuest(newQuest);
                // The list is non-empty here because a quest was just added. Example: removing A
                // from [A, B, C] leaves [B, C, N], and B becomes the active quest.
                var nextActiveQuest = questList[QUEST_MAX_ACTIVE - 1];
                MSGer.Post<MSGS.QUEST_REMOVED_INACTIVE>((msg) =>
                {
                    msg.quest = nextActiveQuest;
                });
                SetActiveQuest(nextActiveQuest);
            }
            else
            {
                MSGer.Post<MSGS.QUEST_REMOVED_INACTIVE>((msg) =>
                {
                    msg.quest = quest;
                });
            }
        }
    }

    /// <summary>
    /// Add the specified quest
    /// </summary>
    /// <param name="quest">Quest to add</param>
    public void AddQuest(Entity quest, bool addMeta = true)
    {
        questList.Add(quest);
        
        // The MetaQuestList setter passes false because the metas it loads are already in the new
        // list.
        if (addMeta)
        {
            MetaQuestList.Add(quest.GetComponent<QuestMetaComponent>());
        }

        // Only the first QUEST_MAX_ACTIVE quests are started; the rest are announced as inactive.
        if (questList.Count <= QUEST_MAX_ACTIVE)
        {
            SetActiveQuest(quest);   
        }
        else
        {
            MSGer.Post<MSGS.QUEST_ADDED_INACTIVE>((msg) =>
            {
                msg.quest = quest;
            });   
        }
    }
    /// <summary>
    /// Load quests from save, or create new ones
    /// </summary>
    public void FillPlayerWithQuests()
    {
        // With one saved quest, two random quests are added. With three or more, the count is zero
        // or negative and nothing is added.
        var addQuests = QUEST_MAX_TOTAL - (questList.Count);
        for (var i = 0; i < addQuests; i++)
        {
            Debug.Log("Adding quest");
            AddQuest(EntityFactory.Quest.CreateRandom());
        }
    }
    /// <summary>
    /// Set the specified quest active
    /// </summary>
    /// <param name="quest">Quest to set active</param>
    public void SetActiveQuest(Entity quest)
    {
        // QuestBehaviour listens for QUEST_STARTED on the quest entity and calls ActivateQuest and
        // Start. The global messages then update the quest UI.
        quest.Messager.PostMessage<MSGS.QUEST_STARTED>((msg) => { });
        MSGer.Post<MSGS.QUEST_ADDED_ACTIVE>((msg) =>
        {
            msg.quest = quest;
        });
        MSGer.Post<MSGS.QUEST_PROGRESS_UPDATED>((msg) =>
        {
            msg.quest = quest;
        });
    }
    /// <summary>
    /// Set the specified quest inactive
    /// </summary>
    /// <param name="quest">Quest to set inctive</param>
    public void DisableActiveQuest(Entity quest)
    {
        // QuestBehaviour reacts to QUEST_STOPPED by calling DeactivateQuest and Stop on the
        // quest's behaviour.
        quest.Messager.PostMessage<MSGS.QUEST_STOPPED>((msg) => { });
        MSGer.Post<MSGS.QUEST_REMOVED_ACTIVE>((msg) =>
        {
            msg.quest = quest;
        });
    }

    [SaveLocal]
    public List<QuestMetaComponent> MetaQuestList
    {
        get
        {
            return metaQuestList;
        }
        set
        {
            if (CAN_MESSAGE)
            {
                // Iterates backwards so that RemoveAt does not shift entries not yet visited; each
                // quest is stopped before it is destroyed.
                for (var i = questList.Count-1; i>=0;i--)
                {
                    var questEntity = questList[i];
                    questList.RemoveAt(i);
                    DisableActiveQuest(questEntity);
                    questEntity.Destroy();
                }
            }

            // The incoming list becomes the backing list, and AddQuest does not append to it
            // again.
            metaQuestList = value;

            if (CAN_MESSAGE)
            {
                // Rebuilds one quest entity per meta in saved order, so the first saved quest
                // becomes the active one.
                for (var i = 0; i < value.Count; i++)
                {
                    QuestMetaComponent meta = value[i];
                    var questEntity = EntityFactory.Quest.CreateFromQuestMetaComponent(meta);
                    AddQuest(questEntity, false);
                }
            }
            
        }
    }
    #endregion

    #region RR Data and methods
    /// <summary>
    /// Holds only positive quantities; RRItemUpdated removes an entry when its quantity drops to
    /// zero or below.
    /// </summary>
    private Dictionary<string, int> rrItems = new Dictionary<string, int>();

    [SaveLocal]
    public List<RRCOMAchievement> achievements = new List<RRCOMAchievement>();

    public void RRItemUpdated(string uniqueID, int quantity) {
        // Example: ("a", 3) stores 3, ("a", 5) overwrites it with 5, and ("a", 0) removes the key.
        // Removing a missing key does nothing.
        if (quantity <= 0) {
            rrItems.Remove(uniqueID);
        }
        else {
            int q;
            if (!rrItems.TryGetValue(uniqueID, out q))
            {
                rrItems.Add(uniqueID, quantity);
            }
            else
            {
                rrItems[uniqueID] = quantity;
            }
        }
    }

    [SaveLocal]
    public Dictionary<string, int> RrItems
    {
        get { return rrItems; }
        set {
            // The deserialized dictionary is stored and then, while CAN_MESSAGE is true, broadcast
            // so that listeners can repopulate from it.
            rrItems = value;
            if (CAN_MESSAGE)
            {
                MSGer.Post<MSGS.RR_ITEM_POPULATE_FROM_DESERIALIZED>((msg) =>
                {
                    msg.items = rrItems;
                });
            }
        }
    }

    [SaveLocal]
    public string RRid
    {
        get { return rrid; }
        set { rrid = value; }
    }

    public float GetAchievementBonus() {
        // Sums every achievement's stage and scales the total, so stages 2 and 3 give 5 ×
        // ACHIEVEMENT_MULTIPLIER_BONUS; an empty list gives 0.
        return achievements.Sum(x => x.stage) * RRCOMAchievement.ACHIEVEMENT_MULTIPLIER_BONUS;
    }

    #endregion
}
