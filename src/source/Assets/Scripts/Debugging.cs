/*
 * Binds debug keys, chosen in the inspector, to test actions. Start registers each key with
 * InputBinding.BindKeyRelease under either the "play" or the "default" context. Each handler
 * either edits values directly on the Dusty entity or on PlayerData, or posts messages for other
 * systems to act on. Handlers that change tutorial or chest state post PLAYER_SAVE afterwards so
 * the edit is saved. Nothing here runs on its own; every action waits for its key.
 */
using UnityEngine;
using System.Linq;
using IXVELIX.Messages;

public class Debugging : MonoBehaviour
{
    public KeyCode SuperFist;
    public KeyCode SuperSpeed;
    public KeyCode killDusty;
    public KeyCode completeQuest;
    public KeyCode skipTutorial;
    public KeyCode skipGameTutorial;
    public KeyCode rewardAndOpen;
    public KeyCode resetChestTimer;
    public KeyCode fakeQuestProgress;
    public KeyCode openEndGUIScreen;
    public KeyCode addAllQuests;
    public KeyCode lastRewardToYesterday;
    public KeyCode incrementDailyRewardCount;
    public KeyCode lastRwardToToday;
    public KeyCode connectToFacebook;
    public KeyCode AddShield;
    public KeyCode AddMaxShield;
    public KeyCode RemoveShield;
    public KeyCode RemoveMaxShield; 
    public KeyCode DeleteSave;
    public KeyCode BGTransitionTest;
    /// <summary>
    /// Tracks which background the transition test last requested.
    /// </summary>
    bool bg;

    // Use this for initialization
    void Start()
    {

        InputBinding.BindKeyRelease("play", AddShield, () =>
        {
            // First() throws when no entity has a DustyComponent, so the shield keys only work
            // while one exists; only the first match changes, by exactly one.
            Entity.FindEntities(x => x.HasComponent<DustyComponent>()).First().GetComponent<ShieldComponent>().Charges += 1;
            Debug.Log("Shield +1");


        });
        InputBinding.BindKeyRelease("play", RemoveShield, () =>
        {
            Entity.FindEntities(x => x.HasComponent<DustyComponent>()).First().GetComponent<ShieldComponent>().Charges -= 1;
            Debug.Log("Shield -1");


        });
        InputBinding.BindKeyRelease("play", AddMaxShield, () =>
        {
            Entity.FindEntities(x => x.HasComponent<DustyComponent>()).First().GetComponent<ShieldComponent>().MaxCharges += 1;
            Debug.Log("Max Shield +1");


        });
        InputBinding.BindKeyRelease("play", RemoveMaxShield, () =>
        {
            Entity.FindEntities(x => x.HasComponent<DustyComponent>()).First().GetComponent<ShieldComponent>().MaxCharges -= 1;
            Debug.Log("Max Shield -1");


        });
        InputBinding.BindKeyRelease("play", SuperFist, () =>
        {
            // Unlike the shield keys, these post to every Dusty entity and quietly do nothing when
            // there are none.
            Entity.FindEntities(e => e.HasComponent<DustyComponent>())
                .ForEach(e =>
                {
                    // The message carries no fields, so the setup callback is empty.
                    e.Messager.PostMessage<MSGS.DUSTY_ENABLE_SUPER_FIST>(msg =>
                    {

                    });
                });
        });

        InputBinding.BindKeyRelease("play", SuperSpeed, () =>
        {
            Entity.FindEntities(e => e.HasComponent<DustyComponent>())
                .ForEach(e =>
                {
                    e.Messager.PostMessage<MSGS.DUSTY_ENABLE_SUPER_SPEED>(msg =>
                    {

                    });
                });
        });

        InputBinding.BindKeyRelease("play", BGTransitionTest, () =>
        {
            // Flips on each press, so presses alternate red, blue, red, starting with red.
            bg = !bg;
            if (bg)
            {
                MSGer.Post<MSGS.BACKGROUND_START_TRANSITION>(msg =>
                    {
                        msg.textureName = "BG/bgRed";

                    });
            }
            else
            {
                MSGer.Post<MSGS.BACKGROUND_START_TRANSITION>(msg =>
                    {
                        msg.textureName = "BG/bgBlue";

                    });
            }

        });

        Debug.Log("BEFORE DELETE SAVE: " + DeleteSave);

        InputBinding.BindKeyRelease("default", DeleteSave, () =>
        {
            // Clears the cloud copy under the save key and deletes the local JSON file only if it
            // exists, so a missing file does not throw.
            NPBinding.CloudServices.SetString(PlayerSaveBehaviour.SAVE_KEY, string.Empty);
            if (System.IO.File.Exists(Application.persistentDataPath + "/playerdata.json"))
            {
                System.IO.File.Delete(Application.persistentDataPath + "/playerdata.json");

            }
            Debug.Log("Deleted save!");
        });
       
        InputBinding.BindKeyRelease("default", lastRewardToYesterday, () =>
        {
            // UtcNow.Date is today's midnight UTC, so this sets the last reward to yesterday's
            // midnight; at 15:00 UTC on a given day it stores the previous day at 00:00.
            Entity.FindEntities(x => x.HasComponent<PlayerDataComponent>()).First().GetComponent<PlayerDataComponent>().LastDailyRewardDateTime = System.DateTime.UtcNow.Date.AddDays(-1);
            Debug.Log("Yesterday");
        });

        InputBinding.BindKeyRelease("default", lastRwardToToday, () =>
        {
            Entity.FindEntities(x => x.HasComponent<PlayerDataComponent>()).First().GetComponent<PlayerDataComponent>().LastDailyRewardDateTime = System.DateTime.UtcNow.Date;
            Debug.Log("Today");
        });


        InputBinding.BindKeyRelease("default", incrementDailyRewardCount, () =>
        {
            Entity.FindEntities(x => x.HasComponent<PlayerDataComponent>()).First().GetComponent<PlayerDataComponent>().DailyRewardCount += 1;
            Debug.Log("Incr");
        });

        InputBinding.BindKeyRelease("play", killDusty, () =>
        {
            Entity.FindEntities(e => e.HasComponent<DustyComponent>())
                            .ForEach(e =>
                            {
                                e.Messager.PostMessage<MSGS.ENTITY_DEATH>(msg =>
                                {
                                });
                            });
        });

        InputBinding.BindKeyRelease("play", completeQuest, () =>
        {
            // Always targets the first quest; questList[0] throws if the list is empty.
            Singleton<Main>.Instance.PlayerData.questList[0].Messager.PostMessage<MSGS.QUEST_DEBUG_COMPLETE>(msg =>
            {

            });
        });

        InputBinding.BindKeyRelease("default", skipTutorial, () =>
        {
            var player = Singleton<Main>.Instance.PlayerData;
            // All three tutorial values go to -1; the skipGameTutorial key differs only in setting
            // tutorialGUI to 0.
            player.tutorialChunk = -1;
            player.tutorialGUI = -1;
            player.tutorialStage = -1;
            MSGer.Post<MSGS.PLAYER_SAVE>(msg =>
            {

            });
        });

        InputBinding.BindKeyRelease("default", skipGameTutorial, () =>
        {
            var player = Singleton<Main>.Instance.PlayerData;
            player.tutorialChunk = -1;
            player.tutorialStage = -1;
            player.tutorialGUI = 0;
            MSGer.Post<MSGS.PLAYER_SAVE>(msg =>
            {

            });
            Debug.Log("Skip game tutorial");
        });

        InputBinding.BindKeyRelease("default", rewardAndOpen, () =>
        {
            Debug.Log("This should work");
            // Posts two LimitedEdition rewards in a row, then DUSTY_POCKET_REACHED.
            MSGer.Post<MSGS.REWARD_GAINED>(msg =>
            {
                msg.reward = EntityFactory.Reward.CreateRewardFromTier(RewardTiers.LimitedEdition);
            });
            MSGer.Post<MSGS.REWARD_GAINED>(msg =>
            {
                msg.reward = EntityFactory.Reward.CreateRewardFromTier(RewardTiers.LimitedEdition);
            });

            MSGer.Post<MSGS.DUSTY_POCKET_REACHED>();
        });

        InputBinding.BindKeyRelease("default", resetChestTimer, () =>
        {
            var player = Singleton<Main>.Instance.PlayerData;
            // Moves the free reward timestamp four hours before the current UTC time, then saves
            // it.
            player.FreeRewardTimestamp = System.DateTime.UtcNow.AddHours(-4);
            MSGer.Post<MSGS.PLAYER_SAVE>(msg =>
            {

            });
        });

        InputBinding.BindKeyRelease("play", fakeQuestProgress, () =>
        {
            // Same first-quest target and empty-list rule as completeQuest.
            Singleton<Main>.Instance.PlayerData.questList[0].Messager.PostMessage<MSGS.QUEST_DEBUG_PROGRESS>();
        });

        InputBinding.BindKeyRelease("default", openEndGUIScreen, () =>
        {
            MSGer.Post<MSGS.GUI_OPEN>(msg =>
            {
                msg.windowTypeToOpen = WindowType.EndScreen;
            });
        });

        InputBinding.BindKeyRelease("default", addAllQuests, () =>
        {
            Singleton<Main>.Instance.PlayerData.FillPlayerWithQuests();
        });

        InputBinding.BindKeyRelease("default", connectToFacebook, () =>
        {
            UserHandler.UpdateFriends();
        });

    }


}
