/*
 * Runs the end-of-run screen: a GAME_IS_OVER message makes the window post a GUI_OPEN for its own
 * type, and OpenWindow then calls SetupEndScreen. SetupEndScreen fills the score counters, the
 * quest list, the daily reward and the rankings. The Animator `anim` holds the shared sequencing
 * state: public methods read and set its parameters to step through the quests, windows and
 * speed-up. questItems and questCounter link quest setup to the per-quest animation steps. Chests
 * are queued hidden under chestPlacementPoint and revealed one at a time. ContinuePressed or
 * CloseWindow later return them to the object pool.
 */
using UnityEngine;
using System.Collections.Generic;
using IXVELIX.Messages;
using IXVELIX.ObjectPooling;
using TMPro;
using System.Linq;
using System;
using IXVELIX.Touching;
using IXVELIX;

public class GUIWindowEndScreen : GUIWindow
{
    /// <summary>
    /// Names of parameters on the controller driven by `anim`; each string must match a parameter
    /// defined there or the Set/Get calls find nothing.
    /// </summary>
    const string windowParameter = "WindowToShow";
    const string automaticWindowParameter = "AutomaticWindowShow";
    const string userInteractedParameter = "UserInteracted";
    const string endScreenAnimationCompleteParameter = "EndScreenAnimationComplete";
    const string speedUpParameter = "SpeedUp";

    /// <summary>
    /// Quest-sequence bools: SetupForNextQuestAnimation raises questAnimating, and StateIsDone
    /// clears it and raises exactly one of questNext or questDone.
    /// </summary>
    const string questNext = "QuestNext";
    const string questDone = "QuestDone";
    const string questAnimating = "QuestAnimating";

    [Header("General")]
    public Animator anim;

    [SerializeField, Header("Audio")]
    AudioConfig chestReceiveSFX;

    [SerializeField]
    AudioConfig questCountupSFX;

    [Header("Portrait and Score")]
    public MonoTextCounterAnimation scoreCounterAnimation;
    public MonoTextCounterAnimation pixelCounterAnimation;

    [Header("Continue Bar")]
    public Transform chestPlacementPoint;
    public Vector3 chestDeltaPlacementDistance;
    public TextMeshProUGUI continueLabel;
    public TextMeshProUGUI openChestLabel;
    /// <summary>
    /// Number of queued chests made visible so far; it is reset to 0 whenever the chests are
    /// released.
    /// </summary>
    int chestCounter;

    [SerializeField]
    GUIScrollableMenu scrollableMenu;

    [Header("Daily Reward")]
    public GUIWindowDusty dailyRewardMenu;
    public GameObject dailyRewardExclamation;

    /// <summary>
    /// Both flags are computed in SetupEndScreen and must both be true for the daily reward to be
    /// granted and shown.
    /// </summary>
    bool RewardAvailable;
    bool CompletedQuest;
    string rewardTMProSpriteString;
    int rewardCounter;

    [Header("Quest List")]
    [SerializeField]
    RectTransform questParent;
    [SerializeField]
    MonoTransformAnchoredPositionAnimation progressBarAnimation;
    [SerializeField]
    MonoTransformAnchoredPositionAnimation questPanelAnimation;
    [SerializeField]
    MonoTextCounterAnimation textCounterAnimation;
    [SerializeField]
    MonoAnimationTrigger rewardTrigger;
    [SerializeField]
    MonoTransformScaleAnimation progressCounterScale;

    /// <summary>
    /// The player's first questList entry, the quest still in progress; it is always appended last
    /// to questItems.
    /// </summary>
    QuestMetaComponent currentActiveQuest;
    /// <summary>
    /// Index into questItems of the quest currently being animated; it is reset to 0 in
    /// SetupEndScreen and advanced by StateIsDone.
    /// </summary>
    int questCounter;
    List<GUI_QUEST_ITEM> questItems = new List<GUI_QUEST_ITEM>();
    #region Ranking
    [Header("Ranking")]
    [SerializeField]
    GameObject rankNotConnectedWindow;
    [SerializeField]
    GameObject rankConnectedWindow;
    [SerializeField]
    GameObject rankParent;
    [SerializeField]
    TextMeshProUGUI facebookRewardDescription;
    [SerializeField]
    GUIChest facebookRewardChest;
    [SerializeField]
    GUI_PLAYER_RANK_REF topRunner1;
    [SerializeField]
    GUI_PLAYER_RANK_REF topRunner2;
    [SerializeField]
    GUI_PLAYER_RANK_REF topRunner3;
    #endregion Ranking

    /// <summary>
    /// How many completed quests may still add a continue chest; SetupEndScreen resets it to 1, so
    /// each showing queues at most one quest chest.
    /// </summary>
    int chestLimit = 1;
    /// <summary>
    /// TriggerQuestReward picks one entry at random to replace a completed quest's progress text.
    /// </summary>
    List<string> completionOneLiners = new List<string>
    {
        "Awesome!",
        "Radical!",
        "Sweeeeeet!",
        "BOOOOYAH!",
        "Flippin!",
        "Neato!",
        "Craaaazy!",
        "AMAZING!",
        "Wooow!",
        "Whaaaaat!",
        "Legendary!",
        "Insane!",
        "Wicked!",
        "Magnificent",
        "Badass",
        "Bacon!",
        "Kickass!",
        "Majestic",
        "Coooool :)",
        "Niceee",
        "Impressive",
        "Unbelievable",
        "Mind-blowing!",
        "Remarkable",
        "Extraordinary",
        "Outstanding",
        "Enchanting <3",
        "Exciting",
        ":)",
        "Exceptionel",
        "Phenomenal",
        "Splendid",
        "Glorious",
        "Brilliant",
        "Incredible",
        "1337",
        "Answer: 42"
    };

    public override void Initialize()
    {
        base.Initialize();

        // Game over opens this window by message, so the actual setup runs in OpenWindow rather
        // than here.
        MSGer.AddListener<MSGS.GAME_IS_OVER>((in_msg) => {
            MSGer.Post<MSGS.GUI_OPEN>((out_msg) => {
                out_msg.windowTypeToOpen = windowType;
            });
        });
        MSGer.AddListener<MSGS.GUI_SKIP_ENDSCREEN>((MSGS.GUI_SKIP_ENDSCREEN msg) =>
        {
            CloseWindow();
        });

        MSGer.AddListener<MSGS.FB_USERS_UPDATED>((MSGS.FB_USERS_UPDATED msg) =>
        {
            PopulateRankings();
        });
    }

    /// <summary>
    /// If at least one chest has been revealed, this opens the reward popup and releases every
    /// queued chest, including unrevealed ones, instead of closing. With chestCounter back at 0,
    /// the next press closes the window.
    /// </summary>
    public void ContinuePressed()
    {
        if (chestCounter > 0)
        {
            SetOpenChestButton(false);
            MSGer.Post<MSGS.GUI_OPEN_POPUP>((MSGS.GUI_OPEN_POPUP outMsg) =>
            {
                outMsg.popupToOpen = PopupWindowType.RewardScreen;
            });
            ObjectPoolHandler.ReleaseAllChildren(chestPlacementPoint);
            chestCounter = 0;

        } else
        {
            CloseWindow();
        }
    }

    /// <summary>
    /// Sets both the scroll menu and the Animator index so the two start on the same tab.
    /// </summary>
    public void SetStartWindow(int index)
    {
        scrollableMenu.ForceOpenTab(index);
        anim.SetInteger(windowParameter, index);
    }

    /// <summary>
    /// Each new chest is inserted inactive as the first sibling and offset by delta times
    /// (childCount - 1). For example, the third chest added gets childCount 3 and so an offset of 2
    /// * chestDeltaPlacementDistance.
    /// </summary>
    public void AddContinueChest(RewardTiers rewardTierChest)
    {
        var chest = ObjectPoolHandler.Get<GUIChest>("AnimatedChest");
        chest.gameObject.SetActive(false);
        chest.transform.SetParent(chestPlacementPoint, false);
        chest.transform.SetAsFirstSibling();
        chest.transform.localPosition = chestDeltaPlacementDistance * (chestPlacementPoint.transform.childCount - 1);
        chest.RewardTier = rewardTierChest;
    }

    /// <summary>
    /// Reveals chests from the last child backwards, which is the order they were added in. With 3
    /// children, counts 0, 1 and 2 show indices 2, 1 and 0, and later calls do nothing. It also
    /// swaps the continue label for the open-chest label.
    /// </summary>
    public void ShowNextContinueChest()
    {
        if (chestPlacementPoint.childCount > 0 && chestCounter < chestPlacementPoint.childCount)
        {
            SetOpenChestButton(true);
            chestPlacementPoint.GetChild(chestPlacementPoint.childCount - chestCounter - 1).gameObject.SetActive(true);
            chestCounter++;
        }
    }

    /// <summary>
    /// Adds a pooled quest row in call order, so questItems matches the on-screen order. A
    /// completed quest also queues a chest of its reward tier, but only while chestLimit allows it.
    /// </summary>
    public void SetupQuest(Entity entity)
    {
        QuestMetaComponent quest = entity.GetComponent<QuestMetaComponent>();
        GUI_QUEST_ITEM questItem = IXVELIX.ObjectPooling.ObjectPoolHandler.Get<GUI_QUEST_ITEM>("GUI_QUEST_ITEM_END_SCREEN");
        questItem.SetQuest(quest, false);
        questItem.transform.SetParent(questParent, false);
        questItem.gameObject.SetActive(true);
        questItems.Add(questItem);

        if (quest.questComponent.Completed && chestLimit > 0)
        {
            AddContinueChest(questItem.Quest.GetReward());
            chestLimit--;
        }
    }

    /// <summary>
    /// Points the shared animation components at questItems[questCounter]; it returns at once when
    /// the index is past the end. Every item except the last counts as completed: its bar fills
    /// fully, the count-up sound plays and rewardTrigger fires. The last item is the active quest.
    /// </summary>
    public void SetupForNextQuestAnimation()
    {
        if (questItems.Count <= questCounter)
            return;
        
        anim.SetBool(questAnimating, true);

        if (questPanelAnimation == null)
            Debug.LogError("QuestPanelAnimation is null");

        // Scrolls the panel 312 units per quest already shown, so item 2 gives y = 624.
        questPanelAnimation.toPosition = new Vector3(0, questCounter * 312f, 0);

        float progress = 0;
        bool didCompleteQuest = questCounter < questItems.Count - 1;

        if (!didCompleteQuest)
        {
            if (currentActiveQuest == null)
                Debug.LogError("currentActiveQuest is null");

            // Maps the active quest's Progress onto the bar from -660 (empty) to 0 (full); a
            // Progress of 0.5 gives -330.
            progress = -660f + currentActiveQuest.questComponent.Progress * 660f;
        }
        else
        {
            MSGer.Post<MSGS.AUDIO_PLAY>((MSGS.AUDIO_PLAY msg) =>
            {
                msg.audio = questCountupSFX;
            });
        }

        if (questItems.Count <= questCounter)
            Debug.LogError("questItems <= questCounter");
        GUI_QUEST_ITEM questItem = questItems[questCounter];

        if (questItem.Quest == null)
            Debug.LogError("questItem.Quest is null");

        if (rewardTrigger == null)
            Debug.LogError("rewardTrigger is null");
        rewardTrigger.triggerInUpdate = didCompleteQuest;

        if (progressBarAnimation == null)
            Debug.LogError("progressBarAnimation is null");

        progressBarAnimation.fromPosition = new Vector3(-660, 0);
        progressBarAnimation.toPosition = new Vector3(progress, 0);
        progressBarAnimation.animatedTransform = questItem.progress.rectTransform;

        if (textCounterAnimation==null)
            Debug.LogError("textCounterAnimation is null");

        // The counter runs from 0 up to CurrentValue with the suffix " / ToValue" in the quest's
        // format. For example, CurrentValue 7 and ToValue 10 with a plain format end at "7 / 10".
        textCounterAnimation.textCounterAnimation.fromValue = 0;
        textCounterAnimation.textCounterAnimation.toValue = questItem.Quest.CurrentValue;
        textCounterAnimation.textCounterAnimation.format = questItem.Quest.Format;
        textCounterAnimation.textCounterAnimation.textLabel = questItem.progressText;
        textCounterAnimation.textCounterAnimation.postFix = " / " + questItem.Quest.ToValue.ToString(questItem.Quest.Format);

        if (progressCounterScale == null)
            Debug.LogError("progressCounterScale is null");

        progressCounterScale.scaleAnimation.transformScale = questItem.progressText.transform;
    }

    /// <summary>
    /// Advances to the next quest. For example, with 3 items, the third call makes questCounter 3
    /// and sets questDone instead of questNext.
    /// </summary>
    public void StateIsDone()
    {
        questCounter++;
        if (questCounter < questItems.Count)
        {
            anim.SetBool(questNext, true);
            anim.SetBool(questAnimating, false);
            anim.SetBool(questDone, false);
        }
        else
        {
            anim.SetBool(questAnimating, false);
            anim.SetBool(questNext, false);
            anim.SetBool(questDone, true);
        }
    }

    /// <summary>
    /// Plays only the visual and audio part of the daily reward, because SetupEndScreen has already
    /// granted it and incremented DailyRewardCount. A count of 5 or more shows chest text and
    /// reveals the next queued chest. A lower count shows coin text for rewards[Clamp(count - 1, 0,
    /// 3)], so count 2 uses rewards[1].
    /// </summary>
    public void PlayDailyRewardFloatText()
    {
        if (RewardAvailable && CompletedQuest)
        {
            int dailyRewardCount = Main.Instance.PlayerData.DailyRewardCount;
            if (dailyRewardCount >= 5)
            {
                Debug.Log("chest reward");
                FactoryFloatyText.CreateRewardFloatyText(RewardTiers.Study, Main.Instance.guiCanvas.transform.position);
                MSGer.Post<MSGS.AUDIO_PLAY>((MSGS.AUDIO_PLAY msg) =>
                {
                    msg.audio = chestReceiveSFX;
                });
                ShowNextContinueChest();
            }
            else
            {
                Debug.Log("coin reward");
                var reward = DailyReward.rewards[Mathf.Clamp(dailyRewardCount - 1, 0, 3)];
                MSGer.Post<MSGS.AUDIO_PLAY>((MSGS.AUDIO_PLAY msg) =>
                {
                    msg.audio = chestReceiveSFX;
                });
                FactoryFloatyText.CreateCurrencyFloatyText(reward, CurrencyType.Free, true, Main.Instance.guiCanvas.transform.position);
            }

            dailyRewardMenu.SetAnimationParameters(Main.Instance.PlayerData);
        }
    }

    /// <summary>
    /// Celebrates the quest at questCounter by swapping its progress text for a random one-liner,
    /// spawning reward text at its reward icon, playing the sound and revealing the next chest.
    /// </summary>
    public void TriggerQuestReward()
    {
        GUI_QUEST_ITEM questItem = questItems[questCounter];

        questItem.progressText.text = completionOneLiners.Random<string>();

        FactoryFloatyText.CreateRewardFloatyText(questItem.Quest.GetReward(), questItem.reward.transform.position);
        MSGer.Post<MSGS.AUDIO_PLAY>((MSGS.AUDIO_PLAY msg) =>
        {
            msg.audio = chestReceiveSFX;
        });
        ShowNextContinueChest();
    }

    /// <summary>
    /// The order matters here. Counters are reset before any quest is added, and completed quests
    /// are added before the active quest, because SetupForNextQuestAnimation treats the last item
    /// as the active one. playerData.questList must contain at least one entry.
    /// </summary>
    public void SetupEndScreen()
    {
        TouchHandler.Instance.Subscribe(TouchPatterns.Tap, OnTap, "default");
        PlayerDataComponent playerData = Main.Instance.PlayerData;
        SetOpenChestButton(false);
        scoreCounterAnimation.textCounterAnimation.toValue = playerData.Score;
        pixelCounterAnimation.textCounterAnimation.toValue = playerData.FreeCurrencyThisSession;

        SetStartWindow(0);
        chestLimit = 1;
        questCounter = 0;
        anim.SetBool(questNext, true);

        // Reserves 300 units per completed quest only; for example, 3 completed quests give a
        // height of 900.
        questParent.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, playerData.completedQuestList.Count * 300f);

        foreach (Entity e in playerData.completedQuestList)
        {
            SetupQuest(e);
        }

        currentActiveQuest = playerData.questList[0].GetComponent<QuestMetaComponent>();
        SetupQuest(playerData.questList[0]);

        
        CompletedQuest = playerData.completedQuestList.Count > 0;
        // Compares UTC calendar days, so the reward is available once per UTC day; storing today's
        // date below makes later checks the same day fail.
        RewardAvailable = playerData.LastDailyRewardDateTime.Date != DateTime.UtcNow.Date;

        dailyRewardExclamation.SetActive(RewardAvailable && CompletedQuest);
        if (RewardAvailable && CompletedQuest)
        {
            playerData.LastDailyRewardDateTime = DateTime.UtcNow.Date;
            playerData.PlayerNotifiedDaily = true;
            playerData.DailyRewardCount += 1;

            // Counts 1 to 4 add rewards[count - 1] free currency at once. Count 5 creates a reward
            // entity of DailyReward.rewardTier, announces it with REWARD_GAINED and queues a chest
            // of that tier for the continue bar.
            switch (playerData.DailyRewardCount)
            {
                case 1:
                case 2:
                case 3:
                case 4:
                    playerData.FreeCurrency += DailyReward.rewards[playerData.DailyRewardCount - 1];
                    rewardTMProSpriteString = TmproIDRef.InlineString(TmproID.NormalChest);
                    rewardCounter = DailyReward.rewards[playerData.DailyRewardCount - 1];
                    break;
                case 5:
                    var rewardEntity = EntityFactory.Reward.CreateRewardFromTier(DailyReward.rewardTier);
                    MSGer.Post<MSGS.REWARD_GAINED>((MSGS.REWARD_GAINED x) => {
                        x.reward = rewardEntity;
                    });
                    rewardTMProSpriteString = EntityFactory.Reward.rewardVisuals[DailyReward.rewardTier].FormmatedSpriteID;
                    AddContinueChest(DailyReward.rewardTier);
                    rewardCounter = 1;
                    break;
            }
            // Persists the changed player data and refreshes the settings after the reward is
            // granted.
            MSGer.Post<MSGS.PLAYER_SAVE>((msg) => { });
            MSGer.Post<MSGS.SETTINGS_PUSH_REFRESH>((msg) => { });

        }
        PopulateRankings();
    }

    /// <summary>
    /// Opens the tab whose index is currently stored in the Animator, keeping the menu in step with
    /// the animation.
    /// </summary>
    public void BeginPanelTransition()
    {
        int index = anim.GetInteger(windowParameter);
        scrollableMenu.OpenTab(index);
    }

    /// <summary>
    /// Records the chosen tab and fires the trigger so the Animator reacts to the user's choice.
    /// </summary>
    public void UserClickOnWindow(int index)
    {
        anim.SetInteger(windowParameter, index);
        anim.SetTrigger(userInteractedParameter);
    }

    /// <summary>
    /// In automatic mode, this moves the window index 0 to 1 to 2. After window 2, it ends
    /// automatic mode and restores normal speed instead of going to 3.
    /// </summary>
    public void WindowVisited()
    {
        if (anim.GetBool(automaticWindowParameter))
        {
            int nextWindow = anim.GetInteger(windowParameter) + 1;

            if (nextWindow > 2)
            {
                anim.SetBool(automaticWindowParameter, false);
                anim.SetFloat(speedUpParameter, 1);
            }
            else
                anim.SetInteger(windowParameter, nextWindow);
        }
    }

    /// <summary>
    /// A tap plays the automatic sequence at 10x speed; outside automatic mode the speed stays at
    /// 1.
    /// </summary>
    public void OnTap(TouchData touchData)
    {
        if (anim.GetBool(automaticWindowParameter))
            anim.SetFloat(speedUpParameter, 10);
        else
            anim.SetFloat(speedUpParameter, 1);
    }

    /// <summary>
    /// Ends automatic mode, stops listening for taps and restores normal speed.
    /// </summary>
    public void EndScreenAnimationComplete()
    {
        anim.SetBool(automaticWindowParameter, false);
        TouchHandler.Instance.UnSubscribe(TouchPatterns.Tap, OnTap, "default");
        anim.SetFloat(speedUpParameter, 1);
    }

    public override void OpenWindow(MSGS.GUI_OPEN msg)
    {
        base.OpenWindow(msg);
        // Base handling runs for every GUI_OPEN message, but setup and the animation restart
        // happen only for this window's own type.
        if (msg.windowTypeToOpen == windowType)
        {
            SetupEndScreen();
            anim.Play(0);
        }
    }

    public void SetOpenChestButton(bool toState)
    {
        openChestLabel.gameObject.SetActive(toState);
        continueLabel.gameObject.SetActive(!toState);
    }

    /// <summary>
    /// Stops listening for taps, resets the quest list to its starting position, returns the pooled
    /// quest rows and chests, and posts GAME_RESTART_GAME.
    /// </summary>
    public void CloseWindow()
    {
        TouchHandler.Instance.UnSubscribe(TouchPatterns.Tap, OnTap, "default");
        questItems.Clear();
        questParent.anchoredPosition = new Vector2(0, 363);		// The start position ot questParent before animating
        SetOpenChestButton(false);

        ObjectPoolHandler.ReleaseAllChildren(questParent);
        ObjectPoolHandler.ReleaseAllChildren(chestPlacementPoint);
        chestCounter = 0;

        MSGer.Post<MSGS.GAME_RESTART_GAME>((msg) =>                                // Creates new game
        {
        });
    }

    #region Ranking
    /// <summary>
    /// Rankings are rebuilt when an FB_USERS_UPDATED message arrives, through the listener
    /// registered in Initialize.
    /// </summary>
    public void ConnectToFacebook()
    {
        UserHandler.UpdateFriends();
    }

    /// <summary>
    /// Switches between the connected and not-connected windows and releases the previous pooled
    /// rank rows. When connected, it ranks the friends plus the player by descending score. When
    /// not connected, it shows the chest and message for the connection reward.
    /// </summary>
    void PopulateRankings()
    {
        rankConnectedWindow.SetActive(UserHandler.Connected);
        rankNotConnectedWindow.SetActive(!UserHandler.Connected);
        ObjectPoolHandler.ReleaseAllChildren(rankParent.transform);
        if (Main.Instance.PlayerData != null)
        {
            if (UserHandler.Connected)
            {
                var allFriends = UserHandler.friends.Values.ToList<User>();
                if (UserHandler.player != null)
                {
                    // The player's entry takes their best score, so their ranking is based on
                    // HighScore rather than this run's score.
                    UserHandler.player.Score = Main.Instance.PlayerData.HighScore;
                    allFriends.Add(UserHandler.player);
                }
                // Entries with a score of -1 are left out of both the ranking and the slot counts
                // below.
                allFriends = allFriends.Where(x => x.Score != -1).ToList();
                // Fixed slots are shown only when there are enough entries; with 2 entries,
                // topRunner3 is hidden.
                topRunner1.gameObject.SetActive(allFriends.Count >= 1);
                topRunner2.gameObject.SetActive(allFriends.Count >= 2);
                topRunner3.gameObject.SetActive(allFriends.Count >= 3);
                if (allFriends.Count > 0)
                {
                    allFriends = allFriends.OrderByDescending(x => x.Score).ToList();
                    // Ranks start at 1. The first three entries fill the fixed slots, and entries
                    // from rank 4 on get pooled rows under rankParent, so 5 entries give ranks 4
                    // and 5 as pooled rows.
                    int counter = 1;
                    foreach (var friend in allFriends)
                    {
                        if (counter <= 3)
                        {
                            switch (counter)
                            {
                                case 1:
                                    topRunner1.User = friend;
                                    topRunner1.Rank = counter;
                                    break;
                                case 2:
                                    topRunner2.User = friend;
                                    topRunner2.Rank = counter;
                                    break;
                                case 3:
                                    topRunner3.User = friend;
                                    topRunner3.Rank = counter;
                                    break;
                                default:
                                    Debug.Log("You shouldn't be here");
                                    break;
                            }
                        }
                        else
                        {
                            var rankRef = ObjectPoolHandler.Get<GUI_PLAYER_RANK_REF>("GUI_PLAYER_RANK");
                            rankRef.User = friend;
                            rankRef.Rank = counter;
                            rankRef.transform.SetParent(rankParent.transform, false);
                            var rankRectTransform = rankRef.GetComponent<RectTransform>();
                            rankRef.gameObject.SetActive(true);
                        }
                        counter++;
                    }
                }
            }
            else
            {
                facebookRewardChest.RewardTier = UserHandler.facebookRewardTier;
                facebookRewardDescription.text = UserHandler.GetFacebookRewardMessage;
            }
        }
    }
    #endregion
}
