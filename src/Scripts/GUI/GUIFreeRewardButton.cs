/*
 * Shows a countdown to the next free reward and tints a row of chest images by how many four-hour
 * blocks have passed since the player's last claim. Initialize binds the current player and
 * subscribes for later ones. Binding allocates the availability array that CalculateChests fills
 * and SetChestColour reads, so Update and Clicked skip all chest work until a player is bound. A
 * click after the countdown ends resets the claim time, posts one reward per available chest, then
 * opens the reward popup.
 */
using System;
using IXVELIX;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using IXVELIX.Messages;

public class GUIFreeRewardButton : MonoBehaviour, GUIInitialize
{
    [SerializeField]
    TextMeshProUGUI timeLeftText;
    [SerializeField]
    Color colorFaded;
    [SerializeField]
    Color colorAvailable;

    [SerializeField]
    Image[] imageChests;

    bool setChests = true;

    /// <summary>
    /// Four hours, matching the divisor of four used in CalculateChests.
    /// </summary>
    TimeSpan rewardWaitTime = new TimeSpan(4, 0, 0);
    bool[] isChestAvailable;

    PlayerDataComponent player;
    TimeSpan timeLeft;

    private void Awake()
    {
        for (int i = 0; i < imageChests.Length; i++)
        {
            imageChests[i].sprite = EntityFactory.Reward.rewardVisuals[RewardTiers.Free4Hour].Mini;
        }
    }

    private void Update()
    {
        if (player != null)
        {
            // For example, a claim 1h30m ago leaves 2h30m; the value goes negative once more than
            // four hours have passed.
            timeLeft = rewardWaitTime - (DateTime.UtcNow - player.FreeRewardTimestamp);

            if (timeLeft.Ticks >= 0)
            {
                timeLeftText.text = $"{timeLeft.Hours.ToString("0")}H {timeLeft.Minutes.ToString("0")}M {timeLeft.Seconds.ToString("0")}S";

                CalculateChests();
            }
            else
            {
                timeLeftText.text = $"READY!";

                CalculateChests();
            }
        }
    }

    public void Clicked()
    {
        MSGer.Post<MSGS.TUTORIAL_MSG_CLOSE>(msg => { });
        MSGer.Post<MSGS.GUI_UNHIGHLIGHT>(msg => { });

        // Counted before the timestamp reset below, so the loop grants the chests earned up to
        // this click.
        int availableChests = player != null ? CalculateChests() : 0;
        Debug.Log($"Chests available: {availableChests}");

        if (player != null && timeLeft.Ticks < 0)
        {
            timeLeft = rewardWaitTime;
            // After this reset, the CalculateChests call inside the loop sees almost no elapsed
            // time and fades every chest.
            player.FreeRewardTimestamp = DateTime.UtcNow;

            for (int i = 0; i < availableChests; i++)
            {
                Entity reward;
                // While the tutorial index is not -1, each reward is a fixed item with two effects
                // at the Bit8 minimum power instead of a roll from the tier.
                if (Singleton<Main>.Instance.PlayerData.tutorialGUI != -1)
                {
                    var item = EntityFactory.Items.CreateSpecific(new ItemEffect[] { ItemEffectSystem.itemEffects["ID1"], ItemEffectSystem.itemEffects["ID28"] });
                    item.GetComponent<ItemDataComponent>().itemEffects.ForEach(x => x.EffectPower = EntityFactory.Items.effectTierMinimumEP[ItemEffectTier.Bit8]);

                    reward = EntityFactory.Reward.New().AddSpecificItem(item, 1).AddRewardTier(RewardTiers.Free4Hour).Finish();
                }
                else
                {
                    reward = EntityFactory.Reward.CreateRewardFromTier(RewardTiers.Free4Hour);
                }

                MSGer.Post<MSGS.REWARD_GAINED>(msg => msg.reward = reward);
                CalculateChests();
            }

            MSGer.Post<MSGS.GUI_OPEN_POPUP>(msg => msg.popupToOpen = PopupWindowType.RewardScreen);
            MSGer.Post<MSGS.SETTINGS_PUSH_REFRESH>(msg => { });
        }
    }

    void SetChestColour()
    {
        setChests = false;

        for (int i = 0; i < imageChests.Length; i++)
        {
            if (isChestAvailable[i])
                imageChests[i].color = colorAvailable;
            else
                imageChests[i].color = colorFaded;
        }
    }

    private int CalculateChests()
    {
        var lastClickedTimestamp = player.FreeRewardTimestamp;

        if (lastClickedTimestamp != DateTime.MinValue)
        {
            var elapsed = DateTime.UtcNow - lastClickedTimestamp;
            int hoursElapsed = 0;

            // Whole days add 24 hours each, then the Hours component is added and minutes are
            // dropped; for example, 1 day 5h 50m gives 29 hours, and 29 / 4 = 7 chests before
            // clamping to the image count.
            for (int i = elapsed.Days; i > 0; i--)
            {
                hoursElapsed += 24;
            }

            for (int i = elapsed.Hours; i > 0; i--)
            {
                hoursElapsed++;
            }

            int chestsEarned = hoursElapsed / 4;

            var chestCount = Mathf.Clamp(chestsEarned, 0, imageChests.Length);

            int chest = 0;

            // The first chestCount entries become available and the rest faded, so lit chests fill
            // from the left.
            for (; chest < chestCount; chest++)
            {
                isChestAvailable[chest] = true;
            }

            for (; chest < imageChests.Length; chest++)
            {
                isChestAvailable[chest] = false;
            }

            SetChestColour();
            return chestCount;
        }
        else
        {
            // A MinValue timestamp marks every chest available, yet the method returns 2 whatever
            // the image count.
            for (int i = 0; i < imageChests.Length; i++)
            {
                isChestAvailable[i] = true;
            }

            SetChestColour();
            return 2;
        }
    }

    public void Initialize()
    {
        // The subscription covers players created later, and the direct call covers one that
        // already exists.
        Singleton<Main>.Instance.OnNewPlayer += OnPlayerInitialized;

        if (Singleton<Main>.Instance.PlayerData != null)
            OnPlayerInitialized(Singleton<Main>.Instance.PlayerData);

    }

    private void OnPlayerInitialized(PlayerDataComponent plr)
    {
        player = plr;

        // Sized to the chest images and reallocated for each newly bound player.
        isChestAvailable = new bool[imageChests.Length];

        CalculateChests();

        SetChestColour();
    }
}
