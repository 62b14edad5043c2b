/*
 * Holds the fixed daily reward amounts, builds their display strings once on first read, and keeps
 * a reference to the current player data. That reference is set whether the player data exists
 * before or after startup.
 */
using UnityEngine;
using IXVELIX;

[InitializeClass(0)]
public static class DailyReward
{
    public static int[] rewards = { 500, 1000, 2000, 4000 };

    private static PlayerDataComponent data;
    private static string[] rewardsStrings;
    public static string[] RewardsStrings
    {
        get
        {
            // Built only on the first read, from rewards and rewardTier as they are at that
            // moment. Later changes to either appear only after null is assigned through the
            // setter. For example, rewards[0] of 500 becomes "500" followed by the free-currency
            // sprite text.
            if (rewardsStrings == null)
            {
                rewardsStrings = new string[]
                {
                    rewards[0]+CurrencyTypeHelper.GetCurrencyInfo(CurrencyType.Free).FormattedSpriteNumber,
                    rewards[1]+CurrencyTypeHelper.GetCurrencyInfo(CurrencyType.Free).FormattedSpriteNumber,
                    rewards[2]+CurrencyTypeHelper.GetCurrencyInfo(CurrencyType.Free).FormattedSpriteNumber,
                    rewards[3]+CurrencyTypeHelper.GetCurrencyInfo(CurrencyType.Free).FormattedSpriteNumber,
                    "1"+EntityFactory.Reward.GetVisuals(rewardTier).FormmatedSpriteID,
                };
            }
            return rewardsStrings;
        }
        set
        {
            rewardsStrings = value;
        }
    }
    public static RewardTiers rewardTier = RewardTiers.Study;
    [InitializeMethod]
    public static void OnStarted()
    {
        Main.Instance.OnNewPlayer += OnPlayerInitialized;
        // Subscribing first and then checking PlayerData covers both orders: player data that
        // already exists is taken now, and a later player arrives through the event.
        if (Main.Instance.PlayerData != null)
        {
            OnPlayerInitialized(Main.Instance.PlayerData);
        }
    }

    static void OnPlayerInitialized(PlayerDataComponent plr)
    {
        data = plr;
    }

  
}
