/*
 * Paints the daily reward slots each time the menu is enabled. It compares the player's claim
 * count with each slot index and checks whether the last claim was on the current UTC date.
 * Claimed slots get unlockedColor and later ones get lockedColor. The one slot that can be claimed
 * now is handed to both colour animations as their graphic.
 */
using IXVELIX;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class GUIDailyRewardMenu : MonoBehaviour
{
    [Header("Daily Reward")]
    public MonoColorLerpAnimation colorLerpAnim;
    public MonoColorLerpAnimation colorLerpAnim2;
    public Color lockedColor;
    public Color unlockedColor;
    public Image[] rewards;
    public TextMeshProUGUI[] rewardTimes;
    public TextMeshProUGUI[] rewardRewards;

    private int dayIndex = -1;

    private bool sameDate;

    public void OnEnable()
    {
        colorLerpAnim.colorLerpAnimation.fromColor = lockedColor;
        colorLerpAnim.colorLerpAnimation.toColor = unlockedColor;

        colorLerpAnim2.colorLerpAnimation.fromColor = lockedColor;
        colorLerpAnim2.colorLerpAnimation.toColor = unlockedColor;

        // The graphic is cleared first, so the animations stay idle when no slot can be claimed
        // today.
        colorLerpAnim.colorLerpAnimation.graphic = null;
        colorLerpAnim2.colorLerpAnimation.graphic = null;


        var player = Singleton<Main>.Instance.PlayerData;
        Debug.Log(player);

        // Both sides use UTC calendar dates, so the day changes at midnight UTC.
        sameDate = player.LastDailyRewardDateTime.Date == DateTime.UtcNow.Date;

        // Find which day index it should be
        dayIndex = Mathf.Clamp(player.DailyRewardCount, 0, 5);

        // Set state of reward containers
        for (int i = 0; i < rewards.Length; i++)
        {
            // rewardTimes and rewardRewards are indexed by the same i, so they need at least as
            // many entries as rewards.
            rewardTimes[i].text = string.Empty;
            rewardRewards[i].text = DailyReward.RewardsStrings[i];

            if(i != rewards.Length - 1)
            {
                // For example, with a count of 2 and a last claim yesterday, slots 0 and 1 are
                // unlocked, slot 2 animates and the rest are locked. If the last claim was today,
                // slot 2 is locked instead.
                if(i < player.DailyRewardCount)
                {
                    rewards[i].color = unlockedColor;
                }
                else if(!sameDate && i == player.DailyRewardCount)
                {
                    colorLerpAnim.colorLerpAnimation.graphic = rewards[i];
                    colorLerpAnim2.colorLerpAnimation.graphic = rewards[i];
                }
                else
                {
                    rewards[i].color = lockedColor;
                }
            }
            else
            {
                // The last slot stays reachable once the count meets or passes its index. It
                // animates again on every new day until it is claimed that day.
                if(i > player.DailyRewardCount)
                {
                    rewards[i].color = lockedColor;
                }
                else if(i <= player.DailyRewardCount)
                {
                    if(sameDate)
                    {
                        rewards[i].color = unlockedColor;
                    }
                    else
                    {
                        colorLerpAnim.colorLerpAnimation.graphic = rewards[i];
                        colorLerpAnim2.colorLerpAnimation.graphic = rewards[i];
                    } 
                }
                else
                {
                    rewards[i].color = lockedColor;
                }
            }
        }
    }

    public void UnlockReward(int i)
    {

    }
}
