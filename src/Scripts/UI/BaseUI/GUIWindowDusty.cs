/*
 * Shows the daily reward track. When enabled, it sets each day slot's sprite and label from how
 * many rewards the player has claimed and whether one was claimed today. It also shows the chest
 * for the current reward tier. Every frame after that it refreshes a countdown to the next UTC
 * midnight. Update does nothing until SetAnimationParameters has run.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using System;

public class GUIWindowDusty : MonoBehaviour {

    /// <summary>
    /// A value of -1 means not yet set up, and Update waits until it is non-negative.
    /// </summary>
    int dayIndex = -1;
    /// <summary>
    /// True when the last daily reward was claimed on the current UTC day.
    /// </summary>
    bool sameDate;

    [Header("Daily Reward")]
    public MonoColorLerpAnimation colorLerpAnim;
    public Sprite lockedTexture, canUnlockTexture, unlockedTexture;

    public Image[] days;
    public TextMeshProUGUI[] dayTexts;
    public TextMeshProUGUI rewardTime;
    public Image dailyChestImage;
    public TextMeshProUGUI dailyChestName;

    void OnEnable()
    {
        SetAnimationParameters(Main.Instance.PlayerData);

        var visuals = EntityFactory.Reward.GetVisuals(DailyReward.rewardTier);
        if (visuals != null)
        {
            dailyChestImage.sprite = visuals.Small;
            dailyChestName.text = EntityFactory.Reward.typename[DailyReward.rewardTier];
        }
    }

    void Update()
    {
        if (dayIndex == -1)
            return;

        // Time left until the next UTC midnight; for example, at 22:30:15 the label shows
        // 01:29:45.
        var time = DateTime.UtcNow.Date.AddDays(1) - DateTime.UtcNow;
        rewardTime.text = (sameDate ? "Next quest bonus unlocks in" : "Complete a quest to claim todays bonus reward. Time left") + ":\n<size=50>" + time.Hours.ToString("00") + ":" + time.Minutes.ToString("00") + ":" + time.Seconds.ToString("00");
    }

    public void SetAnimationParameters(PlayerDataComponent playerData)
    {
        if (playerData == null)
            Debug.LogError("PlayerData is null");

        sameDate = playerData.LastDailyRewardDateTime.Date == DateTime.UtcNow.Date;
        dayIndex = Mathf.Clamp(playerData.DailyRewardCount, 0, 5);

        for (int i = 0; i < days.Length; i++)
        {
            // Each slot but the last is marked claimed if its index is below the claim count,
            // marked claimable today if it equals the count and nothing was claimed today, and
            // locked otherwise.
            if (i != days.Length - 1)
            {
                if (i < playerData.DailyRewardCount)
                {
                    days[i].sprite = unlockedTexture;
                    dayTexts[i].text = "Claimed";
                }
                else if (!sameDate && i == playerData.DailyRewardCount)
                {
                    days[i].sprite = canUnlockTexture;
                    dayTexts[i].text = "Today";
                }
                else
                    days[i].sprite = lockedTexture;
            }
            else
            {
                // The last slot is claimable at a count of 4 or 5 when nothing was claimed today,
                // shown as claimed at 5 after a claim today, and locked in every other case.
                if (i > playerData.DailyRewardCount)
                    days[i].sprite = lockedTexture;
                else if (playerData.DailyRewardCount == 4 && !sameDate || playerData.DailyRewardCount == 5 && !sameDate)
                {
                    days[i].sprite = canUnlockTexture;
                    dayTexts[i].text = "Today";
                }
                else if (playerData.DailyRewardCount == 5 && sameDate)
                {
                    days[i].sprite = unlockedTexture;
                    dayTexts[i].text = "Claimed today";
                }
                else
                {
                    days[i].sprite = lockedTexture;
                   dayTexts[i].text = "Day " + i + "+"; 
                }
            }
        }
    }
}
