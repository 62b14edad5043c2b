/*
 * Displays the active quest's icon, description, reward icon and progress bar, driven by quest
 * messages. A newly active quest fills in the static fields and then uses the same progress path
 * as updates, which copy current and target values from the quest, refresh the bar and text and
 * trigger the Updated animation. Completion spawns floating reward text near the reward icon.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class GUI_QUEST_POPUP : MonoBehaviour, GUIInitialize
{
    [SerializeField] private Animator animator = default;
    [SerializeField] private ProgressBar progressBar = default;
    [SerializeField] private RectTransform rectTransform = default;
    [SerializeField] private Image icon = default;
    [SerializeField] private TextMeshProUGUI description = default;
    [SerializeField] private Image rewardIcon = default;
    
    private Vector3 toPosition, fromPosition;
    private float currentValue, targetValue = default;
    private string format = string.Empty;

    public void Initialize()
    {
        IXVELIX.Messages.MSGer.AddListener<MSGS.QUEST_ADDED_ACTIVE>((MSGS.QUEST_ADDED_ACTIVE msg) => { UpdateMissionInformation(msg.quest); });
        IXVELIX.Messages.MSGer.AddListener<MSGS.QUEST_PROGRESS_UPDATED>((msg) => { QuestProgressUpdated(msg.quest, msg.deltaValue); });
        IXVELIX.Messages.MSGer.AddListener<MSGS.QUEST_COMPLETED>((msg) => {
            FactoryFloatyText.CreateRewardFloatyText(msg.quest.GetComponent<QuestMetaComponent>().questComponent.GetReward(), rewardIcon.transform.position + Vector3.left*2f);
        });
        // Stores the resting position and moves the panel 1.5 of its own heights lower, so an
        // 80-unit-tall panel ends up 120 below.
        toPosition = rectTransform.anchoredPosition;
        fromPosition = rectTransform.anchoredPosition + Vector2.down * rectTransform.rect.height*1.5f;
        rectTransform.anchoredPosition = fromPosition;
    }

    public void UpdateMissionInformation(Entity entity)
    {
        QuestMetaComponent metaComp = entity.GetComponent<QuestMetaComponent>();
        QuestComponent quest = metaComp.questComponent;
        icon.sprite = quest.Icon;
        // Description and reward tier are both indexed by the quest's Condition.
        description.text = quest.Descriptions[quest.Condition];

        RewardTiers rewardTier = quest.Rewards[quest.Condition];
        rewardIcon.sprite = EntityFactory.Reward.GetVisuals(rewardTier).Mini;


        // A zero delta reuses the progress path to draw the bar for the new quest.
        QuestProgressUpdated(entity, 0f);
    }

    public void QuestProgressUpdated(Entity quest, float deltaValue)
    {
        QuestComponent comp = quest.GetComponent<QuestMetaComponent>().questComponent;

        targetValue = comp.ToValue;
        currentValue = comp.CurrentValue;

        format = comp.Format;

        StartDisplay();
    }

    public void StartDisplay()
    {
        progressBar.Progress = currentValue / targetValue;
        // With format "0", the current value is rounded up, so 2.3 shows as "3 / 10" rather than
        // "2"; the target always uses the format.
        progressBar.Text = (format != "0" ? 
            currentValue.ToString(format) : Mathf.CeilToInt(currentValue).ToString()
            )
            + " / " + targetValue.ToString(format);

        animator.SetTrigger("Updated");
    }
}
